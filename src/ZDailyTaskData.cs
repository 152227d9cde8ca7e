/*
 * Keeps one player's daily and weekly task state: per-task progress, daily and weekly activity
 * points, and which tasks and chests have been claimed, all saved through the field-attribute
 * serializer in FromJson and ToJson. Progress comes in through AddProgress or SetProgress and is
 * read back capped at the task's Param target. ClaimDailyActivity turns a finished task into
 * activity points that feed both counters, and chests unlock when a counter reaches their
 * RequestActivityNum. CheckTaskRefresh clears the daily state on a new day, and clears the weekly
 * state only when that same call also sees a new week.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZDailyTaskData : IJsonUserData
{
    public static int REFRESH_HOUR_UTC = 5;

    private ZUserData _userData;

    private ZUserDataSerializer<ZDailyTaskData> _serializer;

    [ZUserDataField]
    private int _lastTimeRefreshDailyTask; //上次刷新每日任务时间戳
    /// <summary>
    /// Values are stored as written and can be above the target, so readers go through GetProgress
    /// to get them capped.
    /// </summary>
    [ZUserDataField]
    private Dictionary<int, int> _progress = new Dictionary<int, int>(); //每个每日任务的进度。taskId: progress

    [ZUserDataField]
    private int _dailyActivity; //每日活跃度
    [ZUserDataField]
    private int _weeklyActivity; //每周活跃度
    [ZUserDataField]
    private List<int> _openedDailyChests = new List<int>(); //打开过的每日宝箱。里面存放的是宝箱的id（挑战表）
    [ZUserDataField]
    private List<int> _openedWeeklyChests = new List<int>(); //打开过的每周宝箱。里面存放的是宝箱的id（挑战表）
    [ZUserDataField]
    private List<int> _claimedDailyTasks = new List<int>(); //领取每日任务。（每日任务表）

    public ZDailyTaskData(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<ZDailyTaskData>();
    }

    public void FromJson(JSONObject json)
    {
        // A null object leaves every field as it is, so missing saved data keeps the current
        // values.
        if (json == null)
        {
            return;
        }

        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }

    public DateTime NextLocalDailyRefreshDate()
    {
        var serverUTCTime = ZTimeUtils.GetServerUTCTime();

        var nextRefreshTimeUTC = new DateTime();
        var todaysRefreshTimeUTC = new DateTime(serverUTCTime.Year, serverUTCTime.Month, serverUTCTime.Day, REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
        // At or after the refresh hour, today's refresh has passed and the next one is tomorrow:
        // 07:30 UTC gives tomorrow at 05:00 UTC, while 03:00 UTC gives today at 05:00 UTC, and
        // either result is converted to local time.
        if (serverUTCTime.Hour >= REFRESH_HOUR_UTC)
        {
            nextRefreshTimeUTC = todaysRefreshTimeUTC.AddDays(1);
        }
        else
        {
            nextRefreshTimeUTC = todaysRefreshTimeUTC;
        }

        return nextRefreshTimeUTC.ToLocalTime();
    }

    public DateTime NextLocalWeeklyRefreshDate()
    {
        var serverUTCTime = ZTimeUtils.GetServerUTCTime();

        var nextRefreshTimeUTC = new DateTime();
        // Only a Monday before the refresh hour still has this week's refresh ahead, which is
        // today at the refresh hour. Every other moment takes today's refresh time, steps back by
        // GetDayFromMonday's offset and adds seven days.
        if (serverUTCTime.Hour >= REFRESH_HOUR_UTC || serverUTCTime.DayOfWeek != DayOfWeek.Monday)
        {
            int sinceMonday = ZTimeUtils.GetDayFromMonday(serverUTCTime.DayOfWeek);
            var thisWeekRefreshTime = new DateTime(serverUTCTime.Year, serverUTCTime.Month, serverUTCTime.Day, REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
            nextRefreshTimeUTC = thisWeekRefreshTime.AddDays(-sinceMonday + 7);
        }
        else
        {
            nextRefreshTimeUTC = new DateTime(serverUTCTime.Year, serverUTCTime.Month, serverUTCTime.Day, REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
        }

        return nextRefreshTimeUTC.ToLocalTime();
    }

    public bool CheckTaskRefresh()
    {
        bool newDayDaily = GameController.instance.isNewDay();
        bool newDayWeekly = GameController.instance.isNewWeek();

        // The weekly flag only matters together with a new day, so a new week seen without a new
        // day resets nothing and returns false.
        if (newDayDaily)
        {
            RefreshDailyTask(newDayWeekly);
            return true;
        }
        return false;
    }

    public void RefreshDailyTask(bool firstTimeOfWeek)
    {
        _lastTimeRefreshDailyTask = ZTimeUtils.StableServerTime;

        _progress.Clear();
        _dailyActivity = 0;
        _openedDailyChests.Clear();
        _claimedDailyTasks.Clear();

        // Weekly activity and weekly chests survive daily resets and are cleared only on the first
        // refresh of a week.
        if (firstTimeOfWeek)
        {
            _weeklyActivity = 0;
            _openedWeeklyChests.Clear();
        }

        ZGameRuntime.Instance.userData.NotifyDataChange();
    }

    public int GetProgress(int taskId)
    {
        int progress = 0;
        _progress.TryGetValue(taskId, out progress);
        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        // A Param of 0 is treated as a target of 1. A missing entry reads as 0, and a stored value
        // above the target is capped, so stored 7 with Param 5 reads as 5.
        int maxProgress = cfg.Param;
        if (maxProgress == 0)
        {
            maxProgress = 1;
        }
        return Mathf.Min(progress, maxProgress);
    }

    public bool SetProgress(int taskId, int progress)
    {
        // The old value is read capped before the raw value is stored, so only the call that
        // crosses the target returns true. With Param 3, going from 2 to 4 returns true, and
        // setting 5 afterwards returns false because the old value already reads 3.
        var oldProgress = GetProgress(taskId);
        _progress[taskId] = progress;
        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        int maxProgress = cfg.Param;
        if (maxProgress == 0)
        {
            maxProgress = 1;
        }
        bool justAccomplished = progress >= maxProgress && oldProgress < maxProgress;

        if (justAccomplished)
        {
            // 达成：直接更新UI，让玩家知道可以去领取任务
            ZGameRuntime.Instance.userData.NotifyDataChange();
        }
        return justAccomplished;
    }

    public bool ClaimDailyActivity(int taskId)
    {
        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        int progress = GetProgress(taskId);
        int maxProgress = cfg.Param;
        if (maxProgress == 0)
        {
            maxProgress = 1;
        }
        // Checks IsDailyTaskClaimed, so repeated calls do not add the task id and the activity
        // again.
        if (progress >= maxProgress && !IsDailyTaskClaimed(cfg.Id))
        {
            // The reward goes to both the daily and the weekly counter through AddActivity.
            _claimedDailyTasks.Add(cfg.Id);

            AddActivity(cfg.RewardActivity);
            ZGameRuntime.Instance.userData.NotifyDataChange();
            return true;
        }
        return false;
    }

    public bool IsDailyTaskClaimed(int taskId)
    {
        return _claimedDailyTasks.Contains(taskId);
    }

    public bool IsDailyTaskAcommplished(int taskId)
    {
        var cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        int progress = GetProgress(taskId);
        int maxProgress = cfg.Param;
        if (maxProgress == 0)
        {
            maxProgress = 1;
        }
        return progress >= maxProgress;
    }

    public bool AddProgress(int taskId, int delta)
    {
        var oldProgress = GetProgress(taskId);

        // Adds to the capped value, so once the target is reached, repeated positive adds keep the
        // stored value at most one delta above it.
        int progress = oldProgress + delta;
        return SetProgress(taskId, progress);
    }

    public void AddActivity(int delta)
    {
        // One delta feeds both counters, so daily and weekly chests unlock from the same claimed
        // activity.
        _dailyActivity += delta;
        _weeklyActivity += delta;
        ZGameRuntime.Instance.userData.NotifyDataChange();
    }

    ////////////////////////////////////////////////////////////////////
    /// 每日／每周宝箱
    public bool ClaimDailyChest(int id)
    {
        // The chest id is recorded once per period, and RefreshDailyTask clears the list, so the
        // same chest can be claimed again after the next reset.
        if (IsDailyChestOpenable(id) && !IsDailyChestOpened(id))
        {
            _openedDailyChests.Add(id);
            ZGameRuntime.Instance.userData.NotifyDataChange();
            return true;
        }
        return false;
    }

    public bool IsSmallestDailyChestOpenable()
    {
        var cfgChest = ZGameTableTools.GetSmallestDailyChest();
        return IsDailyChestOpenable(cfgChest.Id);
    }

    ///  有完成但还没领的活跃度奖励（不管宝箱）
    public bool HasLeftActivitiesUnclaimed()
    {
        foreach (var q in ZTableManager.Instance.GetDailyQuest().entries)
        {
            if (IsDailyTaskAcommplished(q.Id) && !IsDailyTaskClaimed(q.Id))
                return true;
        }
        return false;
    }

    ///  有活跃度可领的宝箱
    public bool HasChestUnclaimed()
    {
        foreach (var cfg in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            // Any Type other than "daily" is checked against the weekly counter and list.
            if (cfg.Type == "daily")
            {
                if (IsDailyChestOpenable(cfg.Id) && !IsDailyChestOpened(cfg.Id))
                    return true;
            }
            else
            {
                if (IsWeeklyChestOpenable(cfg.Id) && !IsWeeklyChestOpened(cfg.Id))
                    return true;
            }
        }
        return false;
    }

    ///  有完成但还没领的活跃度奖励或宝箱
    public bool HasUnclaimedRewardIncludingChestAndActivity()
    {
        return HasLeftActivitiesUnclaimed() || HasChestUnclaimed();
    }

    public bool IsDailyChestOpenable(int id)
    {
        var cfg = ZGameTableTools.GetChestItem(id);
        // This checks only the activity total, so a chest that was already opened still reads as
        // openable.
        return cfg.RequestActivityNum <= _dailyActivity;
    }
    public bool IsDailyChestOpened(int id)
    {
        return _openedDailyChests.Contains(id);
    }

    public bool ClaimWeeklyChest(int id)
    {
        if (IsWeeklyChestOpenable(id) && !IsWeeklyChestOpened(id))
        {
            _openedWeeklyChests.Add(id);
            ZGameRuntime.Instance.userData.NotifyDataChange();
            return true;
        }
        return false;
    }

    public bool IsWeeklyChestOpenable(int id)
    {
        var cfg = ZGameTableTools.GetChestItem(id);
        return cfg.RequestActivityNum <= _weeklyActivity;
    }
    public bool IsWeeklyChestOpened(int id)
    {
        return _openedWeeklyChests.Contains(id);
    }

    public int DailyActivity()
    {
        return _dailyActivity;
    }

    public int WeeklyActivity()
    {
        return _weeklyActivity;
    }
}
