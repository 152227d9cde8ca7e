/*
 * Rebuilds the device's local notification schedule each time the app is paused. Four producers
 * run in a fixed order: energy full, reminders for lapsed players, the 12:20 daily and the 20:20
 * daily. Each candidate time must pass IsDateTimeApproriate, which also checks it against the
 * times already claimed in _scheduledDateTimes, so earlier producers win any clash. Accepted
 * notifications collect in _notifications and go to ZPlatformUtils in one batch. The rotating
 * reminder-text index is restored from PlayerPrefs in Awake and saved after each use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZUnityFramework.Runtime.Common;

public class ZNotificationLogic : ZLogicBase
{
    /// <summary>
    /// Each value times 1000 is the base id of its group through GetSeqId: reminders start at 0,
    /// energy full at 1000, 12:20 at 2000 and 20:20 at 3000. Member order is therefore part of the
    /// id scheme.
    /// </summary>
    private enum NotificationType
    {
        awakeInactiveUsers = 0,
        energyFull,
        notificationOn1220,
        notificationOn2020,
    }

    /// <summary>
    /// PlayerPrefs key that keeps the reminder text index across sessions.
    /// </summary>
    private const string KEY_AWAKE_INDEX = ("znl.awake.index");
    /// <summary>
    /// Stays within 0 to 4 whenever SetNextAwakeIndex wrote it, and selects the suffix 1 to 5 of
    /// the reminder text id.
    /// </summary>
    private int _awakeIndex = 0;
    private List<ZPlatformUtils.sNotification> _notifications = new List<ZPlatformUtils.sNotification>();
    //记录所有Notification对应的时间, 以防重叠
    private List<DateTime> _scheduledDateTimes = new List<DateTime>();
    private const int TIMES_OF_NOTIFICATIONS_TO_AWAKE_INACTIVE_USERS = 30;
    private const int MAX_TIMES_OF_NOTIFICATION_1220 = 4;
    private const int MAX_TIMES_OF_NOTIFICATION_2020 = 3;
    private const int SECONDS_IN_DAY = 60 * 60 * 24;
    private string DEFAULT_ANDROID_TID = "TID_NOTIFICATION_TITLE_ANDROID";
    private int ANDROID_VERSION_TO_SUPPORT_CUSTOM_TITLE = 7;
    private int ANDROID_VERSION_TO_SUPPORT_EMOJ = 6;

    protected override void Awake() {
        base.Awake();

        HandleAwakeIndex();
    }

    /// <summary>
    /// Fixed to the Android value and spliced into every localization id, for example
    /// TID_NOTIFICATION_ENERGY_TITLE_ANDROID.
    /// </summary>
    private string platform {
        get {
            return "ANDROID"; 
        }
    }

    protected override void registerEvents() {
    }

    /// <summary>
    /// Only the pause edge rebuilds the schedule; resuming leaves it untouched.
    /// </summary>
    public void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            ScheduleNotifications();
        }
    }

    void OnApplicationQuit() {

    }

    /// <summary>
    /// Both lists and the platform's pending notifications are cleared first, so repeated pauses
    /// replace the schedule instead of adding to it. Producer order matters, because each producer
    /// sees only the times claimed before it.
    /// </summary>
    private void ScheduleNotifications() {
        _notifications.Clear();
        _scheduledDateTimes.Clear();
        ZPlatformUtils.Instance.ClearNotifications();

        ScheduleNotificationsForEnergyFull();
        ScheduleNotificationsForInactiveUsers();
        ScheduleNotificationsFor1220();
        ScheduleNotificationsFor2020();

        // When nothing was accepted, the platform stays empty after the clear above.
        if (_notifications.Count > 0) {
            DumpNotificationInfo();
            adjustNotificationId();
            ZPlatformUtils.Instance.ScheduleNotifications(_notifications);
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure sets reason, which callers only log. Example: at
    /// 10:00, a 12:20 candidate passes if no claimed time lies within 600 seconds of it. A
    /// candidate at exactly 08:00 or 22:00 fails the last check, because both bounds are excluded.
    /// </summary>
    private bool IsDateTimeApproriate(DateTime dateTime, ref string reason) {
        if (dateTime <= DateTime.Now) {
            reason = "less than now";
            return false;
        }

        if (!IsIntervalSafe(dateTime)) {
            reason = "interval less than 10min";
            return false;
        }

        // GetLastOfflineTime returns the current time, so this check requires the candidate to be
        // more than 1800 seconds from now.
        if ((dateTime - GetLastOfflineTime()).TotalSeconds <= 1800) {
            reason = "offline time less than 30min";
            return false;
        }

        // Both bounds are built on the candidate's own date, so the window applies day by day.
        DateTime startTime = GetNewDateTime(dateTime, 8, 0, 0);
        DateTime endTime = GetNewDateTime(dateTime, 22, 0, 0);
        if (dateTime >= endTime || dateTime <= startTime) {
            reason = "not between 8:00 - 22:00";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Keeps only the calendar date of the input and marks the result as local time.
    /// </summary>
    private DateTime GetNewDateTime(DateTime dateTime, int hour, int min, int sec) {
        int year = dateTime.Year;
        int m = dateTime.Month;
        int day = dateTime.Day;

        return new DateTime(year, m, day, hour, min, sec, DateTimeKind.Local);
    }

    private bool IsIntervalSafe(DateTime dateTime) {
        bool isSafe = true;
        foreach (DateTime sDateTime in _scheduledDateTimes) {
            if (!IsIntervalSafe(dateTime, sDateTime)) {
                isSafe = false;
                break;
            }
        }
        return isSafe;
    }

    /// <summary>
    /// The gap must be strictly more than 600 seconds in either direction; two times exactly 10
    /// minutes apart count as a clash.
    /// </summary>
    private bool IsIntervalSafe(DateTime t1, DateTime t2) {
        return Math.Abs((t2 - t1).TotalSeconds) > 600;
    }

    /// <summary>
    /// Restores the persisted index, or uses 0 when the key has never been written.
    /// </summary>
    private void HandleAwakeIndex() {
        if (!PlayerPrefs.HasKey(KEY_AWAKE_INDEX)) {
            _awakeIndex = 0;
        } else {
            _awakeIndex = PlayerPrefs.GetInt(KEY_AWAKE_INDEX);
        }
    }

    /// <summary>
    /// Advances and persists in one step; for example, 4 wraps to 0.
    /// </summary>
    private void SetNextAwakeIndex() {
        _awakeIndex++;
        _awakeIndex = _awakeIndex % 5;
        PlayerPrefs.SetInt(KEY_AWAKE_INDEX, _awakeIndex);
    }

    /// <summary>
    /// Starts three days ahead at 20:20 and offers one reminder per day for 30 days, moving the
    /// epoch offset and the candidate time forward together by whole days. The analytics event is
    /// sent even when every day was filtered out.
    /// </summary>
    private void ScheduleNotificationsForInactiveUsers() {
        DateTime futureDateTime;
        futureDateTime = DateTime.Now.AddDays(3);

        futureDateTime = GetNewDateTime(futureDateTime, 20, 20, 0);
        string title = GetLocalizedString(string.Format("TID_NOTIFICATION_AWAKE_TITLE_{0}", platform));
        int time = (int)(futureDateTime - ZTimeUtils.localStart).TotalSeconds;
        int seq = GetSeqId(NotificationType.awakeInactiveUsers);

        for (int i = 0; i < TIMES_OF_NOTIFICATIONS_TO_AWAKE_INACTIVE_USERS; i++) {
            DateTime dateTime = futureDateTime.AddSeconds(SECONDS_IN_DAY * i);
            string reason = string.Empty;
            if (!IsDateTimeApproriate(dateTime, ref reason)) {
                Debug.LogFormat("notification inactive({0}) ignored: {1}", i, reason);
                continue;
            }
            // Ids 0 to 29 follow the loop index, so a filtered day leaves a gap in the numbering.
            int id = seq + i;
            // Called only for accepted days, so the text rotation advances once per scheduled
            // reminder. Five accepted days use suffixes 1 to 5, and the sixth wraps back to 1.
            string text = GetLocalizedString(GetNotificationContentForInactiveUsers());

            int t = time + SECONDS_IN_DAY * i;

            ZPlatformUtils.sNotification notification = CreateNotification(id, id, t, title, text);
            _notifications.Add(notification);
            _scheduledDateTimes.Add(dateTime);
        }
        GetEventComp().Send(GameEvents.ZGB_SendNotificationVisitBi.Create("awake"));
    }

    private string GetLocalizedString(string tid) {
        return Singleton<ZLocalizationManager>.Instance.Translate(tid);
    }

    /// <summary>
    /// Builds the id from the current index before advancing it, so the first call after a fresh
    /// install yields TID_NOTIFICATION_ANDROID_AWAKE_1.
    /// </summary>
    private string GetNotificationContentForInactiveUsers() {
        string tid;
        tid = string.Format("TID_NOTIFICATION_{0}_AWAKE_{1}", platform, _awakeIndex + 1);

        //防止本地化timings填错，超出范围
        SetNextAwakeIndex();
        return tid;
    }

    /// <summary>
    /// Schedules at most one notification, at the refill time the energy data predicts, and only
    /// while energy is not full. A refill time that fails the shared checks drops the notification
    /// entirely.
    /// </summary>
    private void ScheduleNotificationsForEnergyFull() {
        EnergyData energyData = Singleton<ZGameRuntime>.Instance.userData.energyData;
        if (energyData.hasFullEnergy) {
            return; // 已满能量，无需调度定时本地通知
        }

        DateTime dateTime = energyData.energyFullDateTime.Value;
        string reason = string.Empty;
        if (!IsDateTimeApproriate(dateTime, ref reason)) {
            Debug.LogFormat("notification energy full ignored: {0}", reason);
            return;
        }

        string title = GetLocalizedString(string.Format("TID_NOTIFICATION_ENERGY_TITLE_{0}", platform));
        string text = GetLocalizedString(GetNotificationContentForEnergyFull());
        // Seconds since ZTimeUtils.localStart; every producer expresses its fire time on this same
        // scale.
        int time = (int)(dateTime - ZTimeUtils.localStart).TotalSeconds;
        int seq = GetSeqId(NotificationType.energyFull);
        int id = seq;

        ZPlatformUtils.sNotification notification = CreateNotification(id, id, time, title, text);
        _notifications.Add(notification);
        _scheduledDateTimes.Add(dateTime);
        GetEventComp().Send(GameEvents.ZGB_SendNotificationVisitBi.Create("full_energy"));
    }

    //满能量才触发
    private string GetNotificationContentForEnergyFull() {
        // Picks one of three variant ids at random and fills in the platform.
        List<string> tids = new List<string> {
                "TID_NOTIFICATION_{0}_ENERGY_1",
                "TID_NOTIFICATION_{0}_ENERGY_2",
                "TID_NOTIFICATION_{0}_ENERGY_3"
            };
        string tid = tids[ZRandom.NextRandom(tids.Count)];
        return string.Format(tid, platform);
    }

    /// <summary>
    /// Example: energyFull, value 1, gives 1000.
    /// </summary>
    private int GetSeqId(NotificationType notificationType) {
        return (int)notificationType * 1000;
    }

    /// <summary>
    /// Inverts GetSeqId by integer division: 2003 / 1000 = 2, which is notificationOn1220.
    /// </summary>
    private NotificationType GetNotificationType(int seqId) {
        return (NotificationType)(seqId / 1000);
    }

    /// <summary>
    /// Starts today at 12:20, so if that time has passed or is within 30 minutes, day 0 is dropped
    /// and the next three days remain. The user data is read each day but does not change inside
    /// the loop, so every accepted day takes the same branch and only the random normal text
    /// varies.
    /// </summary>
    private void ScheduleNotificationsFor1220() {
        DateTime now = DateTime.Now;
        DateTime dateTime = GetNewDateTime(now, 12, 20, 0);
        int time = (int)(dateTime - ZTimeUtils.localStart).TotalSeconds;
        int seq = GetSeqId(NotificationType.notificationOn1220);

        HashSet<string> visitBiTidsToBeSent = new HashSet<string>();
        for (int i = 0; i < MAX_TIMES_OF_NOTIFICATION_1220; i++) {
            DateTime scheduledDateTime = dateTime.AddSeconds(SECONDS_IN_DAY * i);
            string reason = string.Empty;
            if (!IsDateTimeApproriate(scheduledDateTime, ref reason)) {
                Debug.LogFormat("notification 1220({0}) ignored: {1}", i, reason);
                continue;
            }

            int t = time + SECONDS_IN_DAY * i;
            int id = seq + i;

            string title = null;
            string text = null;

            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            // Priority order: a seven-day reward, then an unclaimed monthly sign-in, then a daily
            // quest whose smallest chest is not openable, then any energy left. If none of these
            // hold, that day gets no notification.
            if (ZNewFeatureUtils.IsFeatureUnlocked(ZNewFeatureUtils.Feature_Seven_Days_Login) && userData.sevenDaysData.HasNewReward()) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_7DAYS_TITLE_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_7DAYS_BONUS_{0}", platform));
                visitBiTidsToBeSent.Add("noon_timing_1");
            } else if (ZNewFeatureUtils.IsFeatureUnlocked(ZNewFeatureUtils.Feature_Monthly_Sign_In) && userData.monthlySignInData.HasUnclaimed()) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_BONUS_TITLE_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_DAILY_BONUS_{0}", platform));
                visitBiTidsToBeSent.Add("noon_timing_2");
            } else if (ZNewFeatureUtils.IsFeatureUnlocked(ZNewFeatureUtils.Feature_Daily_Quest) && !userData.dailyTaskData.IsSmallestDailyChestOpenable()) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_TITLE_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_CHEST_BONUS_{0}", platform));
                visitBiTidsToBeSent.Add("noon_timing_3");
            } else if (!userData.energyData.hasEmptyEnergy) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_NORMAL_TITLE_1_{0}", platform));
                // Noon normal texts add the random draw to 1, and night ones add it to 4, which
                // keeps the two sets apart.
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_NORMAL_{0}_{1}", platform, 1 + ZRandom.NextRandom(3)));
                visitBiTidsToBeSent.Add("noon_timing_4");
            }

            if (title == null || text == null) {
                continue;
            }

            ZPlatformUtils.sNotification notification = CreateNotification(id, id, t, title, text);
            this._notifications.Add(notification);
            _scheduledDateTimes.Add(scheduledDateTime);
            // The set persists across the loop, so each accepted day sends every tag gathered so
            // far.
            foreach (string tid in visitBiTidsToBeSent) {
                GetEventComp().Send(GameEvents.ZGB_SendNotificationVisitBi.Create(tid));
            }
        }
    }

    /// <summary>
    /// Same scheme as the 12:20 producer, but for up to three days at 20:20. Night priorities are
    /// unclaimed daily quest rewards, then full energy, then any energy left.
    /// </summary>
    private void ScheduleNotificationsFor2020() {
        DateTime now = DateTime.Now;
        DateTime dateTime = GetNewDateTime(now, 20, 20, 0);
        int time = (int)(dateTime - ZTimeUtils.localStart).TotalSeconds;
        int seq = GetSeqId(NotificationType.notificationOn2020);

        HashSet<string> visitBiTidsToBeSent = new HashSet<string>();
        for (int i = 0; i < MAX_TIMES_OF_NOTIFICATION_2020; i++) {
            DateTime scheduledDateTime = dateTime.AddSeconds(SECONDS_IN_DAY * i);
            string reason = string.Empty;
            if (!IsDateTimeApproriate(scheduledDateTime, ref reason)) {
                Debug.LogFormat("notification 2020({0}) ignored: {1}", i, reason);
                continue;
            }

            int t = time + SECONDS_IN_DAY * i;
            int id = seq + i;

            string title = null;
            string text = null;

            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            if (ZNewFeatureUtils.IsFeatureUnlocked(ZNewFeatureUtils.Feature_Daily_Quest) && userData.dailyTaskData.HasUnclaimedRewardIncludingChestAndActivity()) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_TITLE_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_BONUS_{0}", platform));
                visitBiTidsToBeSent.Add("night_timing_1");
            } else if (userData.energyData.hasFullEnergy) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_ENERGY_TITLE_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_ENERGY_{0}", platform));
                visitBiTidsToBeSent.Add("night_timing_2");
            } else if (!userData.energyData.hasEmptyEnergy) {
                title = GetLocalizedString(string.Format("TID_NOTIFICATION_NORMAL_TITLE_2_{0}", platform));
                text = GetLocalizedString(string.Format("TID_NOTIFICATION_NORMAL_{0}_{1}", platform, 4 + ZRandom.NextRandom(3)));
                visitBiTidsToBeSent.Add("night_timing_3");
            }

            if(title == null || text == null) {
                continue;
            }

            ZPlatformUtils.sNotification notification = CreateNotification(id, id, t, title, text);
            this._notifications.Add(notification);
            _scheduledDateTimes.Add(scheduledDateTime);
            foreach (string tid in visitBiTidsToBeSent) {
                GetEventComp().Send(GameEvents.ZGB_SendNotificationVisitBi.Create(tid));
            }
        }
    }

    /// <summary>
    /// endTime is an offset from ZTimeUtils.localStart, and seconds turns it into a delay from now.
    /// For example, endTime 5000 with now at offset 4200 gives 800. Both id and seqId receive the
    /// caller's group id.
    /// </summary>
    public ZPlatformUtils.sNotification CreateNotification(int id, int seqId, int endTime, string title, string text) {
        HandleAndroidTitle(ref title);
        HandleAndroidText(ref text);

        ZPlatformUtils.sNotification notification = new ZPlatformUtils.sNotification();
        int seconds = (int)(DateTime.Now - ZTimeUtils.localStart).TotalSeconds;
        notification.id = id;
        notification.seqId = seqId;
        notification.endTime = endTime;
        notification.seconds = endTime - seconds;
        notification.title = title;
        notification.text = text;
        notification.intervalSeconds = 0;
        // Doubled braces are literal in string.Format, giving for example {id : 2001}.
        notification.extra = string.Format("{{id : {0}}}", id);
        return notification;
    }

    private void DumpNotificationInfo() {
        foreach (ZPlatformUtils.sNotification notification in this._notifications) {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\tNotification ({0})\n", GetNotificationType(notification.seqId).ToString());
            sb.AppendFormat("\t\tSchedule Time: ({0})\n", ZTimeUtils.localStart.AddSeconds(notification.endTime).ToString());
            sb.AppendFormat("\t\tEnd Time: ({0})\n", notification.endTime);
            sb.AppendFormat("\t\tSeconds: ({0})\n", notification.seconds);
            sb.AppendFormat("\t\tTitle: ({0})\n", notification.title);
            sb.AppendFormat("\t\tContent: ({0})\n", notification.text);
            sb.AppendFormat("\t\tExtra Data: ({0})\n\n", notification.extra);
        }
    }

    private DateTime GetLastOfflineTime() {
        return DateTime.Now;
    }

    private void HandleAndroidTitle(ref string title) {
    }

    private void HandleAndroidText(ref string text) {
    }

    private void adjustNotificationId() {
        for (int i = 0; i < _notifications.Count; i++) {
            ZPlatformUtils.sNotification noti = _notifications[i];
            noti.id = i;
            noti.seqId = i;
        }
    }
}
