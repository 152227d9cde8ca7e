/// <summary>
/// Holds the persistent seven-day login reward state: the last claimed day, the last unlocked day
/// and an expanded flag. ZUserDataSerializer reads and writes the fields marked ZUserDataField, and
/// every change is reported through the owning ZUserData's NotifyDataChange. UpdateReward unlocks
/// one more day until MAX_DAYS and clears expanded. HasNewReward is true while claimed is below
/// unlocked, and ClaimReward raises claimed to match unlocked. For example, with 3 unlocked and 1
/// claimed there is a new reward, and claiming sets claimed to 3. FromJson ignores null, and Reset
/// restarts at 0 claimed and 1 unlocked.
/// </summary>
public class ZSevenDaysRewardData : IJsonUserData
{
	public static int MAX_DAYS = 7;

	private ZUserData _userData;
	private ZUserDataSerializer<ZSevenDaysRewardData> _serializer;

	[ZUserDataField] private int _lastGotDays;

	public int lastGotDays
	{
		get {return _lastGotDays;}
		set{_lastGotDays = value; _userData.NotifyDataChange();}
	}

	[ZUserDataField] private int _lastUnlockDays;

	public int lastUnlockDays
	{
		set
		{
			_lastUnlockDays = value;
			_userData.NotifyDataChange();
		}
		get
		{
			return _lastUnlockDays;
		}
	}

	[ZUserDataField] private bool _expanded;

	public bool expanded
	{
		set
		{
			_expanded = value;
			_userData.NotifyDataChange();
		}
		get{return _expanded;}
	}

	public ZSevenDaysRewardData(ZUserData userData)
	{
		_userData = userData;
		_serializer = new ZUserDataSerializer<ZSevenDaysRewardData>();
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

	/// <summary>
	/// Reads the stored field, which UpdateReward advances.
	/// </summary>
	public bool HasNewReward()
	{
		return _lastGotDays < _lastUnlockDays;
	}

	public bool UpdateReward()
	{
		if (_lastUnlockDays >= MAX_DAYS)
			return false;
		_lastUnlockDays++;
		_expanded = false;
		_userData.NotifyDataChange();
		return true;
	}

	public bool ExpandReward()
	{
		if (_expanded)
			return false;
		_expanded = true;
		_userData.NotifyDataChange();
		return true;
	}
	
	public void ClaimReward()
	{
		if (_lastGotDays >= _lastUnlockDays)
			return;
		_lastGotDays = _lastUnlockDays;
		_userData.NotifyDataChange();
	}

	public void Reset()
	{
		_expanded = false;
		_lastGotDays = 0;
		_lastUnlockDays = 1;
		_userData.NotifyDataChange();
	}
}
