/*
 * Runs the seven-day login reward feature on the event bus. registerEvents hooks listeners that
 * unlock a new day on each daily refresh and unlock day one once the feature opens. Other
 * listeners grant and claim the rewards when the dialog reports a claim, and answer requests to
 * pop the dialog. After each state change, the code refreshes the menu button's notify mark and
 * visibility and the SevenRewardHasNew property. Every check goes through IsUnlocked, which asks
 * ZNewFeatureUtils about "seven_days_login".
 */
using System;
using UnityEngine;

public class ZSevenDaysRewardLogic : ZLogicBase
{
    private bool _hasShowedDialog;

    private int _lastShowDialogDate;
    /// <summary>
    /// PlayerPrefs key for the last date the dialog was auto-shown, stored as the int from
    /// ZTimeUtils.TimeToDateInt.
    /// </summary>
    public const string SHOWN_KEY = "seven_days_pop_date";

    private void NotifyNewReward()
    {
        var rewardData = Singleton<ZGameRuntime>.Instance.userData.sevenDaysData;
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.SEVEN_DAYS, IsUnlocked() && rewardData.HasNewReward());
        GetEventComp().NotifyProperty<GameEvents.SevenRewardHasNew>();
    }

    private void NotifyButtonVisible()
    {
        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.SEVEN_DAYS, IsButtonVisible());
    }

    protected override void registerEvents()
    {
        _lastShowDialogDate = PlayerPrefs.GetInt(SHOWN_KEY, 0);
        var ec = GetEventComp();
        // The instance is captured once for the listeners below. NormalDayRefresh and
        // TryUnlockFeature look it up again through the runtime.
        var data = Singleton<ZGameRuntime>.Instance.userData.sevenDaysData;
        // The property value combines the feature lock with HasNewReward, the same test the menu
        // button mark uses.
        ec.DefineProperty<GameEvents.SevenRewardHasNew>(() => GameEvents.SevenRewardHasNew.Create(IsUnlocked() && data.HasNewReward()));
        ec.Listen<GameEvents.LoginFinished>(evt =>
        {
            NotifyNewReward();
            NotifyButtonVisible();
            GetEventComp().NotifyProperty<GameEvents.SevenRewardHasNew>();
            Debug.LogFormat("seven data: {0}", data.ToJson().ToString());
        });
        ec.Listen<GameEvents.GameToHome>(evt =>
        {
        });
        ec.Listen<GameEvents.SevenRewardReceive>(evt =>
        {
            if (!data.HasNewReward())
            {
                NotifyNewReward();
                return;
            }
            var ItemIds = ZTableManager.Instance.Get7daysLogin().entries;
            // Grants one table entry per unclaimed day, animated from the dialog item's position.
            // The loop stops at any day past the table's length.
            for (int i = data.lastGotDays; i < data.lastUnlockDays; ++i)
            {
                Transform receiver = null;
                if (evt.getTransCallback != null)
                {
                    receiver = evt.getTransCallback(i);
                }
                if (i >= ItemIds.Count) break;
                var entry = ItemIds[i];
                ec.Send(GameEvents.UserAddItemWithAnim.Create(entry.ItemId, entry.ItemNum, "seven_login", receiver.position));
            }
            ec.Send(GameEvents.PlaySound.Create("ui_7days"));
            // Claiming after the grants raises lastGotDays. The notify that follows then clears
            // the mark, and once all seven days are claimed the button hides.
            data.ClaimReward();
            NotifyNewReward();
            NotifyButtonVisible();
            Debug.LogFormat("seven data: {0}", data.ToJson().ToString());
        });
        ec.Listen<GameEvents.SevenShowDialog>(evt =>
        {
            Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_7days_Dialog");
        });
        ec.Listen<GameEvents.TryPopDialog>(evt =>
        {
            if (evt.eventType != ZPopDialogLogic.PopEvent.seven_days) return;
            var today = ZTimeUtils.TimeToDateInt(DateTime.Now);
            // The date is stored only when the dialog is shown. The trigger receives the dialog,
            // or null when none is shown.
            if (ShouldShowDialog())
            {
                _lastShowDialogDate = today;
                PlayerPrefs.SetInt(SHOWN_KEY, today);
                evt.trigger(ShowDialog());
            }
            else
            {
                evt.trigger(null);
            }
        });
        ec.Listen<GameEvents.NormalDayRefresh>(evt =>
        {
            NotifyButtonVisible();
            if (IsUnlocked())
            {
                // Unlocks one more day per daily refresh, capped at MAX_DAYS by UpdateReward.
                Singleton<ZGameRuntime>.Instance.userData.sevenDaysData.UpdateReward();
                NotifyNewReward();
            }
        });
        ec.Listen<GameEvents.NormalDayNotRefreshWhenLogin>(evt =>
        {
            NotifyButtonVisible();
            TryUnlockFeature(data);
        });
        ec.Listen<UserDataProps.Level>(evt =>
        {
			NotifyButtonVisible();
			TryUnlockFeature(data);
        });
        ec.Listen<GameEvents.NewFeatureShown>(evt =>
        {
            if (evt.entry.Id == "seven_days_login")
            {
                ShowDialog();
            }
        });
    }

    private void TryUnlockFeature(ZSevenDaysRewardData data)
    {
        // A lastUnlockDays of 0 means no day has been unlocked yet, so this opens day one for a
        // logged-in user with the feature open. Later calls find the value nonzero and do nothing.
        if (Singleton<ZGameRuntime>.Instance.hasLoggedIn && data.lastUnlockDays == 0 && IsUnlocked())
        {
            Singleton<ZGameRuntime>.Instance.userData.sevenDaysData.UpdateReward();
            NotifyNewReward();
        }
    }

    private ZSevenDaysRewardDialog ShowDialog()
    {
        return Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_7days_Dialog") as ZSevenDaysRewardDialog;
    }

    private bool IsButtonVisible()
    {
        // Hidden once lastGotDays reaches MAX_DAYS, which means all seven days are claimed.
        return Singleton<ZGameRuntime>.Instance.hasLoggedIn && IsUnlocked() && !IsAllClaimed();
    }

    private bool IsUnlocked()
    {
        return ZNewFeatureUtils.IsFeatureUnlocked("seven_days_login");
    }

    private bool IsAllClaimed()
    {
        var data = Singleton<ZGameRuntime>.Instance.userData.sevenDaysData;
        return data.lastGotDays >= ZSevenDaysRewardData.MAX_DAYS;
    }

    private bool ShouldShowDialog()
    {
        return !_hasShowedDialog
            && IsUnlocked()
            && Singleton<ZGameRuntime>.Instance.userData.sevenDaysData.HasNewReward()
            && !Singleton<ZGameRuntime>.Instance.isOffline;
    }
}
