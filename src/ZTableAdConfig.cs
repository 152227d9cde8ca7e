/*
 * Every ad_config row loads into an Entry that reads just the id field.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the ad config table.
/// </summary>
[System.Serializable]
public class ZTableAdConfig : ZTableBase<ZTableAdConfig.Entry, int>
{
	public static readonly string KEY_ID = "id";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }

		/// <summary>
		/// The key is that id, so a repeated id stops ZTableBase.LoadTable with an exception.
		/// </summary>
		public override int Key { get { return _Id; } }

		private int _Id;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
		}
	}

	protected override string TableFile { get { return "ad_config"; } }
}
