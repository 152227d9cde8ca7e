/*
 * Reads a JSON array of rows into Entry objects and holds them both in array order and indexed by
 * id. LoadTable clears both collections, parses the text through LoadFromStr, requires the result
 * to be an array and calls Entry.Load on each element. Each Entry keeps every column three ways:
 * as a typed field behind a read-only property, as raw text in strCol at its _ID position, and as
 * raw text in strDic under its column name for GetValue. The four numbered column groups, _1 to
 * _4, go into four-slot arrays that are read through index getters taking 0 to 3. GetEntryByID
 * finds rows only after LoadTable has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using System.Xml.Serialization;

[System.Serializable]
public class ZTableFurnitureGroup : ZTableInterface
{	
	/// <summary>
	/// GetInstanceFile returns this name. The table content itself reaches the class only as the
	/// string passed to LoadTable.
	/// </summary>
	private const string TAB_FILE_DATA = "furniture_group";
	
	/// <summary>
	/// Each KEY_ string is both the JSON field name that Entry.Load reads and the key under which
	/// the raw text goes into an entry's strDic, so GetValue must be called with these same
	/// strings.
	/// </summary>
	public static readonly string KEY_ID = "id";
	
	public static readonly string KEY_NAME = "name";
	
	public static readonly string KEY_TITLE = "title";
	
	public static readonly string KEY_ROOM_ID = "room_id";
	
	public static readonly string KEY_ORDER = "order";
	
	public static readonly string KEY_TYPE = "type";
	
	public static readonly string KEY_PRE_FUR_GROUP = "pre_fur_group";
	
	public static readonly string KEY_PRICE_TYPE = "price_type";
	
	public static readonly string KEY_PRICE_NUM = "price_num";
	
	public static readonly string KEY_SHOW_TYPE = "show_type";
	
	public static readonly string KEY_PRICE_TYPE_DESC = "price_type_desc";
	
	public static readonly string KEY_POSITION_PARAM = "position_param";
	
	public static readonly string KEY_DEFAULT_SHOW = "default_show";
	
	/// <summary>
	/// The numbered keys _1 to _4 map to array slots 0 to 3: select_show_1 fills _SelectShow[0] and
	/// show_price_num_4 fills _ShowPriceNum[3].
	/// </summary>
	public static readonly string KEY_SELECT_SHOW_1 = "select_show_1";
	
	public static readonly string KEY_SHOW_PRICE_TYPE_1 = "show_price_type_1";
	
	public static readonly string KEY_SHOW_PRICE_NUM_1 = "show_price_num_1";
	
	public static readonly string KEY_SHOW_PRICE_DESC_1 = "show_price_desc_1";
	
	public static readonly string KEY_SELECT_SHOW_2 = "select_show_2";
	
	public static readonly string KEY_SHOW_PRICE_TYPE_2 = "show_price_type_2";
	
	public static readonly string KEY_SHOW_PRICE_NUM_2 = "show_price_num_2";
	
	public static readonly string KEY_SHOW_PRICE_DESC_2 = "show_price_desc_2";
	
	public static readonly string KEY_SELECT_SHOW_3 = "select_show_3";
	
	public static readonly string KEY_SHOW_PRICE_TYPE_3 = "show_price_type_3";
	
	public static readonly string KEY_SHOW_PRICE_NUM_3 = "show_price_num_3";
	
	public static readonly string KEY_SHOW_PRICE_DESC_3 = "show_price_desc_3";
	
	public static readonly string KEY_SELECT_SHOW_4 = "select_show_4";
	
	public static readonly string KEY_SHOW_PRICE_TYPE_4 = "show_price_type_4";
	
	public static readonly string KEY_SHOW_PRICE_NUM_4 = "show_price_num_4";
	
	public static readonly string KEY_SHOW_PRICE_DESC_4 = "show_price_desc_4";
	
	/// <summary>
	/// The values are positions in Entry.strCol. ID_SELECT_SHOW_1 = 13 means strCol[13] holds the
	/// raw select_show_1 text, and MAX_RECORD = 29 equals the strCol length that Load allocates.
	/// Adding a column means changing this enum, the KEY_ list, the strCol size and the Load
	/// sequence together.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		
		ID_ID = 0,
		
		ID_NAME = 1,
		
		ID_TITLE = 2,
		
		ID_ROOM_ID = 3,
		
		ID_ORDER = 4,
		
		ID_TYPE = 5,
		
		ID_PRE_FUR_GROUP = 6,
		
		ID_PRICE_TYPE = 7,
		
		ID_PRICE_NUM = 8,
		
		ID_SHOW_TYPE = 9,
		
		ID_PRICE_TYPE_DESC = 10,
		
		ID_POSITION_PARAM = 11,
		
		ID_DEFAULT_SHOW = 12,
		
		ID_SELECT_SHOW_1 = 13,
		
		ID_SHOW_PRICE_TYPE_1 = 14,
		
		ID_SHOW_PRICE_NUM_1 = 15,
		
		ID_SHOW_PRICE_DESC_1 = 16,
		
		ID_SELECT_SHOW_2 = 17,
		
		ID_SHOW_PRICE_TYPE_2 = 18,
		
		ID_SHOW_PRICE_NUM_2 = 19,
		
		ID_SHOW_PRICE_DESC_2 = 20,
		
		ID_SELECT_SHOW_3 = 21,
		
		ID_SHOW_PRICE_TYPE_3 = 22,
		
		ID_SHOW_PRICE_NUM_3 = 23,
		
		ID_SHOW_PRICE_DESC_3 = 24,
		
		ID_SELECT_SHOW_4 = 25,
		
		ID_SHOW_PRICE_TYPE_4 = 26,
		
		ID_SHOW_PRICE_NUM_4 = 27,
		
		ID_SHOW_PRICE_DESC_4 = 28,
		
		MAX_RECORD = 29,
	};
	
	/// <summary>
	/// One row of the table, filled by Load. The properties have no setters, so a row's values
	/// change only when Load runs on it again.
	/// </summary>
	public class Entry
	{	
		private int _Id;	
		
		private string _Name;	
		
		private string _Title;	
		
		private int _RoomId;	
		
		private int _Order;	
		
		private int _Type;	
		
		private int _PreFurGroup;	
		
		private int _PriceType;	
		
		private int _PriceNum;	
		
		private int _ShowType;	
		
		private string _PriceTypeDesc;	
		
		private string _PositionParam;	
		
		private int _DefaultShow;	
		
		/// <summary>
		/// Each Count is 4, which matches its array length and the idx &lt; 4 bound in the matching
		/// getter. Changing one of these without the others breaks the range check.
		/// </summary>
		public readonly int _SelectShowCount = 4;
		
		private int[] _SelectShow = new int[4];	
		
		public readonly int _ShowPriceTypeCount = 4;
		
		private int[] _ShowPriceType = new int[4];	
		
		public readonly int _ShowPriceNumCount = 4;
		
		private int[] _ShowPriceNum = new int[4];	
		
		public readonly int _ShowPriceDescCount = 4;
		
		private string[] _ShowPriceDesc = new string[4];	
		
		public string[] strCol;
		/// <summary>
		/// Maps a column name to its raw text and backs GetValue. It stays null until Load runs.
		/// </summary>
		private Dictionary<string, string> strDic;
		
		public int Id
		{
			get{return _Id;}	
		}
		
		public string Name
		{
			get{return _Name;}	
		}
		
		public string Title
		{
			get{return _Title;}	
		}
		
		public int RoomId
		{
			get{return _RoomId;}	
		}
		
		public int Order
		{
			get{return _Order;}	
		}
		
		public int Type
		{
			get{return _Type;}	
		}
		
		public int PreFurGroup
		{
			get{return _PreFurGroup;}	
		}
		
		public int PriceType
		{
			get{return _PriceType;}	
		}
		
		public int PriceNum
		{
			get{return _PriceNum;}	
		}
		
		public int ShowType
		{
			get{return _ShowType;}	
		}
		
		public string PriceTypeDesc
		{
			get{return _PriceTypeDesc;}	
		}
		
		public string PositionParam
		{
			get{return _PositionParam;}	
		}
		
		public int DefaultShow
		{
			get{return _DefaultShow;}	
		}
		
		/// <summary>
		/// An index outside 0 to 3, such as 4 or -1, returns -1 instead of throwing. A stored value
		/// can also be -1, so the result alone does not tell the two cases apart.
		/// </summary>
		public int GetSelectShowByIndex(int idx)
		{
			if (idx >= 0 && idx < 4)
			{	
				return _SelectShow[idx];
			}
			
			return -1;
		}
		
		public int GetShowPriceTypeByIndex(int idx)
		{
			if (idx >= 0 && idx < 4)
			{	
				return _ShowPriceType[idx];
			}
			
			return -1;
		}
		
		public int GetShowPriceNumByIndex(int idx)
		{
			if (idx >= 0 && idx < 4)
			{	
				return _ShowPriceNum[idx];
			}
			
			return -1;
		}
		
		/// <summary>
		/// Uses the same bound as the integer getters, but an out-of-range index yields
		/// String.Empty. Before Load runs, in-range slots are null because the array's elements
		/// start as null.
		/// </summary>
		public string GetShowPriceDescByIndex(int idx)
		{
			if (idx >= 0 && idx < 4)
			{	
				return _ShowPriceDesc[idx];
			}
			
			return String.Empty;
		}
		
		/// <summary>
		/// Load first resets strCol to 29 empty strings and creates a new strDic, so a second call
		/// on the same entry replaces the earlier raw text. Each column is then read three times,
		/// in _ID order: as unescaped text into strDic, as unescaped text into strCol at its enum
		/// index, and finally into its typed field.
		/// </summary>
		public void Load(JSONObject obj)
		{
			strCol = new string[29];
			for (int i = 0; i < 29; ++i)
			{
				strCol[i] = String.Empty;
			}
			strDic = new Dictionary<string, string>();
			string strValue = String.Empty;
			// strValue is reset before every column. If a read leaves it unchanged, the reset
			// keeps the previous column's text from being stored under this key.
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ID, String.Empty);
			// strDic.Add throws on a repeated key. Here each key is a different KEY_ constant and
			// strDic is new for this call, so each Add succeeds.
			strDic.Add(KEY_ID, strValue);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, String.Empty);
			obj.GetField(ref _Id, KEY_ID, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_NAME, String.Empty);
			strDic.Add(KEY_NAME, strValue);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, String.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, String.Empty);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_TITLE, String.Empty);
			strDic.Add(KEY_TITLE, strValue);
			obj.GetFieldUnescape(ref strCol[2], KEY_TITLE, String.Empty);
			obj.GetFieldUnescape(ref _Title, KEY_TITLE, String.Empty);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ROOM_ID, String.Empty);
			strDic.Add(KEY_ROOM_ID, strValue);
			obj.GetFieldUnescape(ref strCol[3], KEY_ROOM_ID, String.Empty);
			obj.GetField(ref _RoomId, KEY_ROOM_ID, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ORDER, String.Empty);
			strDic.Add(KEY_ORDER, strValue);
			obj.GetFieldUnescape(ref strCol[4], KEY_ORDER, String.Empty);
			obj.GetField(ref _Order, KEY_ORDER, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_TYPE, String.Empty);
			strDic.Add(KEY_TYPE, strValue);
			obj.GetFieldUnescape(ref strCol[5], KEY_TYPE, String.Empty);
			obj.GetField(ref _Type, KEY_TYPE, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_PRE_FUR_GROUP, String.Empty);
			strDic.Add(KEY_PRE_FUR_GROUP, strValue);
			obj.GetFieldUnescape(ref strCol[6], KEY_PRE_FUR_GROUP, String.Empty);
			obj.GetField(ref _PreFurGroup, KEY_PRE_FUR_GROUP, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_PRICE_TYPE, String.Empty);
			strDic.Add(KEY_PRICE_TYPE, strValue);
			obj.GetFieldUnescape(ref strCol[7], KEY_PRICE_TYPE, String.Empty);
			obj.GetField(ref _PriceType, KEY_PRICE_TYPE, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_PRICE_NUM, String.Empty);
			strDic.Add(KEY_PRICE_NUM, strValue);
			obj.GetFieldUnescape(ref strCol[8], KEY_PRICE_NUM, String.Empty);
			obj.GetField(ref _PriceNum, KEY_PRICE_NUM, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_TYPE, String.Empty);
			strDic.Add(KEY_SHOW_TYPE, strValue);
			obj.GetFieldUnescape(ref strCol[9], KEY_SHOW_TYPE, String.Empty);
			obj.GetField(ref _ShowType, KEY_SHOW_TYPE, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_PRICE_TYPE_DESC, String.Empty);
			strDic.Add(KEY_PRICE_TYPE_DESC, strValue);
			obj.GetFieldUnescape(ref strCol[10], KEY_PRICE_TYPE_DESC, String.Empty);
			obj.GetFieldUnescape(ref _PriceTypeDesc, KEY_PRICE_TYPE_DESC, String.Empty);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_POSITION_PARAM, String.Empty);
			strDic.Add(KEY_POSITION_PARAM, strValue);
			obj.GetFieldUnescape(ref strCol[11], KEY_POSITION_PARAM, String.Empty);
			obj.GetFieldUnescape(ref _PositionParam, KEY_POSITION_PARAM, String.Empty);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_DEFAULT_SHOW, String.Empty);
			strDic.Add(KEY_DEFAULT_SHOW, strValue);
			obj.GetFieldUnescape(ref strCol[12], KEY_DEFAULT_SHOW, String.Empty);
			obj.GetField(ref _DefaultShow, KEY_DEFAULT_SHOW, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SELECT_SHOW_1, String.Empty);
			strDic.Add(KEY_SELECT_SHOW_1, strValue);
			obj.GetFieldUnescape(ref strCol[13], KEY_SELECT_SHOW_1, String.Empty);
			// Each numbered group of four columns (select show, price type, price num, price desc)
			// writes one slot of each array. The strCol indices advance by 4 per group: group 1
			// uses 13 to 16 and group 4 uses 25 to 28.
			obj.GetField(ref _SelectShow[0], KEY_SELECT_SHOW_1, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_TYPE_1, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_TYPE_1, strValue);
			obj.GetFieldUnescape(ref strCol[14], KEY_SHOW_PRICE_TYPE_1, String.Empty);
			obj.GetField(ref _ShowPriceType[0], KEY_SHOW_PRICE_TYPE_1, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_NUM_1, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_NUM_1, strValue);
			obj.GetFieldUnescape(ref strCol[15], KEY_SHOW_PRICE_NUM_1, String.Empty);
			obj.GetField(ref _ShowPriceNum[0], KEY_SHOW_PRICE_NUM_1, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_DESC_1, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_DESC_1, strValue);
			obj.GetFieldUnescape(ref strCol[16], KEY_SHOW_PRICE_DESC_1, String.Empty);
			obj.GetField(ref _ShowPriceDesc[0], KEY_SHOW_PRICE_DESC_1, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SELECT_SHOW_2, String.Empty);
			strDic.Add(KEY_SELECT_SHOW_2, strValue);
			obj.GetFieldUnescape(ref strCol[17], KEY_SELECT_SHOW_2, String.Empty);
			obj.GetField(ref _SelectShow[1], KEY_SELECT_SHOW_2, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_TYPE_2, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_TYPE_2, strValue);
			obj.GetFieldUnescape(ref strCol[18], KEY_SHOW_PRICE_TYPE_2, String.Empty);
			obj.GetField(ref _ShowPriceType[1], KEY_SHOW_PRICE_TYPE_2, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_NUM_2, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_NUM_2, strValue);
			obj.GetFieldUnescape(ref strCol[19], KEY_SHOW_PRICE_NUM_2, String.Empty);
			obj.GetField(ref _ShowPriceNum[1], KEY_SHOW_PRICE_NUM_2, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_DESC_2, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_DESC_2, strValue);
			obj.GetFieldUnescape(ref strCol[20], KEY_SHOW_PRICE_DESC_2, String.Empty);
			obj.GetField(ref _ShowPriceDesc[1], KEY_SHOW_PRICE_DESC_2, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SELECT_SHOW_3, String.Empty);
			strDic.Add(KEY_SELECT_SHOW_3, strValue);
			obj.GetFieldUnescape(ref strCol[21], KEY_SELECT_SHOW_3, String.Empty);
			obj.GetField(ref _SelectShow[2], KEY_SELECT_SHOW_3, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_TYPE_3, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_TYPE_3, strValue);
			obj.GetFieldUnescape(ref strCol[22], KEY_SHOW_PRICE_TYPE_3, String.Empty);
			obj.GetField(ref _ShowPriceType[2], KEY_SHOW_PRICE_TYPE_3, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_NUM_3, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_NUM_3, strValue);
			obj.GetFieldUnescape(ref strCol[23], KEY_SHOW_PRICE_NUM_3, String.Empty);
			obj.GetField(ref _ShowPriceNum[2], KEY_SHOW_PRICE_NUM_3, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_DESC_3, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_DESC_3, strValue);
			obj.GetFieldUnescape(ref strCol[24], KEY_SHOW_PRICE_DESC_3, String.Empty);
			obj.GetField(ref _ShowPriceDesc[2], KEY_SHOW_PRICE_DESC_3, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SELECT_SHOW_4, String.Empty);
			strDic.Add(KEY_SELECT_SHOW_4, strValue);
			obj.GetFieldUnescape(ref strCol[25], KEY_SELECT_SHOW_4, String.Empty);
			obj.GetField(ref _SelectShow[3], KEY_SELECT_SHOW_4, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_TYPE_4, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_TYPE_4, strValue);
			obj.GetFieldUnescape(ref strCol[26], KEY_SHOW_PRICE_TYPE_4, String.Empty);
			obj.GetField(ref _ShowPriceType[3], KEY_SHOW_PRICE_TYPE_4, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_NUM_4, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_NUM_4, strValue);
			obj.GetFieldUnescape(ref strCol[27], KEY_SHOW_PRICE_NUM_4, String.Empty);
			obj.GetField(ref _ShowPriceNum[3], KEY_SHOW_PRICE_NUM_4, null);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SHOW_PRICE_DESC_4, String.Empty);
			strDic.Add(KEY_SHOW_PRICE_DESC_4, strValue);
			obj.GetFieldUnescape(ref strCol[28], KEY_SHOW_PRICE_DESC_4, String.Empty);
			obj.GetField(ref _ShowPriceDesc[3], KEY_SHOW_PRICE_DESC_4, null);
		}
		
		/// <summary>
		/// Returns the raw text that Load stored for a column name. An unknown key returns null,
		/// not String.Empty, because TryGetValue sets the out variable to its default on a miss.
		/// Calling this before Load throws NullReferenceException because strDic is still null.
		/// </summary>
		public string GetValue(string key)
		{
			string value = String.Empty;
			strDic.TryGetValue(key, out value);
			return value;
		}
	}

	/// <summary>
	/// Both collections hold the same Entry objects: _entries in JSON array order and _entryByID
	/// keyed by Id. LoadTable fills them together.
	/// </summary>
	List<Entry> _entries = new List<Entry>();
	Dictionary<int, ZTableFurnitureGroup.Entry> _entryByID = new Dictionary<int, ZTableFurnitureGroup.Entry>();
	
	public ZTableFurnitureGroup()
	{
	}
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	/// <summary>
	/// Returns the list itself, not a copy. A caller that adds or removes items puts it out of step
	/// with the id index that GetEntryByID uses.
	/// </summary>
	public List<Entry> entries
	{
		get{return _entries;}
	}

		
	/// <summary>
	/// Returns null for any id not in the last loaded table, and for every id before LoadTable has
	/// run.
	/// </summary>
	public ZTableFurnitureGroup.Entry GetEntryByID(int id)
	{
		ZTableFurnitureGroup.Entry entry = null;
		if (_entryByID.TryGetValue(id, out entry)) {
			return entry;	
		}
		return null;
	}

	#region IZTable interface
	/// <summary>
	/// Both collections are cleared first, so a failed parse leaves the table empty instead of
	/// holding old rows. JSON that parses but is not an array throws the exception built by
	/// ZTableException.ErrorReader, with the actual type in its message. Each array element becomes
	/// one Entry. Two elements with the same id make Dictionary.Add throw ArgumentException: rows
	/// loaded before the duplicate stay in both collections, and the duplicate itself is in
	/// neither.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();

		JSONObject jsonObj = LoadFromStr(content);
		// A null result, such as one from a parse error caught in LoadFromStr, makes LoadTable
		// return normally with no rows.
		if (jsonObj != null) {
			if (jsonObj.type != JSONObject.Type.ARRAY) {
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObj.type);
			}
			
			for (int i = 0; i < jsonObj.Count; ++i) {
				ZTableFurnitureGroup.Entry entry = new ZTableFurnitureGroup.Entry();
				entry.Load(jsonObj[i]);
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	#endregion

	/// <summary>
	/// Any exception from JSONObject.Create is logged with Debug.LogError and turned into a null
	/// return, so parse errors never reach the caller of LoadTable.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try {
			JSONObject jsonObj = JSONObject.Create(jsonStr, -2, false, false);
			return jsonObj;
		} catch (Exception e) {
			Debug.LogError(e.Message);
		}
		return null;
	}
}
