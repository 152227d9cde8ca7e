/// <summary>
/// Holds the match-3 level table, one row per level id in play order. A level's board, mode,
/// limit and goals live in its map data, not here.
/// </summary>
[System.Serializable]
public class ZTableM3Level : ZTableBase<ZTableM3Level.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_REWARD_BASIC_COIN = "reward_basic_coin";
	public static readonly string KEY_CONSTANT_FAIL_TIMES = "constant_fail_times";
	public static readonly string KEY_MAP = "map";

	public class Entry : ZTableRow<int>
	{
		public int Id{get{return _Id ;}}
		/// <summary>
		/// Coins for winning the level, before coin targets and bonus are added.
		/// </summary>
		public int RewardBasicCoin{get{return _RewardBasicCoin ;}}
		/// <summary>
		/// Failures in a row after which the level starts with protection; 0 or less never does.
		/// </summary>
		public int ConstantFailTimes{get{return _ConstantFailTimes ;}}
		/// <summary>
		/// Resources path of the level's map, e.g. "Levels/level_1"; a level of several pages
		/// lists their paths in play order, separated by commas.
		/// </summary>
		public string Map{get{return _Map ;}}

		public override int Key{get{return _Id ;}}

		private int _Id;
		private int _RewardBasicCoin;
		private int _ConstantFailTimes;
		private string _Map;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, ZTableM3Level.KEY_ID, null);
			obj.GetField(ref _RewardBasicCoin, ZTableM3Level.KEY_REWARD_BASIC_COIN, null);
			obj.GetField(ref _ConstantFailTimes, ZTableM3Level.KEY_CONSTANT_FAIL_TIMES, null);
			obj.GetFieldUnescape(ref _Map, ZTableM3Level.KEY_MAP, string.Empty);
		}
	}

	protected override string TableFile { get { return "m3_level"; } }
}
