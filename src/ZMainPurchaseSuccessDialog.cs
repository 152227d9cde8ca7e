/*
 * Confirms a store purchase. Init stores the store entry and a callback, then shows the entry's
 * title and gem count. It clones a hidden template row for each booster with a positive count. The
 * callback runs after the base close in OnClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainPurchaseSuccessDialog : ZGameDialogBase
{
    public Text title;
    public Text txtGem;
    public GameObject boosterItem;

    ZTableIapStore.Entry _entry;
    Action _callback;

    public void Init(ZTableIapStore.Entry entry, Action callback)
    {
        _entry = entry;
        _callback = callback;
        InitUI(entry);
    }

    void InitUI(ZTableIapStore.Entry entry)
    {
        if (title != null)
            ZLocalizeLabel.SetText(title, entry.Title);

        txtGem.text = entry.GemNum.ToString();

        // init boosters
        InitItems();
    }
    void InitItems()
    {
        if (boosterItem == null)
            return;

        // The template stays hidden; AddItem clones it under the same parent, so each visible row
        // is a copy.
        boosterItem.SetActive(false);

        _entry.ForAllBoosters((name, count) =>
        {
            if (count > 0)
            {
                AddItem(name, count);
            }
        });
    }

    void AddItem(string itemId, int count)
    {
        GameObject itemGo = GameObject.Instantiate(boosterItem, boosterItem.transform.parent, false);
        itemGo.SetActive(true);

        Image img = itemGo.transform.Find("Image").GetComponent<Image>();
        Text txtCount = itemGo.transform.Find("Text").GetComponent<Text>();

        if(itemId == "unlimited_energy")
        {
            // Unlimited energy counts are seconds shown as whole hours; for example, 7200 gives 2,
            // and 5400 truncates to 1.
            int hours = count / 3600;
            ZLocalizeLabel.SetText(txtCount, "TID_CODE_HOUR", hours);
        }
        else
        {
            txtCount.text = "x" + count;
        }
        // set icon
        ZTableBooster.Entry entry = ZTableManager.Instance.GetBoosterByID(itemId);
        string res = string.Empty;
        // The icon comes from the booster table first. Unlimited energy falls back to the item
        // table's icon for that item type, and with neither the clone keeps the template's image.
        if (entry != null)
        {
            res = entry.Resource;
        }
        else if(itemId == "unlimited_energy")
        {
            int unitItemId = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
            res = ZTableManager.Instance.GetItemByID(unitItemId).Icon;
        }

        if (res != string.Empty)
        {
            Sprite sp = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(res);

            if (sp != null)
                img.overrideSprite = sp;
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        if(_callback != null)
            _callback();
    }
}
