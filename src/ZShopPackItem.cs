/*
 * Shows one store pack: localized titles, gem count, booster list, icon, beginner or normal
 * styling and price. Limited-time packs also get a countdown. Init stores the entry and builds the
 * UI once. Update then only redraws the countdown text when the remaining time changes. Booster
 * rows are cloned from the hidden template boosterItem. Clicking the pack sends a buy request
 * tagged with the slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZShopPackItem : ZComponentBase
{
    public Text title;
    public Text title2;
    public Text txtGem;
    public Text txtTime;
    public GameObject boosterItem;
    public Image icon;
    public Text txtPrice;
    public GameObject beginnerObj;
    public GameObject normalObj;
    public GameObject markHot;
    public GameObject markBest;
    protected ZTableIapStore.Entry _entry;
    private int _packActiveTime;
    private ZGameDialogBase _parent;
    private string _slot;
    /// <summary>
    /// Starts at -1, so the first Update always writes the countdown text.
    /// </summary>
    private int _lastRemainTime = -1;

    public virtual void Init(ZTableIapStore.Entry entry, ZGameDialogBase parent, string slot)
    {
        _entry = entry;
        _parent = parent;
        _slot = slot;
        InitUI(entry);
    }

    private void InitUI(ZTableIapStore.Entry entry)
    {
        if (markHot != null)
            markHot.SetActive(entry.MarkType == 1);
        if (markBest != null)
            markBest.SetActive(entry.MarkType == 2);

        if (title != null)
            ZLocalizeLabel.SetText(title, entry.Title);

        if (title2 != null)
            ZLocalizeLabel.SetText(title2, entry.Title);

        txtGem.text = entry.GemNum.ToString();
        if (txtTime != null)
        {
            // Only packs with a positive LimitdTime load their activation time. Other packs keep
            // it at 0, which turns the countdown in Update off.
            if (entry.LimitdTime > 0)
            {
                txtTime.gameObject.SetActive(true);
                _packActiveTime = Singleton<ZGameRuntime>.Instance.userData.iapData.GetProductActiveTime(entry.Id);
            }
            else
            {
                txtTime.gameObject.SetActive(false);
            }
        }
        InitItems();
        if (!string.IsNullOrEmpty(entry.IconRes) && icon != null)
        {
            icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
        }

        // Entries of Type "beginner" show beginnerObj, and all others show normalObj.
        var isBeginner = entry.Type == "beginner";
        if (beginnerObj != null)
            beginnerObj.SetActive(isBeginner);
        if (normalObj != null)
            normalObj.SetActive(!isBeginner);

        UpdatePrice();

        GetEventComp().Listen<GameEvents.IAP_InitSuccess>(evt =>
        {
            if (this.gameObject != null)
                UpdatePrice();
        });
    }

    protected virtual void UpdatePrice()
    {
        txtPrice.text = "$" + _entry.PurchaseDollar;
    }

    void Update()
    {
        if (_packActiveTime <= 0)
            return;

        // Time left equals the limit minus the time since activation. For example, a limit of 3600
        // activated at 1000 and checked at 2800 leaves 1800. Negative results are clamped to 0.
        var remainTime = _entry.LimitdTime - ZTimeUtils.GetLocalStableTime() + _packActiveTime;
        if (remainTime < 0)
        {
            remainTime = 0;
        }

        // Only rewrites the text when the value changes. At zero it shows "00:00" instead of a
        // formatted duration.
        if (_lastRemainTime != remainTime)
        {
            if (remainTime > 0)
            {
                if (txtTime != null)
                    txtTime.text = GameUtils.DurationToHMS(remainTime);
            }
            else
            {
                if (txtTime != null)
                    txtTime.text = "00:00";
            }
            _lastRemainTime = remainTime;
        }
    }

    private void InitItems()
    {
        // The template row stays hidden, and one active clone is added for each booster with a
        // positive count.
        boosterItem.SetActive(false);
        _entry.ForAllBoosters((name, count)=> {
            if (count > 0)
                AddItem(name, count);
           });        
    }

    private void AddItem(string itemId, int count)
    {
        var go = GameObject.Instantiate(boosterItem, boosterItem.transform.parent, false);
        go.SetActive(true);
        string txts;
        var text = go.transform.Find("Text").GetComponent<Text>();
        if (itemId == "unlimited_energy")
        {
            // Unlimited energy counts are turned into whole hours. For example, 7200 shows as 2
            // hours and 5400 as 1. Other items show "x<count>".
            var hours = count / (60 * 60);
            ZLocalizeLabel.SetText(text, "TID_CODE_HOUR", hours);
        }
        else
        {
            txts = "x" + count;
            text.text = txts;
        }

        var boosterEntry = ZTableManager.Instance.GetBoosterByID(itemId);
        var resourcePath = string.Empty;
        if (boosterEntry != null)
        {
            resourcePath = boosterEntry.Resource;
        }
        else if (itemId == "unlimited_energy")
        {
            var itemId2 = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
            var itemEntry = ZTableManager.Instance.GetItemByID(itemId2);
            resourcePath = itemEntry.Icon;
        }
        if (resourcePath != string.Empty)
        {
            var image = go.transform.Find("Image").GetComponent<Image>();
            var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(resourcePath);
            if (sprite != null) image.overrideSprite = sprite;
        }
    }

    public void OnBuy()
    {
        GetEventComp().Send(GameEvents.IAP_BuyProduct.Create(_entry.Id, _slot));
        var parent = _parent as ZMainShopDialog;
        if (parent != null)
            parent.hasPurchaseAction = true;
    }
}
