using System;

/// <summary>
/// Saved energy: the current value, the start of the recovery countdown and the end of the
/// unlimited-energy time. Below the maximum, one point comes back every PerEnergyRecoverCd seconds
/// of the game's clock.
/// </summary>
public class EnergyData : IJsonUserData
{
    private ZUserData _userData;
    private ZUserDataSerializer<EnergyData> _serializer;

    [ZUserDataField] private int _curValue;
    [ZUserDataField] private int _cdStart;
    [ZUserDataField] private int _unlimitedEnd;

    public EnergyData(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<EnergyData>();
        _curValue = MaxEnergy;
        _cdStart = ZTimeUtils.GetLocalStableTime();
    }

    private static int MaxEnergy
    {
        get { return ZTableManager.Instance.GetGameConfigByID(1).MaxEnergy; }
    }

    private static int RecoverCd
    {
        get { return ZTableManager.Instance.GetGameConfigByID(1).PerEnergyRecoverCd; }
    }

    public int curValue
    {
        get { return _curValue; }
    }

    /// <summary>
    /// The game time the running recovery countdown started at.
    /// </summary>
    public int cdStart
    {
        get { return _cdStart; }
    }

    public bool hasFullEnergy
    {
        get { return _curValue >= MaxEnergy; }
    }

    public bool hasEmptyEnergy
    {
        get { return _curValue <= 0; }
    }

    public bool hasUnlimitedEnergy
    {
        get { return ZTimeUtils.GetLocalStableTime() < _unlimitedEnd; }
    }

    public TimeSpan unlimitedEnergyRemainingTime
    {
        get { return TimeSpan.FromSeconds(_unlimitedEnd - ZTimeUtils.GetLocalStableTime()); }
    }

    /// <summary>
    /// When recovery fills the energy up; null when it is full already.
    /// </summary>
    public DateTime? energyFullDateTime
    {
        get
        {
            if (hasFullEnergy)
            {
                return null;
            }
            return ZTimeUtils.GetLocalStableDateTime(_cdStart + (MaxEnergy - _curValue) * RecoverCd);
        }
    }

    /// <summary>
    /// Recovered points move the countdown on by one period each, up to the maximum; other gains
    /// (rewards, mails) may go past it.
    /// </summary>
    public void IncreaseEnergy(int count, bool isRecover = false)
    {
        if (count <= 0)
        {
            if (count == 0)
            {
                Changed();
            }
            return;
        }
        if (isRecover)
        {
            int add = Math.Min(count, MaxEnergy - _curValue);
            _curValue += Math.Max(0, add);
            _cdStart += count * RecoverCd;
        }
        else
        {
            _curValue += count;
        }
        if (hasFullEnergy)
        {
            _cdStart = ZTimeUtils.GetLocalStableTime();
        }
        Changed();
    }

    /// <summary>
    /// Spending from full energy starts the recovery countdown.
    /// </summary>
    public void DecreaseEnergy(int count)
    {
        if (count <= 0)
        {
            return;
        }
        if (hasFullEnergy)
        {
            _cdStart = ZTimeUtils.GetLocalStableTime();
        }
        _curValue = Math.Max(0, _curValue - count);
        Changed();
    }

    /// <summary>
    /// Fills the energy up to the maximum and restarts the countdown.
    /// </summary>
    public void StuffUpEnergy()
    {
        _curValue = Math.Max(_curValue, MaxEnergy);
        _cdStart = ZTimeUtils.GetLocalStableTime();
        Changed();
    }

    /// <summary>
    /// After a load: a full energy has no countdown, and a countdown can't start in the future.
    /// </summary>
    public void FixEnergyCd()
    {
        int now = ZTimeUtils.GetLocalStableTime();
        if (hasFullEnergy || _cdStart > now)
        {
            _cdStart = now;
        }
    }

    /// <summary>
    /// Adds unlimited-energy time after what is left of it, or from now.
    /// </summary>
    public void IncreaseUnlimitedTimeStamp(int seconds)
    {
        _unlimitedEnd = Math.Max(_unlimitedEnd, ZTimeUtils.GetLocalStableTime()) + seconds;
        Changed();
    }

    private void Changed()
    {
        _userData.NotifyEnergyDataChanged();
        _userData.NotifyDataChange();
    }

    public void FromJson(JSONObject json)
    {
        if (json == null) return;
        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }
}
