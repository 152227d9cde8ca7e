using System.Collections.Generic;

/// <summary>
/// Holds the rewarded video ads table, keyed by placement name.
/// </summary>
[System.Serializable]
public class ZTableAdsVideo : ZTableBase<ZTableAdsVideo.Entry, string>
{
	public static readonly string KEY_ID = "id";

	public class Entry : ZTableRow<string>
	{
		public string Id { get { return _Id; } }

		public override string Key { get { return _Id; } }

		private string _Id = string.Empty;

		public override void Load(JSONObject obj)
		{
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
		}
	}

	protected override string TableFile { get { return "ads_video"; } }
}
