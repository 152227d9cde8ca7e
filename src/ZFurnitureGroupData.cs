using System.Collections.Generic;

/// <summary>
/// State of one furniture group in a room: locked, unlocked (ready to buy) or decorated (bought),
/// the furniture variant shown for it and the variants the player owns, and its JSON save data.
/// </summary>
/// <remarks>
/// Variants are "select show ids", 1-based: select show id n is column select_show_n of the group
/// row, read with GetSelectShowByIndex(n - 1), and it is also the room icon slot n
/// (ZTableRoom.Entry.GetIconByIndex). Id 0 means no variant has been picked yet.
/// </remarks>
public class ZFurnitureGroupData : IJsonUserData
{
    private const string KEY_FURNITURE_GROUP_ID = "furnitureGroupId";
    private const string KEY_STATE = "state";
    private const string KEY_SELECT_SHOW_ID = "selectShowId";
    private const string KEY_OWNED_SELECT_SHOW_IDS = "ownedSelectShowIds";

    private const int INVALID_FURNITURE_GROUP_ID = -1;
    private const int INVALID_SELECT_SHOW_ID = 0;

    /// <summary>
    /// Saved as its int value; the values must not change.
    /// </summary>
    private enum State
    {
        LOCKED = 0,
        UNLOCKED = 1,
        DECORATED = 2
    }

    private ZRoomData m_roomData;

    private int m_furnitureGroupId = INVALID_FURNITURE_GROUP_ID;
    private State m_state = State.LOCKED;
    private int m_selectShowId = INVALID_SELECT_SHOW_ID;
    private List<int> m_ownedSelectShowIds = new List<int>();
    // Not saved: the change in room beauty caused by the last decorate or select on this group.
    private int m_beautyValueDelta = 0;

    public ZFurnitureGroupData(ZRoomData roomData, int furnitureGroupId)
    {
        m_roomData = roomData;
        m_furnitureGroupId = furnitureGroupId;
    }

    /// <summary>
    /// Used before FromJson. The id stays -1 until loaded, so entry is null until then.
    /// </summary>
    public ZFurnitureGroupData(ZRoomData roomData)
    {
        m_roomData = roomData;
    }

    public int id
    {
        get
        {
            return m_furnitureGroupId;
        }
    }

    public ZTableFurnitureGroup.Entry entry
    {
        get
        {
            return ZTableManager.Instance.GetFurnitureGroupByID(m_furnitureGroupId);
        }
    }

    public ZRoomData roomData
    {
        get
        {
            return m_roomData;
        }
    }

    /// <summary>
    /// The three states are exclusive: exactly one of locked, unlocked and decorated is true.
    /// </summary>
    public bool locked
    {
        get
        {
            return m_state == State.LOCKED;
        }
    }

    /// <summary>
    /// Unlocked but not bought yet: the group shows its icon and can be bought.
    /// </summary>
    public bool unlocked
    {
        get
        {
            return m_state == State.UNLOCKED;
        }
    }

    /// <summary>
    /// Bought. It counts toward the room's beauty only once a valid variant is selected.
    /// </summary>
    public bool decorated
    {
        get
        {
            return m_state == State.DECORATED;
        }
    }

    /// <summary>
    /// A locked group is shown only when the table gives it furniture to stand there meanwhile
    /// (DefaultShow); unlocked and decorated groups are always shown. False without a table entry.
    /// </summary>
    public bool visible
    {
        get
        {
            var furnitureGroupEntry = this.entry;
            if (furnitureGroupEntry == null)
            {
                return false;
            }

            return !this.locked || furnitureGroupEntry.DefaultShow > 0;
        }
    }

    /// <summary>
    /// The selected variant, 1-based; 0 while none has been picked.
    /// </summary>
    public int selectShowId
    {
        get
        {
            return m_selectShowId;
        }
    }

    /// <summary>
    /// True when the selected variant does not name a furniture in the tables: none picked yet
    /// (a bought group waiting for its first pick) or a save that no longer matches the tables.
    /// </summary>
    public bool selectShowIdInvalid
    {
        get
        {
            return this.getDecoratedFurnitureEntry(m_selectShowId) == null;
        }
    }

    /// <summary>
    /// The variants the group offers, 1-based and in table order. The list ends at the first
    /// select_show column of 0 or less, so the ids are 1..n without gaps.
    /// </summary>
    public List<int> availableSelectShowIds
    {
        get
        {
            var ret = new List<int>();
            var furnitureGroupEntry = this.entry;
            if (furnitureGroupEntry == null)
            {
                return ret;
            }

            for (int i = 0; i < furnitureGroupEntry._SelectShowCount; ++i)
            {
                if (furnitureGroupEntry.GetSelectShowByIndex(i) <= 0)
                {
                    break;
                }
                ret.Add(i + 1);
            }
            return ret;
        }
    }

    /// <summary>
    /// The furniture placed in the room: the selected variant of a decorated group, else null.
    /// </summary>
    public ZTableFurniture.Entry decoratedFurnitureEntry
    {
        get
        {
            if (!this.decorated)
            {
                return null;
            }
            return this.getDecoratedFurnitureEntry(m_selectShowId);
        }
    }

    /// <summary>
    /// Beauty of the selected variant from the furniture table; 0 when the selection is invalid.
    /// The state is not checked here: the room adds it only for decorated groups.
    /// </summary>
    public int beautyValue
    {
        get
        {
            var furnitureEntry = this.getDecoratedFurnitureEntry(m_selectShowId);
            return furnitureEntry == null ? 0 : furnitureEntry.Beauty;
        }
    }

    /// <summary>
    /// Signed change in the room's beauty caused by the last decorate or select on this group, for
    /// example +15 when variant 1 (beauty 10) is replaced by variant 2 (beauty 25). Not saved.
    /// </summary>
    public int beautyValueDelta
    {
        get
        {
            return m_beautyValueDelta;
        }
    }

    /// <summary>
    /// The furniture of variant selectShowId (1-based), or null when the id is out of range, its
    /// column is 0 or the furniture is not in the table.
    /// </summary>
    public ZTableFurniture.Entry getDecoratedFurnitureEntry(int selectShowId)
    {
        var furnitureGroupEntry = this.entry;
        if (furnitureGroupEntry == null)
        {
            return null;
        }

        if (selectShowId < 1 || selectShowId > furnitureGroupEntry._SelectShowCount)
        {
            return null;
        }

        var furnitureId = furnitureGroupEntry.GetSelectShowByIndex(selectShowId - 1);
        if (furnitureId <= 0)
        {
            return null;
        }

        return ZTableManager.Instance.GetFurnitureByID(furnitureId);
    }

    /// <summary>
    /// Whether the player owns variant selectShowId: picked before in this group, or obtained as a
    /// special furniture (ZOwnedHousesData.obtainFurniture). A free variant (price 0) is not owned
    /// until it is picked; the panels show it as free by its price.
    /// </summary>
    public bool hasOwnedSelectShowId(int selectShowId)
    {
        var furnitureEntry = this.getDecoratedFurnitureEntry(selectShowId);
        if (furnitureEntry == null)
        {
            return false;
        }

        if (m_ownedSelectShowIds.Contains(selectShowId))
        {
            return true;
        }

        var ownedHousesData = this.ownedHousesData;
        return ownedHousesData != null && ownedHousesData.ownedFurniture(furnitureEntry);
    }

    /// <summary>
    /// Locked → unlocked; any other state is left alone. With isNotifyDataChange the save is
    /// marked changed and the unlock is announced (FurnitureGroupUnlocked); the room's initial
    /// unlocks pass false.
    /// </summary>
    public void unlock(bool isNotifyDataChange)
    {
        if (m_state != State.LOCKED)
        {
            return;
        }

        m_state = State.UNLOCKED;

        if (isNotifyDataChange)
        {
            this.notifyDataChange();
            m_roomData.notifyUnlockAFurnitureGroup(this);
        }
    }

    /// <summary>
    /// Buys the group: unlocked → decorated. Paying is the caller's job. The group is announced as
    /// obtained (not special), the room unlocks its next group whose predecessor is now decorated,
    /// and the room's beauty, decorated mark and next-room unlock are re-checked. No variant is
    /// picked here: selectShowIdInvalid stays true until select. Returns false, changing nothing,
    /// when the group is locked or already decorated.
    /// </summary>
    public bool decorate()
    {
        if (m_state != State.UNLOCKED)
        {
            return false;
        }

        var previousCountedBeautyValue = this.countedBeautyValue;
        m_state = State.DECORATED;

        this.notifyDataChange();
        m_roomData.notifyObtainFurnitureGroup(m_furnitureGroupId, false);

        m_roomData.tryUnlockFurnitureGroup();
        this.onRoomBeautyMayHaveChanged(previousCountedBeautyValue);
        return true;
    }

    /// <summary>
    /// Places variant selectShowId in a decorated group and records it as owned (announced as an
    /// obtained furniture, not special, the first time). Paying for an unowned variant is the
    /// caller's job. Then the room's beauty, decorated mark and next-room unlock are re-checked.
    /// Returns false, changing nothing, when the group is not decorated, the variant names no
    /// furniture, or it is already the valid selection.
    /// </summary>
    public bool select(int selectShowId)
    {
        if (m_state != State.DECORATED)
        {
            return false;
        }

        var furnitureEntry = this.getDecoratedFurnitureEntry(selectShowId);
        if (furnitureEntry == null)
        {
            return false;
        }

        if (selectShowId == m_selectShowId)
        {
            return false;
        }

        var previousCountedBeautyValue = this.countedBeautyValue;
        m_selectShowId = selectShowId;

        var isNewlyOwned = !this.hasOwnedSelectShowId(selectShowId);
        if (isNewlyOwned)
        {
            m_ownedSelectShowIds.Add(selectShowId);
        }

        this.notifyDataChange();
        if (isNewlyOwned)
        {
            m_roomData.notifyObtainFurniture(furnitureEntry.Id, false);
        }

        this.onRoomBeautyMayHaveChanged(previousCountedBeautyValue);
        return true;
    }

    public JSONObject ToJson()
    {
        JSONObject jsonObject = new JSONObject(JSONObject.Type.OBJECT);

        jsonObject.SetField(KEY_FURNITURE_GROUP_ID, m_furnitureGroupId);

        jsonObject.SetField(KEY_STATE, (int)m_state);

        jsonObject.SetField(KEY_SELECT_SHOW_ID, m_selectShowId);

        JSONObject jsonOwnedSelectShowIds = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var ownedSelectShowId in m_ownedSelectShowIds)
        {
            jsonOwnedSelectShowIds.Add(ownedSelectShowId);
        }
        jsonObject.SetField(KEY_OWNED_SELECT_SHOW_IDS, jsonOwnedSelectShowIds);

        return jsonObject;
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
        json.GetField(ref this.m_furnitureGroupId, KEY_FURNITURE_GROUP_ID, null);

        // A missing field keeps the current state; an unknown value loads as locked.
        int state = (int)m_state;
        json.GetField(ref state, KEY_STATE, null);
        m_state = System.Enum.IsDefined(typeof(State), state) ? (State)state : State.LOCKED;

        json.GetField(ref this.m_selectShowId, KEY_SELECT_SHOW_ID, null);

        // A missing or non-array field keeps the current list; non-number elements are skipped.
        JSONObject jsonOwnedSelectShowIds = json[KEY_OWNED_SELECT_SHOW_IDS];
        if (jsonOwnedSelectShowIds != null && jsonOwnedSelectShowIds.IsArray)
        {
            this.m_ownedSelectShowIds.Clear();
            for (int i = 0; i < jsonOwnedSelectShowIds.Count; ++i)
            {
                JSONObject jsonOwnedSelectShowId = jsonOwnedSelectShowIds[i];
                if (jsonOwnedSelectShowId == null || jsonOwnedSelectShowId.type != JSONObject.Type.NUMBER)
                {
                    continue;
                }

                var ownedSelectShowId = (int)jsonOwnedSelectShowId.i;
                if (!this.m_ownedSelectShowIds.Contains(ownedSelectShowId))
                {
                    this.m_ownedSelectShowIds.Add(ownedSelectShowId);
                }
            }
        }
    }

    public void notifyDataChange()
    {
        m_roomData.notifyDataChange();
    }

    private ZOwnedHousesData ownedHousesData
    {
        get
        {
            if (m_roomData == null || m_roomData.houseData == null)
            {
                return null;
            }
            return m_roomData.houseData.ownedHousesData;
        }
    }

    /// <summary>
    /// What this group adds to the room's beauty, by the rule of ZRoomData.beautyValue.
    /// </summary>
    private int countedBeautyValue
    {
        get
        {
            return (this.decorated && !this.selectShowIdInvalid) ? this.beautyValue : 0;
        }
    }

    /// <summary>
    /// Records the delta, makes this the room's operated group and announces the beauty change
    /// (the beauty bar animates from room beauty minus the delta), then lets the room mark itself
    /// decorated and try the next room.
    /// </summary>
    private void onRoomBeautyMayHaveChanged(int previousCountedBeautyValue)
    {
        m_beautyValueDelta = this.countedBeautyValue - previousCountedBeautyValue;
        m_roomData.notifyCurRoomBeautyChanged(this);
        m_roomData.tryMarkDecorated(true);
        m_roomData.tryUnlockNextRoom();
    }
}
