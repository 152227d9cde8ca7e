/*
 * Counts references to Unity objects in one static table, keyed by instance ID and shared by all
 * WeakRefUnity handles. It also keeps a share of that count for each owner type string. SetObject
 * binds a handle and stores the object. The copy constructor and Copy add counts to the same
 * entry, while Clear or rebinding removes one. An entry whose count falls to zero is dropped, and
 * GetObject then yields null.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeakRefUnity
{
    private int objID;

    /// <summary>
    /// Owner type label that keys the owners map of the shared entry, so increments and decrements
    /// must see the same value.
    /// </summary>
    private string type;

    /// <summary>
    /// Shared by every handle, with one entry per tracked object ID.
    /// </summary>
    private static Dictionary<int, WeakRefUnityItem> referents = new Dictionary<int, WeakRefUnityItem>();

    public WeakRefUnity()
    {
        IncRef();
    }

    /// <summary>
    /// Adds a count for the other handle's object and type without passing the object, so the entry
    /// keeps the obj stored earlier.
    /// </summary>
    public WeakRefUnity(WeakRefUnity other)
    {
        objID = other.objID;
        type = other.type;
        IncRef();
    }

    public int ObjID
    {
        get { return objID; }
    }

    public void Clear()
    {
        DecRef();
        objID = 0;
        type = string.Empty;
    }

    /// <summary>
    /// Clear first releases this handle's own count, and then the other's object gains one.
    /// </summary>
    public WeakRefUnity Copy(WeakRefUnity other)
    {
        Clear();
        objID = other.objID;
        type = other.type;
        IncRef();
        return this;
    }

    /// <summary>
    /// Only checks that an ID is set, so after ClearAll this can be true while GetObject returns
    /// null.
    /// </summary>
    public bool IsAlive()
    {
        return objID != 0;
    }

    public bool Equal(WeakRefUnity other)
    {
        return objID == other.objID;
    }

    public static bool Equal(WeakRefUnity left, WeakRefUnity right)
    {
        return left.Equal(right);
    }

    /// <summary>
    /// Example: SetObject("UI", go) on a fresh handle gives count 1 and owners {UI:1}. Copying that
    /// handle gives count 2 and {UI:2}, and clearing one returns it to 1. A null obj leaves the
    /// handle cleared.
    /// </summary>
    public void SetObject(string type, Object obj)
    {
        if (objID != 0)
        {
            Clear();
        }

        if (obj != null)
        {
            objID = obj.GetInstanceID();
            this.type = type;
            IncRef(obj);
        }
    }

    public Object GetObject()
    {
        if (referents.TryGetValue(objID, out var item))
        {
            return item.obj;
        }

        return null;
    }

    public T GetObject<T>() where T : class
    {
        return GetObject() as T;
    }

    public static int GetRefCount(Object obj)
    {
        var instID = obj.GetInstanceID();
        if (referents.TryGetValue(instID, out var item))
        {
            return item.count;
        }

        return 0;
    }

    /// <summary>
    /// Creates the entry on the first reference, and obj is supplied only by SetObject.
    /// </summary>
    private void IncRef(Object obj = null)
    {
        if (objID == 0)
        {
            return;
        }

        if (referents.TryGetValue(objID, out var item))
        {
            IncItem(item, obj);
        }
        else
        {
            item = new WeakRefUnityItem();
            IncItem(item, obj);
            referents.Add(objID, item);
        }
    }

    /// <summary>
    /// Removes the entry once its count reaches 0, so a later IncRef starts a new one.
    /// </summary>
    private void DecRef()
    {
        if (objID == 0)
        {
            return;
        }

        if (referents.TryGetValue(objID, out var item))
        {
            DecItem(item);
            if (item.count == 0)
            {
                referents.Remove(objID);
            }
        }
    }

    private void IncItem(WeakRefUnityItem item, Object obj, int count = 1)
    {
        // count is the total across owners. owners keeps the share for each type. obj is
        // overwritten on every increment that passes one.
        item.count += count;
        if (obj != null)
        {
            item.obj = obj;
        }
        if (item.owners.TryGetValue(type, out var _))
        {
            item.owners[type] += count;
        }
        else
        {
            item.owners.Add(type, count);
        }
    }

    /// <summary>
    /// Nothing changes when this handle's type is not in owners, so the total and the per-type
    /// share move together.
    /// </summary>
    private void DecItem(WeakRefUnityItem item, int count = 1)
    {
        if (item.owners.TryGetValue(type, out var _))
        {
            item.count -= count;
            item.owners[type] -= count;
        }
    }

    public static WeakRefUnityItem GetItem(int instID)
    {
        referents.TryGetValue(instID, out var item);
        return item;
    }

    private static void ObjectReleased(Object obj)
    {
        if (referents.Count == 0)
        {
            return;
        }

        var instID = obj.GetInstanceID();
        if (referents.TryGetValue(instID, out var item))
        {
            referents.Remove(instID);
        }
    }

    /// <summary>
    /// Nulls obj on each item first, so items already returned by GetItem stop exposing the object.
    /// </summary>
    public static void ClearAll()
    {
        foreach (var item in referents)
        {
            item.Value.obj = null;
        }

        referents.Clear();
    }

    public void Print()
    {
        if (referents.TryGetValue(objID, out var item))
        {
            DebugItemReferents(item);
        }
    }

    public static void DebugObjectReferents()
    {
        foreach (var pair in referents)
        {
            var item = pair.Value;
            DebugItemReferents(item);
        }
    }

    private static void DebugItemReferents(WeakRefUnityItem item)
    {
        var enumer = item.owners.GetEnumerator();
        var name = string.Empty;
        while (enumer.MoveNext())
        {
            name = enumer.Current.Key;
        }
    }
}

public class WeakRefUnityItem
{
    public int count;

    public Dictionary<string, int> owners = new Dictionary<string, int>();

    public Object obj;
}
