/*
 * Keeps time in seconds since the Unix epoch in three forms: the last synced server time; a local
 * stable time, which is ZPlatformUtils uptime divided by 1000 plus an offset; and a
 * server-relative stable time used for countdowns and the daily refresh. SyncServerTime stores the
 * server value, records its offset from GetSystemUpTime, and then runs the server check. That
 * check, like the storage check, can only move the local offset forward, and both save it in
 * PlayerPrefs. The remaining helpers convert between timestamps, DateTimes, weekdays, hours and
 * date integers.
 */
using System;
using UnityEngine;

public static class ZTimeUtils
{
    /// <summary>
    /// UTC hour at which the daily refresh day rolls over; it is public and mutable, and
    /// GetNormalRefreshTime reads it on each call.
    /// </summary>
    public static int REFRESH_HOUR_UTC = 5;

    public static  string KEY_NORMAL_TIME_OFFSET_DAY = "normalTimeOffsetday";

    public static readonly DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// ToLocalTime treats this unspecified-kind epoch as UTC, so the value is the Unix epoch on the
    /// local clock, e.g. 08:00 local time in UTC+8.
    /// </summary>
    public static readonly DateTime localStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

    const int One_Hour_Second = 60 * 60;
    const int One_Day_Second = 24 * 60 * 60;

    /// <summary>
    /// Zero means no server sync yet, which makes StableServerTime fall back to the local stable
    /// time.
    /// </summary>
    private static int m_ServerTime = 0;
    /// <summary>
    /// Added to the platform uptime in seconds to form the local stable time; only the two check
    /// methods change it, always upward, and they save it under Key_LocalTimeOffset.
    /// </summary>
    private static int _localTimeOffset = 0;
    private static int _serverLocalTimeOffset = 0;

    const string Key_SystemUpTime = "tu.suptime2";
    const string Key_LocalTimeOffset = "tu.ltoffset2";
    const string Key_LastServerLocalOffset = "tu.lastsloffset";

    static ZTimeUtils()
    {
        ReadLocalTimeOffset();
    }

    /// <summary>
    /// 同步服务器时间
    /// </summary>
    /// <param name="time"></param>
    public static void SyncServerTime(int time)
    {
        ServerTime = time;
        _serverLocalTimeOffset = ServerTime - GetSystemUpTime();
        // Passing 0 leaves ServerTime at 0, so StableServerTime keeps the local fallback and the
        // check returns early.
        CheckLocalStableTimeByServerTime(time);
    }

    /// <summary>
    /// 从1970 1月1日0点0分0秒开始的秒时间
    /// 来自服务器的绝对本地时间（一般为东八区）
    /// 不要用来做计时器，计时器用GetSystemUpTime
    /// </summary>
    public static int ServerTime
    {
        get { return m_ServerTime; }
        set { m_ServerTime = value; }
    }

    /// <summary>
    /// 相对服务器一致的稳定的时间
    /// 增加了一定频率的纠正
    /// 用于本地倒计时逻辑
    /// </summary>
    public static int StableServerTime
    {
        get
        {
            if (m_ServerTime == 0)
            {
                //还没有同步服务器时间。
                return GetLocalStableTime();
            }

            // At sync time this sum equals the synced server time, since the offset was taken as
            // server time minus GetSystemUpTime.
            return GetSystemUpTime() + _serverLocalTimeOffset;
        }
    }

    public static int GetSystemUpTime()
    {
        return (int)0;
    }

    /// <summary>
    /// Sunday 0 through Saturday 6, the same numbering as the DayOfWeek enum; any other value also
    /// gives 0.
    /// </summary>
    public static int GetDayOfWeek(DayOfWeek dayOfWeek)
    {
        if (dayOfWeek == DayOfWeek.Monday)
        {
            return 1;
        }
        else if (dayOfWeek == DayOfWeek.Tuesday)
        {
            return 2;
        }
        else if (dayOfWeek == DayOfWeek.Wednesday)
        {
            return 3;
        }
        else if (dayOfWeek == DayOfWeek.Thursday)
        {
            return 4;
        }
        else if (dayOfWeek == DayOfWeek.Friday)
        {
            return 5;
        }
        else if (dayOfWeek == DayOfWeek.Saturday)
        {
            return 6;
        }
        else if (dayOfWeek == DayOfWeek.Sunday)
        {
            return 0;
        }

        return 0;
    }

    //周一 0...周日 6
    public static int GetDayFromMonday(DayOfWeek dayOfWeek)
    {
        if(dayOfWeek == System.DayOfWeek.Monday)
        {
            return 0;
        }
        else if (dayOfWeek == System.DayOfWeek.Tuesday)
        {
            return 1;
        }
        else if (dayOfWeek == System.DayOfWeek.Wednesday)
        {
            return 2;
        }
        else if (dayOfWeek == System.DayOfWeek.Thursday)
        {
            return 3;
        }
        else if (dayOfWeek == System.DayOfWeek.Friday)
        {
            return 4;
        }
        else if (dayOfWeek == System.DayOfWeek.Saturday)
        {
            return 5;
        }
        else if (dayOfWeek == System.DayOfWeek.Sunday)
        {
            return 6;
        }
        return 0;
    }

    /// <summary>
    /// 获得以0点为刷新点的当地时间
    /// </summary>
    /// <returns></returns>
    public static DateTime GetNormalRefreshTime()
    {
        DateTime time;
        // Shifting back by REFRESH_HOUR_UTC hours moves the day boundary to that UTC hour: with 5,
        // 04:30 UTC reads as 23:30 of the previous day.
        DateTime utc = GetServerUTCTime();
        time = utc.AddHours(-REFRESH_HOUR_UTC);

        int offsetDay = PlayerPrefs.GetInt(KEY_NORMAL_TIME_OFFSET_DAY, 0);

        if (offsetDay > 0)
        {
            // Only a positive stored day count is applied; zero or negative values leave the time
            // unshifted.
            time = time.AddDays(offsetDay);

        }
        return time;
    }

    /// <summary>
    /// 送入服务器，稳定时间，并将其转化为方便查看的 UTC时间
    /// </summary>
    /// <returns></returns>
    public static DateTime GetServerUTCTime()
    {
        return TimeStampToUtcDateTime(StableServerTime);
    }

    /// <summary>
    /// 从1970 1月1日0点0分0秒开始的秒时间
    /// 来自本地钟表的绝对本地时间（一般为东八区）
    /// 存在玩家调整游戏内时间的操作空间
    /// </summary>
    /// <returns></returns>
    public static int GetLocalNowTime()
    {
        return (int)(DateTime.Now - localStart).TotalSeconds;
    }

    /// <summary>
    /// 相对本地时间更稳定的时间
    /// 增加了一定频率的纠正
    /// 从1970 1月1日0点0分0秒开始的秒时间
    /// </summary>
    /// <returns></returns>
    public static int GetLocalStableTime()
    {
        // A negative sum is clamped to 0.
        return Math.Max(0, (int)(ZPlatformUtils.Instance.GetSystemUpTime() / 1000 + _localTimeOffset));
    }

    /// <summary>
    /// 处理系统本地时间出现向前跳跃的情况
    /// </summary>
    /// <param name="time">时间</param>
    public static void CheckLocalStableTimeByStorage(int time)
    {
        if (time <= 0)
        {
            return;
        }

        int lastTime = GetLocalStableTime();
        int delta = time - lastTime;
        // A stored time more than 3600 s ahead of the stable time moves the stable time up to it.
        if (delta > One_Hour_Second)
        {
            // E.g. stable time 1000 and stored time 5000: delta 4000 exceeds 3600, so the offset
            // grows by 4000 and the stable time becomes 5000. A gap of 3600 or less, or a stored
            // time that is behind, changes nothing.
            _localTimeOffset += delta;
            PlayerPrefs.SetInt(Key_LocalTimeOffset, _localTimeOffset);
            UnityEngine.Debug.LogWarningFormat("[TIME] correct local time by storage {0} --> {1}", lastTime, GetLocalStableTime());
        }
    }

    /// <summary>
    /// 通过服务器时间处理系统本地时间向后跳跃
    /// </summary>
    /// <param name="time">服务器时间</param>
    public static void CheckLocalStableTimeByServerTime(int time)
    {
        if (time <= 0)
        {
            return;
        }

        // On the first sync there is no earlier offset to compare with, so only the final store
        // runs.
        if (PlayerPrefs.HasKey(Key_LastServerLocalOffset))
        {
            int lastOffset = PlayerPrefs.GetInt(Key_LastServerLocalOffset, 0);
            int nowStableTime = GetLocalStableTime();
            int nowOffset = nowStableTime - time;
            // A smaller offset than last time means the local time lost ground. E.g. the last sync
            // had stable 10000 at server 50000 (offset -40000), and now stable is 200 at server
            // 50500 (offset -50300). The difference 10300 is added, giving stable 10500.
            if (lastOffset - nowOffset > 0)
            {
                _localTimeOffset += lastOffset - nowOffset;
                PlayerPrefs.SetInt(Key_LocalTimeOffset, _localTimeOffset);

                UnityEngine.Debug.LogWarningFormat("[TIME] correct local time by server {0} --> {1}", nowStableTime, GetLocalStableTime());
            }
        }
        // Stored after any correction, so in the example above it stays -40000 for the next
        // comparison.
        PlayerPrefs.SetInt(Key_LastServerLocalOffset, GetLocalStableTime() - time);
    }

    private static void ReadLocalTimeOffset()
    {
    }

    public static DateTime GetLocalStableDateTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// 通过稳定的本地时间来获取时间
    /// 从1970 1月1日0点0分0秒开始的秒时间
    /// </summary>
    /// <param name="localStableTime"></param>
    /// <returns></returns>
    public static DateTime GetLocalStableDateTime(int localStableTime)
    {
        DateTime startTime = localStart;
        // localStart already has Local kind, so ToLocalTime leaves the value unchanged and the
        // result matches TimeStampToLocalTime.
        return startTime.AddSeconds(localStableTime).ToLocalTime();
    }

    public static void ClearLocalTimeOffsetCache()
    {
        // Only the stored copies are removed; the in-memory _localTimeOffset and the
        // Key_LastServerLocalOffset entry stay as they are.
        PlayerPrefs.DeleteKey(Key_SystemUpTime);
        PlayerPrefs.DeleteKey(Key_LocalTimeOffset);
    }

    /// <summary>
    /// 时间戳转本地时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime TimeStampToLocalTime(int timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return dtStart.AddSeconds(timeStamp);
    }

    /// <summary>
    /// 将本地时间转为时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static int LocalTimeToTimeStamp(DateTime time)
    {
        return (int)(time - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
    }


    public static DateTime TimeStampToUtcDateTime(int timeStamp)
    {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return dtStart.AddSeconds(timeStamp);

    }

    public static int UtcDateTimeToTimeStamp(DateTime time)
    {
        // DateTime subtraction ignores Kind, so a local-kind argument is read as if it were UTC.
        return (int)(time - new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
    }

    public static int GetLocalHour(int hour)
    {
        TimeZone zone = TimeZone.CurrentTimeZone;
        // Subtracts the whole-hour UTC offset and wraps the result to 0..23: hour 13 in UTC+8
        // gives 5, and hour 2 in UTC-5 gives 7. The minutes of an offset are dropped, so UTC+5:30
        // counts as 5.
        return (hour - zone.GetUtcOffset(DateTime.Now).Hours + 24) % 24;
    }

    public static int TimeToDateInt(DateTime time)
    {
        // Packs the date as decimal digits YYYYMMDD, so month 3, day 7 ends in 0307.
        return time.Year * 10000 + time.Month * 100 + time.Day;
    }

    public static int GetMonthDaysCount(DateTime dt)
    {
        return DateTime.DaysInMonth(dt.Year, dt.Month);
    }

    /******************** 测试相关 ***********************/

    public static void SetDebugServerLocalTimeOffset(int offset)
    {
        _serverLocalTimeOffset = offset;
    }
}
