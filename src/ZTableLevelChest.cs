/*
 * Models a chain of chests keyed by id. Each Entry holds scalar columns and three reward slots
 * kept as parallel arrays, where slot i gathers item_id, item_num and item_weight with suffix i+1.
 * Load fills the arrays in place, and the index getters limit reads to slots 0 to 2.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the level chest table: chests form a chain through NextChestId, each opening at
/// NeedLevel with three weighted rewards (item_id_N, item_num_N, item_weight_N for N = 1 to 3).
/// </summary>
[System.Serializable]
public class ZTableLevelChest : ZTableBase<ZTableLevelChest.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NEED_LEVEL = "need_level";
	public static readonly string KEY_NEXT_CHEST_ID = "next_chest_id";
	public static readonly string KEY_GET_ALL_NEED_GEM = "get_all_need_gem";
	/// <summary>
	/// Load indexes all three key arrays with the same i, so position i in each must carry the same
	/// suffix; reordering one array would mix columns from different rewards.
	/// </summary>
	public static readonly string[] KEY_ITEM_ID = { "item_id_1", "item_id_2", "item_id_3" };
	public static readonly string[] KEY_ITEM_NUM = { "item_num_1", "item_num_2", "item_num_3" };
	public static readonly string[] KEY_ITEM_WEIGHT = { "item_weight_1", "item_weight_2", "item_weight_3" };

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int NeedLevel { get { return _NeedLevel; } }
		public int NextChestId { get { return _NextChestId; } }
		/// <summary>
		/// Gems it costs to take all three rewards at once.
		/// </summary>
		public int GetAllNeedGem { get { return _GetAllNeedGem; } }
		public readonly int _ItemIdCount = 3;
		public readonly int _ItemNumCount = 3;
		public readonly int _ItemWeightCount = 3;
		/// <summary>
		/// Index 0 is the _1 column. For example, GetItemIdByIndex(2) returns item_id_3, while 3 or
		/// -1 returns 0 instead of throwing.
		/// </summary>
		public int GetItemIdByIndex(int idx) { if (idx >= 0 && idx < 3) { return _ItemId[idx]; } return 0; }
		public int GetItemNumByIndex(int idx) { if (idx >= 0 && idx < 3) { return _ItemNum[idx]; } return 0; }
		public int GetItemWeightByIndex(int idx) { if (idx >= 0 && idx < 3) { return _ItemWeight[idx]; } return 0; }

		public override int Key { get { return _Id; } }

		private int _Id;
		private int _NeedLevel;
		private int _NextChestId;
		private int _GetAllNeedGem;
		/// <summary>
		/// The arrays are created with three slots before Load runs, because Load writes into
		/// existing elements by ref and never allocates them.
		/// </summary>
		private int[] _ItemId = new int[3];
		private int[] _ItemNum = new int[3];
		private int[] _ItemWeight = new int[3];

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _NeedLevel, KEY_NEED_LEVEL, null);
			obj.GetField(ref _NextChestId, KEY_NEXT_CHEST_ID, null);
			obj.GetField(ref _GetAllNeedGem, KEY_GET_ALL_NEED_GEM, null);
			for (int i = 0; i < 3; ++i)
			{
				obj.GetField(ref _ItemId[i], KEY_ITEM_ID[i], null);
				obj.GetField(ref _ItemNum[i], KEY_ITEM_NUM[i], null);
				obj.GetField(ref _ItemWeight[i], KEY_ITEM_WEIGHT[i], null);
			}
		}
	}

	protected override string TableFile { get { return "level_chest"; } }
}
