/*
 * Stores one player's monthly sign-in progress, read and written through ZUserDataSerializer: a
 * 31-slot claimed-day array, the month it belongs to and whether that month's bonus was taken.
 * Month rollover is lazy: RefreshMonth clears the flags when the refresh time's month differs from
 * _currentMonth, and IsDayClaimed and SetClaimedFlag call it first. Every change calls
 * NotifyDataChange on the runtime's userData.
 */
using UnityEngine;

public class ZMonthlySignInData : IJsonUserData
{
    private ZUserData _userData;
    private ZUserDataSerializer<ZMonthlySignInData> _serializer;
    [ZUserDataField] private int _currentMonth;
    [ZUserDataField] private bool _monthlyBonusClaimed;
    /// <summary>
    /// Indexed by day minus one, so days 1–31 map to 0–30; a day outside that range throws.
    /// </summary>
    [ZUserDataField] private bool[] _claimedFlags = new bool[31];

    public ZMonthlySignInData(ZUserData userData)
    {
        this._userData = userData;
        this._serializer = new ZUserDataSerializer<ZMonthlySignInData>();
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
        // A null object returns early and leaves the field defaults in place.
        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this, null);
    }

    public void SetClaimedFlag()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        if (now.Month != _currentMonth)
        {
            this.RefreshMonth();
        }
        _claimedFlags[now.Day - 1] = true;
        Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
    }

    public void ForceRefreshMonth()
    {
        _currentMonth = ZTimeUtils.GetNormalRefreshTime().Month;
        _claimedFlags = new bool[31];
        _monthlyBonusClaimed = false;
        Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
    }

    public void RefreshMonth()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        // Only the month number is compared, so a stored month from an earlier year with the same
        // number is kept.
        if (now.Month != _currentMonth)
        {
            _currentMonth = now.Month;
            _claimedFlags = new bool[31];
            _monthlyBonusClaimed = false;
            Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
        }
    }

    public bool IsDayClaimed(int day)
    {
        this.RefreshMonth();
        return _claimedFlags[day - 1];
    }

    /// <summary>
    /// Counts the stored flags without refreshing, so after a month change it can include the
    /// previous month's days until something calls RefreshMonth.
    /// </summary>
    public int ClaimedCount()
    {
        int count = 0;
        foreach (bool claimed in this._claimedFlags)
        {
            if (claimed)
            {
                count += 1;
            }
        }
        return count;
    }

    public void ClaimMonthlyBonus()
    {
        _monthlyBonusClaimed = true;
        Singleton<ZGameRuntime>.Instance.userData.NotifyDataChange();
    }

    public bool MonthlyBonusClaimed()
    {
        return _monthlyBonusClaimed;
    }

    public bool MonthlyBonusClaimable()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var todaySignCount = this.ClaimedCount();
        ZTableMonthlySignIn.Entry configEntry = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
        // With MinSignInTimes 20 and 18 claimed days this is false and BonusClaimLeftDays returns
        // 2; past the minimum, that method goes negative.
        return todaySignCount >= configEntry.MinSignInTimes;
    }

    public int BonusClaimLeftDays()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var todaySignCount = this.ClaimedCount();
        ZTableMonthlySignIn.Entry configEntry = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
        return configEntry.MinSignInTimes - todaySignCount;
    }

    public bool HasUnclaimed()
    {
        // && binds tighter than ||, so this is true when today is unsigned, or when the bonus is
        // reachable and still unclaimed.
        return !IsDayClaimed(ZTimeUtils.GetNormalRefreshTime().Day) ||
               MonthlyBonusClaimable() && !MonthlyBonusClaimed();
    }
}
