using System.Collections.Generic;

/// <summary>
/// Holds the match-3 swap table. Each row is the moved piece's group string, each column the
/// target piece's group string, and each cell the swap action's name. A missing row or an empty
/// cell means the ordinary swap.
/// </summary>
[System.Serializable]
public class ZTableM3Swap : ZTableBase<ZTableM3Swap.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NORMAL = "normal";
	public static readonly string KEY_LINE_H = "line_h";
	public static readonly string KEY_LINE_V = "line_v";
	public static readonly string KEY_BOMB = "bomb";
	public static readonly string KEY_COLOR_ERASE = "color_erase";
	public static readonly string KEY_SQUARE_ERASE = "square_erase";

	/// <summary>
	/// Every target-group column a row is read for.
	/// </summary>
	public static readonly string[] GROUP_COLUMNS = new string[]
	{
		KEY_NORMAL, KEY_LINE_H, KEY_LINE_V, KEY_BOMB, KEY_COLOR_ERASE, KEY_SQUARE_ERASE
	};

	public class Entry : ZTableRow<string>
	{
		public string Id{get{return _Id ;}}

		public override string Key{get{return _Id ;}}

		private string _Id;
		private Dictionary<string, string> strDic = new Dictionary<string, string>();

		public override void Load(JSONObject obj)
		{
			obj.GetFieldUnescape(ref _Id, ZTableM3Swap.KEY_ID, string.Empty);
			strDic.Clear();
			foreach (string key in ZTableM3Swap.GROUP_COLUMNS)
			{
				string value = string.Empty;
				obj.GetFieldUnescape(ref value, key, string.Empty);
				strDic[key] = value;
			}
		}

		/// <summary>
		/// The action for target group key; empty when the row leaves it blank, null for a group
		/// that is not a column.
		/// </summary>
		public string GetValue(string key)
		{
			string v = null;
			if (key != null)
			{
				strDic.TryGetValue(key, out v);
			}
			return v;
		}
	}

	protected override string TableFile { get { return "m3_swap"; } }
}
