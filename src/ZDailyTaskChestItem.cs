using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One activity chest of the daily quest dialog, daily or weekly: closed, openable or opened, with
/// the activity it needs. A tap on an openable chest shows its rewards to collect; on a closed one
/// it shows what the chest holds.
/// </summary>
public class ZDailyTaskChestItem : ZComponentBase
{
    public Image imgChest;
    public Text txtRequestActivity;
    public GameObject goOpenable;
    public GameObject goOpened;

    ZTableQuestActivityReward.Entry _cfg;
    bool _openable;
    bool _opened;

    public void SetChestState(bool openable, bool opened, ZTableQuestActivityReward.Entry cfg)
    {
        _cfg = cfg;
        _openable = openable;
        _opened = opened;

        // Opened wins over openable: a claimed chest keeps its claimed look even though its
        // activity is still reached.
        string res;
        if (opened)
        {
            res = cfg.RewardChestClaimedRes;
        }
        else if (openable)
        {
            res = cfg.RewardChestOpenRes;
        }
        else
        {
            res = cfg.RewardChestCloseRes;
        }
        if (!string.IsNullOrEmpty(res))
        {
            imgChest.sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(res);
        }

        txtRequestActivity.text = cfg.RequestActivityNum.ToString();
        goOpenable.SetActive(openable && !opened);
        goOpened.SetActive(opened);
    }

    public void OnClick()
    {
        if (_cfg == null || _opened)
        {
            return;
        }

        if (_openable)
        {
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Reward_Collect_Dialog") as ZMainDailyQuestRewardCollectDialog;
            if (dialog != null)
            {
                dialog.Init(_cfg);
            }
        }
        else
        {
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Reward_Show_Dialog") as ZMainDailyQuestRewardShowDialog;
            if (dialog != null)
            {
                dialog.Init(_cfg);
            }
        }
    }
}
