/*
 * Shows one gem product from the store table, with hot or best marks, icon, gem count and dollar
 * price. Clicking it sends a buy request tagged with the slot and flags the owning shop dialog.
 * The price is refreshed again after IAP initialisation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZShopGemItem : ZComponentBase
{    
    public GameObject markHot;
    public GameObject markBest;
    public Image icon;
    public Text txtGem;
    public Text txtPrice;
    private ZGameDialogBase _parent;
    private string _slot;
    protected ZTableIapStore.Entry _entry;

    public virtual void Init(ZTableIapStore.Entry entry, ZGameDialogBase parent, string slot)
    {
        _entry = entry;
        _parent = parent;
        _slot = slot;
        InitUI(entry);

        // Each Init call adds another listener, and the price is redrawn when IAP finishes
        // initialising.
        GetEventComp().Listen<GameEvents.IAP_InitSuccess>(evt =>
        {            
            UpdatePrice();
        });
        GetEventComp().Listen<GameEvents.IAP_PurchaseVerified>(evt =>
        {
        });
    }

    private void InitUI(ZTableIapStore.Entry entry)
    {
        if (markHot != null)
            markHot.SetActive(entry.MarkType == 1);
        if (markBest != null)
            markBest.SetActive(entry.MarkType == 2);

        var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
        if (sprite != null)
        {
            icon.overrideSprite = sprite;
        }

        txtGem.text = entry.GemNum.ToString(); ;
        UpdatePrice();
    }

    private void UpdatePrice()
    {
        txtPrice.text = "$" + _entry.PurchaseDollar;
    }

    public void OnBuy()
    {
        GetEventComp().Send(GameEvents.IAP_BuyProduct.Create(_entry.Id, _slot));
        var parent = _parent as ZMainShopDialog;
        // Only a ZMainShopDialog parent records that a purchase was attempted. Other parents are
        // ignored.
        if (parent != null)
            parent.hasPurchaseAction = true;
    }
}
