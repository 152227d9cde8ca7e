/*
 * Tracks mail state: the ids of consumed mails, the ids of read mails, and the energy received
 * today. The three fields marked ZUserDataField are saved and loaded by a ZUserDataSerializer, so
 * the lists go through its array path and the int through its primitive path. Each change that
 * alters state calls ZUserData.NotifyDataChange once.
 */
using System.Collections.Generic;

using UnityEngine;

public class ZUserMailData : IJsonUserData
{
    private ZUserData _userData;
    private ZUserDataSerializer<ZUserMailData> _serializer;

    [ZUserDataField]
    private List<string> _consumedIds;

    [ZUserDataField]
    private List<string> _readIds;

    [ZUserDataField]
    private int _todayReceivedEnergy;

    public ZUserMailData(ZUserData user)
    {
        _userData = user;
        _serializer = new ZUserDataSerializer<ZUserMailData>();
        // The lists start empty, so a load that lacks these keys still leaves usable lists.
        _consumedIds = new List<string>();
        _readIds = new List<string>();
    }

    /// <summary>
    /// The setter notifies on every assignment, even when the value is unchanged.
    /// </summary>
    public int todayReceivedEnergy
    {
        get {
            return _todayReceivedEnergy;
        }
        set{
            _todayReceivedEnergy = value;
            _userData.NotifyDataChange();
        }
    }

    public void FromJson(JSONObject json)
    {
        // A null json keeps the current state.
        if (json == null) return;
        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }

    /// <summary>
    /// Duplicate ids are ignored, and only a new id triggers a notification. The same holds for
    /// AddReadId.
    /// </summary>
    public void AddConsumeId(string id)
    {
        if (_consumedIds.IndexOf(id) < 0)
        {
            _consumedIds.Add(id);
            _userData.NotifyDataChange();
        }
    }

    /// <summary>
    /// Adds many ids with at most one notification. For example, ["a","b"] with "a" already present
    /// adds only "b" and notifies once.
    /// </summary>
    public void AddConsumeIds(List<string> ids)
    {
        var changed = false;
        foreach(var id in ids)
        {
            if (_consumedIds.IndexOf(id) < 0)
            {
                _consumedIds.Add(id);
                changed = true;
            }
        }
        if (changed)
        {
            _userData.NotifyDataChange();
        }
    }

    public bool IsConsumedId(string id)
    {
        return _consumedIds.IndexOf(id) >= 0;
    }

    public void AddReadId(string id)
    {
        if (_readIds.IndexOf(id) < 0)
        {
            _readIds.Add(id);
            _userData.NotifyDataChange();
        }
    }

    public void AddReadIds(List<string> ids)
    {
        var changed = false;
        foreach (var id in ids)
        {
            if (_readIds.IndexOf(id) < 0)
            {
                _readIds.Add(id);
                changed = true;
            }
        }
        if (changed)
        {
            _userData.NotifyDataChange();
        }
    }

    public bool IsReadId(string id)
    {
        return _readIds.IndexOf(id) >= 0;
    }


    /// <summary>
    /// Resets today's energy to 0 and always notifies, even if it was already 0.
    /// </summary>
    public void UpdateDate()
    {
        _todayReceivedEnergy = 0;
        _userData.NotifyDataChange();
    }
}
