/*
 * Reads a JSON array of rows into Entry objects and holds them both in array order and indexed by
 * id. The steps match the group table: LoadTable clears, parses through LoadFromStr, requires an
 * array and calls Entry.Load on each element. Each Entry keeps its five columns as typed fields,
 * as raw text in strCol at the _ID position, and in strDic by column name for GetValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using System.Xml.Serialization;

[System.Serializable]
public class ZTableFurnitureType : ZTableInterface
{	
	private const string TAB_FILE_DATA = "furniture_type";
	
	public static readonly string KEY_ID = "id";
	
	public static readonly string KEY_NAME = "name";
	
	public static readonly string KEY_TITLE = "title";
	
	public static readonly string KEY_UNSHOWED_ICON = "unshowed_icon";
	
	public static readonly string KEY_SPECIAL_SHOW_TICKET_ID = "special_show_ticket_id";
	
	/// <summary>
	/// The values are strCol positions. MAX_RECORD = 5 equals the strCol size that Load allocates,
	/// so ID_SPECIAL_SHOW_TICKET_ID = 4 refers to strCol[4].
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		
		ID_ID = 0,
		
		ID_NAME = 1,
		
		ID_TITLE = 2,
		
		ID_UNSHOWED_ICON = 3,
		
		ID_SPECIAL_SHOW_TICKET_ID = 4,
		
		MAX_RECORD = 5,
	};
	
	public class Entry
	{	
		private int _Id;	
		
		private string _Name;	
		
		private string _Title;	
		
		private string _UnshowedIcon;	
		
		private int _SpecialShowTicketId;	
		
		public string[] strCol;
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
		
		public string UnshowedIcon
		{
			get{return _UnshowedIcon;}	
		}
		
		public int SpecialShowTicketId
		{
			get{return _SpecialShowTicketId;}	
		}
		
		/// <summary>
		/// Load resets strCol to five empty strings and creates a new strDic, then reads each
		/// column three times in enum order. Only _Id and _SpecialShowTicketId are read as
		/// integers; the other three columns are read as unescaped strings.
		/// </summary>
		public void Load(JSONObject obj)
		{
			strCol = new string[5];
			for (int i = 0; i < 5; ++i)
			{
				strCol[i] = String.Empty;
			}
			strDic = new Dictionary<string, string>();
			string strValue = String.Empty;
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_ID, String.Empty);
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
			obj.GetFieldUnescape(ref strValue, KEY_UNSHOWED_ICON, String.Empty);
			strDic.Add(KEY_UNSHOWED_ICON, strValue);
			obj.GetFieldUnescape(ref strCol[3], KEY_UNSHOWED_ICON, String.Empty);
			obj.GetFieldUnescape(ref _UnshowedIcon, KEY_UNSHOWED_ICON, String.Empty);
			strValue = String.Empty;
			obj.GetFieldUnescape(ref strValue, KEY_SPECIAL_SHOW_TICKET_ID, String.Empty);
			strDic.Add(KEY_SPECIAL_SHOW_TICKET_ID, strValue);
			obj.GetFieldUnescape(ref strCol[4], KEY_SPECIAL_SHOW_TICKET_ID, String.Empty);
			obj.GetField(ref _SpecialShowTicketId, KEY_SPECIAL_SHOW_TICKET_ID, null);
		}
		
		/// <summary>
		/// An unknown key returns null because TryGetValue assigns the default on a miss. Calling
		/// this before Load throws because strDic is still null.
		/// </summary>
		public string GetValue(string key)
		{
			string value = String.Empty;
			strDic.TryGetValue(key, out value);
			return value;
		}
	}

	List<Entry> _entries = new List<Entry>();
	Dictionary<int, ZTableFurnitureType.Entry> _entryByID = new Dictionary<int, ZTableFurnitureType.Entry>();
	
	public ZTableFurnitureType()
	{
	}
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	public List<Entry> entries
	{
		get{return _entries;}
	}

		
	public ZTableFurnitureType.Entry GetEntryByID(int id)
	{
		ZTableFurnitureType.Entry entry = null;
		if (_entryByID.TryGetValue(id, out entry)) {
			return entry;	
		}
		return null;
	}

	#region IZTable interface
	/// <summary>
	/// Both collections are cleared first, so a failed parse leaves the table empty. A non-array
	/// result throws. A repeated id makes Dictionary.Add throw after the earlier rows are already
	/// stored.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();

		JSONObject jsonObj = LoadFromStr(content);
		if (jsonObj != null) {
			if (jsonObj.type != JSONObject.Type.ARRAY) {
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", jsonObj.type);
			}
			
			for (int i = 0; i < jsonObj.Count; ++i) {
				ZTableFurnitureType.Entry entry = new ZTableFurnitureType.Entry();
				entry.Load(jsonObj[i]);
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}
	#endregion

	/// <summary>
	/// Logs any parse exception and returns null, which LoadTable treats as an empty table.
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
