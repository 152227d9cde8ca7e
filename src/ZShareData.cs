/// <summary>
/// Persistent share state that holds one int, the last win-share time. ZUserDataSerializer reads
/// and writes its ZUserDataField field, and setting the property reports the change through the
/// owning ZUserData's NotifyDataChange.
/// </summary>
public class ZShareData : IJsonUserData
{
	private ZUserData _userData;
	private ZUserDataSerializer<ZShareData> _serializer;

	[ZUserDataField] private int _lastWinShareTime;

	public int lastWinShareTime
	{
		get {return _lastWinShareTime;}
		set {_lastWinShareTime = value; _userData.NotifyDataChange();}
	}

	public ZShareData(ZUserData userData)
	{
		_userData = userData;
		_serializer = new ZUserDataSerializer<ZShareData>();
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
