/*
 * Keeps a version counter per client id to decide how a local save and a server save relate. Local
 * changes bump this client's counter. GetMergeResult compares two maps, and ResolveConflict lifts
 * every known key above the highest counter on either side. FromJson and ToJson store the map as a
 * flat JSON object of client id to counter.
 */
using System.Collections.Generic;

using UnityEngine;

public class ZUserVersionMap : IJsonUserData
{
    public enum RecordMergeResult
    {
        None,
        UseServer,
        UseLocal,
        Conflict,
    }

    private ZUserDataSerializer<ZUserVersionMap> _serializer;
    private ZUserData _userData;

    [ZUserDataField]
    private Dictionary<string, int> _records = new Dictionary<string, int>();

    public ZUserVersionMap(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<ZUserVersionMap>();
    }

    /// <summary>
    /// Does nothing when there is no client id. The first bump of an id gives 1.
    /// </summary>
    public void IncreaseVersion()
    {
        var clientId = _userData.GetClientId();
        if (clientId == null)
        {
            return;
        }
        if (!_records.ContainsKey(clientId))
        {
            _records.Add(clientId, 0);
        }
        _records[clientId] += 1;
    }

    /// <summary>
    /// isNew means this client's counter is higher here; isOld means the other map is higher for
    /// any of its keys. For example, with client A, local {A:3,B:1} against {A:2,B:2} gives
    /// Conflict. Equal maps give UseLocal, and only isOld gives UseServer.
    /// </summary>
    public RecordMergeResult GetMergeResult(ZUserVersionMap other)
    {
        var clientId = _userData.GetClientId();

        var isNew = GetVersion(clientId) > other.GetVersion(clientId);
        var isOld = false;
        foreach(var kv in other._records)
        {                     
            if (GetVersion(kv.Key) < other.GetVersion(kv.Key))
            {
                isOld = true;
                break;
            }
        }

        if (isNew && isOld)
        {
            return RecordMergeResult.Conflict;
        }
        if (isOld)
        {
            return RecordMergeResult.UseServer;
        }
        return RecordMergeResult.UseLocal;

    }

    /// <summary>
    /// For example, local {A:3} and other {B:5} have a highest counter of 5, so local becomes
    /// {A:6,B:6}. The other map is not changed, and a key listed twice is simply written twice.
    /// </summary>
    public void ResolveConflict(ZUserVersionMap other)
    {
        var maxVersion = 0;
        var keys = new List<string>();
        foreach(var kv in _records)
        {
            maxVersion = Mathf.Max(maxVersion, kv.Value);
            keys.Add(kv.Key);
        }

        foreach(var kv in other._records)
        {
            maxVersion = Mathf.Max(maxVersion, other._records[kv.Key]);
            keys.Add(kv.Key);
        }
        maxVersion++;
        foreach(var key in keys)
        {
            _records[key] = maxVersion;
        }
    }

    private int GetVersion(string key)
    {
        if (key != null && _records.ContainsKey(key))
        {
            return _records[key];
        }
        return 0;
    }

    public void FromJson(JSONObject json)
    {
        _records = new Dictionary<string, int>();
        // A JSON null leaves the map empty.
        if (json.ToString() == "null") return;
        foreach (string key in json.keys)
        {
            var val = 0;
            json.GetField(ref val, key);
            _records.Add(key, val);
        }
    }

    public JSONObject ToJson()
    {
        var json = new JSONObject();
        foreach (var kv in _records)
        {
            // Counters are written as long values.
            json.SetField(kv.Key, (long)kv.Value);
        }
        return json;
    }

    public void ClearVersions()
    {
        _records.Clear();
    }
}
