/*
 * Reads a JSON array of story-content rows into Entry objects and indexes them by their integer
 * id. LoadTable clears both collections, has LoadFromStr parse the text, requires the root to be
 * an array, and then has Entry.Load read one element per row. The list keeps rows in file order,
 * and the dictionary maps each id to the same Entry instance. Each Entry holds its columns in
 * three forms: typed fields behind read-only properties, unescaped text in strCol indexed by _ID,
 * and a key-to-text dictionary read through GetValue.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Table类 StoryContent
/// </summary>
[System.Serializable]
public class ZTableStoryContent : ZTableInterface
{
	//常量定义
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_UI_ANI_OPEN = "ui_ani_open";
	public static readonly string KEY_UI_ANI_CLOSE = "ui_ani_close";
	public static readonly string KEY_UI_BG_RES = "ui_bg_res";
	public static readonly string KEY_BG_ANI_ENTER = "bg_ani_enter";
	public static readonly string KEY_BG_ANI_LEAVE = "bg_ani_leave";
	public static readonly string KEY_ROLE_POSITION = "role_position";
	public static readonly string KEY_ROLE_PREFAB = "role_prefab";
	public static readonly string KEY_ROLE_ANIMATION = "role_animation";
	public static readonly string KEY_ROLE_NAME = "role_name";
	public static readonly string KEY_ROLE_ANI_OPEN = "role_ani_open";
	public static readonly string KEY_ROLE_ANI_CLOSE = "role_ani_close";
	public static readonly string KEY_MOBILE_NAME = "mobile_name";
	public static readonly string KEY_MOBILE_TITLE = "mobile_title";
	public static readonly string KEY_MOBILE_BG = "mobile_bg";
	public static readonly string KEY_AUTO_PLAY_TIME = "auto_play_time";
	public static readonly string KEY_EFFECT_RES = "effect_res";
	public static readonly string KEY_CONTENT = "content";
	public static readonly string KEY_OPTION_1 = "option_1";
	public static readonly string KEY_OPTION_TYPE_1 = "option_type_1";
	public static readonly string KEY_OPTION_PARAM_1 = "option_param_1";
	public static readonly string KEY_OPTION_2 = "option_2";
	public static readonly string KEY_OPTION_TYPE_2 = "option_type_2";
	public static readonly string KEY_OPTION_PARAM_2 = "option_param_2";
	public static readonly string KEY_OPTION_3 = "option_3";
	public static readonly string KEY_OPTION_TYPE_3 = "option_type_3";
	public static readonly string KEY_OPTION_PARAM_3 = "option_param_3";
	/// <summary>
	/// Each ID_ value is the strCol slot that Load fills for the matching KEY_ column. For example,
	/// ID_CONTENT = 19 means strCol[19] holds the content text. MAX_RECORD follows
	/// ID_OPTION_PARAM_3 = 28, so it equals 29 and sets the length of strCol. INVLAID_INDEX is -1,
	/// which lies outside that range.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_TYPE = 2,
		ID_UI_ANI_OPEN = 3,
		ID_UI_ANI_CLOSE = 4,
		ID_UI_BG_RES = 5,
		ID_BG_ANI_ENTER = 6,
		ID_BG_ANI_LEAVE = 7,
		ID_ROLE_POSITION = 8,
		ID_ROLE_PREFAB = 9,
		ID_ROLE_ANIMATION = 10,
		ID_ROLE_NAME = 11,
		ID_ROLE_ANI_OPEN = 12,
		ID_ROLE_ANI_CLOSE = 13,
		ID_MOBILE_NAME = 14,
		ID_MOBILE_TITLE = 15,
		ID_MOBILE_BG = 16,
		ID_AUTO_PLAY_TIME = 17,
		ID_EFFECT_RES = 18,
		ID_CONTENT = 19,
		ID_OPTION_1 = 20,
		ID_OPTION_TYPE_1 = 21,
		ID_OPTION_PARAM_1 = 22,
		ID_OPTION_2 = 23,
		ID_OPTION_TYPE_2 = 24,
		ID_OPTION_PARAM_2 = 25,
		ID_OPTION_3 = 26,
		ID_OPTION_TYPE_3 = 27,
		ID_OPTION_PARAM_3 = 28,		
		MAX_RECORD,
	};


	/// <summary>
	/// Holds one row of the table. Its fields are set only by Load, and strDic is created there as
	/// well, so GetValue must not be called before Load has run.
	/// </summary>
	public class Entry
	{
		private int _Id;
		private string _Name;
		private int _Type;
		private int _UiAniOpen;
		private int _UiAniClose;
		private string _UiBgRes;
		private int _BgAniEnter;
		private int _BgAniLeave;
		private int _RolePosition;
		private string _RolePrefab;
		private string _RoleAnimation;
		private string _RoleName;
		private int _RoleAniOpen;
		private int _RoleAniClose;
		private string _MobileName;
		private string _MobileTitle;
		private string _MobileBg;
		private float _AutoPlayTime;
		private string _EffectRes;
        private string _Content;
		/// <summary>
		/// Each count equals the length of its array and the number of option key sets (option_1 to
		/// option_3). Slot 0 holds the _1 column, slot 1 the _2 column, and slot 2 the _3 column.
		/// </summary>
		public readonly int _OptionCount = 3;
		private string[] _Option = new string[3];
		public readonly int _OptionTypeCount = 3;
		private int[] _OptionType = new int[3];
		public readonly int _OptionParamCount = 3;
		private string[] _OptionParam = new string[3];
		/// <summary>
		/// Holds the unescaped text of every column, in _ID order. Load replaces this array each
		/// time it runs.
		/// </summary>
		public String[] strCol;
		/// <summary>
		/// Maps each KEY_ string to the unescaped text of its column. GetValue reads from this map.
		/// </summary>
		private Dictionary<String, String> strDic;


		//构造函数
		public Entry()
		{
		}

		public int Id
		{
			get{return _Id;}
		}

		public string Name
		{
			get{return _Name;}
		}

		public int Type
		{
			get{return _Type;}
		}

		public int UiAniOpen
		{
			get{return _UiAniOpen;}
		}

		public int UiAniClose
		{
			get{return _UiAniClose;}
		}

		public string UiBgRes
		{
			get{return _UiBgRes;}
		}

		public int BgAniEnter
		{
			get{return _BgAniEnter;}
		}

		public int BgAniLeave
		{
			get{return _BgAniLeave;}
		}

		public int RolePosition
		{
			get{return _RolePosition;}
		}

		public string RolePrefab
		{
			get{return _RolePrefab;}
		}

		public string RoleAnimation
		{
			get{return _RoleAnimation;}
		}

		public string RoleName
		{
			get{return _RoleName;}
		}

		public int RoleAniOpen
		{
			get{return _RoleAniOpen;}
		}

		public int RoleAniClose
		{
			get{return _RoleAniClose;}
		}

		public string MobileName
		{
			get{return _MobileName;}
		}

		public string MobileTitle
		{
			get{return _MobileTitle;}
		}

		public string MobileBg
		{
			get{return _MobileBg;}
		}

		/// <summary>
		/// Parsed as a number by GetField in Load. The same column is also kept as text in
		/// strCol[17].
		/// </summary>
		public float AutoPlayTime
		{
			get{return _AutoPlayTime;}
		}

		public string EffectRes
		{
			get{return _EffectRes;}
		}

        public string Content
		{
			get{return _Content;}
		}

		/// <summary>
		/// The index is zero-based, so idx 0 returns the option_1 text and idx 2 returns option_3.
		/// Any idx from 3 upward, or below 0, falls to the else branch.
		/// </summary>
		public string GetOptionByIndex(int idx)
		{
			if (idx >= 0 && idx < _OptionCount)
				return _Option[idx];
			else
		        return string.Empty;	// 未定义字符串为空字符串
		}

		/// <summary>
		/// The -1 returned for a bad index looks the same as a stored option type of -1. A caller
		/// cannot tell the two cases apart from the return value alone.
		/// </summary>
		public int GetOptionTypeByIndex(int idx)
		{
			if (idx >= 0 && idx < _OptionTypeCount)
				return _OptionType[idx];
			else
		        return -1;	// 未定义数值默认为-1
		}

		/// <summary>
		/// Uses the same zero-based mapping as GetOptionByIndex: idx 1 returns the option_param_2
		/// text.
		/// </summary>
		public string GetOptionParamByIndex(int idx)
		{
			if (idx >= 0 && idx < _OptionParamCount)
				return _OptionParam[idx];
			else
		        return string.Empty;	// 未定义字符串为空字符串
		}

		/// <summary>
		/// Reads every column in _ID order, doing three reads per key. The first is an unescaped
		/// string into strDic, the second is the same text into strCol at its ID_ slot, and the
		/// third is a typed read into the private field. Numeric columns and the option arrays use
		/// GetField; plain text columns use GetFieldUnescape with a string.Empty default. Each key
		/// is added to strDic exactly once, so Add does not hit a duplicate.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// Enum.Parse on "MAX_RECORD" yields 29, so strCol gets slots 0 through 28.
			strCol = new String[(int)Enum.Parse(typeof(_ID), "MAX_RECORD")];
			for(int i = 0; i < (int)Enum.Parse(typeof(_ID), "MAX_RECORD"); i++)
			{
				// Every slot starts as string.Empty rather than null, before any column is read.
				strCol[i] = string.Empty;
			}
			strDic = new Dictionary<String, String>();

			string value = string.Empty;
			// value is reset before each column so that every read starts from string.Empty.
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ID, string.Empty);
	        strDic.Add(KEY_ID, value);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			// _Id is read as a number. strCol[0] and strDic["id"] keep the same column as text.
			obj.GetField(ref _Id, KEY_ID, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_NAME, string.Empty);
	        strDic.Add(KEY_NAME, value);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_TYPE, string.Empty);
	        strDic.Add(KEY_TYPE, value);
			obj.GetFieldUnescape(ref strCol[2], KEY_TYPE, string.Empty);
			obj.GetField(ref _Type, KEY_TYPE, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_UI_ANI_OPEN, string.Empty);
	        strDic.Add(KEY_UI_ANI_OPEN, value);
			obj.GetFieldUnescape(ref strCol[3], KEY_UI_ANI_OPEN, string.Empty);
			obj.GetField(ref _UiAniOpen, KEY_UI_ANI_OPEN, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_UI_ANI_CLOSE, string.Empty);
	        strDic.Add(KEY_UI_ANI_CLOSE, value);
			obj.GetFieldUnescape(ref strCol[4], KEY_UI_ANI_CLOSE, string.Empty);
			obj.GetField(ref _UiAniClose, KEY_UI_ANI_CLOSE, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_UI_BG_RES, string.Empty);
	        strDic.Add(KEY_UI_BG_RES, value);
			obj.GetFieldUnescape(ref strCol[5], KEY_UI_BG_RES, string.Empty);
			obj.GetFieldUnescape(ref _UiBgRes, KEY_UI_BG_RES, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_BG_ANI_ENTER, string.Empty);
	        strDic.Add(KEY_BG_ANI_ENTER, value);
			obj.GetFieldUnescape(ref strCol[6], KEY_BG_ANI_ENTER, string.Empty);
			obj.GetField(ref _BgAniEnter, KEY_BG_ANI_ENTER, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_BG_ANI_LEAVE, string.Empty);
	        strDic.Add(KEY_BG_ANI_LEAVE, value);
			obj.GetFieldUnescape(ref strCol[7], KEY_BG_ANI_LEAVE, string.Empty);
			obj.GetField(ref _BgAniLeave, KEY_BG_ANI_LEAVE, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_POSITION, string.Empty);
	        strDic.Add(KEY_ROLE_POSITION, value);
			obj.GetFieldUnescape(ref strCol[8], KEY_ROLE_POSITION, string.Empty);
			obj.GetField(ref _RolePosition, KEY_ROLE_POSITION, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_PREFAB, string.Empty);
	        strDic.Add(KEY_ROLE_PREFAB, value);
			obj.GetFieldUnescape(ref strCol[9], KEY_ROLE_PREFAB, string.Empty);
			obj.GetFieldUnescape(ref _RolePrefab, KEY_ROLE_PREFAB, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_ANIMATION, string.Empty);
	        strDic.Add(KEY_ROLE_ANIMATION, value);
			obj.GetFieldUnescape(ref strCol[10], KEY_ROLE_ANIMATION, string.Empty);
			obj.GetFieldUnescape(ref _RoleAnimation, KEY_ROLE_ANIMATION, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_NAME, string.Empty);
	        strDic.Add(KEY_ROLE_NAME, value);
			obj.GetFieldUnescape(ref strCol[11], KEY_ROLE_NAME, string.Empty);
			obj.GetFieldUnescape(ref _RoleName, KEY_ROLE_NAME, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_ANI_OPEN, string.Empty);
	        strDic.Add(KEY_ROLE_ANI_OPEN, value);
			obj.GetFieldUnescape(ref strCol[12], KEY_ROLE_ANI_OPEN, string.Empty);
			obj.GetField(ref _RoleAniOpen, KEY_ROLE_ANI_OPEN, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ROLE_ANI_CLOSE, string.Empty);
	        strDic.Add(KEY_ROLE_ANI_CLOSE, value);
			obj.GetFieldUnescape(ref strCol[13], KEY_ROLE_ANI_CLOSE, string.Empty);
			obj.GetField(ref _RoleAniClose, KEY_ROLE_ANI_CLOSE, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_MOBILE_NAME, string.Empty);
	        strDic.Add(KEY_MOBILE_NAME, value);
			obj.GetFieldUnescape(ref strCol[14], KEY_MOBILE_NAME, string.Empty);
			obj.GetFieldUnescape(ref _MobileName, KEY_MOBILE_NAME, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_MOBILE_TITLE, string.Empty);
	        strDic.Add(KEY_MOBILE_TITLE, value);
			obj.GetFieldUnescape(ref strCol[15], KEY_MOBILE_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _MobileTitle, KEY_MOBILE_TITLE, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_MOBILE_BG, string.Empty);
	        strDic.Add(KEY_MOBILE_BG, value);
			obj.GetFieldUnescape(ref strCol[16], KEY_MOBILE_BG, string.Empty);
			obj.GetFieldUnescape(ref _MobileBg, KEY_MOBILE_BG, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_AUTO_PLAY_TIME, string.Empty);
	        strDic.Add(KEY_AUTO_PLAY_TIME, value);
			obj.GetFieldUnescape(ref strCol[17], KEY_AUTO_PLAY_TIME, string.Empty);
			// _AutoPlayTime is a float, so GetField parses it as a number rather than text.
			obj.GetField(ref _AutoPlayTime, KEY_AUTO_PLAY_TIME, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EFFECT_RES, string.Empty);
	        strDic.Add(KEY_EFFECT_RES, value);
			obj.GetFieldUnescape(ref strCol[18], KEY_EFFECT_RES, string.Empty);
			obj.GetFieldUnescape(ref _EffectRes, KEY_EFFECT_RES, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_CONTENT, string.Empty);
	        strDic.Add(KEY_CONTENT, value);
			obj.GetFieldUnescape(ref strCol[19], KEY_CONTENT, string.Empty);
			obj.GetFieldUnescape(ref _Content, KEY_CONTENT, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_1, string.Empty);
	        strDic.Add(KEY_OPTION_1, value);
			obj.GetFieldUnescape(ref strCol[20], KEY_OPTION_1, string.Empty);
			// The option text goes through GetField rather than GetFieldUnescape. _Option[0] is
			// therefore filled by a different read than strCol[20] and strDic["option_1"].
			obj.GetField(ref _Option[0], KEY_OPTION_1, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_TYPE_1, string.Empty);
	        strDic.Add(KEY_OPTION_TYPE_1, value);
			obj.GetFieldUnescape(ref strCol[21], KEY_OPTION_TYPE_1, string.Empty);
			// Option types are parsed into the int array. Slot 0 pairs with option_1 and
			// option_param_1.
			obj.GetField(ref _OptionType[0], KEY_OPTION_TYPE_1, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_PARAM_1, string.Empty);
	        strDic.Add(KEY_OPTION_PARAM_1, value);
			obj.GetFieldUnescape(ref strCol[22], KEY_OPTION_PARAM_1, string.Empty);
			obj.GetField(ref _OptionParam[0], KEY_OPTION_PARAM_1, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_2, string.Empty);
	        strDic.Add(KEY_OPTION_2, value);
			obj.GetFieldUnescape(ref strCol[23], KEY_OPTION_2, string.Empty);
			obj.GetField(ref _Option[1], KEY_OPTION_2, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_TYPE_2, string.Empty);
	        strDic.Add(KEY_OPTION_TYPE_2, value);
			obj.GetFieldUnescape(ref strCol[24], KEY_OPTION_TYPE_2, string.Empty);
			obj.GetField(ref _OptionType[1], KEY_OPTION_TYPE_2, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_PARAM_2, string.Empty);
	        strDic.Add(KEY_OPTION_PARAM_2, value);
			obj.GetFieldUnescape(ref strCol[25], KEY_OPTION_PARAM_2, string.Empty);
			obj.GetField(ref _OptionParam[1], KEY_OPTION_PARAM_2, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_3, string.Empty);
	        strDic.Add(KEY_OPTION_3, value);
			obj.GetFieldUnescape(ref strCol[26], KEY_OPTION_3, string.Empty);
			obj.GetField(ref _Option[2], KEY_OPTION_3, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_TYPE_3, string.Empty);
	        strDic.Add(KEY_OPTION_TYPE_3, value);
			obj.GetFieldUnescape(ref strCol[27], KEY_OPTION_TYPE_3, string.Empty);
			obj.GetField(ref _OptionType[2], KEY_OPTION_TYPE_3, null);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_OPTION_PARAM_3, string.Empty);
	        strDic.Add(KEY_OPTION_PARAM_3, value);
			obj.GetFieldUnescape(ref strCol[28], KEY_OPTION_PARAM_3, string.Empty);
			obj.GetField(ref _OptionParam[2], KEY_OPTION_PARAM_3, null);
		}
		/// <summary>
		/// The key should be one of the KEY_ constants, for example KEY_CONTENT. For any other key,
		/// TryGetValue sets vs to null, so the method returns null rather than string.Empty.
		/// </summary>
		public string GetValue(string key)
		{
			string vs = string.Empty;
			strDic.TryGetValue(key, out vs);
			return vs;
		}
	}


	//文件名定义
	private const string TAB_FILE_DATA = "story_content";
	/// <summary>
	/// Holds rows in the order they appear in the JSON array.
	/// </summary>
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Maps each row's Id to the same Entry that is stored in _entries.
	/// </summary>
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	

	//构造函数
    public ZTableStoryContent()
    {
    }

	/// <summary>
	/// Returns the table file name that TAB_FILE_DATA defines.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	public List<Entry> entries
	{
		get { return _entries; }
	}

	/// <summary>
	/// Returns null when no row with this id was loaded, including before LoadTable has run.
	/// </summary>
	public Entry GetEntryByID(int id)
	{
		Entry entry = null;
		if (_entryByID.TryGetValue(id, out entry))
		{
			return entry;
		}
		return null;
	}

	/// <summary>
	/// Both collections are cleared first, so each call replaces the previous contents. If parsing
	/// fails, LoadFromStr returns null and the table is left empty without an exception.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();
		JSONObject rootObj = LoadFromStr(content);
		if (rootObj != null)
		{
			// A root that parses but is not an array, such as an object, raises a ZTableException
			// that reports the actual type.
			if (rootObj.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", rootObj.type);

			for(int i=0; i<rootObj.Count; i++)
			{
				Entry entry = new Entry();
				entry.Load(rootObj[i]);
				// The dictionary add comes before the list add. A repeated id throws from
				// Dictionary.Add, leaving _entries holding only the rows before it.
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Any exception from JSONObject.Create is logged through Debug.LogError and turned into a null
	/// return, which LoadTable treats as an empty table.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		JSONObject rootObj;
		try
		{
		    rootObj = JSONObject.Create(jsonStr);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
			rootObj = null;
		}

		return rootObj;
	}
}
