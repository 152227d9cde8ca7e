/*
 * Draws one daily task row from its table entry and the player's task data, and sends the row's
 * button presses out as events. Init stores the entry and draws the row once, then redraws it
 * whenever a DailyTaskListRefresh event names this task. The claim button asks for an online check
 * first and sends the claim only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZDailyTaskItem : ZComponentBase
{
    public Image imgTaskIcon;
    public Text txtTaskDesc;
    public Text txtRewardActivity;
    public Text txtProgress;

    public GameObject goTaskExecuting;
    public GameObject goTaskDone;
    public GameObject goTaskClaimed;
    public GameObject goReward;
    public GameObject goProgress;
    public GameObject goItem;

    public Image imgItem;
    public Text txtItem;
    public VerticalLayoutGroup verticalLayout;

    public ZDailyTaskItem()
    {
    }

    ZTableDailyQuest.Entry _cfg;

    public void Init(ZTableDailyQuest.Entry cfg)
    {
        _cfg = cfg;
        RefreshUI();

        var eventComp = GetEventComp();
        eventComp.Listen<GameEvents.DailyTaskListRefresh>((GameEvents.DailyTaskListRefresh evt) =>
        {
            if (evt.taskId == _cfg.Id)
            {
                RefreshUI();
            }
        });
    }
    void RefreshUI()
    {
        var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_cfg.Icon);
        imgTaskIcon.sprite = sprite;
        txtTaskDesc.text = Singleton<ZLocalizationManager>.Instance.Translate(_cfg.Desc, _cfg.Param);
        txtRewardActivity.text = "" + _cfg.RewardActivity;

        var dailyTaskData = ZGameRuntime.Instance.userData.dailyTaskData;
        var progress = dailyTaskData.GetProgress(_cfg.Id);
        var isAccommplished = dailyTaskData.IsDailyTaskAcommplished(_cfg.Id);
        var isClaimed = dailyTaskData.IsDailyTaskClaimed(_cfg.Id);

        // The three state objects never show together: executing until the task is accomplished,
        // done while it is accomplished but unclaimed, and claimed once it is claimed.
        goTaskExecuting.SetActive(!isAccommplished && !isClaimed);
        goTaskDone.SetActive(isAccommplished && !isClaimed);
        goTaskClaimed.SetActive(isClaimed);

        // The count comes capped from GetProgress while the target is the raw Param, and rows with
        // Param 0 hide this progress object.
        txtProgress.text = progress + "/" + _cfg.Param;

        goReward.SetActive(_cfg.RewardActivity != 0);
        goProgress.SetActive(_cfg.Param != 0);

        var cfgItem = ZTableManager.Instance.GetItemByID(_cfg.RewardItem1);
        // The item reward shows only when RewardItem1 resolves to an item entry.
        if (cfgItem != null)
        {
            goItem.SetActive(true);
            imgItem.sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(ZGameTableTools.GetItemIcon(cfgItem.Id));
            txtItem.text = _cfg.RewardItemNum1.ToString();
        }
        else
        {
            goItem.SetActive(false);
        }
    }
    public void OnGo()
    {
        Debug.LogWarning("ZDailyTaskItem.OnGo " + _cfg.Id);
        var eventComp = GetEventComp();
        eventComp.Send(GameEvents.DailyTaskFilter.Create(_cfg));
    }

    public void OnClaim()
    {
        Debug.LogWarning("ZDailyTaskItem.OnClaim " + _cfg.Id);
        var ec = GetEventComp();
        // The claim itself is left to the handler of ClaimDailyTaskActivity. When offline, only a
        // dialog is shown and nothing is claimed.
        ec.Send(GameEvents.CheckUserOffline.Create((bool isOnline) =>
        {
            if (isOnline)
            {
                ec.Send(GameEvents.ClaimDailyTaskActivity.Create(_cfg.Id));
                ec.Send(GameEvents.PlaySound.Create("ui_quest_reward"));
            }
            else
            {
                Singleton<ZUIManager>.Instance.PopDialog("Main_Daily_Quest_Dialog");
            }
        }));
    }
}
