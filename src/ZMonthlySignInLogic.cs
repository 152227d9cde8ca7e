/*
 * Turns sign-in events into rewards. The daily sign-in grants the configured item for today's day
 * index, and the bonus claim grants the month's item once the claimed-day count reaches the
 * configured minimum. Both read and update the runtime's ZMonthlySignInData and report results by
 * sending further events. The dialog opens either from the pop-dialog queue or when the feature is
 * shown as new.
 */
using System;
using UnityEngine;

public class ZMonthlySignInLogic : ZLogicBase
{
    protected override void registerEvents()
    {
        var evtComp = GetEventComp();
        // These listeners drop the bool results of MonthlySignIn and ClaimMonthlySignInBonus.
        evtComp.Listen<GameEvents.MonthlySignIn>(evt => this.MonthlySignIn());
        evtComp.Listen<GameEvents.ClaimMonthlySignInBonus>(evt => this.ClaimMonthlySignInBonus());
        evtComp.Listen<GameEvents.TryPopDialog>(evt =>
        {
            if (evt.eventType != ZPopDialogLogic.PopEvent.monthly_signin)
            {
                return;
            }
            // Pops only where the entrance shows (online, feature unlocked) and while today is
            // unsigned; otherwise the queue goes on at once.
            var runtime = Singleton<ZGameRuntime>.Instance;
            if (runtime.isOffline
                || !ZNewFeatureUtils.IsFeatureUnlocked(ZNewFeatureUtils.Feature_Monthly_Sign_In)
                || runtime.userData.monthlySignInData.IsDayClaimed(ZTimeUtils.GetNormalRefreshTime().Day))
            {
                // Once the event type matches, each path calls evt.trigger once, passing null when
                // no dialog is shown.
                evt.trigger(null);
                return;
            }
            evt.trigger(ShowDialog());
        });
        evtComp.Listen<GameEvents.NewFeatureShown>(evt =>
        {
            if (evt.entry.Id == ZNewFeatureUtils.Feature_Monthly_Sign_In)
            {
                ShowDialog();
            }
        });
    }

    private ZMainMonthlySignInDialog ShowDialog()
    {
        // Init runs on every show, for both callers above.
        var dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Monthly_Login_Dialog") as ZMainMonthlySignInDialog;
        dialog.Init();
        return dialog;
    }

    private bool MonthlySignIn()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var monthlySignInData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;
        // IsDayClaimed refreshes the month first, so on the first sign-in of a new month the old
        // flags are cleared before this check.
        var isClaimed = monthlySignInData.IsDayClaimed(now.Day);
        if (isClaimed)
        {
            return false;
        }

        ZTableMonthlySignIn.Entry configEntry = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
        // Day 1 reads index 0 of the config's day items.
        var itemId = configEntry.GetDayItemIdByIndex(now.Day - 1);
        var itemNum = configEntry.GetDayItemNumByIndex(now.Day - 1);
        var item = ZTableManager.Instance.GetItemByID(itemId);
        this.GetEventComp()
            .Send(GameEvents.UserResSyncPause.Create(ZUserDataUtils.GetSubType(item)));
        this.GetEventComp().Send(GameEvents.UserAddItem.Create(itemId, itemNum, "monthly"));
        // Set after the grant, so the ClaimedCount in the report below already includes today.
        monthlySignInData.SetClaimedFlag();
        this.GetEventComp()
            .Send(GameEvents.MonthlySignInDataClaimed.Create(now.Day, itemId));

        var dtCfg = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.MonthlySignIn);
        var taskId = Convert.ToInt32(dtCfg.Id);
        // Each successful sign-in adds one step to the daily task configured for MonthlySignIn.
        this.GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(taskId, 1));
        this.GetEventComp().Send(GameEvents.ZGB_SendMonthlyBi.Create(ZTimeUtils.GetServerUTCTime(), itemId.ToString()+"_"+itemNum.ToString(), monthlySignInData.ClaimedCount()));
        this.GetEventComp().Send(GameEvents.PlaySound.Create("ui_monthly", 1));

        return true;
    }

    private bool ClaimMonthlySignInBonus()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        ZTableMonthlySignIn.Entry configEntry = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
        var itemId = configEntry.MonthlyItemId;
        var itemNum = configEntry.MonthlyItemNum;
        var monthlySignInData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;
        var isClaimed = monthlySignInData.MonthlyBonusClaimed();
        if (isClaimed)
        {
            return false;
        }

        // Repeats the lookup made for configEntry, with the same year and month.
        ZTableMonthlySignIn.Entry configEntry2 = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
        var todaySignCount = monthlySignInData.ClaimedCount();
        if (todaySignCount >= configEntry2.MinSignInTimes)
        {
            var item = ZTableManager.Instance.GetItemByID(itemId);
            // Only FURNITURE rewards pause resource sync and open the reward dialog after the
            // grant; other items are only added.
            var needRefresh = ZUserDataUtils.GetSubType(item) == ZUserData.ItemType.FURNITURE;
            if (needRefresh)
            {
                this.GetEventComp()
                    .Send(GameEvents.UserResSyncPause.Create(ZUserDataUtils.GetSubType(item)));
            }
            this.GetEventComp().Send(GameEvents.UserAddItem.Create(itemId, itemNum, "monthly"));
            monthlySignInData.ClaimMonthlyBonus();
            this.GetEventComp()
                .Send(GameEvents.MonthlySignInBonusClaimed.Create(itemId));
            this.GetEventComp().Send(GameEvents.ZGB_SendMonthlyRewardBi.Create(itemId.ToString()+"_"+itemNum.ToString()));
            if (needRefresh)
            {
                var rewDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Monthly_Reward_Dialog") as ZMainMonthlyRewardDialog;
                // The icon comes from the first lookup, configEntry.
                rewDialog.Init(itemId, configEntry.MonthlyItemIcon);
            }
            return true;
        }

        return false;
    }
}
