/*
 * Each daily_quest row loads into an Entry keyed by Id. It holds the quest's order, type and
 * param, its description and icon text, an activity reward, and a single reward item with its
 * count.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the daily quest table. Type is a ZDailyTaskType value as an int, and Param is the
/// progress a quest needs (0 counts as 1).
/// </summary>
[System.Serializable]
public class ZTableDailyQuest : ZTableBase<ZTableDailyQuest.Entry, int>
{
	/// <summary>
	/// These are the JSON field names that Load reads, one for each private field below.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_PARAM = "param";
	public static readonly string KEY_DESC = "desc";
	public static readonly string KEY_ICON = "icon";
	public static readonly string KEY_REWARD_ACTIVITY = "reward_activity";
	public static readonly string KEY_REWARD_ITEM1 = "reward_item1";
	public static readonly string KEY_REWARD_ITEM_NUM1 = "reward_item_num1";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int Order { get { return _Order; } }
		public int Type { get { return _Type; } }
		public int Param { get { return _Param; } }
		public string Desc { get { return _Desc; } }
		public string Icon { get { return _Icon; } }
		public int RewardActivity { get { return _RewardActivity; } }
		/// <summary>
		/// The row has just one reward item column pair, item1 and item_num1.
		/// </summary>
		public int RewardItem1 { get { return _RewardItem1; } }
		public int RewardItemNum1 { get { return _RewardItemNum1; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		private int _Order;
		private int _Type;
		private int _Param;
		/// <summary>
		/// The two text fields start empty and the int fields start at zero until Load sets them.
		/// </summary>
		private string _Desc = string.Empty;
		private string _Icon = string.Empty;
		private int _RewardActivity;
		private int _RewardItem1;
		private int _RewardItemNum1;

		public override void Load(JSONObject obj)
		{
			// Numbers are read with GetField and texts with GetFieldUnescape, each into its
			// matching private field.
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _Order, KEY_ORDER, null);
			obj.GetField(ref _Type, KEY_TYPE, null);
			obj.GetField(ref _Param, KEY_PARAM, null);
			obj.GetFieldUnescape(ref _Desc, KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Icon, KEY_ICON, string.Empty);
			obj.GetField(ref _RewardActivity, KEY_REWARD_ACTIVITY, null);
			obj.GetField(ref _RewardItem1, KEY_REWARD_ITEM1, null);
			obj.GetField(ref _RewardItemNum1, KEY_REWARD_ITEM_NUM1, null);
		}
	}

	/// <summary>
	/// This is the file name ZTableBase returns from GetInstanceFile.
	/// </summary>
	protected override string TableFile { get { return "daily_quest"; } }
}
