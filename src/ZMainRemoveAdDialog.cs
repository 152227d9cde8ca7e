/*
 * Fills the remove-ads popup from the store table: one pack slot and two gem slots, each chosen by
 * its own remove-ads order index, plus a button that opens the shop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZMainRemoveAdDialog : ZGameDialogBase
{
    const int NUMBER_OF_GEM_ITEMS = 2;

    public ZShopPackItem _packItem;
    public ZShopGemItem[] _gemItems = new ZShopGemItem[NUMBER_OF_GEM_ITEMS];

    public void Init()
    {
        List<ZTableIapStore.Entry> iaps = ZTableManager.Instance.GetIapStore().entries;
        if (iaps == null || iaps.Count == 0)
            return;

        // Pack candidates need a nonzero order at index 0 and time left, and beginner packs also
        // need no prior purchase.
        List<ZTableIapStore.Entry> packs = iaps.FindAll(item => (
            item.GetRemoveAdsOrderByIndex(0) != 0 && 
            ZGameTableTools.GetPackLeftTime(item) > 0 && 
            (item.Type == "beginner" && ZGameTableTools.GetPurchaseCount(item) == 0 || item.Type != "beginner")
        ));

        if(packs.Count > 0)
        {
            packs.Sort((lhs, rhs) => {
                // Sorts ascending by subtraction, so the smallest order wins; for example, orders
                // 3 and 1 put the entry with 1 in the slot.
                return lhs.GetRemoveAdsOrderByIndex(0) - rhs.GetRemoveAdsOrderByIndex(0);
            });

            _packItem.Init(packs[0], this, "pop_up");
        }

        List<ZTableIapStore.Entry> gems = iaps.FindAll(item => item.GetRemoveAdsOrderByIndex(1) != 0);
        // With fewer than two gem entries, both gem slots stay as they were.
        if(gems.Count > 1)
        {
            gems.Sort((lhs, rhs) => {
                return lhs.GetRemoveAdsOrderByIndex(1) - rhs.GetRemoveAdsOrderByIndex(1);
            });

            _gemItems[0].Init(gems[0], this, "pop_up");
            _gemItems[1].Init(gems[1], this, "pop_up");
        }
    }

    public void OnShop()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
        dialog.SetSlot(ZBiLogic.SLOT_POP_UP);
    }
}
