using System.Collections.Generic;

/// <summary>
/// Holds the bad words table for nick names. A Strict (1) word only matches a whole word of the
/// same length; other words match anywhere inside a word. Matching is case-sensitive, so words are
/// kept in lower case.
/// </summary>
[System.Serializable]
public class ZTableBadWords : ZTableBase<ZTableBadWords.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_VALUE = "value";
	public static readonly string KEY_STRICT = "strict";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public string Value { get { return _Value; } }
		public int Strict { get { return _Strict; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		private string _Value = string.Empty;
		private int _Strict;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetFieldUnescape(ref _Value, KEY_VALUE, string.Empty);
			obj.GetField(ref _Strict, KEY_STRICT, null);
		}
	}

	protected override string TableFile { get { return "bad_words"; } }
}
