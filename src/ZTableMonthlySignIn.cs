/*
 * Maps each JSON row of the monthly sign-in table onto an Entry through Load, which reads the
 * fixed columns and then 31 per-day reward pairs. The values are exposed through read-only
 * properties and bounds-checked day getters, and the row key handed to ZTableBase is Id.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the monthly sign-in table: one row per calendar month (year, month), with the reward of
/// each day in day_item_id_N / day_item_num_N (N = 1 to 31) and the month's bonus for signing in
/// MinSignInTimes days.
/// </summary>
[System.Serializable]
public class ZTableMonthlySignIn : ZTableBase<ZTableMonthlySignIn.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_YEAR = "year";
	public static readonly string KEY_MONTH = "month";
	public static readonly string KEY_MIN_SIGN_IN_TIMES = "min_sign_in_times";
	public static readonly string KEY_MONTHLY_ITEM_ID = "monthly_item_id";
	public static readonly string KEY_MONTHLY_ITEM_NUM = "monthly_item_num";
	public static readonly string KEY_MONTHLY_ITEM_ICON = "monthly_item_icon";
	/// <summary>
	/// Load reads KEY_DAY_ITEM_ID[i] and KEY_DAY_ITEM_NUM[i] for i from 0 to 30, so both key arrays
	/// must hold at least 31 names, in day order.
	/// </summary>
	public static readonly string[] KEY_DAY_ITEM_ID = MakeKeys("day_item_id_", 31);
	public static readonly string[] KEY_DAY_ITEM_NUM = MakeKeys("day_item_num_", 31);

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int Year { get { return _Year; } }
		public int Month { get { return _Month; } }
		public int MinSignInTimes { get { return _MinSignInTimes; } }
		public int MonthlyItemId { get { return _MonthlyItemId; } }
		public int MonthlyItemNum { get { return _MonthlyItemNum; } }
		public string MonthlyItemIcon { get { return _MonthlyItemIcon; } }
		/// <summary>
		/// These counts bound the day getters and must not exceed the 31-slot arrays below, or an
		/// index that passes the check would throw.
		/// </summary>
		public readonly int _DayItemIdCount = 31;
		public readonly int _DayItemNumCount = 31;
		/// <summary>
		/// Index 0 is day 1; an index out of range gives 0.
		/// </summary>
		public int GetDayItemIdByIndex(int idx) { if (idx >= 0 && idx < _DayItemIdCount) { return _DayItemId[idx]; } return 0; }
		/// <summary>
		/// Same rule as GetDayItemIdByIndex: GetDayItemNumByIndex(30) reads day 31, while 31 or -1
		/// give 0, the same result as a day whose stored count is 0.
		/// </summary>
		public int GetDayItemNumByIndex(int idx) { if (idx >= 0 && idx < _DayItemNumCount) { return _DayItemNum[idx]; } return 0; }

		/// <summary>
		/// Rows are keyed by Id alone, not by year and month, so finding a month's row means
		/// matching Year and Month on the entries.
		/// </summary>
		public override int Key { get { return _Id; } }

		private int _Id;
		private int _Year;
		private int _Month;
		private int _MinSignInTimes;
		private int _MonthlyItemId;
		private int _MonthlyItemNum;
		private string _MonthlyItemIcon = string.Empty;
		private int[] _DayItemId = new int[31];
		private int[] _DayItemNum = new int[31];

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _Year, KEY_YEAR, null);
			obj.GetField(ref _Month, KEY_MONTH, null);
			obj.GetField(ref _MinSignInTimes, KEY_MIN_SIGN_IN_TIMES, null);
			obj.GetField(ref _MonthlyItemId, KEY_MONTHLY_ITEM_ID, null);
			obj.GetField(ref _MonthlyItemNum, KEY_MONTHLY_ITEM_NUM, null);
			obj.GetFieldUnescape(ref _MonthlyItemIcon, KEY_MONTHLY_ITEM_ICON, string.Empty);
			for (int i = 0; i < 31; ++i)
			{
				obj.GetField(ref _DayItemId[i], KEY_DAY_ITEM_ID[i], null);
				obj.GetField(ref _DayItemNum[i], KEY_DAY_ITEM_NUM[i], null);
			}
		}
	}

	protected override string TableFile { get { return "monthly_sign_in"; } }
}
