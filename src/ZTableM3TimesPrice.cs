/// <summary>
/// Holds the match-3 continue price table, keyed by the continue's number (1 for the first
/// continue of a level). Each row may also give up to three boosters with the continue.
/// </summary>
[System.Serializable]
public class ZTableM3TimesPrice : ZTableBase<ZTableM3TimesPrice.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_COST_GEM = "cost_gem";
	public static readonly string KEY_EXTRA_BOOSTER = "extra_booster";
	public static readonly string KEY_EXTRA_BOOSTER_1 = "extra_booster_1";
	public static readonly string KEY_EXTRA_BOOSTER_2 = "extra_booster_2";
	public static readonly string KEY_EXTRA_BOOSTER_NUM = "extra_booster_num";
	public static readonly string KEY_EXTRA_BOOSTER_NUM_1 = "extra_booster_num_1";
	public static readonly string KEY_EXTRA_BOOSTER_NUM_2 = "extra_booster_num_2";
	public static readonly string KEY_EXTRA_BOOSTER_ICON = "extra_booster_icon";

	public class Entry : ZTableRow<int>
	{
		public int Id{get{return _Id ;}}
		public int CostGem{get{return _CostGem ;}}
		public readonly int _ExtraBoosterCount = 3;
		private string [] _ExtraBooster = new string[3];
		private int [] _ExtraBoosterNum = new int[3];
		/// <summary>
		/// Slot 0 is the "extra_booster" column and slots 1 and 2 are extra_booster_1 and
		/// extra_booster_2; a blank slot or an out-of-range index gives an empty string.
		/// </summary>
		public string GetExtraBoosterByIndex(int idx) { if(idx >= 0 && idx < 3) { return _ExtraBooster[idx]; } return string.Empty;}
		/// <summary>
		/// How many of the booster in the same slot are given; 0 out of range.
		/// </summary>
		public int GetExtraBoosterNumByIndex(int idx) { if(idx >= 0 && idx < 3) { return _ExtraBoosterNum[idx]; } return 0;}
		/// <summary>
		/// Sprite path of the icon shown when any extra booster is given.
		/// </summary>
		public string ExtraBoosterIcon{get{return _ExtraBoosterIcon ;}}

		public override int Key{get{return _Id ;}}

		private int _Id;
		private int _CostGem;
		private string _ExtraBoosterIcon;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, ZTableM3TimesPrice.KEY_ID, null);
			obj.GetField(ref _CostGem, ZTableM3TimesPrice.KEY_COST_GEM, null);
			obj.GetFieldUnescape(ref _ExtraBooster[0], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER, string.Empty);
			obj.GetFieldUnescape(ref _ExtraBooster[1], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_1, string.Empty);
			obj.GetFieldUnescape(ref _ExtraBooster[2], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_2, string.Empty);
			obj.GetField(ref _ExtraBoosterNum[0], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_NUM, null);
			obj.GetField(ref _ExtraBoosterNum[1], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_NUM_1, null);
			obj.GetField(ref _ExtraBoosterNum[2], ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_NUM_2, null);
			obj.GetFieldUnescape(ref _ExtraBoosterIcon, ZTableM3TimesPrice.KEY_EXTRA_BOOSTER_ICON, string.Empty);
		}
	}

	protected override string TableFile { get { return "m3_times_price"; } }
}
