/*
 * Parses a JSON array of quest activity reward rows and keeps them in memory for lookup. LoadTable
 * hands the text to LoadFromStr, then builds one Entry per array element and registers it in an
 * ordered list and in a dictionary keyed by its id. Each Entry keeps every column three ways: as
 * typed fields behind read-only properties, as raw strings in strCol indexed by the _ID values,
 * and as raw strings in a dictionary keyed by the KEY_ names. Lookups only return rows after
 * LoadTable has run, and each new LoadTable call replaces all previous rows.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZTableQuestActivityReward : ZTableInterface
{
	#region BEGIN OF TABLE METADATA
	/// <summary>
	/// The KEY_ strings are the JSON field names that Entry.Load reads, and they are also the keys
	/// that Entry.GetValue accepts.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_REQUEST_ACTIVITY_NUM = "request_activity_num";
	public static readonly string KEY_REWARD_CHEST_CLAIMED_RES = "reward_chest_claimed_res";
	public static readonly string KEY_REWARD_CHEST_OPEN_RES = "reward_chest_open_res";
	public static readonly string KEY_REWARD_CHEST_CLOSE_RES = "reward_chest_close_res";
	public static readonly string KEY_REWARD_ITEM_1 = "reward_item_1";
	public static readonly string KEY_REWARD_ITEM_NUM_1 = "reward_item_num_1";
	public static readonly string KEY_REWARD_ITEM_2 = "reward_item_2";
	public static readonly string KEY_REWARD_ITEM_NUM_2 = "reward_item_num_2";
	public static readonly string KEY_REWARD_ITEM_3 = "reward_item_3";
	public static readonly string KEY_REWARD_ITEM_NUM_3 = "reward_item_num_3";
	
	/// <summary>
	/// Each value is a column's slot in Entry.strCol. MAX_RECORD equals the column count, 13, which
	/// is the length Load gives strCol.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_TYPE = 2,
		ID_REQUEST_ACTIVITY_NUM = 3,
		ID_REWARD_CHEST_CLAIMED_RES = 4,
		ID_REWARD_CHEST_OPEN_RES = 5,
		ID_REWARD_CHEST_CLOSE_RES = 6,
		ID_REWARD_ITEM_1 = 7,
		ID_REWARD_ITEM_NUM_1 = 8,
		ID_REWARD_ITEM_2 = 9,
		ID_REWARD_ITEM_NUM_2 = 10,
		ID_REWARD_ITEM_3 = 11,
		ID_REWARD_ITEM_NUM_3 = 12,
		MAX_RECORD = 13
	}

	#endregion END OF TABLE METADATA
		
	/// <summary>
	/// Rows in the order they appear in the JSON array.
	/// </summary>
	List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Holds the same Entry objects as _entries, keyed by Id. Ids must be unique or LoadTable
	/// throws part way through.
	/// </summary>
	Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	
	public class Entry
	{

		public int Id{get{return _Id ;}}
		public string Name{get{return _Name ;}}
		public string Type{get{return _Type ;}}
		public int RequestActivityNum{get{return _RequestActivityNum ;}}
		public string RewardChestClaimedRes{get{return _RewardChestClaimedRes ;}}
		public string RewardChestOpenRes{get{return _RewardChestOpenRes ;}}
		public string RewardChestCloseRes{get{return _RewardChestCloseRes ;}}
		/// <summary>
		/// Reward items are kept in two parallel arrays of three slots each. Index 0 holds
		/// reward_item_1 and its count reward_item_num_1, and index 2 holds reward_item_3 and
		/// reward_item_num_3.
		/// </summary>
		public readonly int _RewardItemCount = 3;
		private int [] _RewardItem = new int[3];
		/// <summary>
		/// An out-of-range index returns -1 instead of throwing. For example, idx 3 or idx -1 both
		/// give -1, while idx 0 gives the value read from reward_item_1.
		/// </summary>
		public int GetRewardItemByIndex(int idx) { if(idx >= 0 && idx < 3) { return _RewardItem[idx]; } return -1;}
		public readonly int _RewardItemNumCount = 3;
		private int [] _RewardItemNum = new int[3];
		/// <summary>
		/// Uses the same bounds and the same -1 result as GetRewardItemByIndex, so index 1 here is
		/// the count paired with reward_item_2.
		/// </summary>
		public int GetRewardItemNumByIndex(int idx) { if(idx >= 0 && idx < 3) { return _RewardItemNum[idx]; } return -1;}
		
		/// <summary>
		/// Raw string form of every column, positioned by the _ID enum: strCol[0] is id and
		/// strCol[12] is reward_item_num_3.
		/// </summary>
		public string [] strCol;
		/// <summary>
		/// Raw string form of every column, keyed by column name. It is created and filled only by
		/// Load.
		/// </summary>
		Dictionary<string, string> strDic;
		private int _Id;
		private string _Name;
		private string _Type;
		private int _RequestActivityNum;
		private string _RewardChestClaimedRes;
		private string _RewardChestOpenRes;
		private string _RewardChestCloseRes;
		
		
		public void Load(JSONObject obj)
		{
			// Every slot is pre-filled with an empty string, so each one holds a non-null value
			// before the reads below write into it by ref.
			strCol = new string[13];
			for(int i = 0; i < 13; ++i)
				strCol[i] = string.Empty;
			
			
			// A fresh dictionary is created on every call, so loading the same Entry again starts
			// clean instead of making Add throw on keys that already exist.
			strDic = new Dictionary<string, string>();
		
			// Each column is read three times in a fixed pattern: into tempValue for strDic, into
			// its strCol slot, and into the typed field. The columns follow the order of the _ID
			// values.
			string tempValue = string.Empty;
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_ID, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_ID, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[0], ZTableQuestActivityReward.KEY_ID, string.Empty);
			// Numeric columns are read with GetField into an int field, while text columns use
			// GetFieldUnescape into a string.
			obj.GetField(ref _Id, ZTableQuestActivityReward.KEY_ID, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_NAME, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_NAME, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[1], ZTableQuestActivityReward.KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, ZTableQuestActivityReward.KEY_NAME, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_TYPE, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_TYPE, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[2], ZTableQuestActivityReward.KEY_TYPE, string.Empty);
			obj.GetFieldUnescape(ref _Type, ZTableQuestActivityReward.KEY_TYPE, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REQUEST_ACTIVITY_NUM, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REQUEST_ACTIVITY_NUM, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[3], ZTableQuestActivityReward.KEY_REQUEST_ACTIVITY_NUM, string.Empty);
			obj.GetField(ref _RequestActivityNum, ZTableQuestActivityReward.KEY_REQUEST_ACTIVITY_NUM, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_CHEST_CLAIMED_RES, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[4], ZTableQuestActivityReward.KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestClaimedRes, ZTableQuestActivityReward.KEY_REWARD_CHEST_CLAIMED_RES, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_CHEST_OPEN_RES, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_CHEST_OPEN_RES, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[5], ZTableQuestActivityReward.KEY_REWARD_CHEST_OPEN_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestOpenRes, ZTableQuestActivityReward.KEY_REWARD_CHEST_OPEN_RES, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_CHEST_CLOSE_RES, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_CHEST_CLOSE_RES, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[6], ZTableQuestActivityReward.KEY_REWARD_CHEST_CLOSE_RES, string.Empty);
			obj.GetFieldUnescape(ref _RewardChestCloseRes, ZTableQuestActivityReward.KEY_REWARD_CHEST_CLOSE_RES, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_1, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_1, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[7], ZTableQuestActivityReward.KEY_REWARD_ITEM_1, string.Empty);
			// In the JSON, the reward item ids and their counts alternate, but here they land in
			// separate arrays at the same index.
			obj.GetField(ref _RewardItem[0], ZTableQuestActivityReward.KEY_REWARD_ITEM_1, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_1, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_1, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[8], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_1, string.Empty);
			obj.GetField(ref _RewardItemNum[0], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_1, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_2, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_2, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[9], ZTableQuestActivityReward.KEY_REWARD_ITEM_2, string.Empty);
			obj.GetField(ref _RewardItem[1], ZTableQuestActivityReward.KEY_REWARD_ITEM_2, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_2, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_2, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[10], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_2, string.Empty);
			obj.GetField(ref _RewardItemNum[1], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_2, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_3, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_3, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[11], ZTableQuestActivityReward.KEY_REWARD_ITEM_3, string.Empty);
			obj.GetField(ref _RewardItem[2], ZTableQuestActivityReward.KEY_REWARD_ITEM_3, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_3, string.Empty);
			strDic.Add(ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_3, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[12], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_3, string.Empty);
			obj.GetField(ref _RewardItemNum[2], ZTableQuestActivityReward.KEY_REWARD_ITEM_NUM_3, null);
			
		}
		
		
		
		/// <summary>
		/// Load must have run first, since strDic is only created there. For a key that was never
		/// stored, TryGetValue overwrites v with null, so the caller gets null rather than the
		/// empty string v starts with.
		/// </summary>
		public string GetValue(string key)
		{
			string v = string.Empty;
			strDic.TryGetValue(key, out v);
			return v;
		}
	}
	
	#region Instance Methods
	public ZTableQuestActivityReward()
	{}
	
	/// <summary>
	/// Returns TAB_FILE_DATA, the name of the table this class loads.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	/// <summary>
	/// Returns the internal list itself rather than a copy, so any change a caller makes to it
	/// changes the table.
	/// </summary>
	public List<Entry> entries 
	{
		get
		{
			return _entries;
		}
		
	}
	
	/// <summary>
	/// Returns null when no row has that id, including before LoadTable has ever been called.
	/// </summary>
	public Entry GetEntryByID( int id)
	{
		Entry _entry = null;
		if( _entryByID.TryGetValue(id, out _entry))
		{
			return _entry;
		}
		return null;
	}

	public void LoadTable(string content)
	{
		// Both collections are emptied before parsing, so a failed or rejected parse leaves the
		// table with no rows instead of the previous ones.
		_entries.Clear();
		_entryByID.Clear();
		JSONObject json = LoadFromStr(content);
		// LoadFromStr returns null after logging a parse error. In that case this method returns
		// without throwing and the table stays empty.
		if(json != null)
		{
			// Anything other than a top-level JSON array, such as a single object, is rejected
			// with an exception.
			if(json.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", json.type);
			}
			for (int i = 0 ; i < json.Count; ++i)
			{
				Entry entry = new Entry();
				entry.Load(json[i]);
				// The dictionary is filled before the list. A repeated id makes Dictionary.Add
				// throw, so that row is kept out of both collections, while rows loaded earlier
				// stay in place.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	
	/// <summary>
	/// Table name reported by GetInstanceFile.
	/// </summary>
	private const string TAB_FILE_DATA = "quest_activity_reward";
	
	#endregion
	
	
	
	
	#region Tools Methods
	/// <summary>
	/// Any exception thrown while parsing is caught and its message logged through Debug.LogError,
	/// then turned into a null result that LoadTable treats as an empty table.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			JSONObject json = JSONObject.Create(jsonStr, -2, false, false);
			return json;
		}
		catch(System.Exception ex)
		{
			Debug.LogError(ex.Message);
			return null;
		}
	}
	#endregion
}
