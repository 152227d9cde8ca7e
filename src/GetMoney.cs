/*
 * Dialog that shows a coin reward and grants it on close. Open stores the amount and sets the
 * label, and OnClose sends an animated coin-add event with that amount.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetMoney : ZGameDialogBase {
    public Text t;
    private int money;
    public void Open(int money) {
        this.money = money;
        t.text = "You have got " + money;
    }

    public override void OnClose() {
        base.OnClose();
        ZUserDataLogic.instance.GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, money,"tool"));

    }
}
