/*
 * Previews an activity chest's rewards by cloning a hidden template for each distinct rewarded
 * item and showing a plus sign between them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZMainDailyQuestRewardShowDialog : ZGameDialogBase
{
    public ZMainDailyQuestRewardItem rewardTemplate;
    public GameObject goPlus1;
    public GameObject goPlus2;

    public void Init(ZTableQuestActivityReward.Entry cfg)
    {
        GameUtils.SetVisible(rewardTemplate, rewardTemplate.gameObject, false);

        Dictionary<int, int> items = new Dictionary<int, int>();
        // Same slot rules as collection: up to three slots, counts of zero or less dropped, a
        // repeated item id keeps the last count.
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
            // The parent is set with world position kept, so local position and scale are reset
            // afterwards to match the template's.
            itemObj.transform.SetParent(rewardTemplate.transform.parent);
            itemObj.transform.localPosition = rewardTemplate.transform.localPosition;
            itemObj.transform.localScale = Vector3.one;
            GameUtils.SetVisible(itemObj, itemObj.gameObject, true);
            _rewardItems.Add(itemObj);
        }

        // Both plus signs start hidden; two items show goPlus1, three show goPlus2, and zero or
        // one show neither.
        goPlus1.SetActive(false);
        goPlus2.SetActive(false);
        if (items.Keys.Count == 2) {
            goPlus1.SetActive(true);
        }
        else if (items.Keys.Count == 3) {
            goPlus2.SetActive(true);
        }
    }

    private List<ZMainDailyQuestRewardItem> _rewardItems = new List<ZMainDailyQuestRewardItem>();
}
