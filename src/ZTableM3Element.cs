using TaldaVel;

/// <summary>
/// Holds the match-3 element table: what each kind of board piece is, keyed by its ZElementName.
/// The id, group and layer columns hold enum member names (or their numbers).
/// </summary>
[System.Serializable]
public class ZTableM3Element : ZTableBase<ZTableM3Element.Entry, ZElementName>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ERASE_COLOR = "erase_color";
	public static readonly string KEY_GROUP = "group";
	public static readonly string KEY_LAYER = "layer";
	public static readonly string KEY_LEVEL = "level";
	public static readonly string KEY_WIDTH = "width";
	public static readonly string KEY_HEIGHT = "height";
	public static readonly string KEY_CAN_DROP = "can_drop";
	public static readonly string KEY_CAN_SWAP = "can_swap";
	public static readonly string KEY_CAN_SHUFFLE = "can_shuffle";
	public static readonly string KEY_CAN_BLOCK = "can_block";
	public static readonly string KEY_FROZEN = "frozen";
	public static readonly string KEY_HIDE_OBJECT = "hide_object";
	public static readonly string KEY_RESOURCE = "resource";
	public static readonly string KEY_PREFAB = "prefab";
	public static readonly string KEY_GROUND_LAYER = "ground_layer";

	public class Entry : ZTableRow<ZElementName>
	{
		public ZElementName Id{get{return _Id ;}}
		/// <summary>
		/// 1 to 6 for the colours of normal pieces, 0 for pieces without a colour.
		/// </summary>
		public int EraseColor{get{return _EraseColor ;}}
		public ZElementGroup Group{get{return _Group ;}}
		public ZElementLayer Layer{get{return _Layer ;}}
		/// <summary>
		/// Hits left for layered pieces; the next lower level is the enum member just before.
		/// </summary>
		public int Level{get{return _Level ;}}
		public int Width{get{return _Width ;}}
		public int Height{get{return _Height ;}}
		// The flags below are 1 for yes and 0 for no.
		public int CanDrop{get{return _CanDrop ;}}
		public int CanSwap{get{return _CanSwap ;}}
		public int CanShuffle{get{return _CanShuffle ;}}
		public int CanBlock{get{return _CanBlock ;}}
		public int Frozen{get{return _Frozen ;}}
		public int HideObject{get{return _HideObject ;}}
		/// <summary>
		/// Sprite name under match3/texture/elements/.
		/// </summary>
		public string Resource{get{return _Resource ;}}
		/// <summary>
		/// View prefab name under Match3/Prefabs/Element/.
		/// </summary>
		public string Prefab{get{return _Prefab ;}}
		/// <summary>
		/// Prefab name under Match3/Prefabs/Layer/ of the shared ground layer; empty for none.
		/// </summary>
		public string GroundLayer{get{return _GroundLayer ;}}

		public override ZElementName Key{get{return _Id ;}}

		private ZElementName _Id;
		private int _EraseColor;
		private ZElementGroup _Group;
		private ZElementLayer _Layer;
		private int _Level;
		private int _Width = 1;
		private int _Height = 1;
		private int _CanDrop;
		private int _CanSwap;
		private int _CanShuffle;
		private int _CanBlock;
		private int _Frozen;
		private int _HideObject;
		private string _Resource;
		private string _Prefab;
		private string _GroundLayer;

		public override void Load(JSONObject obj)
		{
			_Id = ZTableEnumColumn.Read<ZElementName>(obj, ZTableM3Element.KEY_ID);
			obj.GetField(ref _EraseColor, ZTableM3Element.KEY_ERASE_COLOR, null);
			_Group = ZTableEnumColumn.Read<ZElementGroup>(obj, ZTableM3Element.KEY_GROUP);
			_Layer = ZTableEnumColumn.Read<ZElementLayer>(obj, ZTableM3Element.KEY_LAYER);
			obj.GetField(ref _Level, ZTableM3Element.KEY_LEVEL, null);
			obj.GetField(ref _Width, ZTableM3Element.KEY_WIDTH, null);
			obj.GetField(ref _Height, ZTableM3Element.KEY_HEIGHT, null);
			obj.GetField(ref _CanDrop, ZTableM3Element.KEY_CAN_DROP, null);
			obj.GetField(ref _CanSwap, ZTableM3Element.KEY_CAN_SWAP, null);
			obj.GetField(ref _CanShuffle, ZTableM3Element.KEY_CAN_SHUFFLE, null);
			obj.GetField(ref _CanBlock, ZTableM3Element.KEY_CAN_BLOCK, null);
			obj.GetField(ref _Frozen, ZTableM3Element.KEY_FROZEN, null);
			obj.GetField(ref _HideObject, ZTableM3Element.KEY_HIDE_OBJECT, null);
			obj.GetFieldUnescape(ref _Resource, ZTableM3Element.KEY_RESOURCE, string.Empty);
			obj.GetFieldUnescape(ref _Prefab, ZTableM3Element.KEY_PREFAB, string.Empty);
			obj.GetFieldUnescape(ref _GroundLayer, ZTableM3Element.KEY_GROUND_LAYER, string.Empty);
		}
	}

	protected override string TableFile { get { return "m3_element"; } }
}
