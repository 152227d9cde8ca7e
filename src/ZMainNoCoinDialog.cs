/*
 * Shows the player's coins against a required amount, plus the gem balance, with a buy button that
 * opens the shop. While open it listens for added items. When coins arrive and now cover the need,
 * it sends the request event given to Init. OnClose removes the listener that Init registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainNoCoinDialog : ZGameDialogBase
{
    public Text txtCoin;
    public Text txtGem;

    public Color clrCurrent = Color.red;

    ZGameEvent _requestEvent;
    long _costGem;
    ZEventListener _elistener;
    long _need;

    public void Init(long current, long need, ZGameEvent request)
    {
        // The handle is kept so OnClose can unregister it.
        _elistener = GetEventComp().Listen<GameEvents.UserAddItem>(UserAddItem);
        _need = need;
        _requestEvent = request;
        Refresh(current, need);
    }

    public void BtnBuy_OnClick()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
        dialog.SetSlot(ZBiLogic.SLOT_NO_GEM);
    }

    void UserAddItem(GameEvents.UserAddItem e)
    {
        if(e.itemType == ZUserData.ItemType.COIN)
        {
            long current = Singleton<ZGameRuntime>.Instance.userData.GetCoins();
            
            // Refresh returns need minus current, so zero or less means there are enough coins;
            // for example, need 500 and current 520 gives -20.
            long check = Refresh(current, _need);
            if(check <= 0 && _requestEvent != null)
            {
                Trigger();
            }
        }
    }

    long Refresh(long current, long need)
    {
        long check = need - current;
        if (check > 0)
        {
            // The current amount is tinted with clrCurrent only while it is short of the need.
            txtCoin.text = string.Format("<color=#{0}>{1}</color>/{2}", ColorUtility.ToHtmlStringRGB(clrCurrent), current, need);
        }
        else
        {
            txtCoin.text = string.Format("{0}/{1}", current, need);
        }
        txtGem.text = Singleton<ZGameRuntime>.Instance.userData.GetGems().ToString();
        return check;
    }

    public override void OnClose()
    {
        base.OnClose();
        GetEventComp().RemoveListener(_elistener);
    }

    void Trigger()
    {
        ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
        if (_requestEvent != null)
        {
            GetEventComp().Send(_requestEvent);
        }
        else
        {
            GetEventComp().Send(GameEvents.Gem2Coin.Create(userData.GetCoins(), userData.GetGems()));
        }
    }
}
