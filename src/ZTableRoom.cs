/*
 * Parses a JSON array of room rows and keeps them in memory for lookup by position or by id.
 * LoadTable hands the text to LoadFromStr, builds one Entry per array element, and adds it to both
 * an ordered list and a dictionary keyed by the row's id. Each Entry keeps its columns as typed
 * properties, as raw strings in strCol ordered by the _ID values, and as raw strings in a
 * dictionary keyed by the KEY_ names. LoadTable must run before any lookup returns rows, and each
 * call replaces whatever was loaded before.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZTableRoom : ZTableInterface
{
	#region BEGIN OF TABLE METADATA
	/// <summary>
	/// Each KEY_ string is a JSON field name read by Entry.Load, and also a key that Entry.GetValue
	/// accepts.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_DESC = "desc";
	public static readonly string KEY_BEAUTY_NEXT_ROOM = "beauty_next_room";
	public static readonly string KEY_ICON_LOCKED = "icon_locked";
	public static readonly string KEY_ICON_FURNITURE_GROUP = "icon_furniture_group";
	public static readonly string KEY_ICON = "icon";
	public static readonly string KEY_ICON_1 = "icon_1";
	public static readonly string KEY_ICON_2 = "icon_2";
	public static readonly string KEY_ICON_3 = "icon_3";
	public static readonly string KEY_ICON_4 = "icon_4";
	public static readonly string KEY_BACKGROUND_UNLOCK = "background_unlock";
	public static readonly string KEY_BACKGROUND_LOCKED = "background_locked";
	public static readonly string KEY_BG_RES = "bg_res";
	public static readonly string KEY_IN_DESIGN_FUR_GROUP = "in_design_fur_group";
	
	/// <summary>
	/// Each value is a column's position in Entry.strCol. MAX_RECORD, 16, equals the number of
	/// columns and the length Load gives strCol.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_TITLE = 2,
		ID_DESC = 3,
		ID_BEAUTY_NEXT_ROOM = 4,
		ID_ICON_LOCKED = 5,
		ID_ICON_FURNITURE_GROUP = 6,
		ID_ICON = 7,
		ID_ICON_1 = 8,
		ID_ICON_2 = 9,
		ID_ICON_3 = 10,
		ID_ICON_4 = 11,
		ID_BACKGROUND_UNLOCK = 12,
		ID_BACKGROUND_LOCKED = 13,
		ID_BG_RES = 14,
		ID_IN_DESIGN_FUR_GROUP = 15,
		MAX_RECORD = 16
	}

	#endregion END OF TABLE METADATA
		
	/// <summary>
	/// Rows kept in the same order as the source array.
	/// </summary>
	List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Holds the same Entry objects as _entries, keyed by Id. A repeated id stops LoadTable with an
	/// exception.
	/// </summary>
	Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	
	public class Entry
	{

		public int Id{get{return _Id ;}}
		public string Name{get{return _Name ;}}
		public string Title{get{return _Title ;}}
		public string Desc{get{return _Desc ;}}
		public int BeautyNextRoom{get{return _BeautyNextRoom ;}}
		public string IconLocked{get{return _IconLocked ;}}
		public int IconFurnitureGroup{get{return _IconFurnitureGroup ;}}
		/// <summary>
		/// The five icon columns share one array: slot 0 comes from icon and slots 1 to 4 come from
		/// icon_1 to icon_4, so GetIconByIndex(2) returns icon_2.
		/// </summary>
		public readonly int _IconCount = 5;
		private string [] _Icon = new string[5];
		/// <summary>
		/// An index outside 0 to 4 returns an empty string instead of throwing. For example, idx 5
		/// gives an empty string.
		/// </summary>
		public string GetIconByIndex(int idx) { if(idx >= 0 && idx < 5) { return _Icon[idx]; } return string.Empty;}
		public string BackgroundUnlock{get{return _BackgroundUnlock ;}}
		public string BackgroundLocked{get{return _BackgroundLocked ;}}
		public string BgRes{get{return _BgRes ;}}
		public int InDesignFurGroup{get{return _InDesignFurGroup ;}}
		
		/// <summary>
		/// Raw string form of every column by _ID position: strCol[7] is icon and strCol[15] is
		/// in_design_fur_group.
		/// </summary>
		public string [] strCol;
		/// <summary>
		/// Raw string form keyed by column name. It only exists after Load has run.
		/// </summary>
		Dictionary<string, string> strDic;
		private int _Id;
		private string _Name;
		private string _Title;
		private string _Desc;
		private int _BeautyNextRoom;
		private string _IconLocked;
		private int _IconFurnitureGroup;
		private string _BackgroundUnlock;
		private string _BackgroundLocked;
		private string _BgRes;
		private int _InDesignFurGroup;
		
		
		public void Load(JSONObject obj)
		{
			// All 16 slots start as empty strings, so each holds a non-null value before the ref
			// reads below fill it.
			strCol = new string[16];
			for(int i = 0; i < 16; ++i)
				strCol[i] = string.Empty;
			
			
			// A new dictionary on every call means calling Load twice on one Entry does not hit
			// duplicate-key errors from Add.
			strDic = new Dictionary<string, string>();
		
			// Every column follows the same three reads: into tempValue and then strDic, into its
			// strCol slot, and into its typed field. The slots follow the _ID order.
			string tempValue = string.Empty;
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ID, string.Empty);
			strDic.Add(ZTableRoom.KEY_ID, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[0], ZTableRoom.KEY_ID, string.Empty);
			// Integer columns such as id, beauty_next_room, icon_furniture_group and
			// in_design_fur_group use GetField into an int field. Most text columns use
			// GetFieldUnescape.
			obj.GetField(ref _Id, ZTableRoom.KEY_ID, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_NAME, string.Empty);
			strDic.Add(ZTableRoom.KEY_NAME, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[1], ZTableRoom.KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, ZTableRoom.KEY_NAME, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_TITLE, string.Empty);
			strDic.Add(ZTableRoom.KEY_TITLE, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[2], ZTableRoom.KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Title, ZTableRoom.KEY_TITLE, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_DESC, string.Empty);
			strDic.Add(ZTableRoom.KEY_DESC, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[3], ZTableRoom.KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Desc, ZTableRoom.KEY_DESC, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_BEAUTY_NEXT_ROOM, string.Empty);
			strDic.Add(ZTableRoom.KEY_BEAUTY_NEXT_ROOM, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[4], ZTableRoom.KEY_BEAUTY_NEXT_ROOM, string.Empty);
			obj.GetField(ref _BeautyNextRoom, ZTableRoom.KEY_BEAUTY_NEXT_ROOM, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_LOCKED, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_LOCKED, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[5], ZTableRoom.KEY_ICON_LOCKED, string.Empty);
			obj.GetFieldUnescape(ref _IconLocked, ZTableRoom.KEY_ICON_LOCKED, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_FURNITURE_GROUP, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_FURNITURE_GROUP, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[6], ZTableRoom.KEY_ICON_FURNITURE_GROUP, string.Empty);
			obj.GetField(ref _IconFurnitureGroup, ZTableRoom.KEY_ICON_FURNITURE_GROUP, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[7], ZTableRoom.KEY_ICON, string.Empty);
			// The icon slots are filled with GetField rather than GetFieldUnescape, unlike the
			// other string columns.
			obj.GetField(ref _Icon[0], ZTableRoom.KEY_ICON, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_1, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_1, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[8], ZTableRoom.KEY_ICON_1, string.Empty);
			obj.GetField(ref _Icon[1], ZTableRoom.KEY_ICON_1, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_2, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_2, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[9], ZTableRoom.KEY_ICON_2, string.Empty);
			obj.GetField(ref _Icon[2], ZTableRoom.KEY_ICON_2, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_3, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_3, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[10], ZTableRoom.KEY_ICON_3, string.Empty);
			obj.GetField(ref _Icon[3], ZTableRoom.KEY_ICON_3, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_ICON_4, string.Empty);
			strDic.Add(ZTableRoom.KEY_ICON_4, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[11], ZTableRoom.KEY_ICON_4, string.Empty);
			obj.GetField(ref _Icon[4], ZTableRoom.KEY_ICON_4, null);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_BACKGROUND_UNLOCK, string.Empty);
			strDic.Add(ZTableRoom.KEY_BACKGROUND_UNLOCK, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[12], ZTableRoom.KEY_BACKGROUND_UNLOCK, string.Empty);
			// The background columns return to the GetFieldUnescape pattern used for text fields.
			obj.GetFieldUnescape(ref _BackgroundUnlock, ZTableRoom.KEY_BACKGROUND_UNLOCK, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_BACKGROUND_LOCKED, string.Empty);
			strDic.Add(ZTableRoom.KEY_BACKGROUND_LOCKED, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[13], ZTableRoom.KEY_BACKGROUND_LOCKED, string.Empty);
			obj.GetFieldUnescape(ref _BackgroundLocked, ZTableRoom.KEY_BACKGROUND_LOCKED, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_BG_RES, string.Empty);
			strDic.Add(ZTableRoom.KEY_BG_RES, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[14], ZTableRoom.KEY_BG_RES, string.Empty);
			obj.GetFieldUnescape(ref _BgRes, ZTableRoom.KEY_BG_RES, string.Empty);
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableRoom.KEY_IN_DESIGN_FUR_GROUP, string.Empty);
			strDic.Add(ZTableRoom.KEY_IN_DESIGN_FUR_GROUP, tempValue);
			
		
		
			obj.GetFieldUnescape(ref strCol[15], ZTableRoom.KEY_IN_DESIGN_FUR_GROUP, string.Empty);
			obj.GetField(ref _InDesignFurGroup, ZTableRoom.KEY_IN_DESIGN_FUR_GROUP, null);
			
		}
		
		
		
		/// <summary>
		/// Load must have run first, because strDic is created there. For an unknown key,
		/// TryGetValue sets v to null, so the result is null rather than the empty string v starts
		/// with.
		/// </summary>
		public string GetValue(string key)
		{
			string v = string.Empty;
			strDic.TryGetValue(key, out v);
			return v;
		}
	}
	
	#region Instance Methods
	public ZTableRoom()
	{}
	
	/// <summary>
	/// Returns TAB_FILE_DATA, the name of the table this class loads.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	/// <summary>
	/// Returns the internal list rather than a copy, so edits made through it change the table
	/// itself.
	/// </summary>
	public List<Entry> entries 
	{
		get
		{
			return _entries;
		}
		
	}
	
	/// <summary>
	/// Returns null when no row has that id, including before any table has been loaded.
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
		// Both collections are cleared before parsing. If parsing fails or the data is rejected,
		// the table ends up empty rather than keeping the old rows.
		_entries.Clear();
		_entryByID.Clear();
		JSONObject json = LoadFromStr(content);
		// A null result means LoadFromStr already logged a parse error, so the method returns with
		// no rows and no exception.
		if(json != null)
		{
			// A top-level value that is not an array, such as a single object, is rejected with an
			// exception.
			if(json.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", json.type);
			}
			for (int i = 0 ; i < json.Count; ++i)
			{
				Entry entry = new Entry();
				entry.Load(json[i]);
				// The dictionary is filled first. If an id repeats, Dictionary.Add throws before
				// the list sees that row, and rows loaded earlier remain in both collections.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	
	/// <summary>
	/// Table name reported by GetInstanceFile.
	/// </summary>
	private const string TAB_FILE_DATA = "room";
	
	#endregion
	
	
	
	
	#region Tools Methods
	/// <summary>
	/// Any exception raised while parsing is caught, its message is logged with Debug.LogError, and
	/// null is returned, which LoadTable treats as an empty table.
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
