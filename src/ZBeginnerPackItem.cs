/*
 * Fills one pack card in the store from an IAP table entry: title, gem count, one cloned row per
 * booster, icon, two prices, bought state and an optional countdown refreshed by a repeating
 * timer. Init must run first, since every other method reads the stored entry. Buying only
 * forwards the entry id and slot as an event.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ZBeginnerPackItem : ZComponentBase
{
    public Text title;
    public Text txtGem;
    public Text txtTime;
    public GameObject boosterItem;
    public Image icon;
    public Text txtPrice;
	public Text txtOrgPrice;
    public Text txtExtra;
    public Button boughtButton;
    public GameObject boughtRoot;
    protected ZTableIapStore.Entry _entry;
    private int _lastRemainTime = -1;
    /// <summary>
    /// Activation time of the product from the user's IAP data, used as the start of the countdown;
    /// it is only read for time-limited entries.
    /// </summary>
    private int _packActiveTime;
    private string _slot;

    public virtual void Init(ZTableIapStore.Entry entry, string slot)
    {
        _entry = entry;
        _slot = slot;
        InitUI(entry);
    }
    
    private void InitUI(ZTableIapStore.Entry entry)
    {
        ZLocalizeLabel.SetText(title, entry.Title);
        txtGem.text = entry.GemNum.ToString();
        // txtTime is optional; cards without it skip both the time lookup and the timer.
        if (txtTime != null)
        {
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
        if (!string.IsNullOrEmpty(entry.IconRes))
        {
            icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
        }

        ZLocalizeLabel.SetText(txtExtra, "TID_CODE_BEGINNER_PACK_EXTRA", _entry.ExtraPercent);
        UpdatePrice();
        // Any earlier purchase disables buying and shows the bought marker.
        if (ZGameTableTools.GetPurchaseCount(_entry) > 0)
        {
            boughtButton.interactable = false;
            boughtRoot.SetActive(true);
        }
        else
        {
            boughtButton.interactable = true;
            boughtRoot.SetActive(false);
        }

        if (txtTime != null)
        {
            UpdateTime();
            ElsaDex.ZTimerManager.ScheduleTimedCallback(gameObject, 1, UpdateTime);
        }
    }

    protected virtual void UpdatePrice()
    {
        float extraPer = _entry.ExtraPercent;
        float orgPrice = _entry.PurchaseDollar;
        string orgPriceText = "$" + _entry.PurchaseDollar;
        txtPrice.text = orgPriceText;
        // txtPrice keeps the table price, while txtOrgPrice gets it raised by ExtraPercent and
        // rounded up to one decimal: 4.99 with 100% gives 9.98, then Ceil(99.8)/10 = 10.0,
        // formatted as 10.00.
        float activePrice = orgPrice * (1 + extraPer / 100);
        activePrice = Mathf.Ceil(activePrice * 10) / 10; //去掉第二位小数
        string activePriceString = GameUtils.ToLocalizedString(activePrice, "F2");
        if (!string.IsNullOrEmpty(orgPriceText))
        {
            string regStr = @"[0123456789.,]+";
            // The regex swaps the number run in "$4.99" for the new string and keeps the currency
            // sign, giving "$10.00".
            txtOrgPrice.text = Regex.Replace(orgPriceText, regStr, activePriceString);
        }
        else
        {
            txtOrgPrice.text = "$" + activePriceString;
        }
    }
    /// <summary>
    /// 进入商城界面时检测间隔
    /// </summary>
    private bool UpdateTime()
    {
        // Time left since the product was activated: a limit of 86400 activated 3600 seconds ago
        // leaves 82800, and negative results are held at 0.
        int remainTime = _entry.LimitdTime - ZTimeUtils.GetLocalStableTime() + _packActiveTime;
        if (remainTime < 0)
        {
            remainTime = 0;
        }
        // The label is rewritten only when the second count changes.
        if (remainTime != _lastRemainTime)
        {
            if (remainTime > 0)
            {
                txtTime.text = GameUtils.DurationToHMS(remainTime);
            }
            else
            {
                txtTime.text = "00:00";
            }
            _lastRemainTime = remainTime;
        }
        return false;
    }

    private void InitItems()
    {
        // The template stays hidden; only its clones are shown.
        boosterItem.SetActive(false);
        _entry.ForAllBoosters((name, count) =>
        {
            if (count > 0)
            {
                AddItem(name, count);
            }
        });
    }

    private void AddItem(string itemId, int count)
    {
        var item = Instantiate(boosterItem, boosterItem.transform.parent, false);
        item.SetActive(true);
        var txt = item.transform.Find("Text").GetComponent<Text>();
        if (itemId == "unlimited_energy")
        {
            // Unlimited energy counts seconds, and integer division shows whole hours, so 5400
            // reads as 1 hour.
            int hour = count / 3600;
            ZLocalizeLabel.SetText(txt, "TID_CODE_HOUR", hour);
        }
        else
        {
            txt.text = "x" + count;
        }

        string spritePath = string.Empty;
        var boosterEntry = ZTableManager.Instance.GetBoosterByID(itemId);
        // 无限时间是属于道具表之外的，因此需要单独取一张图
        if (boosterEntry != null)
        {
            spritePath = boosterEntry.Resource;
        }
        else if (itemId == "unlimited_energy")
        {
            int unlimitedEnergyID = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
            spritePath = ZTableManager.Instance.GetItemByID(unlimitedEnergyID).Icon;
        }

        // If neither table gives a path, the clone keeps the template's image.
        if (spritePath != string.Empty)
        {
            var img = item.transform.Find("Image").GetComponent<Image>();
            var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(spritePath);
            if (sprite != null)
            {
                img.overrideSprite = sprite;
            }   
        }
    }
    
    public void OnBuy()
    {
        GetEventComp().Send(GameEvents.IAP_BuyProduct.Create(_entry.Id, _slot));
    }
}
