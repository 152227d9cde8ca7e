/*
 * Reads a JSON array of string-table rows into Entry objects and indexes them by a string id.
 * Every column, from id, name and status to the per-key text columns en through it, is a string
 * read with GetFieldUnescape. Each Entry therefore keeps the same text in its typed field, in
 * strCol and in strDic. LoadTable clears, parses, checks for an array, loads each row, and fills
 * the list in file order plus the id dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Table类 String
/// </summary>
[System.Serializable]
public class ZTableString : ZTableInterface
{
	//常量定义
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_STATUS = "status";
	public static readonly string KEY_EN = "en";
	public static readonly string KEY_CHS = "chs";
	public static readonly string KEY_CH = "ch";
	public static readonly string KEY_FR = "fr";
	public static readonly string KEY_KR = "kr";
	public static readonly string KEY_DE = "de";
	public static readonly string KEY_JP = "jp";
	public static readonly string KEY_IT = "it";
	/// <summary>
	/// The ID_ values are the strCol slots. MAX_RECORD follows ID_IT = 10, so it equals 11.
	/// </summary>
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_STATUS = 2,
		ID_EN = 3,
		ID_CHS = 4,
		ID_CH = 5,
		ID_FR = 6,
		ID_KR = 7,
		ID_DE = 8,
		ID_JP = 9,
		ID_IT = 10,		
		MAX_RECORD,
	};


	/// <summary>
	/// Holds one row. Its fields, strCol and strDic are all set by Load, so GetValue requires Load
	/// to have run first.
	/// </summary>
	public class Entry
	{
		private string _Id;
		private string _Name;
		private string _Status;
		private string _En;
		private string _Chs;
		private string _Ch;
		private string _Fr;
		private string _Kr;
		private string _De;
		private string _Jp;
		private string _It;
		public String[] strCol;
		private Dictionary<String, String> strDic;


		//构造函数
		public Entry()
		{
		}

		public string Id
		{
			get{return _Id;}
		}

		public string Name
		{
			get{return _Name;}
		}

		public string Status
		{
			get{return _Status;}
		}

		public string En
		{
			get{return _En;}
		}

		public string Chs
		{
			get{return _Chs;}
		}

		public string Ch
		{
			get{return _Ch;}
		}

		public string Fr
		{
			get{return _Fr;}
		}

		public string Kr
		{
			get{return _Kr;}
		}

		public string De
		{
			get{return _De;}
		}

		public string Jp
		{
			get{return _Jp;}
		}

		public string It
		{
			get{return _It;}
		}

		/// <summary>
		/// Reads each of the 11 keys three times, into strDic, into strCol at its ID_ slot, and
		/// into the field. A missing key yields the string.Empty default in each read.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// MAX_RECORD parses to 11, so strCol gets slots 0 through 10.
			strCol = new String[(int)Enum.Parse(typeof(_ID), "MAX_RECORD")];
			for(int i = 0; i < (int)Enum.Parse(typeof(_ID), "MAX_RECORD"); i++)
			{
				strCol[i] = string.Empty;
			}
			strDic = new Dictionary<String, String>();

			string value = string.Empty;
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_ID, string.Empty);
	        strDic.Add(KEY_ID, value);
			obj.GetFieldUnescape(ref strCol[0], KEY_ID, string.Empty);
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_NAME, string.Empty);
	        strDic.Add(KEY_NAME, value);
			obj.GetFieldUnescape(ref strCol[1], KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, KEY_NAME, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_STATUS, string.Empty);
	        strDic.Add(KEY_STATUS, value);
			obj.GetFieldUnescape(ref strCol[2], KEY_STATUS, string.Empty);
			obj.GetFieldUnescape(ref _Status, KEY_STATUS, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_EN, string.Empty);
	        strDic.Add(KEY_EN, value);
			obj.GetFieldUnescape(ref strCol[3], KEY_EN, string.Empty);
			obj.GetFieldUnescape(ref _En, KEY_EN, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_CHS, string.Empty);
	        strDic.Add(KEY_CHS, value);
			obj.GetFieldUnescape(ref strCol[4], KEY_CHS, string.Empty);
			obj.GetFieldUnescape(ref _Chs, KEY_CHS, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_CH, string.Empty);
	        strDic.Add(KEY_CH, value);
			obj.GetFieldUnescape(ref strCol[5], KEY_CH, string.Empty);
			obj.GetFieldUnescape(ref _Ch, KEY_CH, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_FR, string.Empty);
	        strDic.Add(KEY_FR, value);
			obj.GetFieldUnescape(ref strCol[6], KEY_FR, string.Empty);
			obj.GetFieldUnescape(ref _Fr, KEY_FR, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_KR, string.Empty);
	        strDic.Add(KEY_KR, value);
			obj.GetFieldUnescape(ref strCol[7], KEY_KR, string.Empty);
			obj.GetFieldUnescape(ref _Kr, KEY_KR, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_DE, string.Empty);
	        strDic.Add(KEY_DE, value);
			obj.GetFieldUnescape(ref strCol[8], KEY_DE, string.Empty);
			obj.GetFieldUnescape(ref _De, KEY_DE, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_JP, string.Empty);
	        strDic.Add(KEY_JP, value);
			obj.GetFieldUnescape(ref strCol[9], KEY_JP, string.Empty);
			obj.GetFieldUnescape(ref _Jp, KEY_JP, string.Empty);
			value = string.Empty;
			obj.GetFieldUnescape(ref value, KEY_IT, string.Empty);
	        strDic.Add(KEY_IT, value);
			obj.GetFieldUnescape(ref strCol[10], KEY_IT, string.Empty);
			obj.GetFieldUnescape(ref _It, KEY_IT, string.Empty);
		}
		/// <summary>
		/// An unknown key makes TryGetValue set vs to null, so the method returns null.
		/// </summary>
		public string GetValue(string key)
		{
			string vs = string.Empty;
			strDic.TryGetValue(key, out vs);
			return vs;
		}
	}


	//文件名定义
	private const string TAB_FILE_DATA = "string";
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Uses the default string comparer, which is ordinal and case-sensitive, so "A1" and "a1" are
	/// different keys.
	/// </summary>
	private Dictionary<string, Entry> _entryByID = new Dictionary<string, Entry>();
	

	//构造函数
    public ZTableString()
    {
    }

	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	public List<Entry> entries
	{
		get { return _entries; }
	}

	/// <summary>
	/// Returns null for an unknown id. A null id makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public Entry GetEntryByID(string id)
	{
		Entry entry = null;
		if (_entryByID.TryGetValue(id, out entry))
		{
			return entry;
		}
		return null;
	}

	/// <summary>
	/// Clears both collections before reloading. A failed parse leaves them empty, a non-array root
	/// throws ZTableException, and a repeated id throws from Dictionary.Add before that row is
	/// added to the list.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();
		JSONObject rootObj = LoadFromStr(content);
		if (rootObj != null)
		{
			if (rootObj.type != JSONObject.Type.ARRAY)
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", rootObj.type);

			for(int i=0; i<rootObj.Count; i++)
			{
				Entry entry = new Entry();
				entry.Load(rootObj[i]);
				_entryByID.Add(entry.Id, entry);
				_entries.Add(entry);
			}
		}
	}

	/// <summary>
	/// Logs any parse exception through Debug.LogError and returns null in its place.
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
