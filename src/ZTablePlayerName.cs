using System.Collections.Generic;

/// <summary>
/// Holds the random player name table: one name column per language, read through strCol by the
/// ID_<LANG>_NAME values of _ID.
/// </summary>
[System.Serializable]
public class ZTablePlayerName : ZTableBase<ZTablePlayerName.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_EN_NAME = "en_name";
	public static readonly string KEY_CHS_NAME = "chs_name";
	public static readonly string KEY_CH_NAME = "ch_name";
	public static readonly string KEY_FR_NAME = "fr_name";
	public static readonly string KEY_KR_NAME = "kr_name";
	public static readonly string KEY_DE_NAME = "de_name";
	public static readonly string KEY_JP_NAME = "jp_name";
	public static readonly string KEY_IT_NAME = "it_name";

	/// <summary>
	/// Column positions in strCol; the order must match COLUMN_KEYS.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_EN_NAME = 1,
		ID_CHS_NAME = 2,
		ID_CH_NAME = 3,
		ID_FR_NAME = 4,
		ID_KR_NAME = 5,
		ID_DE_NAME = 6,
		ID_JP_NAME = 7,
		ID_IT_NAME = 8,
		MAX_RECORD = 9
	}

	static readonly string[] COLUMN_KEYS = { KEY_ID, KEY_EN_NAME, KEY_CHS_NAME, KEY_CH_NAME, KEY_FR_NAME, KEY_KR_NAME, KEY_DE_NAME, KEY_JP_NAME, KEY_IT_NAME };

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		/// <summary>
		/// Text of every column, indexed by the _ID values; a missing column is empty.
		/// </summary>
		public string[] strCol;

		public override int Key { get { return _Id; } }

		private int _Id;

		public override void Load(JSONObject obj)
		{
			strCol = new string[(int)_ID.MAX_RECORD];
			for (int i = 0; i < strCol.Length; ++i)
			{
				strCol[i] = string.Empty;
				obj.GetFieldUnescape(ref strCol[i], COLUMN_KEYS[i], string.Empty);
			}
			obj.GetField(ref _Id, KEY_ID, null);
		}
	}

	protected override string TableFile { get { return "player_name"; } }
}
