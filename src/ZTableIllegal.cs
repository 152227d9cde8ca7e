/*
 * Loads a JSON array of rows, each holding an id and a word, into entries that can be looked up by
 * id or walked in order. LoadTable parses the text, requires an array, and builds each Entry
 * through Entry.Load. It registers each entry in the list and the id dictionary, replacing any
 * previous rows. Each Entry keeps every column as raw text by name, as raw text by _ID position,
 * and as a typed field.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class ZTableIllegal : ZTableInterface
{
	private const string TAB_FILE_DATA = "illegal";
		    
	public static readonly string KEY_ID = "id";
	// 非法字
	public static readonly string KEY_WORD = "word";
	public enum _ID
	{
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_WORD = 1,
		MAX_RECORD = 2,
	};
    public class Entry
	{
        public string[] strCol;	
		
        private Dictionary<string, string> strDic = null;
				
		    
		private int _Id; 		
		private string _Word; 		
        public int Id
        {
            get { return _Id; }
        }		
        public string Word
        {
            get { return _Word; }
        }
        		
        public void Load(JSONObject obj)
        {
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < strCol.Length; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();
            
            string tempValue = string.Empty;
			
			// id
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIllegal.KEY_ID, string.Empty);
			// As in the store table, Dictionary.Add throws on a repeated key; the two keys are
			// distinct and strDic is new per Load.
			strDic.Add(ZTableIllegal.KEY_ID, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIllegal._ID.ID_ID], ZTableIllegal.KEY_ID, string.Empty);
			obj.GetField(ref _Id, ZTableIllegal.KEY_ID);
						
			// word
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIllegal.KEY_WORD, string.Empty);
			strDic.Add(ZTableIllegal.KEY_WORD, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIllegal._ID.ID_WORD], ZTableIllegal.KEY_WORD, string.Empty);
			obj.GetFieldUnescape(ref _Word, ZTableIllegal.KEY_WORD, string.Empty);
					}
		
		public string GetValue(string key)
		{
			string value = string.Empty;
			// An unknown key yields null, because TryGetValue sets value to null on a miss.
			strDic.TryGetValue(key, out value);
			return value; 
		}
	}
	
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	private List<Entry> _entries = new List<Entry>();
	public List<Entry> entries
	{
		get { return _entries; }
	}
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	
	public Entry GetEntryByID(int id)
	{
		Entry value = null;
		if (_entryByID.TryGetValue(id, out value))
		{
			return value;
		}
		return null;
	}
	
	public void LoadTable(string content)
	{		
		_entries.Clear();
		_entryByID.Clear();

		JSONObject obj = LoadFromStr(content);
		if (obj != null)
		{
			if (obj.type != JSONObject.Type.ARRAY)
			{
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", obj.type);
			}
			
			for (int i = 0; i < obj.Count; i++)
			{
				Entry en = new Entry();
				en.Load(obj[i]);
				
				// A repeated id throws here and leaves earlier rows loaded; unparseable text
				// instead logs the error and leaves the table empty.
				_entryByID.Add(en.Id, en);
				_entries.Add(en);
			}
		}
	}
	
	public JSONObject LoadFromStr(string jsonStr)
	{
        try 
        {
			JSONObject obj = JSONObject.Create(jsonStr);
			return obj;
		}
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
			return null;
		}
	}	
}
