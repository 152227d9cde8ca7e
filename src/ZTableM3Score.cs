/// <summary>
/// Holds the match-3 score table: the points each scoring event adds, keyed by the event's name.
/// </summary>
[System.Serializable]
public class ZTableM3Score : ZTableBase<ZTableM3Score.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_SCORE = "score";

	public class Entry : ZTableRow<string>
	{
		public string Id{get{return _Id ;}}
		public int Score{get{return _Score ;}}

		public override string Key{get{return _Id ;}}

		private string _Id;
		private int _Score;

		public override void Load(JSONObject obj)
		{
			obj.GetFieldUnescape(ref _Id, ZTableM3Score.KEY_ID, string.Empty);
			obj.GetField(ref _Score, ZTableM3Score.KEY_SCORE, null);
		}
	}

	protected override string TableFile { get { return "m3_score"; } }
}
