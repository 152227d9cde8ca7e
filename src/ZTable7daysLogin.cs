/*
 * Each row of the 7days_login table becomes an Entry with the reward's item id, its count and an
 * icon resource path. The rows are keyed by Id, so ZTableBase can fetch a day's reward directly.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the seven-days login table: row i (Id i, from 1 to 7) is the reward of the i-th login day.
/// </summary>
[System.Serializable]
public class ZTable7daysLogin : ZTableBase<ZTable7daysLogin.Entry, int>
{
	/// <summary>
	/// These are the JSON field names that Load reads.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ITEM_ID = "item_id";
	public static readonly string KEY_ITEM_NUM = "item_num";
	public static readonly string KEY_REWARD_ICON_RES = "reward_icon_res";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int ItemId { get { return _ItemId; } }
		public int ItemNum { get { return _ItemNum; } }
		public string RewardIconRes { get { return _RewardIconRes; } }

		/// <summary>
		/// Because Id is the key, two rows with the same id make ZTableBase.LoadTable throw.
		/// </summary>
		public override int Key { get { return _Id; } }

		private int _Id;
		private int _ItemId;
		private int _ItemNum;
		/// <summary>
		/// This is the only field that starts empty rather than zero.
		/// </summary>
		private string _RewardIconRes = string.Empty;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _ItemId, KEY_ITEM_ID, null);
			obj.GetField(ref _ItemNum, KEY_ITEM_NUM, null);
			obj.GetFieldUnescape(ref _RewardIconRes, KEY_REWARD_ICON_RES, string.Empty);
		}
	}

	protected override string TableFile { get { return "7days_login"; } }
}
