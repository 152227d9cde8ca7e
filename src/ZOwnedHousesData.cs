/*
 * Tracks which table houses the player owns, which one is current, and which furniture groups and
 * furniture ids have been obtained, and saves and restores this as JSON. Houses unlock in table
 * Order. The first is added lazily when the current house is read with nothing owned, and each
 * tryUnlockHouse appends the entry after the newest owned house. Room questions are answered by
 * flattening every table house's rooms into one ordered list and asking each owned ZHouseData.
 * Changes go to the owning ZUserData through the notify methods, and FromJson ends by dropping
 * duplicate houses and re-finding the current index.
 */
using System.Collections.Generic;

public class ZOwnedHousesData : IJsonUserData
{
	const string KEY_HOUSES = "houses";
	const string KEY_HOUSE_INDEX = "houseIndex";
	const string KEY_OWNED_FURNITURE_GROUP_IDS = "ownedFurnitureGroupIds";
	const string KEY_OWNED_FURNITURE_IDS = "ownedFurnitureIds";
	const string KEY_NEWEST_ROOM_BEAUTY_VALUE = "newestRoomBeautyValue";
	const string KEY_NEWEST_HOUSE_ID = "newestHouseId";
	const string KEY_NEWEST_ROOM_ID = "newestRoomId";

    /// <summary>
    /// Marks "no current house"; together with an empty house list, currentHouse treats it as the
    /// cue to add the first house.
    /// </summary>
    const int INVALID_HOUSE_INDEX = -1;

	/// <summary>
	/// Owned houses in unlock order, since houses are only ever appended; the last element is the
	/// newest house.
	/// </summary>
	List<ZHouseData> m_houses = new List<ZHouseData>();
	/// <summary>
	/// Index into m_houses of the current house, or INVALID_HOUSE_INDEX; set to 0 when the first
	/// house is added and changed by setCurrentRoom and correctHouses.
	/// </summary>
	int m_houseIndex = INVALID_HOUSE_INDEX;
	/// <summary>
	/// Each id is kept once; obtainFurnitureGroup and obtainFurniture skip ids already present.
	/// </summary>
	List<int> m_ownedFurnitureGroupIds = new List<int>();
	List<int> m_ownedFurnitureIds = new List<int>();

	/// <summary>
	/// Receiver of the notify calls; may be null, in which case most notify methods do nothing.
	/// </summary>
	ZUserData m_userData;

	public ZOwnedHousesData(ZUserData userData)
	{
		m_userData = userData;
	}

	#region properties
	/// <summary>
	/// 已解锁的房屋
	/// </summary>
	/// <value>The houses.</value>
	public List<ZHouseData> houses
	{
		get { return m_houses; }
	}

    void addFirstHouse()
    {
        // Runs only on fully empty data: if a loaded index is set while the list is empty, no
        // house is added.
        if (m_houses.Count > 0
            || m_houseIndex != INVALID_HOUSE_INDEX)
        {
            return;
        }

        if (sortedEntries == null
            || sortedEntries.Count == 0)
        {
            return;
        }

        // The entry with the lowest Order, since sortedEntries sorts ascending.
        var firstHouseEntry = sortedEntries[0];
        addHouse(firstHouseEntry);
    }

    /// <summary>
    /// 排序完成的house表数据
    /// </summary>
    /// <value>The sorted entries.</value>
    public List<ZTableHouse.Entry> sortedEntries
    {
        get
        {
            // Each read sorts the list returned by entries in place and hands back that same list
            // object.
            List<ZTableHouse.Entry> aEntries = ZTableManager.Instance.GetHouse().entries;
            if (aEntries == null
                || aEntries.Count == 0)
            {
                return aEntries;
            }

            aEntries.Sort((lhs, rhs) =>
            {
                // Ascending by Order: an entry with Order 1 comes before one with Order 3.
                return lhs.Order - rhs.Order;
            });
            return aEntries;
        }
    }

    /// <summary>
    /// 排序完成的room表数据
    /// </summary>
    /// <value>The sorted entries.</value>
    public List<ZTableRoom.Entry> sortedRoomEntries
    {
        get
        {
            // Flattens every table house's rooms, in house Order and then room index, into one
            // list. Example: houses with rooms [3, 0, 5] and [7] give [3, 5, 7] when all three ids
            // exist in the room table. Ids of 0 or below and ids with no table entry are skipped.
            List<ZTableRoom.Entry> res = new List<ZTableRoom.Entry>();
            List<ZTableHouse.Entry> houses = sortedEntries;
            foreach (var house in houses)
            {
                for (int i = 0; i < house._RoomCount; i++)
                {
                    int roomId = house.GetRoomByIndex(i);
                    if (roomId > 0)
                    {
                        ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
                        if (roomEntry != null)
                        {
                            res.Add(roomEntry);
                        }
                    }
                }
            }

            return res;
        }
    }

    /// <summary>
    /// 当前房子 
    /// </summary>
    /// <value>The current house.</value>
    public ZHouseData currentHouse
    {
        get
        {
            // On empty data, reading the current house adds the first house as a side effect,
            // which also sends the new-house and data-change notifications.
            if (m_houses.Count == 0
                && m_houseIndex == INVALID_HOUSE_INDEX)
            {
                addFirstHouse();
            }

            // Null when the index does not point into the list, for instance when loaded data left
            // it at -1 with houses present.
            if (m_houseIndex < 0
                || m_houseIndex >= m_houses.Count)
            {
                return null;
            }

            return m_houses[m_houseIndex];
        }
    }

    /// <summary>
    /// 最新的房子
    /// </summary>
    /// <value>The newest house.</value>
    public ZHouseData newestHouse
    {
        get
        {
            if (m_houses.Count == 0)
            {
                return null;
            }

            // The last house appended is the newest one.
            return m_houses[m_houses.Count - 1];
        }
    }

    /// <summary>
    /// 新房子的最新的房间 
    /// </summary>
    /// <value>The newest room.</value>
    public ZRoomData newestRoom
    {
        get
        {
            ZHouseData house = newestHouse;
            if (house == null)
            {
                return null;
            }

            return house.newestRoom;
        }
    }

    /// <summary>
    /// 解锁新房间的装修值
    /// </summary>
    /// <value>The beauty value of newest room.</value>
    public int beautyValueOfNewestRoom
    {
        get
        {
            return newestRoom.beautyValue;
        }
    }

    /// <summary>
    /// 已解锁房屋的装修值 
    /// </summary>
    /// <value>The beauty value of current house.</value>
    public int beautyValue
    {
        get
        {
            // Sums every owned house, not only the current one.
            int res = 0;
            for (int i = 0; i < m_houses.Count; ++i)
            {
                res += m_houses[i].beautyValue;
            }

            return res;
        }

    }
    #endregion

    /// <summary>
    /// 尝试解锁新房子
    /// </summary>
    public void tryUnlockHouse()
    {
        // Unlocks the house that follows the newest owned one in Order. With three entries and the
        // newest house at position 1, entry 2 is added. Nothing is added if the newest house is
        // last or is not in the table (ii ends at Count).
        if (currentHouse == null
            || sortedEntries == null
            || sortedEntries.Count == 0)
        {
            return;
        }

        // The currentHouse check above can itself add the first house on empty data, so the search
        // then starts from that house and this call adds the second entry as well.
        int currentHouseId = newestHouse.id;
        int ii = 0;
        // Each sortedEntries access in this loop fetches and sorts the table list again.
        for (; ii < sortedEntries.Count; ii++)
        {
            if (sortedEntries[ii].Id == currentHouseId)
            {
                break;
            }
        }

        if (ii >= sortedEntries.Count - 1)
        {
            return;
        }

        var houseEntry = sortedEntries[ii + 1];
        addHouse(houseEntry);
    }

    #region public functions
    /// <summary>
    /// 房屋是否已经解锁
    /// </summary>
    /// <returns>The house unlocked.</returns>
    /// <param name="houseEntry">House entry.</param>
    public bool isHouseUnlocked(ZTableHouse.Entry houseEntry)
    {
        ZHouseData unused;
        // Keeps only the yes/no answer and drops the found house.
        return isHouseUnlocked(houseEntry, out unused);
    }

    /// <summary>
    /// 获取解锁后的房子
    /// </summary>
    /// <returns>The unlocked house.</returns>
    /// <param name="houseEntry">House entry.</param>
    public ZHouseData getUnlockedHouse(ZTableHouse.Entry houseEntry)
    {
        ZHouseData res;
        // Null when the entry is null or no owned house has the same table Id.
        isHouseUnlocked(houseEntry, out res);
        return res;
    }

    /// <summary>
    /// 房屋是否已经解锁
    /// </summary>
    /// <returns><c>true</c>, if house unlocked was ised, <c>false</c> otherwise.</returns>
    /// <param name="houseEntry">House entry.</param>
    /// <param name="unlockedHouse">Unlocked house.</param>
    public bool isHouseUnlocked(ZTableHouse.Entry houseEntry, out ZHouseData unlockedHouse)
    {
        bool unlocked = false;
        unlockedHouse = null;
        if (houseEntry == null)
        {
            return unlocked;
        }

        // Matches on table Id; the first owned house with that Id is the one returned.
        foreach (ZHouseData house in m_houses)
        {
            if (house.entry.Id == houseEntry.Id)
            {
                unlocked = true;
                unlockedHouse = house;
                break;
            }
        }
        return unlocked;
    }

    /// <summary>
    /// 根据roomEntry来检查房间是否已解锁
    /// </summary>
    /// <returns><c>true</c>, if room unlocked was ised, <c>false</c> otherwise.</returns>
    /// <param name="roomEntry">Room entry.</param>
    public bool isRoomUnlocked(ZTableRoom.Entry roomEntry)
    {
		ZRoomData unused;
        return isRoomUnlocked(roomEntry, out unused);
    }

    /// <summary>
    /// 根据roomEntry来检查房间是否已解锁
    /// </summary>
    /// <returns>The unlocked room.</returns>
    /// <param name="roomEntry">Room entry.</param>
    public ZRoomData getUnlockedRoom(ZTableRoom.Entry roomEntry)
    {
        ZRoomData res;
        isRoomUnlocked(roomEntry, out res);
        return res;
    }

    /// <summary>
    /// 根据roomEntry来检查房间是否已解锁
    /// </summary>
    /// <returns><c>true</c>, if room unlocked was ised, <c>false</c> otherwise.</returns>
    /// <param name="roomEntry">Room entry.</param>
    /// <param name="unlockedRoom">Unlocked room.</param>
    public bool isRoomUnlocked(ZTableRoom.Entry roomEntry, out ZRoomData unlockedRoom)
    {
        bool unlocked = false;
        unlockedRoom = null;
        if (roomEntry == null)
        {
            return unlocked;
        }

		foreach (var house in m_houses)
		{
			// Each house fills unlockedRoom itself; the loop stops at the first house that reports
			// the room, so that house's room is returned.
			if (house.isRoomUnlocked(roomEntry, out unlockedRoom))
			{
                unlocked = true;
				break;
			}
		}

        return unlocked;
    }

    /// <summary>
    /// 将第一个房间设为当前房间
    /// </summary>
    public void setFirstRoomAsCurrentOne()
    {
        // The first room of the lowest-Order house; if it is not unlocked, setCurrentRoom returns
        // false and the house index stays as it is.
        List<ZTableRoom.Entry> roomEntries = sortedRoomEntries;
        if (roomEntries.Count == 0)
        {
            return;
        }

        var roomEntry = roomEntries[0];
        setCurrentRoom(roomEntry);
    }

    /// <summary>
    /// 如果对应的房间已解锁，则设为当前房间
    /// </summary>
    /// <returns><c>true</c>, if current room was set, <c>false</c> otherwise.</returns>
    /// <param name="roomEntry">Room entry.</param>
    public bool setCurrentRoom(ZTableRoom.Entry roomEntry)
    {
        bool res = false;
        if (roomEntry == null)
        {
            return res;
        }

        // Houses are asked in unlock order; the first whose setCurrentRoom accepts the entry
        // becomes current, and ii then holds its index.
        int ii = 0;
        for (; ii < m_houses.Count; ii++)
        {
            var house = m_houses[ii];
            if(house.setCurrentRoom(roomEntry))
            {
                res = true;
                break;
            }
        }

        // A data-change notification is sent here only when the current house changes; a room
        // change inside the same house sends none from this method.
        if (res
            && m_houseIndex != ii)
        {
            m_houseIndex = ii;
            notifyDataChange();
        }

        return res;
    }

    /// <summary>
    /// 下一个房间是否已可以购买
    /// </summary>
    /// <returns><c>true</c>, if next room unlocked was ised, <c>false</c> otherwise.</returns>
    public bool isNextRoomUnlocked()
    {
        // Asks about the room that follows the current room of the current house.
        return isNextRoomUnlocked(currentHouse.currentRoom.entry);
    }

    /// <summary>
    /// 根据roomEntry获取它所属的house entry
    /// </summary>
    /// <returns>The house containing.</returns>
    /// <param name="roomEntry">Room entry.</param>
    public ZTableHouse.Entry getHouseContainingRoom(ZTableRoom.Entry roomEntry)
    {
        ZTableHouse.Entry res = null;
        List<ZTableHouse.Entry> entries = sortedEntries;
        // The break leaves only the room loop, so scanning goes on through later houses; if
        // several list the room id, the last one in Order is returned. Null when none lists it.
        foreach (var entry in entries)
        {
            for (int i = 0; i < entry._RoomCount; i++)
            {
                int roomId = entry.GetRoomByIndex(i);
                if (roomId == roomEntry.Id)
                {
                    res = entry;
                    break;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// 获得一个家具组
    /// </summary>
    /// <param name="furnitureGroupEntry">Furniture group entry.</param>
    public void obtainFurnitureGroup(ZTableFurnitureGroup.Entry furnitureGroupEntry)
    {
        // Obtaining a group already owned does nothing and sends no notification.
        if (!m_ownedFurnitureGroupIds.Contains(furnitureGroupEntry.Id))
        {
            m_ownedFurnitureGroupIds.Add(furnitureGroupEntry.Id);

            // Every group obtained through this method is reported with isSpecial true.
            notifyObtainFurnitureGroup(furnitureGroupEntry.Id, true);
            notifyDataChange();
        }
    }

    /// <summary>
    /// 已拥有该家具组
    /// </summary>
    /// <returns><c>true</c>, if furniture group was ownedd, <c>false</c> otherwise.</returns>
    /// <param name="furnitureGroupEntry">Furniture group entry.</param>
    public bool ownedFurnitureGroup(ZTableFurnitureGroup.Entry furnitureGroupEntry)
    {
        // A null entry counts as not owned.
        return furnitureGroupEntry != null 
            && m_ownedFurnitureGroupIds.Contains(furnitureGroupEntry.Id);
    }

    /// <summary>
    /// 获得一个家具
    /// </summary>
    /// <param name="furnitureEntry">Furniture entry.</param>
    public void obtainFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        if (!m_ownedFurnitureIds.Contains(furnitureEntry.Id))
        {
            m_ownedFurnitureIds.Add(furnitureEntry.Id);

            notifyObtainFurniture(furnitureEntry.Id, true);
            notifyDataChange();
        }
    }

    /// <summary>
    /// 已拥有该家具
    /// </summary>
    /// <returns><c>true</c>, if furniture was ownedd, <c>false</c> otherwise.</returns>
    /// <param name="furnitureEntry">Furniture entry.</param>
    public bool ownedFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        return furnitureEntry != null 
            && m_ownedFurnitureIds.Contains(furnitureEntry.Id);
    }

    #endregion

    #region ijsonuserdata
    public JSONObject ToJson()
    {
        // Layout: houses as an array of each house's own JSON, the house index, both id arrays,
        // and three newest-house and newest-room fields that hold -1 when there is no house or
        // room.
        JSONObject jsonData = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject housesJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var houseData in m_houses)
        {
            housesJson.Add(houseData.ToJson());
        }

        jsonData.SetField(KEY_HOUSES, housesJson);
        jsonData.SetField(KEY_HOUSE_INDEX, m_houseIndex);

        JSONObject groupIdJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach(int furnitureGroupId in m_ownedFurnitureGroupIds)
        {
            groupIdJson.Add(furnitureGroupId);
        }
        jsonData.SetField(KEY_OWNED_FURNITURE_GROUP_IDS, groupIdJson);

        JSONObject furnitureIdJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach(int furnitureId in m_ownedFurnitureIds)
        {
            furnitureIdJson.Add(furnitureId);
        }
        jsonData.SetField(KEY_OWNED_FURNITURE_IDS, furnitureIdJson);

        jsonData.SetField(KEY_NEWEST_ROOM_BEAUTY_VALUE, newestRoom == null ? -1 : newestRoom.beautyValue);
        jsonData.SetField(KEY_NEWEST_HOUSE_ID, newestHouse == null ? -1 : newestHouse.id);
        jsonData.SetField(KEY_NEWEST_ROOM_ID, newestRoom == null ? -1 : newestRoom.id);

        return jsonData;
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }

        // Houses are replaced only when this field is an array; otherwise the houses already held
        // are kept.
        JSONObject housesJson = json[KEY_HOUSES];
        if (housesJson.IsArray)
        {
            m_houses.Clear();
            for (int i = 0; i < housesJson.Count; ++i)
            {
                JSONObject houseJson = housesJson[i];
                // Each restored house is bound to this object before it reads its own JSON.
                ZHouseData house = new ZHouseData(this);
                house.FromJson(houseJson);
                m_houses.Add(house);
            }
        }
        json.GetField(ref m_houseIndex, KEY_HOUSE_INDEX);

        JSONObject groupIdJson = json[KEY_OWNED_FURNITURE_GROUP_IDS];
        if (groupIdJson.IsArray)
        {
            m_ownedFurnitureGroupIds.Clear();
            for (int i = 0; i < groupIdJson.Count; i++)
            {
                m_ownedFurnitureGroupIds.Add(int.Parse(groupIdJson[i].ToString()));
            }
        }

        JSONObject furnitureIdJson = json[KEY_OWNED_FURNITURE_IDS];
        if(furnitureIdJson.IsArray)
        {
            m_ownedFurnitureIds.Clear();
            for (int i = 0; i < furnitureIdJson.Count; i++)
            {
                m_ownedFurnitureIds.Add(int.Parse(furnitureIdJson[i].ToString()));
            }
        }

        // Runs after houses and index are both loaded, because it needs the current house id to
        // re-find the index after duplicates are removed.
        correctHouses();
    }
    #endregion

	#region Notify User's changed data to ZUserData
	/// <summary>
	/// Notifies the data change.
	/// </summary>
	public void notifyDataChange()
	{
		if(m_userData == null) {
			return;
		}
		m_userData.NotifyDataChange();
	}

    /// <summary>
    /// 解锁一个家具组
    /// </summary>
    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        if (m_userData == null)
        {
            return;
        }

        m_userData.NotifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    /// <summary>
    /// 当前房间美丽值发生变化
    /// </summary>
    public void notifyCurRoomBeautyChanged()
    {
        if (m_userData == null)
        {
            return;
        }

        m_userData.NotifyCurRoomBeautyChanged();
    }

	/// <summary>
	/// Notifies the new room unlocked.
	/// </summary>
	/// <param name="roomData">Room data.</param>
	public void notifyNewRoomUnlocked(ZRoomData roomData)
	{
		if (m_userData == null) {
			return;
		}

        // The previous room is looked up first, so listeners get both the new room and the room
        // before it in table order.
        var previousRoomData = getPreviousRoomData(roomData.entry);
        m_userData.NotifyNewRoomUnlocked(roomData, previousRoomData);
	}

    /// <summary>
    /// 通知解锁新房子
    /// </summary>
    public void notifyNewHouseUnlocked()
    {
        if (m_houses.Count == 0)
        {
            return;
        }

        // The last house is reported as new and the one before it as previous, or null when only
        // one house is owned.
        ZHouseData newHouse = m_houses[m_houses.Count - 1];
        ZHouseData previousHouse = m_houses.Count > 1 ? m_houses[m_houses.Count - 2] : null;
        m_userData.NotifyNewHouseUnlocked(newHouse, previousHouse);
    }

    /// <summary>
    /// 获得一个新家具组
    /// </summary>
    /// <param name="furnitureGroupId">Furniture group identifier.</param>
    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        if (m_userData == null)
        {
            return;
        }

        m_userData.NotifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    /// <summary>
    /// 获得一个新家具
    /// </summary>
    /// <param name="furnitureId">Furniture identifier.</param>
    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        if (m_userData == null)
        {
            return;
        }

        m_userData.NotifyObtainFurniture(furnitureId, isSpecial);
    }

    /// <summary>
    /// 已装修的标志被标记
    /// </summary>
    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        if (m_userData == null)
        {
            return;
        }

        m_userData.NotifyRoomDecoratedMark(roomData);
    }
	#endregion

    void addHouse(ZTableHouse.Entry entry)
    {
        // Appended at the end, so it becomes newestHouse; only the very first house becomes
        // current automatically.
        ZHouseData house = new ZHouseData(this, entry.Id);
        m_houses.Add(house);
        if (m_houses.Count == 1)
        {
            m_houseIndex = 0;
        }

        // Must follow the append, since notifyNewHouseUnlocked reads the last two entries of
        // m_houses.
        notifyNewHouseUnlocked();
        notifyDataChange();
    }

    /// <summary>
    /// 下一个房间是否已可以购买
    /// </summary>
    /// <returns><c>true</c>, if next room unlocked was ised, <c>false</c> otherwise.</returns>
    /// <param name="roomEntry">Room entry.</param>
    bool isNextRoomUnlocked(ZTableRoom.Entry roomEntry)
    {
        if (roomEntry == null)
        {
            return false;
        }

        List<ZTableRoom.Entry> roomEntries = sortedRoomEntries;
        // Position of the room in the flattened order across all table houses.
        int index = roomEntries.FindIndex(delegate(ZTableRoom.Entry aRoomEntry)
        {
            return roomEntry.Id == aRoomEntry.Id;
        });

        if (index < 0)
        {
            return false;
        }

        // The last room in the whole table counts as having its next room unlocked. Example: with
        // rooms [3, 5, 7], asking about 7 returns true, and asking about 5 returns whether 7 is
        // unlocked.
        if (index == roomEntries.Count - 1)
        {
            return true;
        }

        var nextRoomEntry = roomEntries[index + 1];
        bool res = isRoomUnlocked(nextRoomEntry);
        return res;
    }

    /// <summary>
    /// 获取上一个roomEntry的数据
    /// </summary>
    /// <returns>The previous room entry data.</returns>
    /// <param name="roomEntry">Room entry.</param>
    ZRoomData getPreviousRoomData(ZTableRoom.Entry roomEntry)
    {
        if (roomEntry == null)
        {
            return null;
        }

        List<ZTableRoom.Entry> roomEntries = sortedRoomEntries;
        int index = roomEntries.FindIndex(delegate(ZTableRoom.Entry entry)
        {
            return entry.Id == roomEntry.Id;
        });

        // There is no previous room for the first room in the table or for a room the table does
        // not list.
        if (index <= 0)
        {
            return null;
        }

        ZRoomData roomData;
        // Works across house boundaries: the first room of a house gets the last room of the house
        // before it.
        isRoomUnlocked(roomEntries[index - 1], out roomData);
        return roomData;
    }

    void correctHouses()
    {
        // With no valid current house, duplicates stay and the index is left untouched; reading
        // currentHouse may also add the first house on empty data.
        var house = currentHouse;
        if (house == null)
        {
            return;
        }
        int currentHouseId = house.id;

        // Keeps the first house for each id, in list order. Example: ids [1, 2, 2, 3] with index 2
        // (id 2) become [1, 2, 3] with index 1.
        List<ZHouseData> uniqueHouses = new List<ZHouseData>();
        foreach(var house1 in m_houses)
        {
            if(uniqueHouses.FindIndex(delegate(ZHouseData aHouse) 
                                      {
                return aHouse.id == house1.id;
            }) < 0)
            {
                uniqueHouses.Add(house1);
            }
        }

        m_houses.Clear();
        m_houses.AddRange(uniqueHouses);

        // The current id always survives, because the first house with each id is kept, so its
        // index is found again.
        m_houseIndex = m_houses.FindIndex(delegate(ZHouseData house1) { return house1.id == currentHouseId; });
    }
}
