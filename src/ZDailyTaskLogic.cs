using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily quests: counts task progress from the game's events, claims a finished task's activity
/// and an activity chest, sends the player where a task is done, and starts each new normal day
/// (the day that turns at ZTimeUtils.REFRESH_HOUR_UTC, as ZTimeUtils.GetNormalRefreshTime counts it).
/// </summary>
public class ZDailyTaskLogic : ZLogicBase
{
    private const float CHECK_DAY_INTERVAL = 1f;

    private bool _isLoginFinished = false;
    private float _checkDayTimer = 0;

    private ZUserData userData
    {
        get { return Singleton<ZGameRuntime>.Instance.userData; }
    }

    protected override void registerEvents()
    {
        var ec = GetEventComp();

        ec.Listen<GameEvents.DailyTaskProgressAdded>(evt =>
        {
            AddProgress(evt.taskId, evt.deltaProgress);
        });

        ec.Listen<GameEvents.ClaimDailyTaskActivity>(evt =>
        {
            ClaimActivity(evt.taskId);
        });

        ec.Listen<GameEvents.ClaimDailyTaskChest>(evt =>
        {
            ClaimChest(evt.chestId);
        });

        ec.Listen<GameEvents.DailyTaskGo>(evt =>
        {
            GoForTask(evt.cfg);
        });

        ec.Listen<GameEvents.LoginFinished>(evt =>
        {
            _isLoginFinished = true;
            _checkDayTimer = 0;
            CheckNormalDay(true);
        });
    }

    private void Update()
    {
        if (!_isLoginFinished)
        {
            return;
        }

        _checkDayTimer += Time.deltaTime;
        if (_checkDayTimer < CHECK_DAY_INTERVAL)
        {
            return;
        }
        _checkDayTimer = 0;

        CheckNormalDay(false);
    }

    /// <summary>
    /// Progress is added to the task's stored count; the row is redrawn, and the entrance learns
    /// when this addition is the one that finishes the task.
    /// </summary>
    private void AddProgress(int taskId, int delta)
    {
        if (delta <= 0)
        {
            return;
        }

        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        if (cfg == null)
        {
            return;
        }

        var data = userData.dailyTaskData;
        bool justAccomplished = data.AddProgress(taskId, delta);
        if (!justAccomplished)
        {
            // The data saves itself only when a task is finished; partial progress is saved here.
            userData.NotifyDataChange();
        }

        var ec = GetEventComp();
        ec.Send(GameEvents.DailyTaskProgressUpdated.Create(taskId, data.GetProgress(taskId)));
        if (justAccomplished)
        {
            ec.Send(GameEvents.DailyTaskProgressAccomplished.Create(taskId));
        }
        ec.Send(GameEvents.DailyTaskListRefresh.Create(taskId));
    }

    /// <summary>
    /// A finished, unclaimed task gives its activity (daily and weekly) and its item, once.
    /// </summary>
    private void ClaimActivity(int taskId)
    {
        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        if (cfg == null)
        {
            return;
        }

        var data = userData.dailyTaskData;
        if (data.IsDailyTaskClaimed(taskId))
        {
            return;
        }

        int beforeActivity = data.DailyActivity();
        if (!data.ClaimDailyActivity(taskId))
        {
            return;
        }

        var ec = GetEventComp();
        int rewardGem = 0;
        var itemCfg = ZTableManager.Instance.GetItemByID(cfg.RewardItem1);
        if (itemCfg != null && cfg.RewardItemNum1 > 0)
        {
            if (ZUserDataUtils.GetSubType(itemCfg) == ZUserData.ItemType.GEM)
            {
                rewardGem = cfg.RewardItemNum1;
            }
            ec.Send(GameEvents.UserAddItemWithAnim.Create(cfg.RewardItem1, cfg.RewardItemNum1, "daily_quest"));
        }

        ec.Send(GameEvents.ZGB_SendDailyQuestBi.Create(cfg.Id, cfg.Type, beforeActivity, data.DailyActivity(), rewardGem, data.DailyActivity(), data.WeeklyActivity()));

        // The views are told last: the list re-sorts with the claimed task at the bottom, and the
        // activity bar and chests are redrawn.
        ec.Send(GameEvents.DailyTaskListRefresh.Create(taskId));
        ec.Send(ZGameEventBase<GameEvents.DailyTaskListRefreshAll>.Create());
        ec.Send(ZGameEventBase<GameEvents.DailyTaskActivityRefreshed>.Create());
    }

    /// <summary>
    /// A daily chest opens against today's activity, any other type against the week's; each slot
    /// of the chest with a count is given.
    /// </summary>
    private void ClaimChest(int chestId)
    {
        var cfg = ZGameTableTools.GetChestItem(chestId);
        if (cfg == null)
        {
            return;
        }

        var data = userData.dailyTaskData;
        bool isDaily = cfg.Type == "daily";
        bool claimed = isDaily ? data.ClaimDailyChest(chestId) : data.ClaimWeeklyChest(chestId);
        if (!claimed)
        {
            return;
        }

        var ec = GetEventComp();
        string slot = isDaily ? "daily_activity" : "weekly_activity";
        var rewards = new Dictionary<int, int>();
        for (int i = 0; i < cfg._RewardItemCount; ++i)
        {
            int itemNum = cfg.GetRewardItemNumByIndex(i);
            if (itemNum <= 0)
            {
                continue;
            }
            int itemId = cfg.GetRewardItemByIndex(i);
            int oldNum;
            rewards.TryGetValue(itemId, out oldNum);
            rewards[itemId] = oldNum + itemNum;
            ec.Send(GameEvents.UserAddItemWithAnim.Create(itemId, itemNum, slot));
        }

        ec.Send(GameEvents.ZGB_SendChestOpenBi.Create(slot, chestId, "free", 0, userData.GetGems(), rewards));
        ec.Send(ZGameEventBase<GameEvents.DailyTaskActivityRefreshed>.Create());
    }

    /// <summary>
    /// Opens where the task is done: the level start for the match-3 tasks and for spending gems
    /// (boosters), the home for spending coins, the friends for sending energy, and the monthly
    /// sign-in for signing in.
    /// </summary>
    private void GoForTask(ZTableDailyQuest.Entry cfg)
    {
        if (cfg == null)
        {
            return;
        }

        var ec = GetEventComp();
        switch ((ZDailyTaskType)cfg.Type)
        {
            case ZDailyTaskType.CostNCoins:
                ec.Send(ZGameEventBase<GameEvents.GoBackToMySweetHome>.Create());
                break;
            case ZDailyTaskType.SendNEnergies:
                ec.Send(ZGameEventBase<GameEvents.ShowFriendsDialog>.Create());
                break;
            case ZDailyTaskType.MonthlySignIn:
                PushDialogForTask("Main_Monthly_Login_Dialog", cfg.Id);
                break;
            default:
                PushDialogForTask("Game_Start_Dialog", cfg.Id);
                break;
        }
    }

    private void PushDialogForTask(string dialogName, int taskId)
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog(dialogName);
        if (dialog != null)
        {
            dialog.InitForDailyTask(taskId);
        }
    }

    /// <summary>
    /// A normal day later than the last one refreshed starts a new day: today's tasks, activity
    /// and chests are cleared (the week's too when the week changed) and NormalDayRefresh is sent.
    /// At login, the same day sends NormalDayNotRefreshWhenLogin instead.
    /// </summary>
    private void CheckNormalDay(bool whenLogin)
    {
        var ec = GetEventComp();
        DateTime today = ZTimeUtils.GetNormalRefreshTime().Date;
        DateTime lastDay = ZTimeUtils.TimeStampToUtcDateTime(userData.lastRefreshNormalTime).Date;

        if (today <= lastDay)
        {
            if (whenLogin)
            {
                ec.Send(ZGameEventBase<GameEvents.NormalDayNotRefreshWhenLogin>.Create());
            }
            return;
        }

        bool newWeek = WeekStart(today) > WeekStart(lastDay);
        userData.lastRefreshNormalTime = ZTimeUtils.UtcDateTimeToTimeStamp(today);
        userData.dailyTaskData.RefreshDailyTask(newWeek);

        ec.Send(ZGameEventBase<GameEvents.NormalDayRefresh>.Create());
        ec.Send(ZGameEventBase<GameEvents.DailyTaskListRefreshAll>.Create());
        ec.Send(ZGameEventBase<GameEvents.DailyTaskActivityRefreshed>.Create());
    }

    private static DateTime WeekStart(DateTime day)
    {
        return day.AddDays(-ZTimeUtils.GetDayFromMonday(day.DayOfWeek));
    }
}
