/*
 * Each ads_banner row becomes an Entry holding only its id.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the banner ads table.
/// </summary>
[System.Serializable]
public class ZTableAdsBanner : ZTableBase<ZTableAdsBanner.Entry, int>
{
	public static readonly string KEY_ID = "id";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }

		/// <summary>
		/// The key is the id, so a duplicate id throws during ZTableBase.LoadTable.
		/// </summary>
		public override int Key { get { return _Id; } }

		private int _Id;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
		}
	}

	protected override string TableFile { get { return "ads_banner"; } }
}
