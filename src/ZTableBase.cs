using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of a table, keyed by its id column.
/// </summary>
public abstract class ZTableRow<TKey>
{
	public abstract TKey Key { get; }

	public abstract void Load(JSONObject obj);
}

/// <summary>
/// A row keyed by its text id whose other cells are looked up by column name.
/// </summary>
public abstract class ZTableColumnsRow : ZTableRow<string>
{
	private string _Id;
	private Dictionary<string, string> strDic = new Dictionary<string, string>();

	public string Id{get{return _Id ;}}

	public override string Key{get{return _Id ;}}

	protected abstract string[] Columns { get; }

	public override void Load(JSONObject obj)
	{
		obj.GetFieldUnescape(ref _Id, "id", string.Empty);
		strDic.Clear();
		foreach (string key in Columns)
		{
			string value = string.Empty;
			obj.GetFieldUnescape(ref value, key, string.Empty);
			strDic[key] = value;
		}
	}

	/// <summary>
	/// The cell for column key; empty when the row leaves it blank, null for a key that is not a
	/// column.
	/// </summary>
	public string GetValue(string key)
	{
		string v = null;
		if (key != null)
		{
			strDic.TryGetValue(key, out v);
		}
		return v;
	}
}

/// <summary>
/// Holds a table's rows in file order and in a map keyed by their id, as the generated tables do.
/// </summary>
[System.Serializable]
public abstract class ZTableBase<TEntry, TKey> : ZTableInterface where TEntry : ZTableRow<TKey>, new()
{
	List<TEntry> _entries = new List<TEntry>();
	Dictionary<TKey, TEntry> _entryByID = new Dictionary<TKey, TEntry>();

	protected abstract string TableFile { get; }

	/// <summary>
	/// The numbered columns prefix1 to prefixN, in index order.
	/// </summary>
	protected static string[] MakeKeys(string prefix, int count)
	{
		string[] keys = new string[count];
		for (int i = 0; i < count; ++i)
		{
			keys[i] = prefix + (i + 1);
		}
		return keys;
	}

	public string GetInstanceFile()
	{
		return TableFile;
	}

	public List<TEntry> entries
	{
		get
		{
			return _entries;
		}
	}

	/// <summary>
	/// Returns null when no row has this id.
	/// </summary>
	public TEntry GetEntryByID(TKey id)
	{
		TEntry entry = null;
		if (id != null && _entryByID.TryGetValue(id, out entry))
		{
			return entry;
		}
		return null;
	}

	/// <summary>
	/// Clears the rows first; text that is not a JSON array throws, and a repeated id throws
	/// after the rows before it are loaded.
	/// </summary>
	public void LoadTable(string content)
	{
		_entries.Clear();
		_entryByID.Clear();
		JSONObject json = LoadFromStr(content);
		if (json != null)
		{
			if (json.type != JSONObject.Type.ARRAY)
			{
				throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", json.type);
			}
			for (int i = 0; i < json.Count; ++i)
			{
				TEntry entry = new TEntry();
				entry.Load(json[i]);
				_entryByID.Add(entry.Key, entry);
				_entries.Add(entry);
			}
		}
	}

	public JSONObject LoadFromStr(string jsonStr)
	{
		try
		{
			return JSONObject.Create(jsonStr, -2, false, false);
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex.Message);
			return null;
		}
	}
}
