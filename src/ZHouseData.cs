using System.Collections.Generic;

/// <summary>
/// State of one unlocked house: its unlocked rooms in table order, the current room and JSON save
/// data. A room is unlocked exactly when it is in the list.
/// </summary>
public class ZHouseData : IJsonUserData
{
    private const string KEY_HOUSE_ID = "houseId";
    private const string KEY_ROOMS = "rooms";
    private const string KEY_ROOM_INDEX = "roomIndex";

    private const int INVALID_HOUSE_ID = -1;
    private const int INVALID_ROOM_INDEX = -1;

    private ZOwnedHousesData m_ownedHousesData;

    private int m_houseId = INVALID_HOUSE_ID;
    private List<ZRoomData> m_rooms = new List<ZRoomData>();
    private int m_roomIndex = INVALID_ROOM_INDEX;

    /// <summary>
    /// A new house starts with its first room unlocked and current.
    /// </summary>
    public ZHouseData(ZOwnedHousesData ownedHousesData, int houseId)
    {
        m_ownedHousesData = ownedHousesData;
        m_houseId = houseId;
        this.initialize();
    }

    /// <summary>
    /// Used before FromJson. The id stays -1 until loaded, so initialize and the table merge do
    /// nothing.
    /// </summary>
    public ZHouseData(ZOwnedHousesData ownedHousesData)
    {
        m_ownedHousesData = ownedHousesData;
    }

    public int id
    {
        get
        {
            return m_houseId;
        }
    }

    public ZTableHouse.Entry entry
    {
        get
        {
            return ZTableManager.Instance.GetHouseByID(m_houseId);
        }
    }

    public ZOwnedHousesData ownedHousesData
    {
        get
        {
            return m_ownedHousesData;
        }
    }

    /// <summary>
    /// The unlocked rooms, in the house's table order.
    /// </summary>
    public List<ZRoomData> rooms
    {
        get
        {
            return m_rooms;
        }
    }

    /// <summary>
    /// Null whenever the stored index is outside the list.
    /// </summary>
    public ZRoomData currentRoom
    {
        get
        {
            if (m_roomIndex < 0 || m_roomIndex >= m_rooms.Count)
            {
                return null;
            }

            return m_rooms[m_roomIndex];
        }
    }

    /// <summary>
    /// The furthest unlocked room in table order (the last in the list); null when there is none.
    /// </summary>
    public ZRoomData newestRoom
    {
        get
        {
            if (m_rooms.Count == 0)
            {
                return null;
            }

            return m_rooms[m_rooms.Count - 1];
        }
    }

    /// <summary>
    /// Sum of the unlocked rooms' beauty.
    /// </summary>
    public int beautyValue
    {
        get
        {
            int ret = 0;
            foreach (var room in m_rooms)
            {
                ret += room.beautyValue;
            }
            return ret;
        }
    }

    /// <summary>
    /// Unlocks only the house's first room and makes it current. Notifies nothing.
    /// </summary>
    public void initialize()
    {
        if (m_houseId == INVALID_HOUSE_ID)
        {
            return;
        }

        var roomEntries = this.getRoomEntries();
        if (roomEntries == null || roomEntries.Count == 0)
        {
            return;
        }

        m_rooms.Clear();
        m_rooms.Add(new ZRoomData(this, roomEntries[0].Id));
        m_roomIndex = 0;
    }

    /// <summary>
    /// Matches by room id; unlockedRoom is null when this house has not unlocked the room.
    /// </summary>
    public bool isRoomUnlocked(ZTableRoom.Entry roomEntry, out ZRoomData unlockedRoom)
    {
        unlockedRoom = null;
        if (roomEntry == null)
        {
            return false;
        }

        unlockedRoom = m_rooms.Find(room => room.id == roomEntry.Id);
        return unlockedRoom != null;
    }

    /// <summary>
    /// Makes the room current if this house has unlocked it, and returns whether it has. The change
    /// is saved only when the room index actually moves.
    /// </summary>
    public bool setCurrentRoom(ZTableRoom.Entry roomEntry)
    {
        if (roomEntry == null)
        {
            return false;
        }

        int index = m_rooms.FindIndex(room => room.id == roomEntry.Id);
        if (index < 0)
        {
            return false;
        }

        if (m_roomIndex != index)
        {
            m_roomIndex = index;
            this.notifyDataChange();
        }
        return true;
    }

    /// <summary>
    /// Unlocks the first room of this house, in table order, that is still locked (in normal play
    /// the one after the newest room) and announces it; the current room does not change. When every
    /// room of the house is unlocked and this is both the current and the newest house, the next
    /// house is unlocked instead and its first room is announced as the new room.
    /// </summary>
    public void tryUnlockRoom()
    {
        var roomEntries = this.getRoomEntries();
        if (roomEntries == null)
        {
            return;
        }

        // The list follows table order, so the new room goes after every unlocked room that comes
        // before it in the table.
        int insertIndex = 0;
        foreach (var roomEntry in roomEntries)
        {
            if (m_rooms.Exists(room => room.id == roomEntry.Id))
            {
                ++insertIndex;
                continue;
            }

            var newRoom = new ZRoomData(this, roomEntry.Id);
            m_rooms.Insert(insertIndex, newRoom);
            if (m_roomIndex >= insertIndex)
            {
                ++m_roomIndex;
            }

            this.notifyDataChange();
            this.notifyNewRoomUnlocked(newRoom);
            return;
        }

        // ZOwnedHousesData.tryUnlockHouse adds the house after the newest one; it is asked only
        // from the last owned house while that house is current.
        if (m_ownedHousesData == null
            || m_ownedHousesData.currentHouse != this
            || m_ownedHousesData.newestHouse != this)
        {
            return;
        }

        m_ownedHousesData.tryUnlockHouse();

        var newestHouse = m_ownedHousesData.newestHouse;
        if (newestHouse != this && newestHouse != null && newestHouse.newestRoom != null)
        {
            this.notifyNewRoomUnlocked(newestHouse.newestRoom);
        }
    }

    public JSONObject ToJson()
    {
        JSONObject jsonObject = new JSONObject(JSONObject.Type.OBJECT);

        jsonObject.SetField(KEY_HOUSE_ID, m_houseId);

        jsonObject.SetField(KEY_ROOM_INDEX, m_roomIndex);

        JSONObject jsonRooms = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var room in m_rooms)
        {
            jsonRooms.Add(room.ToJson());
        }
        jsonObject.SetField(KEY_ROOMS, jsonRooms);

        return jsonObject;
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
        json.GetField(ref this.m_houseId, KEY_HOUSE_ID, null);

        // A missing or non-array field keeps the current rooms, which are then merged with the
        // table.
        JSONObject jsonRooms = json[KEY_ROOMS];
        if (jsonRooms != null && jsonRooms.IsArray)
        {
            this.m_rooms.Clear();
            for (int i = 0; i < jsonRooms.Count; ++i)
            {
                JSONObject jsonRoom = jsonRooms[i];
                var room = new ZRoomData(this);
                room.FromJson(jsonRoom);
                this.m_rooms.Add(room);
            }
        }

        json.GetField(ref this.m_roomIndex, KEY_ROOM_INDEX, null);

        this.correctRooms();
    }

    public void notifyDataChange()
    {
        m_ownedHousesData.notifyDataChange();
    }

    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        m_ownedHousesData.notifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged()
    {
        m_ownedHousesData.notifyCurRoomBeautyChanged();
    }

    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        m_ownedHousesData.notifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        m_ownedHousesData.notifyObtainFurniture(furnitureId, isSpecial);
    }

    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        m_ownedHousesData.notifyRoomDecoratedMark(roomData);
    }

    public void notifyNewRoomUnlocked(ZRoomData roomData)
    {
        m_ownedHousesData.notifyNewRoomUnlocked(roomData);
    }

    /// <summary>
    /// The house's rooms in table order: GetRoomByIndex for indexes below _RoomCount, skipping ids
    /// of 0 or less and ids with no room row, as ZOwnedHousesData.sortedRoomEntries does. Null when
    /// the house has no table entry.
    /// </summary>
    private List<ZTableRoom.Entry> getRoomEntries()
    {
        var houseEntry = this.entry;
        if (houseEntry == null)
        {
            return null;
        }

        var ret = new List<ZTableRoom.Entry>();
        for (int i = 0; i < houseEntry._RoomCount; i++)
        {
            int roomId = houseEntry.GetRoomByIndex(i);
            if (roomId <= 0)
            {
                continue;
            }

            var roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
            if (roomEntry != null)
            {
                ret.Add(roomEntry);
            }
        }
        return ret;
    }

    /// <summary>
    /// Rebuilds the loaded rooms in table order, keeping the first of repeated ids and dropping
    /// rooms the house no longer lists; a house left with no room gets its first room. The index is
    /// re-pointed at the same room by id, or at the newest room when that room is gone or the
    /// saved index was outside the list. Rooms are never added in between: a room the table
    /// inserted later stays locked until tryUnlockRoom reaches it.
    /// </summary>
    private void correctRooms()
    {
        var currentRoomData = this.currentRoom;
        int currentRoomId = currentRoomData == null ? -1 : currentRoomData.id;

        var roomEntries = this.getRoomEntries();
        if (roomEntries != null)
        {
            var correctedRooms = new List<ZRoomData>();
            foreach (var roomEntry in roomEntries)
            {
                var room = m_rooms.Find(aRoom => aRoom.id == roomEntry.Id);
                if (room != null)
                {
                    correctedRooms.Add(room);
                }
            }

            if (correctedRooms.Count == 0 && roomEntries.Count > 0)
            {
                correctedRooms.Add(new ZRoomData(this, roomEntries[0].Id));
            }

            m_rooms.Clear();
            m_rooms.AddRange(correctedRooms);
        }

        m_roomIndex = m_rooms.FindIndex(room => room.id == currentRoomId);
        if (m_roomIndex < 0)
        {
            m_roomIndex = m_rooms.Count - 1;
        }
    }
}
