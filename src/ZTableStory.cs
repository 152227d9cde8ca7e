/*
 * Loads a story table from a JSON array text into Entry rows and serves them both in file order
 * and by id. LoadTable empties both collections, parses the text through LoadFromStr, requires the
 * result to be an array, and has each element fill one Entry before it is indexed in _entryByID
 * and appended to _entries. Each Entry keeps every column three ways: raw text in strDic keyed by
 * column name, raw text in strCol at the position given by the _ID enum, and a typed field or
 * array slot behind the getters. LoadTable must run before rows can be found, and Entry.Load
 * before GetValue, since strDic is only created there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class ZTableStory : ZTableInterface
{	
    /// <summary>
    /// Name handed out by GetInstanceFile. Nothing in this class opens a file itself; it only
    /// parses text given to LoadTable.
    /// </summary>
    private const string TAB_FILE_DATA = "story";
	
	#region types
	/// <summary>
	/// Column names as they appear as JSON field names in each row object. Entry.Load reads each
	/// one and also uses it as the key in strDic, so GetValue callers pass these same strings.
	/// </summary>
	public static readonly string KEY_ID                = "id"                     ;
	public static readonly string KEY_NAME              = "name"                   ;
	public static readonly string KEY_ORDER             = "order"                  ;
	public static readonly string KEY_TRIGGER            = "trigger"                  ;
	public static readonly string KEY_TRIGGER_PARA            = "trigger_para"                  ;
	public static readonly string KEY_TRIGGER_2PARA            = "trigger_2para"                  ;
	public static readonly string KEY_PRE_STORY_ID            = "pre_story_id"                  ;
	public static readonly string KEY_PRE_STORY_OPTION            = "pre_story_option"                  ;
	public static readonly string KEY_SKIP_TYPE            = "skip_type"                  ;
	public static readonly string KEY_DIALOG_1                 = "dialog_1"              ;
	public static readonly string KEY_DIALOG_2                 = "dialog_2"              ;
	public static readonly string KEY_DIALOG_3                 = "dialog_3"              ;
	public static readonly string KEY_DIALOG_4                 = "dialog_4"              ;
	public static readonly string KEY_DIALOG_5                 = "dialog_5"              ;
	public static readonly string KEY_DIALOG_6                 = "dialog_6"              ;
	public static readonly string KEY_DIALOG_7                 = "dialog_7"              ;
	public static readonly string KEY_DIALOG_8                 = "dialog_8"              ;
	public static readonly string KEY_DIALOG_9                 = "dialog_9"              ;
	public static readonly string KEY_DIALOG_10                 = "dialog_10"              ;
	public static readonly string KEY_DIALOG_11                 = "dialog_11"              ;
	public static readonly string KEY_DIALOG_12                 = "dialog_12"              ;
	public static readonly string KEY_DIALOG_13                 = "dialog_13"              ;
	public static readonly string KEY_DIALOG_14                 = "dialog_14"              ;
	public static readonly string KEY_DIALOG_15                 = "dialog_15"              ;
	public static readonly string KEY_DIALOG_16                 = "dialog_16"              ;
	public static readonly string KEY_DIALOG_17                 = "dialog_17"              ;
	public static readonly string KEY_DIALOG_18                 = "dialog_18"              ;
	public static readonly string KEY_DIALOG_19                 = "dialog_19"              ;
	public static readonly string KEY_DIALOG_20                 = "dialog_20"              ;
	public static readonly string KEY_DIALOG_21                 = "dialog_21"              ;
	public static readonly string KEY_DIALOG_22                 = "dialog_22"              ;
	public static readonly string KEY_DIALOG_23                 = "dialog_23"              ;
	public static readonly string KEY_DIALOG_24                 = "dialog_24"              ;
	public static readonly string KEY_NEXT_EVENT_TYPE_1                 = "next_event_type_1"              ;
	public static readonly string KEY_NEXT_EVENT_PARAM_1                 = "next_event_param_1"              ;
	public static readonly string KEY_NEXT_EVENT_TYPE_2                 = "next_event_type_2"              ;
	public static readonly string KEY_NEXT_EVENT_PARAM_2                 = "next_event_param_2"              ;


	/// <summary>
	/// Positions of each column in Entry.strCol, in the same order as the KEY_ strings. For
	/// example, ID_DIALOG_1 is 9 because dialog_1 is stored at strCol[9], and ID_NEXT_EVENT_PARAM_2
	/// is 36, the last slot.
	/// </summary>
	public enum _ID
	{
		/// <summary>
		/// Not a column; it sits below the valid range 0..36.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID                =0,
		ID_NAME              =1,
		ID_ORDER             =2,
		ID_TRIGGER            =3,
		ID_TRIGGER_PARA            =4,
		ID_TRIGGER_2PARA            =5,
		ID_PRE_STORY_ID            =6,
		ID_PRE_STORY_OPTION            =7,
		ID_SKIP_TYPE            =8,
		ID_DIALOG_1                =9,
		ID_DIALOG_2                =10,
		ID_DIALOG_3                =11,
		ID_DIALOG_4                =12,
		ID_DIALOG_5                =13,
		ID_DIALOG_6                =14,
		ID_DIALOG_7                =15,
		ID_DIALOG_8                =16,
		ID_DIALOG_9                =17,
		ID_DIALOG_10                =18,
		ID_DIALOG_11                =19,
		ID_DIALOG_12                =20,
		ID_DIALOG_13                =21,
		ID_DIALOG_14                =22,
		ID_DIALOG_15                =23,
		ID_DIALOG_16                =24,
		ID_DIALOG_17                =25,
		ID_DIALOG_18                =26,
		ID_DIALOG_19                =27,
		ID_DIALOG_20                =28,
		ID_DIALOG_21                =29,
		ID_DIALOG_22                =30,
		ID_DIALOG_23                =31,
		ID_DIALOG_24                =32,
		ID_NEXT_EVENT_TYPE_1                =33,
		ID_NEXT_EVENT_PARAM_1                =34,
		ID_NEXT_EVENT_TYPE_2                =35,
		ID_NEXT_EVENT_PARAM_2                =36,
		/// <summary>
		/// Implicitly 37, which equals the strCol length hard-coded in Entry.Load, so adding a
		/// column means raising both.
		/// </summary>
		MAX_RECORD,
	}
	#endregion

	#region variables

	/// <summary>
	/// Rows in the order they appear in the JSON array, holding the same Entry objects as
	/// _entryByID.
	/// </summary>
	private List<Entry> _entries = new List<Entry>();
	/// <summary>
	/// Lookup by Entry.Id. Since it is filled with Add, ids within one table text must be distinct.
	/// </summary>
	private Dictionary<string/*id*/,Entry> _entryByID = new Dictionary<string/*Colume1*/,Entry>();
	#endregion

	#region construction

	/// <summary>
	/// Both collections come from field initializers, so a new table is empty until LoadTable runs.
	/// </summary>
	public ZTableStory()
	{
	}

	#endregion

    #region IZTable interface

    /// <summary>
    /// Only reports TAB_FILE_DATA; supplying the content is left to whoever calls LoadTable with
    /// the text.
    /// </summary>
    public string GetInstanceFile() { return TAB_FILE_DATA; } 
	#endregion

	#region plublic data access


	/// <summary>
	/// Exposes the live list rather than a copy, so changes made by callers alter the table, and
	/// the next LoadTable clears the list they hold.
	/// </summary>
	public List<Entry> entries
	{
		get { return _entries; }
	}
	
	/// <summary>
	/// Returns null for an unknown id. A null id makes Dictionary.TryGetValue throw
	/// ArgumentNullException instead of returning null.
	/// </summary>
	public Entry GetEntryByID(string id)
	{
		Entry val = null;
		if(_entryByID.TryGetValue(id, out val))
		{
			return val;
		}
		else
		{
			return null;
		}

	}

	
	#endregion
	
	#region load and init
	
	/// <summary>
	/// 直接通过文本加载此表内容
	/// </summary>
	/// <param name="content">对id表的文本内容</param>
	public void LoadTable(string content)
	{
		// Clearing first means a failed parse leaves an empty table instead of rows from an
		// earlier load.
		_entries.Clear();
		_entryByID.Clear();
		// Null here means LoadFromStr caught an exception and logged it, in which case the method
		// returns quietly with no rows.
		JSONObject entries = LoadFromStr(content);
		if (entries != null)
		{
			// A top-level object or scalar is rejected, since rows are read by index from an
			// array.
			if (entries.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", entries.type);
			}
			// For example, an array of three row objects yields three Entry objects in entries,
			// each reachable through GetEntryByID by its id.
			for(int i = 0 ; i < entries.Count;i ++)
			{
				Entry val = new Entry();
				val.Load(entries[i]);
				// A repeated id makes Dictionary.Add throw ArgumentException. Rows before it stay
				// loaded and the rest of the array is not read.
				_entryByID.Add(val.Id, val);
				// Appended only after the id insert succeeds, so entries and _entryByID always
				// hold the same rows.
				_entries.Add(val);
			}
		}

	}

	/// <summary>
	/// Wraps JSONObject.Create so that any exception becomes a logged message and a null result
	/// instead of reaching LoadTable.
	/// </summary>
	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			JSONObject entries = JSONObject.Create(jsonStr, -2, false, false);
			return entries;
		}
		catch(Exception ex)
		{
			// Only the exception message is logged, not its stack trace.
			Debug.LogError(ex.Message);
			return null;
		}
	}

	
	#endregion
	
	#region Entry

	/// <summary>
	/// 行数据类
	/// </summary>
	public class Entry
	{
		/// <summary>
		/// Raw text of every column, indexed by the _ID values. It is rebuilt on each Load, with
		/// every slot preset to string.Empty before its field is read.
		/// </summary>
		public string[] strCol;
		/// <summary>
		/// The same raw text keyed by column name, read through GetValue. It stays null until Load
		/// runs.
		/// </summary>
		private Dictionary<string, string> strDic;

		private string _Id;
		private string _Name;
		private int _Order;
		private int _Trigger;
		private string _TriggerPara;
		private string _Trigger2para;
		private string _PreStoryId;
		private int _PreStoryOption;
		private int _SkipType;
		/// <summary>
		/// Must match the length of _Dialog, because GetDialogByIndex checks its index against this
		/// value, not against the array length.
		/// </summary>
		public readonly int _DialogCount = 24;
		/// <summary>
		/// Typed dialog columns. dialog_n is stored at _Dialog[n-1], so dialog_1 lands in slot 0
		/// and dialog_24 in slot 23.
		/// </summary>
		private int[] _Dialog = new int[24];
		
		/// <summary>
		/// Bound for the two next-event arrays. Slot 0 holds the next_event_*_1 columns and slot 1
		/// the next_event_*_2 columns.
		/// </summary>
		public readonly int _NextEventTypeCount = 2;
		private int[] _NextEventType = new int[2];
		public readonly int _NextEventParamCount = 2;
		private string[] _NextEventParam = new string[2];

		public string Id
		{
			get {return _Id;}
		}
		public string Name
		{
			get {return _Name;}
		}
		public int Order
		{
			get {return _Order;}
		}
		public int Trigger
		{
			get {return _Trigger;}
		}
		public string TriggerPara
		{
			get {return _TriggerPara;}
		}
		public string Trigger2para
		{
			get {return _Trigger2para;}
		}
		public string PreStoryId
		{
			get {return _PreStoryId;}
		}
		public int PreStoryOption
		{
			get {return _PreStoryOption;}
		}
		public int SkipType
		{
			get {return _SkipType;}
		}

			
		
		/// <param name="idx">序号，是自动生成的，跟colume1，2，3等不同</param>
		public int GetDialogByIndex(int idx)
		{
			// The index is zero-based, so the valid range is 0..23 and GetDialogByIndex(0) returns
			// the dialog_1 value. Any index outside it, such as 24 or -1, gives -1.
			if (idx >= 0 && idx < _DialogCount)
			{
				return _Dialog[idx];
			}
			return -1;
		}

		
		
		/// <param name="idx">序号，是自动生成的，跟colume1，2，3等不同</param>
		public int GetNextEventTypeByIndex(int idx)
		{
			// Same pattern over next_event_type_1 and next_event_type_2: 0 and 1 are valid, and
			// anything else returns -1.
			if (idx >= 0 && idx < _NextEventTypeCount)
			{
				return _NextEventType[idx];
			}
			return -1;
		}

		
		/// <summary>
		/// An index out of range returns string.Empty. In range, it returns the slot as Load left
		/// it; the slot starts as null from the array allocation, and only Load assigns it.
		/// </summary>
		public string GetNextEventParamByIndex(int idx)
		{
			if (idx >= 0 && idx < _NextEventParamCount)
			{
				return _NextEventParam[idx];
			}
			return string.Empty;
		}
		
		
		/// <summary>
		/// Fills this row from one JSON object. Calling it again replaces strCol and strDic
		/// wholesale, while the typed fields are overwritten by the reads.
		/// </summary>
		public void Load(JSONObject obj)
		{
			// 37 matches _ID.MAX_RECORD. Each slot is preset to string.Empty so that no position
			// is left null before the reads below.
			strCol = new string[37];
			for(int j = 0 ; j < 37 ; j ++)
			{
				strCol[j] = string.Empty;
			}
			// A fresh dictionary on each call, so the strDic.Add calls below never collide with
			// keys from a previous Load.
			strDic = new Dictionary<string, string>();

			// Scratch buffer, reset to string.Empty before each column so that one column's text
			// cannot carry into the next column's strDic entry.
			string val = string.Empty;

			// Each column is read three times: into val for strDic, into its strCol slot, and into
			// its typed field. Id and name stay strings in all three.
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_ID                , string.Empty            );strDic.Add( KEY_ID                ,val); obj.GetFieldUnescape(ref strCol[0],  KEY_ID                , string.Empty            ) ;obj.GetFieldUnescape(ref _Id,         KEY_ID                , string.Empty            ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_NAME              , string.Empty            );strDic.Add( KEY_NAME              ,val); obj.GetFieldUnescape(ref strCol[1],  KEY_NAME              , string.Empty            ) ;obj.GetFieldUnescape(ref _Name,         KEY_NAME              , string.Empty            ) ;

			// Numeric columns keep their raw text in strCol and strDic but are parsed into int
			// fields through GetField. So for order, strCol[2] holds text while Order returns the
			// integer.
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_ORDER             , string.Empty            );strDic.Add( KEY_ORDER             ,val); obj.GetFieldUnescape(ref strCol[2],  KEY_ORDER             , string.Empty            ) ;obj.GetField(ref _Order,                KEY_ORDER             , null                    ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_TRIGGER            , string.Empty            );strDic.Add( KEY_TRIGGER            ,val); obj.GetFieldUnescape(ref strCol[3],  KEY_TRIGGER            , string.Empty            ) ;obj.GetField(ref _Trigger,                KEY_TRIGGER            , null                    ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_TRIGGER_PARA            , string.Empty            );strDic.Add( KEY_TRIGGER_PARA            ,val); obj.GetFieldUnescape(ref strCol[4],  KEY_TRIGGER_PARA            , string.Empty            ) ;obj.GetFieldUnescape(ref _TriggerPara,         KEY_TRIGGER_PARA            , string.Empty            ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_TRIGGER_2PARA            , string.Empty            );strDic.Add( KEY_TRIGGER_2PARA            ,val); obj.GetFieldUnescape(ref strCol[5],  KEY_TRIGGER_2PARA            , string.Empty            ) ;obj.GetFieldUnescape(ref _Trigger2para,         KEY_TRIGGER_2PARA            , string.Empty            ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_PRE_STORY_ID            , string.Empty            );strDic.Add( KEY_PRE_STORY_ID            ,val); obj.GetFieldUnescape(ref strCol[6],  KEY_PRE_STORY_ID            , string.Empty            ) ;obj.GetFieldUnescape(ref _PreStoryId,         KEY_PRE_STORY_ID            , string.Empty            ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_PRE_STORY_OPTION            , string.Empty            );strDic.Add( KEY_PRE_STORY_OPTION            ,val); obj.GetFieldUnescape(ref strCol[7],  KEY_PRE_STORY_OPTION            , string.Empty            ) ;obj.GetField(ref _PreStoryOption,                KEY_PRE_STORY_OPTION            , null                    ) ;

			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_SKIP_TYPE            , string.Empty            );strDic.Add( KEY_SKIP_TYPE            ,val); obj.GetFieldUnescape(ref strCol[8],  KEY_SKIP_TYPE            , string.Empty            ) ;obj.GetField(ref _SkipType,                KEY_SKIP_TYPE            , null                    ) ;
			

			// First of 24 dialog columns. dialog_n goes to strCol[n+8] and _Dialog[n-1], so this
			// line uses 9 and 0 and the dialog_24 line uses 32 and 23.
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_1                 , string.Empty               );strDic.Add( KEY_DIALOG_1                 ,val); obj.GetFieldUnescape(ref strCol[9],  KEY_DIALOG_1                 , string.Empty               ) ;obj.GetField(ref _Dialog[0],             KEY_DIALOG_1                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_2                 , string.Empty               );strDic.Add( KEY_DIALOG_2                 ,val); obj.GetFieldUnescape(ref strCol[10],  KEY_DIALOG_2                 , string.Empty               ) ;obj.GetField(ref _Dialog[1],             KEY_DIALOG_2                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_3                 , string.Empty               );strDic.Add( KEY_DIALOG_3                 ,val); obj.GetFieldUnescape(ref strCol[11],  KEY_DIALOG_3                 , string.Empty               ) ;obj.GetField(ref _Dialog[2],             KEY_DIALOG_3                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_4                 , string.Empty               );strDic.Add( KEY_DIALOG_4                 ,val); obj.GetFieldUnescape(ref strCol[12],  KEY_DIALOG_4                 , string.Empty               ) ;obj.GetField(ref _Dialog[3],             KEY_DIALOG_4                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_5                 , string.Empty               );strDic.Add( KEY_DIALOG_5                 ,val); obj.GetFieldUnescape(ref strCol[13],  KEY_DIALOG_5                 , string.Empty               ) ;obj.GetField(ref _Dialog[4],             KEY_DIALOG_5                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_6                 , string.Empty               );strDic.Add( KEY_DIALOG_6                 ,val); obj.GetFieldUnescape(ref strCol[14],  KEY_DIALOG_6                 , string.Empty               ) ;obj.GetField(ref _Dialog[5],             KEY_DIALOG_6                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_7                 , string.Empty               );strDic.Add( KEY_DIALOG_7                 ,val); obj.GetFieldUnescape(ref strCol[15],  KEY_DIALOG_7                 , string.Empty               ) ;obj.GetField(ref _Dialog[6],             KEY_DIALOG_7                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_8                 , string.Empty               );strDic.Add( KEY_DIALOG_8                 ,val); obj.GetFieldUnescape(ref strCol[16],  KEY_DIALOG_8                 , string.Empty               ) ;obj.GetField(ref _Dialog[7],             KEY_DIALOG_8                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_9                 , string.Empty               );strDic.Add( KEY_DIALOG_9                 ,val); obj.GetFieldUnescape(ref strCol[17],  KEY_DIALOG_9                 , string.Empty               ) ;obj.GetField(ref _Dialog[8],             KEY_DIALOG_9                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_10                 , string.Empty               );strDic.Add( KEY_DIALOG_10                 ,val); obj.GetFieldUnescape(ref strCol[18],  KEY_DIALOG_10                 , string.Empty               ) ;obj.GetField(ref _Dialog[9],             KEY_DIALOG_10                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_11                 , string.Empty               );strDic.Add( KEY_DIALOG_11                 ,val); obj.GetFieldUnescape(ref strCol[19],  KEY_DIALOG_11                 , string.Empty               ) ;obj.GetField(ref _Dialog[10],             KEY_DIALOG_11                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_12                 , string.Empty               );strDic.Add( KEY_DIALOG_12                 ,val); obj.GetFieldUnescape(ref strCol[20],  KEY_DIALOG_12                 , string.Empty               ) ;obj.GetField(ref _Dialog[11],             KEY_DIALOG_12                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_13                 , string.Empty               );strDic.Add( KEY_DIALOG_13                 ,val); obj.GetFieldUnescape(ref strCol[21],  KEY_DIALOG_13                 , string.Empty               ) ;obj.GetField(ref _Dialog[12],             KEY_DIALOG_13                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_14                 , string.Empty               );strDic.Add( KEY_DIALOG_14                 ,val); obj.GetFieldUnescape(ref strCol[22],  KEY_DIALOG_14                 , string.Empty               ) ;obj.GetField(ref _Dialog[13],             KEY_DIALOG_14                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_15                 , string.Empty               );strDic.Add( KEY_DIALOG_15                 ,val); obj.GetFieldUnescape(ref strCol[23],  KEY_DIALOG_15                 , string.Empty               ) ;obj.GetField(ref _Dialog[14],             KEY_DIALOG_15                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_16                 , string.Empty               );strDic.Add( KEY_DIALOG_16                 ,val); obj.GetFieldUnescape(ref strCol[24],  KEY_DIALOG_16                 , string.Empty               ) ;obj.GetField(ref _Dialog[15],             KEY_DIALOG_16                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_17                 , string.Empty               );strDic.Add( KEY_DIALOG_17                 ,val); obj.GetFieldUnescape(ref strCol[25],  KEY_DIALOG_17                 , string.Empty               ) ;obj.GetField(ref _Dialog[16],             KEY_DIALOG_17                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_18                 , string.Empty               );strDic.Add( KEY_DIALOG_18                 ,val); obj.GetFieldUnescape(ref strCol[26],  KEY_DIALOG_18                 , string.Empty               ) ;obj.GetField(ref _Dialog[17],             KEY_DIALOG_18                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_19                 , string.Empty               );strDic.Add( KEY_DIALOG_19                 ,val); obj.GetFieldUnescape(ref strCol[27],  KEY_DIALOG_19                 , string.Empty               ) ;obj.GetField(ref _Dialog[18],             KEY_DIALOG_19                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_20                 , string.Empty               );strDic.Add( KEY_DIALOG_20                 ,val); obj.GetFieldUnescape(ref strCol[28],  KEY_DIALOG_20                 , string.Empty               ) ;obj.GetField(ref _Dialog[19],             KEY_DIALOG_20                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_21                 , string.Empty               );strDic.Add( KEY_DIALOG_21                 ,val); obj.GetFieldUnescape(ref strCol[29],  KEY_DIALOG_21                 , string.Empty               ) ;obj.GetField(ref _Dialog[20],             KEY_DIALOG_21                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_22                 , string.Empty               );strDic.Add( KEY_DIALOG_22                 ,val); obj.GetFieldUnescape(ref strCol[30],  KEY_DIALOG_22                 , string.Empty               ) ;obj.GetField(ref _Dialog[21],             KEY_DIALOG_22                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_23                 , string.Empty               );strDic.Add( KEY_DIALOG_23                 ,val); obj.GetFieldUnescape(ref strCol[31],  KEY_DIALOG_23                 , string.Empty               ) ;obj.GetField(ref _Dialog[22],             KEY_DIALOG_23                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_DIALOG_24                 , string.Empty               );strDic.Add( KEY_DIALOG_24                 ,val); obj.GetFieldUnescape(ref strCol[32],  KEY_DIALOG_24                 , string.Empty               ) ;obj.GetField(ref _Dialog[23],             KEY_DIALOG_24                 , null                       ) ;
			
			// Next-event columns alternate type then param, so strCol 33 and 35 hold the types and
			// 34 and 36 the params. The typed values split into _NextEventType and _NextEventParam
			// at slot 0 or 1.
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_NEXT_EVENT_TYPE_1                 , string.Empty               );strDic.Add( KEY_NEXT_EVENT_TYPE_1                 ,val); obj.GetFieldUnescape(ref strCol[33],  KEY_NEXT_EVENT_TYPE_1                 , string.Empty               ) ;obj.GetField(ref _NextEventType[0],             KEY_NEXT_EVENT_TYPE_1                 , null                       ) ;
			
			// Param values are strings but are read with GetField rather than GetFieldUnescape,
			// unlike the other string columns.
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_NEXT_EVENT_PARAM_1                 , string.Empty               );strDic.Add( KEY_NEXT_EVENT_PARAM_1                 ,val); obj.GetFieldUnescape(ref strCol[34],  KEY_NEXT_EVENT_PARAM_1                 , string.Empty               ) ;obj.GetField(ref _NextEventParam[0],             KEY_NEXT_EVENT_PARAM_1                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_NEXT_EVENT_TYPE_2                 , string.Empty               );strDic.Add( KEY_NEXT_EVENT_TYPE_2                 ,val); obj.GetFieldUnescape(ref strCol[35],  KEY_NEXT_EVENT_TYPE_2                 , string.Empty               ) ;obj.GetField(ref _NextEventType[1],             KEY_NEXT_EVENT_TYPE_2                 , null                       ) ;
			
			val = string.Empty;obj.GetFieldUnescape(ref val,  KEY_NEXT_EVENT_PARAM_2                 , string.Empty               );strDic.Add( KEY_NEXT_EVENT_PARAM_2                 ,val); obj.GetFieldUnescape(ref strCol[36],  KEY_NEXT_EVENT_PARAM_2                 , string.Empty               ) ;obj.GetField(ref _NextEventParam[1],             KEY_NEXT_EVENT_PARAM_2                 , null                       ) ;
			
		}

		/// <summary>
		/// Looks up raw column text by KEY_ name. A name that is not one of the 37 column keys
		/// returns null, while a present column returns its text, which can be empty.
		/// </summary>
		public string GetValue( string key )
		{
			string v;
			// The bool result is ignored. On a miss, TryGetValue sets v to null, and that null is
			// what gets returned.
			strDic.TryGetValue( key, out v );

			return v;
		}
		
	}
	
	#endregion
}
