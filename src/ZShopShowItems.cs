/*
 * Picks which in-app store entries of one type are shown up front, and keeps that pick per type in
 * PlayerPrefs as comma-separated ids. The constructor loads the type's visible entries by price
 * descending, restores the saved pick and tops it up with default-shown entries. The static
 * AddPurchase builds an instance for the bought entry's type, trims and refills the pick around
 * that entry, and saves it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ZShopShowItems
{
    private string _type;
    private int _showCount;
    private List<ZTableIapStore.Entry> _entries;
    private List<ZTableIapStore.Entry> _showEntries;

    public ZShopShowItems (string type)
    {
        _type = type;
        // Beginner and package types show 2 entries; gem and any other type show 4.
        switch (type)
        {
            case "beginner":
                _showCount = 2;
                break;
            case "package":
                _showCount = 2;
                break;
            case "gem":
                _showCount = 4;
                break;
            default:
                _showCount = 4;
                break;
        }

        _showEntries = new List<ZTableIapStore.Entry>();
        _entries = ZTableManager.Instance.GetIapStore().entries.Where(e => e.Type == type && e.IsShow == 1).OrderByDescending(e => e.PurchaseDollar).ToList();

        Load();
        
        // Runs only while the restored pick is below the slot count, and Load does not cap the
        // pick, so a saved list longer than the count is kept whole.
        for (int i = 0; i < _entries.Count && _showEntries.Count < _showCount; i++)
        {
            ZTableIapStore.Entry e = _entries[i];
            if (e.DefaultShow == 1 && _showEntries.IndexOf(e) < 0)
            {
                _showEntries.Add(e);
            }
        }

        SortShowEntries();
    }

    string saveKey
    {
        get
        {
            return "shop.show.item." + _type;
        }
    }

    void SortShowEntries()
    {
        // Orders by price descending. The price difference is scaled by 10 and truncated to int,
        // so prices less than 0.1 apart compare as equal.
        _showEntries.Sort((a, b) => (int)((b.PurchaseDollar - a.PurchaseDollar) * 10));
    }

    void Load()
    {
        _showEntries.Clear();
        string idText = PlayerPrefs.GetString(saveKey, string.Empty);
        Debug.LogFormat("shop items {0} load: {1}", _type, idText);
        if (string.IsNullOrEmpty(idText))
            return;

        string[] ids = idText.Split(',');
        foreach (string id in ids)
        {
            int theId;
            if (int.TryParse(id, out theId))
            {
                ZTableIapStore.Entry c = ZTableManager.Instance.GetIapStoreByID(theId);
                if (c != null)
                    _showEntries.Add(c);
            }
        }
    }

    void Save()
    {
        string idText = string.Join(",", _showEntries.Select(e => e.Id.ToString()).ToArray());
        Debug.LogFormat("shop items {0} save: {1}", _type, idText);

        PlayerPrefs.SetString(saveKey, idText);
    }

    void AddPurchase(ZTableIapStore.Entry entry)
    {
        SortShowEntries();

        // Because the list is now price-descending, this cuts it at the first entry priced at or
        // below the purchase. After RemoveRange the count equals i, so the loop ends.
        for (int i = 0; i < _showEntries.Count; i++)
        {
            if (_showEntries[i].PurchaseDollar <= entry.PurchaseDollar)
                _showEntries.RemoveRange(i, _showEntries.Count - i);
        }

        int index = _entries.IndexOf(entry);
        // Walks from the purchased entry toward pricier ones at lower indexes, and the next loop
        // adds cheaper ones. Example with 2 slots, beginner entries 9.99, 4.99 and 1.99, and a
        // pick of 4.99 and 1.99: buying 4.99 empties the pick, skips 4.99 itself, adds 9.99, then
        // adds 1.99.
        for (int i = index; _showEntries.Count < _showCount && i >= 0; i--)
        {
            if (entry.Type == "beginner" && i == index)
                continue;

            if (!_showEntries.Contains(_entries[i]))
                _showEntries.Add(_entries[i]);
        }
        for (int i = index + 1; _showEntries.Count < _showCount && i < _entries.Count; i++)
        {
            if (!_showEntries.Contains(_entries[i]))
                _showEntries.Add(_entries[i]);
        }

        Save();
    }

    public static void AddPurchase(int id)
    {
        ZTableIapStore.Entry entry = ZTableManager.Instance.GetIapStoreByID(id);
        if (entry == null)
            return;

        ZShopShowItems items = new ZShopShowItems(entry.Type);
        items.AddPurchase(entry);
    }

    public List<ZTableIapStore.Entry> GetFullList()
    {
        List<ZTableIapStore.Entry> list = new List<ZTableIapStore.Entry>(_showEntries);
        list.Sort((a, b) => a.Order - b.Order);

        foreach (ZTableIapStore.Entry e in _entries)
        {
            if (!_showEntries.Contains(e))
                list.Add(e);
        }
        return list;
    }
}
