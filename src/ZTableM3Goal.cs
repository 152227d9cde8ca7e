using TaldaVel;

/// <summary>
/// Holds the match-3 goal table: how each kind of level target is shown, keyed by ZLvTarget. The
/// id column holds the member's name (or its number).
/// </summary>
[System.Serializable]
public class ZTableM3Goal : ZTableBase<ZTableM3Goal.Entry, ZLvTarget>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_RESOURCE = "resource";
	public static readonly string KEY_SCALE = "scale";

	public class Entry : ZTableRow<ZLvTarget>
	{
		public ZLvTarget Id{get{return _Id ;}}
		/// <summary>
		/// Icon sprite name under Match3/Texture/elements/.
		/// </summary>
		public string Resource{get{return _Resource ;}}
		/// <summary>
		/// Uniform scale of the icon; 1 when the column is missing.
		/// </summary>
		public float Scale{get{return _Scale ;}}

		public override ZLvTarget Key{get{return _Id ;}}

		private ZLvTarget _Id;
		private string _Resource;
		private float _Scale = 1f;

		public override void Load(JSONObject obj)
		{
			_Id = ZTableEnumColumn.Read<ZLvTarget>(obj, ZTableM3Goal.KEY_ID);
			obj.GetFieldUnescape(ref _Resource, ZTableM3Goal.KEY_RESOURCE, string.Empty);
			obj.GetField(ref _Scale, ZTableM3Goal.KEY_SCALE, null);
		}
	}

	protected override string TableFile { get { return "m3_goal"; } }
}
