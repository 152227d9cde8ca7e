/*
 * Answers questions about the game's config tables, read through ZTableManager.Instance, and for a
 * few of them mixes in player state from ZGameRuntime.Instance.userData. Most methods scan a table
 * in order and return the first match, or return null, 0 or an empty list when nothing matches.
 * Three lazily built caches sit in static fields: item ids, the beginner-pack array, and the
 * bad-word lists. Reset drops the first two so they rebuild on the next call. The bad-word lists
 * are not cleared by it.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public static class ZGameTableTools
{
    
   /// <summary>
   /// Keys join the enum name in its own case with the id, for example COIN and "5" give "COIN5".
   /// Lookups that find nothing are cached as 0 too.
   /// </summary>
   private static Dictionary<string, int> _itemTableCache = new Dictionary<string, int>();

    public static void Reset()
    {
        _itemTableCache = new Dictionary<string, int>();
        _beginnerPackEntries = null;
    }

    public static int GetItemId(ZUserData.ItemType itemType, string id)
   {
        int itemId = 0;
        // Table rows store the type in lower case, so FURNITURE is compared as "furniture", while
        // the cache key keeps the upper-case name.
        string itemTypeString = itemType.ToString().ToLower();
        string key = itemType.ToString() + id;
        if (_itemTableCache.TryGetValue(key, out itemId))
        {
            return itemId;
        }

        var data = ZTableManager.Instance.GetItem().entries;
        foreach (var item in data)
        {
            if ((item.TypeParam == id) && (item.Type == itemTypeString))
            {
                itemId = item.Id;
                break;
            }
        }

        // A miss is stored as 0 as well, so later calls with the same key return 0 from the cache
        // without scanning the table again.
        _itemTableCache.Add(key, itemId);
        return itemId;
    }

    public static int GetItemIdOfType(ZUserData.ItemType itemType)
    {
        // Fixed constants per item type; INVALID and any type not listed here give 0.
        switch (itemType)
        {
            case ZUserData.ItemType.INVALID: return 0;
            case ZUserData.ItemType.COIN: return 1;
            case ZUserData.ItemType.GEM: return 2;
            case ZUserData.ItemType.ENERGY: return 3;
            case ZUserData.ItemType.BEAUTY: return 4;
            case ZUserData.ItemType.UNLIMITED_ENERGY: return 5;
            case ZUserData.ItemType.BOOSTER: return 11;
            case ZUserData.ItemType.FURNITURE: return 101;
            case ZUserData.ItemType.FURNITURE_GROUP: return 10101;
            default: return 0;
        }
    }

    /// <summary>
    /// Built on first use and kept until Reset.
    /// </summary>
    static ZTableIapStore.Entry[] _beginnerPackEntries = null;
    public static ZTableIapStore.Entry[] GetBeginnerPackEntries()
    {
        if (_beginnerPackEntries == null)
        {
            var allPlans = ZTableManager.Instance.GetIapStore().entries;
            // Keeps rows typed "beginner" with IsShow 1, sorted ascending by Order; OrderBy is
            // stable, so ties keep table order.
            _beginnerPackEntries = allPlans.Where(e => { return e.Type == "beginner" && e.IsShow == 1; }).OrderBy(e => e.Order).ToArray();
        }
        return _beginnerPackEntries;
    }

    public static int GetPackLeftTime(this ZTableIapStore.Entry entry)
    {
        // A non-positive limit means no time limit; returning 1 keeps such packs counted as
        // running in HasActiveBeginnerPack.
        if (entry.LimitdTime <= 0)
        {
            return 1;
        }

        int activeLocalTime = ZGameRuntime.Instance.userData.iapData.GetProductActiveTime(entry.Id);
        int curLocalTime = ZTimeUtils.GetLocalStableTime();
        // Remaining equals limit minus elapsed since activation, clamped at 0: a limit of 3600,
        // activation at 1000 and now at 1600 give 3600 - 1600 + 1000 = 3000.
        return Math.Max(0, entry.LimitdTime - curLocalTime + activeLocalTime);
    }

    // 获取当前礼包的购买次数
    public static int GetPurchaseCount(this ZTableIapStore.Entry entry)
    {
        return ZGameRuntime.Instance.userData.iapData.GetProductBuyCount(entry.Id);
    }

    public static ZTableDailyQuest.Entry GetDailyTaskCfg(ZDailyTaskType taskType)
    {
        var allConfigs = ZTableManager.Instance.GetDailyQuest().entries;
        foreach (var config in allConfigs)
        {
            // Matches the row's integer Type against the enum's numeric value.
            if (config.Type == (int)taskType)
            {
                return config;
            }
        }
        return null;
    }

    public static List<ZTableQuestActivityReward.Entry> GetDailyActivityChestItems()
    {
        List<ZTableQuestActivityReward.Entry> ret = new List<ZTableQuestActivityReward.Entry>();
        var allEntries = ZTableManager.Instance.GetQuestActivityReward().entries;
        foreach (var entry in allEntries)
        {
            // Only rows typed "daily", in table order.
            if (entry.Type == "daily")
            {
                ret.Add(entry);
            }
        }
        return ret;
    }

    public static List<ZTableQuestActivityReward.Entry> GetWeeklyActivityChestItems()
    {
        List<ZTableQuestActivityReward.Entry> result = new List<ZTableQuestActivityReward.Entry>();
        var allConfigs = ZTableManager.Instance.GetQuestActivityReward().entries;
        foreach (var config in allConfigs)
        {
            // Only rows typed "weekly", in table order.
            if (config.Type == "weekly")
            {
                result.Add(config);
            }
        }
        return result;
    }

    public static ZTableQuestActivityReward.Entry GetChestItem(int id)
    {
        var allConfigs = ZTableManager.Instance.GetQuestActivityReward().entries;
        foreach (var config in allConfigs)
        {
            if (config.Id == id)
            {
                return config;
            }
        }
        return null;
    }

    public static ZTableQuestActivityReward.Entry GetSmallestDailyChest()
    {
        // Rows needing 99999 or more are never chosen; strict less-than keeps the first row on
        // ties, and null comes back if no row is below the start value.
        int minValue = 99999;
        ZTableQuestActivityReward.Entry ret = null;
        var allConfigs = ZTableManager.Instance.GetQuestActivityReward().entries;
        // Every row is compared regardless of its Type.
        foreach (var config in allConfigs)
        {
            if (config.RequestActivityNum < minValue)
            {
                minValue = config.RequestActivityNum;
                ret = config;
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Parallel lists with the same index, loaded once from the bad-words table on the first check.
    /// </summary>
    static List<string> _samples = null;
    static List<bool> _isStrict = null;
    private static bool _ContainsBadWord(string input)
    {
        if (_samples == null)
        {
            _samples = new List<string>();
            _isStrict = new List<bool>();
            var table = ZTableManager.Instance.GetBadWords();
            foreach (ZTableBadWords.Entry entry in table.entries)
            {
                _samples.Add(entry.Value);
                _isStrict.Add(entry.Strict == 1);
            }
        }

        for (int i = 0; i < _samples.Count; ++i)
        {
            string sample = _samples[i];
            bool isStrict = _isStrict[i];
            // if non-strict mode, or strict mode with the same length,
            // do KMP search
            {
                // A strict sample is searched only when it has the same length as the input, so it
                // matches only the whole word; for example, strict "abc" ignores "xabc". A
                // non-strict sample matches anywhere inside the input.
                if (!isStrict || sample.Length == input.Length)
                {
                    var searchResult = GameUtils.KMPSearch(input, sample);
                    if (searchResult.Count > 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /*
     * assuming that nickname should reject a single bad word (or their combination)
     */
    public static bool IsNickNameBadWord(string input)
    {
        // Splits on single spaces only; a piece keeps other whitespace such as tabs, which counts
        // toward the strict length comparison.
        string[] words = input.Split(' ');
        List<string> wordsRemoveEmpty = new List<string>();
        foreach (var word in words)
        {
            // Blank pieces from repeated spaces are dropped; an empty or all-space name yields no
            // words and returns false.
            if (word.Trim() != string.Empty)
            {
                wordsRemoveEmpty.Add(word);
            }
        }

        foreach (var word in wordsRemoveEmpty)
        {
            // Each word is checked on its own, so strict samples compare against single words, not
            // the whole name.
            if (_ContainsBadWord(word))
            {
                return true;
            }
        }

        return false;
    }

    public static ZTableStory.Entry GetStoryByTriggerTypeAndPara(int type, string para)
    {
        var allEntries = ZTableManager.Instance.GetStory().entries;
        foreach (var entry in allEntries)
        {
            if (entry.Trigger == type)
            {
                // An empty TriggerPara acts as a wildcard; because the first row wins, a wildcard
                // row earlier in the table beats a later exact match.
                if ((entry.TriggerPara == para) || (entry.TriggerPara.Length == 0))
                {
                    return entry;
                }
            }
        }
        return null;
    }

    public static bool IsBeginnerPackUnlocked()
    {
        // Uses game-config row 1; the player qualifies at or above its recommended level.
        var gameConfig = ZTableManager.Instance.GetGameConfigByID(1);
        int level = ZGameRuntime.Instance.userData.GetLevel();
        return (level >= gameConfig.BeginnerPackRecommendLevel);
    }

    public static bool HasActiveBeginnerPack()
    {
        var products = ZGameTableTools.GetBeginnerPackEntries();
        foreach (var data in products)
        {
            // A pack counts when it still has time (or no limit) and has never been bought.
            if (data.GetPackLeftTime() > 0 && data.GetPurchaseCount() == 0)
            {
                return true;
            }
        }
        return false;
    }

    public static ZTableMonthlySignIn.Entry GetMonthlySignInCfg(int year, int month)
    {
        var monthlySignInTable = ZTableManager.Instance.GetMonthlySignIn();
        foreach (var monthlySignInEntry in monthlySignInTable.entries)
        {
            if (monthlySignInEntry.Year == year && monthlySignInEntry.Month == month)
            {
                return monthlySignInEntry;
            }
        }
        // Falls back to the table's first row after logging, so callers always get a config when a
        // row exists.
        Debug.LogError("Cannot find any monthly sign in config matches year " + year + " and month " + month);
        return monthlySignInTable.entries[0];
    }

    public static int MonthlySignInOpenLevel()
    {
        var allEntries = ZTableManager.Instance.GetNewFeature().entries;
        foreach (var entry in allEntries)
        {
            // Unlock level comes from the new-feature row with this id; 0 if the row is absent.
            if (entry.Id == "monthly_sign_in")
            {
                return entry.UnlockLevel;
            }
        }
        return 0;
    }

    public static int DailyTaskOpenLevel()
    {
        var allEntries = ZTableManager.Instance.GetNewFeature().entries;
        foreach (var entry in allEntries)
        {
            if (entry.Id == "daily_quest")
            {
                return entry.UnlockLevel;
            }
        }
        return 0;
    }

    public static string GetItemIcon(int itemId)
    {
        var item = ZTableManager.Instance.GetItemByID(itemId);
        if (item == null)
        {
            Debug.LogError("Item " + itemId + " is not existing");
            return null;
        }
        return item.Icon;
    }

    public static bool IsSpecialPriceType(this ZTableFurnitureGroup.Entry entry)
    {
        // Compares the stored price type with the GEM enum's numeric value.
        return entry.PriceType == (int)ZUserData.ItemType.GEM;
    }

    public static List<ZTableStory.Entry> IsFurnitureActionRecordNeeded()
    {
        List<ZTableStory.Entry> result = new List<ZTableStory.Entry>();
        var stories = ZTableManager.Instance.GetStory().entries;
        foreach (var story in stories)
        {
            // Looks each story up again by id inside HasPreStoryAndWaitForTrigger.
            if (HasPreStoryAndWaitForTrigger(story.Id))
            {
                result.Add(story);
            }
        }
        return result;
    }

    public static bool HasPreStoryAndWaitForTrigger(string storyId)
    {
        var userData = ZGameRuntime.Instance.userData;
        var story = ZTableManager.Instance.GetStoryByID(storyId);
        // All four must hold: a pre-story exists, this story is not passed, its pre-story is
        // passed, and it waits on the first-furniture-in-group trigger. An empty PreStoryId stops
        // the check before any passed-state lookup.
        return (!string.IsNullOrEmpty(story.PreStoryId))
            && !userData.IsStoryPassed(storyId)
            && userData.IsStoryPassed(story.PreStoryId)
            && (story.Trigger == (int)ZStoryTriggerType.FirstFurnitureSetInFurnitureGroup);
    }

    public static ZTableFurnitureGroup.Entry FindGroupForFurniture(int furnitureId)
    {
        var groups = ZTableManager.Instance.GetFurnitureGroup().entries;

        foreach (var group in groups)
        {
            var index = 0;
            var groupFurnitureId = group.GetSelectShowByIndex(index);
            // Walks slots from index 0 and stops at the first id that is 0 or below; the first
            // group containing the furniture is returned.
            while (groupFurnitureId > 0)
            {
                if (groupFurnitureId == furnitureId)
                {
                    return group;
                }
                index ++;
                groupFurnitureId = group.GetSelectShowByIndex(index);
            }
        }
        return null;
    }

    public static ZTableRoom.Entry FindRoomForFurnitureGroup(int groupId)
    {
        var group = ZTableManager.Instance.GetFurnitureGroupByID(groupId);
        // Resolves the group's RoomId to its room row.
        return ZTableManager.Instance.GetRoomByID(group.RoomId);
    }

    public static ZTableHouse.Entry FindHouseForRoom(int roomId)
    {
        const int recordNum = 20;
        var room = ZTableManager.Instance.GetRoomByID(roomId);
        var houses = ZTableManager.Instance.GetHouse().entries;

        foreach (var house in houses)
        {
            // Checks at most 20 room slots per house, stopping early at an id of 0 or below.
            for (int i = 0; i < recordNum; ++i)
            {
                var curRoomId = house.GetRoomByIndex(i);
                if (curRoomId == roomId)
                {
                    return house;
                }
                else if (curRoomId <= 0)
                {
                    break;
                }
            }
        }
        return null;
    }

    public static bool IsFurnitureGroupDefault(int furnitureGroupId)
    {
        var group = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
        var roomId = group.RoomId;

        List<int> groupIds = new List<int>();
        var groups = ZTableManager.Instance.GetFurnitureGroup().entries;
        foreach (var _group in groups)
        {
            // Candidates are groups in the same room with no prerequisite group.
            if (_group.RoomId == roomId && _group.PreFurGroup == 0)
            {
                groupIds.Add(_group.Id);
            }
        }

        groupIds.Sort();
        var index = groupIds.IndexOf(furnitureGroupId);
        // The group is default when it is among the four lowest ids: candidates 7, 3, 12, 5, 9
        // sort to 3, 5, 7, 9, 12, so 9 is default and 12 is not. A group that has a prerequisite
        // is not a candidate, so IndexOf gives -1 and the result is false.
        return index >= 0 && index < 4; 
    }

    public static bool GetFurnitureShowPriceInfo(int furnitureId, ref int showPriceType, ref int showPriceNum)
    {
        bool find = false;
        var groups = ZTableManager.Instance.GetFurnitureGroup().entries;
        foreach (var group in groups) {
            for (int i = 0; i < group._SelectShowCount; ++i) {
                if (group.GetSelectShowByIndex(i) == furnitureId) {
                    showPriceType = group.GetShowPriceTypeByIndex(i);
                    showPriceNum = group.GetShowPriceNumByIndex(i);
                    find = true;
                    // This break leaves only the inner loop, so a later group showing the same
                    // furniture overwrites the values; the ref arguments stay untouched when
                    // nothing matches.
                    break;
                }
            }
        }
        return find;
    }

    public static ZTableFurniture.Entry GetFurnitureEntryFromItemId(int itemId)
    {
        var itemEntry = ZTableManager.Instance.GetItemByID(itemId);
        if (itemEntry == null)
        {
            return null;
        }
        // TypeParam is parsed as a furniture id without checking the item's Type; a non-numeric
        // value makes Int32.Parse throw.
        int furnitureId = Int32.Parse(itemEntry.TypeParam);
        return ZTableManager.Instance.GetFurnitureByID(furnitureId);
    }

    public static ZTableFurnitureGroup.Entry GetFurnitureGroupByItemId(int itemId)
    {
        var itemEntry = ZTableManager.Instance.GetItemByID(itemId);
        // Only items typed "furniture_group" resolve; anything else gives null.
        if (itemEntry != null && itemEntry.Type == "furniture_group")
        {
            string param = itemEntry.TypeParam;
            return ZTableManager.Instance.GetFurnitureGroupByID(Convert.ToInt32(param));
        }
        return null;
    }

    public static int GetLastStepOfStory(ZTableStory.Entry story)
    {
        if (story == null)
        {
            return (int)AdventureManager.SPECIAL_STEP.INVALID;
        }

        int ret = (int)AdventureManager.SPECIAL_STEP.INVALID;
        // Reads up to 50 dialog slots and keeps the last positive id before the first id of 0 or
        // below: slots 11, 12, 13, 0 give 13. A story with no dialogs gives INVALID.
        for (int i = 0; i < 50; ++i)
        {
            int dialogId = story.GetDialogByIndex(i);
            if (dialogId <= 0)
            {
                break;
            }
            ret = dialogId;
        }
        return ret;
    }
}
