/*
 * Decides when the beginner-pack detail dialog may pop up, and opens it. Automatic pops must pass
 * a chain of gates and are limited to one per local calendar day, with the date kept both in a
 * field and in PlayerPrefs. A direct show request skips all gates. On game start and on login, it
 * also calls InitProduct for every IAP store entry, passing the current stable time for
 * time-limited ones and 0 for the rest.
 */
using UnityEngine;

public class ZBeginnerPackLogic : ZLogicBase
{
	public const string SHOWN_KEY = "beginner_pack_pop_date";
    private int _lastShowDialogDate;

    protected override void registerEvents()
    {
        var gameEventComp = GetEventComp();
        _lastShowDialogDate = PlayerPrefs.GetInt(SHOWN_KEY, 0);
        gameEventComp.Listen<GameEvents.GameStart>(evt => { InitIapData(); });
        gameEventComp.Listen<GameEvents.LoginFinished>(evt => { InitIapData(); });
        gameEventComp.Listen<GameEvents.TryPopDialog>(evt =>
        {
            if (evt.eventType != ZPopDialogLogic.PopEvent.beginner_pack)
            {
                return;
            }

            int today = ZTimeUtils.TimeToDateInt(System.DateTime.Now);
            // A pop already shown today stops here.
            if (today == _lastShowDialogDate)
            {
                return;
            }

            if (!ZGameTableTools.IsBeginnerPackUnlocked())
            {
                return;
            }

            if (!ZGameTableTools.HasActiveBeginnerPack())
            {
                return;
            }

            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            // Under the retry-without-energy condition, the pack only pops when energy is 0 or
            // below.
            if (evt.condition == ZPopDialogLogic.PopCondition.m3_retry_no_energy)
            {
                long energy = userData.energyData.curValue;
                if (energy > 0)
                {
                    return;
                }
            }

            // The date is recorded before the dialog opens, so the pop counts for today even if
            // the dialog cannot be shown.
            _lastShowDialogDate = today;
            PlayerPrefs.SetInt(SHOWN_KEY, today);
            evt.trigger(ShowDialog());
        });

        gameEventComp.Listen<GameEvents.BeginnerPackClearPref>(evt =>
        {
            // Clears the stored date both in memory and in PlayerPrefs.
            PlayerPrefs.SetInt(SHOWN_KEY, 0);
            _lastShowDialogDate = 0;
        });

        gameEventComp.Listen<GameEvents.BeginnerPackShowDialog>(evt => { ShowDialog(); });
    }

    private ZMainBeginnerPackDetailDialog ShowDialog()
    {
        GetEventComp().Send(GameEvents.ZGB_SendBeginnerBi.Create());

        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Beginner_Pack_Detail_Dialog", null) as ZMainBeginnerPackDetailDialog;
        if (dialog != null)
        {
            dialog.Init();
        }
        // Null if the pushed dialog is not a ZMainBeginnerPackDetailDialog; TryPopDialog passes
        // this result to evt.trigger as is.
        return dialog;
    }
    private void InitIapData()
    {
        var entries = ZTableManager.Instance.GetIapStore().entries;
        foreach (var entry in entries)
        {
            if (entry.LimitdTime > 0)
            {
		        Singleton<ZGameRuntime>.Instance.userData.iapData.InitProduct(entry.Id, ZTimeUtils.GetLocalStableTime());   
            }
            else
            {
		        Singleton<ZGameRuntime>.Instance.userData.iapData.InitProduct(entry.Id, 0);
            }
        }
    }
}
