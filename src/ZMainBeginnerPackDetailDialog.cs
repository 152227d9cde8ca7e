/*
 * Fills the beginner-pack slots from table entries on Start, hides unused slots, and closes itself
 * when a purchase is verified. Closing always sends BeginnerPackDialogClosed before the base close
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainBeginnerPackDetailDialog : ZGameDialogBase
{
    public ZBeginnerPackItem[] items;

    void Start()
    {
        var entries = ZGameTableTools.GetBeginnerPackEntries();
        // Pairs entries with slots up to the shorter length, so extra entries get no slot.
        for (int i = 0; i < entries.Length && i < items.Length; i++)
        {
            var entry = entries[i];
            var item = items[i];
            item.Init(entry, "pop_up");
        }

        // Runs only when there are more slots than entries.
        for (int i = entries.Length; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        var evtComp = GetEventComp();
        evtComp.Listen<GameEvents.IAP_PurchaseVerified>((evt) =>
        {
            if (this.gameObject != null)
            {
                this.OnClose();
            }
        });
    }

    public void Init()
    {

    }

    public override void OnClose()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.BeginnerPackDialogClosed>.Create());

        base.OnClose();
    }
}
