/*
 * Maps each furniture row, keyed by its integer id, to a read-only Entry. Entry.Load copies the id
 * and beauty numbers with GetField and the three text columns with GetFieldUnescape into private
 * fields, and the KEY_ constants name the columns it reads.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the furniture table: each row is one variant that a furniture group can show.
/// </summary>
[System.Serializable]
public class ZTableFurniture : ZTableBase<ZTableFurniture.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_ICON = "icon";
	public static readonly string KEY_ART_RES = "art_res";
	public static readonly string KEY_BEAUTY = "beauty";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public string Title { get { return _Title; } }
		public string Icon { get { return _Icon; } }
		public string ArtRes { get { return _ArtRes; } }
		public int Beauty { get { return _Beauty; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		/// <summary>
		/// Text fields start as string.Empty, so an Entry never holds null text before Load runs.
		/// </summary>
		private string _Title = string.Empty;
		private string _Icon = string.Empty;
		private string _ArtRes = string.Empty;
		private int _Beauty;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetFieldUnescape(ref _Title, KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Icon, KEY_ICON, string.Empty);
			obj.GetFieldUnescape(ref _ArtRes, KEY_ART_RES, string.Empty);
			obj.GetField(ref _Beauty, KEY_BEAUTY, null);
		}
	}

	protected override string TableFile { get { return "furniture"; } }
}
