/// <summary>
/// Holds the match-3 praise table. Nothing in the game reads a column of it beyond the id yet.
/// </summary>
[System.Serializable]
public class ZTableM3Praise : ZTableBase<ZTableM3Praise.Entry, int>
{
	public static readonly string KEY_ID = "id";

	public class Entry : ZTableRow<int>
	{
		public int Id{get{return _Id ;}}

		public override int Key{get{return _Id ;}}

		private int _Id;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, ZTableM3Praise.KEY_ID, null);
		}
	}

	protected override string TableFile { get { return "m3_praise"; } }
}
