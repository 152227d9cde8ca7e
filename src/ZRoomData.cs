/*
 * Holds the save state of one room in a house: its id, whether it is fully decorated, and its
 * furniture groups in table Order. Groups come either from the table through initialize or from a
 * save through FromJson, which then merges in any groups added to the table since. Both paths
 * unlock groups along PreFurGroup chains, capped by the room's InDesignFurGroup. State changes are
 * passed to the owning ZHouseData through the notify methods.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class ZRoomData : IJsonUserData
{
    private const string KEY_ROOM_ID = "roomId";
    private const string KEY_FURNITURE_GROUPS = "furnitureGroups";
    private const string KEY_DECORATED = "decorated";

    /// <summary>
    /// Marks a room built without an id; initialize and addNewConfiguredFurnitureGroups do nothing
    /// while it is set.
    /// </summary>
    private const int INVALID_ROOM_ID = -1;

    private ZHouseData m_houseData;

    private int m_roomId = INVALID_ROOM_ID;
    private List<ZFurnitureGroupData> m_furnitureGroups = new List<ZFurnitureGroupData>();
    /// <summary>
    /// Set by notifyCurRoomBeautyChanged to the group whose change caused the beauty update.
    /// </summary>
    private ZFurnitureGroupData m_operatedFurnitureGroupData;
    private bool m_decorated = false;

    public ZRoomData(ZHouseData houseData, int roomId)
    {
        m_houseData = houseData;
        m_roomId = roomId;
        this.initialize();
    }

    /// <summary>
    /// Leaves the id at INVALID_ROOM_ID and the group list empty until FromJson fills them.
    /// </summary>
    public ZRoomData(ZHouseData houseData)
    {
        m_houseData = houseData;
    }

    public int id
    {
        get
        {
            return m_roomId;
        }
    }

    /// <summary>
    /// Looked up in the table on every access, so it is null for an id the table lacks.
    /// </summary>
    public ZTableRoom.Entry entry
    {
        get
        {
            return ZTableManager.Instance.GetRoomByID(m_roomId);
        }
    }

    public ZHouseData houseData
    {
        get
        {
            return m_houseData;
        }
    }

    public bool decorated
    {
        get
        {
            return m_decorated;
        }
    }

    public List<ZFurnitureGroupData> furnitureGroups
    {
        get
        {
            return m_furnitureGroups;
        }
    }

    public List<ZFurnitureGroupData> lockedFurnitureGroups
    {
        get
        {
            // Each of these filters returns a new list, so adding to or removing from it does not
            // change the room.
            return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.locked);
        }
    }

    public List<ZFurnitureGroupData> unlockedFurnitureGroups
    {
        get
        {
            return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.unlocked);
        }
    }

    public List<ZFurnitureGroupData> decoratedFurnitureGroups
    {
        get
        {
            return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.decorated);
        }
    }

    /// <summary>
    /// Sums beauty only from decorated groups whose selectShowIdInvalid is false. For example,
    /// decorated groups of 30 and 50, with the 50 marked invalid, give 30.
    /// </summary>
    public int beautyValue
    {
        get
        {
            int ret = 0;
            Action<ZFurnitureGroupData> visitor =
                furnitureGroupData =>
                {
                    if (furnitureGroupData.decorated && !furnitureGroupData.selectShowIdInvalid)
                    {
                        ret += furnitureGroupData.beautyValue;
                    }
                };
            this.iterateFurnitureGroups(visitor);
            return ret;
        }
    }

    public ZFurnitureGroupData operatedFurnitureGroupData
    {
        get
        {
            return m_operatedFurnitureGroupData;
        }
    }

    /// <summary>
    /// Rebuilds the group list from the table, sorted by Order. Walking in that order, a group
    /// unlocks when its PreFurGroup is 0 or an already unlocked group, until InDesignFurGroup
    /// groups are unlocked. For example, A (pre 0), B (pre A) and C (pre 0) with a cap of 2 unlock
    /// A and B and leave C locked.
    /// </summary>
    public void initialize()
    {
        if (m_roomId == INVALID_ROOM_ID)
        {
            return;
        }

        var roomEntry = this.entry;
        if (roomEntry == null)
        {
            return;
        }

        var furnitureGroupEntries = ZTableManager.Instance.GetFurnitureGroup().entries;
        var furnitureGroupsInRoom = new List<ZTableFurnitureGroup.Entry>();
        foreach (var furnitureGroupEntry in furnitureGroupEntries)
        {
            if (furnitureGroupEntry.RoomId == m_roomId)
            {
                furnitureGroupsInRoom.Add(furnitureGroupEntry);
            }
        }
        furnitureGroupsInRoom.Sort((ZTableFurnitureGroup.Entry lhs, ZTableFurnitureGroup.Entry rhs) => lhs.Order - rhs.Order);

        var maxFurnitureGroups = roomEntry.InDesignFurGroup;
        var furnitureGroupCount = 0;
        // Seeding with 0 lets groups without a prerequisite unlock first.
        var unlockedFurnitureGroupIds = new HashSet<int> { 0 };
        m_furnitureGroups.Clear();
        foreach (var furnitureGroupEntry in furnitureGroupsInRoom)
        {
            var furnitureGroup = new ZFurnitureGroupData(this, furnitureGroupEntry.Id);
            m_furnitureGroups.Add(furnitureGroup);

            if (furnitureGroupCount < maxFurnitureGroups && unlockedFurnitureGroupIds.Contains(furnitureGroupEntry.PreFurGroup))
            {
                furnitureGroup.unlock(false);
                unlockedFurnitureGroupIds.Add(furnitureGroupEntry.Id);
                ++furnitureGroupCount;
            }
        }
    }

    /// <summary>
    /// Unlocks at most one group: the first locked one in list order whose PreFurGroup is 0 or is a
    /// group that is already decorated.
    /// </summary>
    public void tryUnlockFurnitureGroup()
    {
        Predicate<ZFurnitureGroupData> predicate = furnitureGroup =>
        {
            if (!furnitureGroup.locked)
            {
                return false;
            }
            var preFurGroup = furnitureGroup.entry.PreFurGroup;
            if (preFurGroup == 0)
            {
                return true;
            }
            var preFurnitureGroup = this.getFurnitureGroup(preFurGroup);
            return preFurnitureGroup != null && preFurnitureGroup.decorated;
        };
        var furnitureGroupToBeUnlocked = m_furnitureGroups.Find(predicate);
        if (furnitureGroupToBeUnlocked != null)
        {
            furnitureGroupToBeUnlocked.unlock(true);
        }
    }

    /// <summary>
    /// Runs only while the next room is still locked and beauty has reached the entry's
    /// BeautyNextRoom.
    /// </summary>
    public void tryUnlockNextRoom()
    {
        if (!m_houseData.ownedHousesData.isNextRoomUnlocked() && beautyValue >= entry.BeautyNextRoom)
        {
            //首先只判断是否领取过奖励,只奖励1次
            if (UnityEngine.PlayerPrefs.GetInt("hadJiangLi", -1) == 1)
            {
                return;
            }
            // Above 1000 beauty, the reward dialog opens instead of unlocking the room. For
            // example, with a threshold of 800, beauty 1200 gives the reward and beauty 900 calls
            // tryUnlockRoom.
            if (beautyValue > 1000)
            {
                //获得奖励
                GetMoney getMoney = Singleton<ZUIManager>.Instance.PushDialog("Main_GetMoney", null) as GetMoney;
                getMoney.Open(1000);

                //修改标志位为已领取奖励
                UnityEngine.PlayerPrefs.SetInt("hadJiangLi", 1);

                //关掉爱心值
                if (UnityEngine.Object.FindObjectOfType<ZBeautyValueComp>() == null)
                {
                    return;
                }
                UnityEngine.Object.FindObjectOfType<ZBeautyValueComp>().gameObject.SetActive(false);
            }
            else
            {
                m_houseData.tryUnlockRoom();
            }
        }
        return;
    }

    /// <summary>
    /// One-way: once set, the flag is never cleared here. It is set only when every group is
    /// decorated and valid. An empty group list therefore counts as decorated.
    /// </summary>
    public void tryMarkDecorated(bool isNotifyDataChange)
    {
        if (m_decorated)
        {
            return;
        }

        m_decorated = true;
        foreach (var furnitureGroup in m_furnitureGroups)
        {
            if (!furnitureGroup.decorated || furnitureGroup.selectShowIdInvalid)
            {
                m_decorated = false;
                break;
            }
        }

        if (m_decorated)
        {
            // With isNotifyDataChange false, the flag changes silently, as FromJson needs.
            if (isNotifyDataChange)
            {
                this.notifyDataChange();
            }

            if (isNotifyDataChange)
            {
                this.notifyRoomDecoratedMark(this);
            }
        }
    }

    public ZFurnitureGroupData getFurnitureGroup(int furnitureGroupId)
    {
        return m_furnitureGroups.Find(furnitureGroup => furnitureGroup.id == furnitureGroupId);
    }

    public JSONObject ToJson()
    {
        JSONObject jsonObject = new JSONObject(JSONObject.Type.OBJECT);

        jsonObject.SetField(KEY_ROOM_ID, m_roomId);

        jsonObject.SetField(KEY_DECORATED, m_decorated);

        JSONObject jsonFurnitureGroups = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var furnitureGroup in m_furnitureGroups)
        {
            jsonFurnitureGroups.Add(furnitureGroup.ToJson());
        }
        jsonObject.SetField(KEY_FURNITURE_GROUPS, jsonFurnitureGroups);

        return jsonObject;
    }

    /// <summary>
    /// A missing or non-array group field keeps the current groups. The merge with the table and
    /// the decorated check still run afterwards.
    /// </summary>
    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
        json.GetField(ref this.m_roomId, KEY_ROOM_ID, null);

        json.GetField(ref this.m_decorated, KEY_DECORATED, null);

        JSONObject jsonFurnitureGroups = json[KEY_FURNITURE_GROUPS];
        if (jsonFurnitureGroups != null && jsonFurnitureGroups.IsArray)
        {
            this.m_furnitureGroups.Clear();
            for (int i = 0; i < jsonFurnitureGroups.Count; ++i)
            {
                JSONObject jsonFurnitureGroup = jsonFurnitureGroups[i];
                var furnitureGroup = new ZFurnitureGroupData(this);
                furnitureGroup.FromJson(jsonFurnitureGroup);
                this.m_furnitureGroups.Add(furnitureGroup);
            }
        }
        this.addNewConfiguredFurnitureGroups();

        tryMarkDecorated(false);//第一次调用,针对服务器存储数据发生变化时,重新判断
    }

    public void notifyDataChange()
    {
        m_houseData.notifyDataChange();
    }

    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        m_houseData.notifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged(ZFurnitureGroupData theOperatedFurnitureGroupData)
    {
        m_operatedFurnitureGroupData = theOperatedFurnitureGroupData;
        m_houseData.notifyCurRoomBeautyChanged();
    }

    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        m_houseData.notifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        m_houseData.notifyObtainFurniture(furnitureId, isSpecial);
    }

    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        m_houseData.notifyRoomDecoratedMark(roomData);
    }

    private void iterateFurnitureGroups(Action<ZFurnitureGroupData> visitor)
    {
        if (visitor == null)
        {
            return;
        }

        foreach (var furnitureGroup in m_furnitureGroups)
        {
            visitor(furnitureGroup);
        }
    }

    /// <summary>
    /// Rebuilds the list in table Order. Saved groups are kept as they are, table groups missing
    /// from the save are created, and saved groups no longer listed for this room are dropped. New
    /// groups unlock under the same PreFurGroup chain and cap as in initialize. The count starts
    /// from the unlocked groups already present.
    /// </summary>
    private void addNewConfiguredFurnitureGroups()
    {
        if (m_roomId == INVALID_ROOM_ID)
        {
            return;
        }

        var roomEntry = this.entry;
        if (roomEntry == null)
        {
            return;
        }

        var furnitureGroupEntries = ZTableManager.Instance.GetFurnitureGroup().entries;
        var furnitureGroupsInRoom = new List<ZTableFurnitureGroup.Entry>();
        foreach (var furnitureGroupEntry in furnitureGroupEntries)
        {
            if (furnitureGroupEntry.RoomId == m_roomId)
            {
                furnitureGroupsInRoom.Add(furnitureGroupEntry);
            }
        }
        furnitureGroupsInRoom.Sort((ZTableFurnitureGroup.Entry lhs, ZTableFurnitureGroup.Entry rhs) => lhs.Order - rhs.Order);

        var maxFurnitureGroups = roomEntry.InDesignFurGroup;
        var furnitureGroupCount = this.unlockedFurnitureGroups.Count;
        var unlockedFurnitureGroupIds = new HashSet<int> { 0 };
        foreach (var furnitureGroup in m_furnitureGroups)
        {
            // Decorated groups count as satisfied prerequisites even when they are not marked
            // unlocked.
            if (furnitureGroup.unlocked || furnitureGroup.decorated)
            {
                unlockedFurnitureGroupIds.Add(furnitureGroup.id);
            }
        }

        var newFurnitureGroups = new List<ZFurnitureGroupData>();
        foreach (var furnitureGroupEntryInRoom in furnitureGroupsInRoom)
        {
            var furnitureGroup = m_furnitureGroups.Find(aFurnitureGroup => aFurnitureGroup.id == furnitureGroupEntryInRoom.Id);
            if (furnitureGroup == null)
            {
                furnitureGroup = new ZFurnitureGroupData(this, furnitureGroupEntryInRoom.Id);

                if (furnitureGroupCount < maxFurnitureGroups && unlockedFurnitureGroupIds.Contains(furnitureGroupEntryInRoom.PreFurGroup))
                {
                    furnitureGroup.unlock(false);
                    unlockedFurnitureGroupIds.Add(furnitureGroupEntryInRoom.Id);
                    ++furnitureGroupCount;
                }
            }
            newFurnitureGroups.Add(furnitureGroup);
        }

        m_furnitureGroups.Clear();
        m_furnitureGroups.AddRange(newFurnitureGroups);
    }
}
