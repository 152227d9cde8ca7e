/*
 * Shows the rewards of one activity chest config and, on claim, requests that chest. Init plays a
 * sound, hides the template and clones it once per distinct rewarded item; OnClaim relies on the
 * config stored by Init.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class ZMainDailyQuestRewardCollectDialog : ZGameDialogBase
{
    public ZMainDailyQuestRewardItem rewardTemplate;
    private ZTableQuestActivityReward.Entry _cfg;

    public void Init(ZTableQuestActivityReward.Entry cfg)
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_daily_activity_reward", 1.0f));
        _cfg = cfg;

        GameUtils.SetVisible(rewardTemplate, rewardTemplate.gameObject, false);

        Dictionary<int, int> items = new Dictionary<int, int>();
        // Up to three reward slots are read; slots with a count of zero or less are skipped, and a
        // repeated item id keeps the later slot's count.
        for (int i = 0; i < 3; ++i)
        {
            if (cfg.GetRewardItemNumByIndex(i) > 0)
                items[cfg.GetRewardItemByIndex(i)] = cfg.GetRewardItemNumByIndex(i);
        }

        foreach (var itemId in items.Keys)
        {
            ZTableItem.Entry itemCfg = ZTableManager.Instance.GetItemByID(itemId);
            var itemObj = GameObject.Instantiate(rewardTemplate);
            itemObj.Init(itemCfg, items[itemId]);
            itemObj.transform.SetParent(rewardTemplate.transform.parent, false);
            itemObj.transform.localPosition = rewardTemplate.transform.localPosition;
            GameUtils.SetVisible(itemObj, itemObj.gameObject, true);
            _rewardItems.Add(itemObj);
        }
    }

    private List<ZMainDailyQuestRewardItem> _rewardItems = new List<ZMainDailyQuestRewardItem>();

    public void OnClaim()
    {
        Debug.LogWarning("Not claim implementation");

        ZGameEventComponent ec = GetEventComp();
        // The claim goes out as an event carrying the chest Id, then the dialog closes.
        ec.Send(GameEvents.ClaimDailyTaskChest.Create(_cfg.Id));

        OnClose();
    }
}
