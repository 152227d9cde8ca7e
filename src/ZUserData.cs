/*
 * Holds one player's saved state: coins, gems, level, energy, story and tutorial progress, login
 * and social account details, and nested sub-data objects that each get this instance in their
 * constructor. Fields tagged ZUserDataField are marked as save data, and they go to and from JSON
 * through a ZUserDataSerializer. Load parses the input, fills the fields, then raises LoadedEvent.
 * Most setters raise DataChangedEvent after writing a value, and coins, gems, level and name
 * changes also raise their own events. The A/B test group is copied into PlayerPrefs at
 * construction, when it changes, and after every JSON load.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using TaldaVel;

public class ZUserData : IJsonUserData {
    /// <summary>
    /// The constructor sets LOGOUT, which overrides the LOCAL_LOGIN field initializer, so
    /// isLocalLogin is false after construction.
    /// </summary>
    public enum LoginState {
        LOGOUT = 0,
        LOGIN = 1,
        LOCAL_LOGIN = 2
    }

    public enum ItemType {
        INVALID = 0,
        COIN = 1,
        GEM = 2,
        ENERGY = 3,
        BEAUTY = 4,
        UNLIMITED_ENERGY = 5,
        BOOSTER = 6,
        FURNITURE = 7,
        FURNITURE_GROUP = 8
    }

    public static string UUID = "idik";
    /// <summary>
    /// PlayerPrefs key that mirrors _abTestGroup. InitUserData, the abTestGroup setter and
    /// FromJson(JSONObject) all write to it.
    /// </summary>
    public static string AB_TEST_PREF_KEY = "ABTestPrefKey";

    /// <summary>
    /// Every collection is created empty here so later Clear, Add and ContainsKey calls never see
    /// null. Each sub-data object receives this instance.
    /// </summary>
    public ZUserData() {
        _serializer = new ZUserDataSerializer<ZUserData>();
        _loginState = LoginState.LOGOUT;
        _versionMap = new ZUserVersionMap(this);
        _m3UserData = new ZM3UserData(this);
        _energy = new EnergyData(this);
        _iapData = new ZUserIAPData(this);
        _ownedHouses = new ZOwnedHousesData(this);
        _dailyTaskData = new ZDailyTaskData(this);
        _monthlySignInData = new ZMonthlySignInData(this);
        _sevenDaysData = new ZSevenDaysRewardData(this);
        _userMailData = new ZUserMailData(this);
        _passedFTEs = new List<int>();
        _passedStories = new Dictionary<string, int>();
        _passedStoriesExtraRecords = new Dictionary<string, JSONObject>();
        _shareData = new ZShareData(this);

        // Runs last so the configured starting coins and gems become the defaults; a later Load
        // replaces them with saved values.
        InitUserData();
    }

    public event Action DataChangedEvent;
    public event Action LoadedEvent;
    public event Action NameChangedEvent;
    public event Action AvatarUrlChangedEvent;
    public event Action<long> CoinChangedEvent;
    public event Action<long> GemChangedEvent;
    public event Action LevelChangedEvent;
    public event Action EnergyChangedEvent;
    public event Action<ZFurnitureGroupData> UnlockAFurnitureGroupEvent;
    public event Action CurRoomBeautyChangedEvent;
    public event Action<ZRoomData, ZRoomData> NewRoomUnlockedEvent;
    public event Action<ZHouseData, ZHouseData> NewHouseUnlockedEvent;
    public event Action<int, bool> ObtainFurnitureGroupEvent;
    public event Action<int, bool> ObtainFurnitureEvent;
    public event Action<ZRoomData> RoomDecoratedMarkEvent;

    private ZUserDataSerializer<ZUserData> _serializer;
    [ZUserDataField] private string _userId = string.Empty;
    [ZUserDataField] private string _userName = string.Empty;
    [ZUserDataField] private int _lastRefreshNormalTime;

    /// <summary>
    /// The setter raises DataChangedEvent even when the value is unchanged.
    /// </summary>
    public int lastRefreshNormalTime {
        get => _lastRefreshNormalTime;
        set {
            _lastRefreshNormalTime = value;
            DataChangedEvent();
        }
    }

    [ZUserDataField] private int _abTestGroup;

    public int abTestGroup {
        get => _abTestGroup;
        set {
            // Only a real change writes PlayerPrefs and notifies, so assigning the same group
            // twice does nothing.
            if (_abTestGroup != value) {
                _abTestGroup = value;
                PlayerPrefs.SetInt(AB_TEST_PREF_KEY, _abTestGroup);
                NotifyDataChange();
            }
        }
    }

    [ZUserDataField] private long _progressId;
    [ZUserDataField] private long _syncId;
    [ZUserDataField] private int _rencentLocalStableTime;
    [ZUserDataField] private ZUserVersionMap _versionMap;
    [ZUserDataField] private long _coins;
    [ZUserDataField] private long _gems;
    /// <summary>
    /// Starts at 1. ModifyLevel keeps it at 1 or above, but SetLevel stores any value as given.
    /// </summary>
    [ZUserDataField] private int _level = 1;
    [ZUserDataField] private int _finishedLevel;
    [ZUserDataField] private EnergyData _energy;
    [ZUserDataField] private string _userAvatarUrl;
    [ZUserDataField] private int _todayShowVideoAdCount;
    [ZUserDataField] private List<int> _passedFTEs;
    [ZUserDataField] private Dictionary<string, int> _passedStories;
    [ZUserDataField] private Dictionary<string, JSONObject> _passedStoriesExtraRecords;
    [ZUserDataField] private bool _removeAds;
    [ZUserDataField] private ZM3UserData _m3UserData;
    [ZUserDataField] private ZUserIAPData _iapData;
    [ZUserDataField] private ZDailyTaskData _dailyTaskData;
    [ZUserDataField] private ZMonthlySignInData _monthlySignInData;
    [ZUserDataField] private ZOwnedHousesData _ownedHouses;
    [ZUserDataField] private ZSevenDaysRewardData _sevenDaysData;
    [ZUserDataField] private int _nameChangedTimes;
    [ZUserDataField] private string _currentRunningStory;
    [ZUserDataField] private ZUserMailData _userMailData;
    [ZUserDataField] private ZShareData _shareData;
    [ZUserDataField] private string _facebookId;
    [ZUserDataField] private string _facebookName;
    [ZUserDataField] private bool _hasBoundFb;

    //二称功能展示的等级
    [ZUserDataField] private int _shownFeatureLevel;

    /// <summary>
    /// -1 is the value when no level chest id has been assigned.
    /// </summary>
    [ZUserDataField] private int _currentLevelChestId = -1;
    /// <summary>
    /// ToJson passes this object to the serializer. FromJson(string) replaces it, but
    /// FromJson(JSONObject) leaves it as it was.
    /// </summary>
    private JSONObject jsonObject = JSONObject.obj;
    /// <summary>
    /// This initializer is overwritten by the constructor before any caller can read it.
    /// </summary>
    private LoginState _loginState = LoginState.LOCAL_LOGIN;
    private Account account = new Account();

    /// <summary>
    /// Like most setters here, this one invokes DataChangedEvent directly, so a handler must be
    /// subscribed before it is used.
    /// </summary>
    public int currentLevelChestId {
        get => _currentLevelChestId;
        set {
            _currentLevelChestId = value;
            DataChangedEvent();
        }
    }

    public int nameChangedTimes {
        get => _nameChangedTimes;
        set {
            _nameChangedTimes = value;
            DataChangedEvent();
        }
    }

    public string currentRunningStory {
        get => _currentRunningStory;
        set {
            _currentRunningStory = value;
            DataChangedEvent();
        }
    }

    public ZUserMailData userMailData => _userMailData;

    public ZShareData shareData => _shareData;

    public ZUserVersionMap versionMap => _versionMap;

    public EnergyData energyData => _energy;

    public ZM3UserData m3UserData => _m3UserData;

    public ZUserIAPData iapData => _iapData;

    public ZDailyTaskData dailyTaskData => _dailyTaskData;

    public ZMonthlySignInData monthlySignInData => _monthlySignInData;

    public ZOwnedHousesData ownedHouses => _ownedHouses;

    public ZSevenDaysRewardData sevenDaysData => _sevenDaysData;

    public bool isLocalLogin => _loginState == LoginState.LOCAL_LOGIN;

    public LoginState GetLoginState() {
        return _loginState;
    }

    public string FacebookId {
        get => _facebookId;
        set {
            // Null or empty values are ignored, so once an id is stored this property cannot clear
            // it.
            if (_facebookId != value && !string.IsNullOrEmpty(value)) {
                _facebookId = value;
                DataChangedEvent();
            }
        }
    }

    public string FacebookName {
        get => _facebookName;
        set {
            // Unlike FacebookId, this accepts null or empty and stores it.
            if (_facebookName != value) {
                _facebookName = value;
                DataChangedEvent();
            }
        }
    }

    public bool HasBoundFb {
        get => _hasBoundFb;
        set {
            _hasBoundFb = value;
            DataChangedEvent();
        }
    }

    public int shownFeatureLevel {
        get => _shownFeatureLevel;
        set {
            _shownFeatureLevel = value;
            DataChangedEvent();
        }
    }

    /// <summary>
    /// Not tagged as save data, and assigning it raises no event.
    /// </summary>
    public Account Account
    {
        get { return account; }
        set { account = value; }
    }

    /// <summary>
    /// Reads the first config entry, so the game config needs at least one entry. The PlayerPrefs
    /// write stores the current group, which is 0 on a new instance.
    /// </summary>
    public void InitUserData() {
        _coins = ZTableManager.Instance.GetGameConfig().entries[0].InitCoin;
        _gems = ZTableManager.Instance.GetGameConfig().entries[0].InitGem;
        PlayerPrefs.SetInt(AB_TEST_PREF_KEY, _abTestGroup);
    }

    public string GetUserId() {
        return _userId;
    }

    public string GetClientId() {
        return UUID;
    }

    /// <summary>
    /// Raises no event, so a changed id alone does not signal DataChangedEvent.
    /// </summary>
    public void SetUserId(string userId) {
        if (_userId != userId) {
            _userId = userId;
        }
    }

    public void IncreaseRecordVersion() {
        _versionMap.IncreaseVersion();
    }

    /// <summary>
    /// Increments the progress counter; AssignSyncID later copies it. For example, three calls from
    /// 0 followed by AssignSyncID leave both processId and syncId at 3.
    /// </summary>
    public void AssignProgressID() {
        _progressId++;
    }

    /// <summary>
    /// Until this runs again, syncId stays below processId once further progress ids are assigned.
    /// </summary>
    public void AssignSyncID() {
        _syncId = _progressId;
    }

    public long processId => _progressId;

    public long syncId => _syncId;

    public void SetRencentLocalStableTime(int value) {
        _rencentLocalStableTime = value;
    }

    public int GetRecentLocalStableTime() {
        return _rencentLocalStableTime;
    }

    public string GetUserName() {
        return _userName;
    }

    /// <summary>
    /// Raises both events only when the name actually differs, and leaves the change counter alone.
    /// </summary>
    public void SetUserName(string name) {
        if (_userName != name) {
            _userName = name;
            if (NameChangedEvent != null) NameChangedEvent();
            DataChangedEvent();
        }
    }

    /// <summary>
    /// Counts every call, even when the new name matches the old one, then raises NameChangedEvent
    /// and DataChangedEvent.
    /// </summary>
    public void UserChangedName(string name) {
        _userName = name;
        _nameChangedTimes++;
        if (NameChangedEvent != null) NameChangedEvent();
        DataChangedEvent();
    }

    public string GetAvatarUrl() {
        return _userAvatarUrl;
    }

    /// <summary>
    /// Stores the url without an equality check and raises only AvatarUrlChangedEvent, not
    /// DataChangedEvent.
    /// </summary>
    public void SetAvatarUrl(string url) {
        _userAvatarUrl = url;
        if (AvatarUrlChangedEvent!=null)
            AvatarUrlChangedEvent();
    }

    public long GetCoins() {
        return _coins;
    }

    /// <summary>
    /// Clamps at zero, but the event receives the requested delta. With 30 coins and delta -50,
    /// coins become 0 and CoinChangedEvent gets -50.
    /// </summary>
    public void ModifyCoins(long delta) {
        _coins = Math.Max(0, _coins + delta);
        CoinChangedEvent?.Invoke(delta);
        DataChangedEvent?.Invoke();
    }

    /// <summary>
    /// The delta is taken before the assignment, so going from 100 to 250 reports +150. No clamp is
    /// applied here.
    /// </summary>
    public void SetCoins(long val) {
        long delta = val - _coins;
        _coins = val;
        CoinChangedEvent?.Invoke(delta);
        DataChangedEvent?.Invoke();
    }

    public long GetGems() {
        return _gems;
    }

    /// <summary>
    /// Same clamp as ModifyCoins: 10 gems with delta -25 leaves 0, and the event reports -25.
    /// </summary>
    public void ModifyGems(long delta) {
        _gems = Math.Max(0, _gems + delta);
        GemChangedEvent?.Invoke(delta);
        DataChangedEvent?.Invoke();
    }

    public int GetLevel() {
        return _level;
    }

    public int GetFinishedLevel() {
        return _finishedLevel;
    }

    public void SetFinishedLevel(int level) {
        _finishedLevel = level;
        DataChangedEvent();
    }

    public void ModifyLevel(int delta) {
        // The floor is 1. Level 2 with delta -5 becomes 1.
        _level = Math.Max(1, _level + delta);
        LevelChangedEvent();
        DataChangedEvent();
    }

    public void SetLevel(int level) {
        _level = level;
        LevelChangedEvent();
        DataChangedEvent();
    }

    public void SetTodayShowVideoAdCount(int count) {
        _todayShowVideoAdCount = count;
        DataChangedEvent();
    }

    public int GetTodayShowVideoAdCount() {
        return _todayShowVideoAdCount;
    }

    /// <summary>
    /// Clears passed tutorials and story options but keeps _passedStoriesExtraRecords.
    /// </summary>
    public void SwapStoryAndFTEData() {
        _passedFTEs.Clear();
        _passedStories.Clear();
        DataChangedEvent();
    }

    //Debug To Swap FTE Data
    public void SwapFTEData() {
        _passedFTEs.Clear();
        DataChangedEvent();
    }

    public void DebugSetAllFTEData() {
        // Goes through every Group value. SetFTEPassed skips trigger groups and adds the trigger
        // groups of each normal group.
        foreach (var value in Enum.GetValues(typeof(ZIntroManager.Group))) {
            SetFTEPassed((ZIntroManager.Group) value);
        }
    }

    public bool IsStoryPassed(string storyId) {
        return _passedStories.ContainsKey(storyId);
    }

    /// <summary>
    /// 获取故事guide中玩家的选项
    /// </summary>
    /// <param name="storyId">故事编号</param>
    /// <returns>option编号</returns>
    public int GetPassedStoryOptionId(string storyId) {
        // -1 means the story was never passed; the debug helper stores 0 as a real option.
        if (_passedStories.ContainsKey(storyId)) {
            return _passedStories[storyId];
        }

        return -1;
    }

    public void SetStoryPassed(string storyId, int para) {
        // A repeated call for the same story overwrites the earlier option rather than adding a
        // second entry.
        if (!_passedStories.ContainsKey(storyId)) {
            _passedStories.Add(storyId, para);
        } else {
            _passedStories[storyId] = para;
        }

        DataChangedEvent();
    }

    public void SetStoryExtraRecords(string storyId, JSONObject extra) {
        if (!_passedStoriesExtraRecords.ContainsKey(storyId)) {
            _passedStoriesExtraRecords.Add(storyId, extra);
        } else {
            _passedStoriesExtraRecords[storyId] = extra;
        }

        DataChangedEvent();
    }

    public JSONObject GetStoryExtraRecords(string storyId) {
        if (_passedStoriesExtraRecords.ContainsKey(storyId)) {
            return _passedStoriesExtraRecords[storyId];
        }

        // The empty fallback object is not stored, so changes to it are not saved unless it is
        // passed back through SetStoryExtraRecords.
        return new JSONObject();
    }

    public void DebugSetAllStoryPassed() {
        // Marks every story table entry as passed with option 0, and raises DataChangedEvent once
        // per entry.
        foreach (var entry in ZTableManager.Instance.GetStory().entries) {
            SetStoryPassed(entry.Id, 0);
        }
    }

    public bool IsFTEPassed(ZIntroManager.Group fteId) {
        return _passedFTEs.Contains((int) fteId);
    }

    public void SetFTEPassed(ZIntroManager.Group fteId) {
        // A trigger group cannot be marked on its own; it is recorded only when its normal group
        // is passed. Because List.Add has no duplicate check, repeated calls can store the same id
        // more than once, and IsFTEPassed only tests membership.
        if (Singleton<ZIntroManager>.Instance.IsGroupTriggerGroup(fteId)) {
            return;
        } else if (Singleton<ZIntroManager>.Instance.IsGroupNormalGroup(fteId)) {
            var triggerGroups = Singleton<ZIntroManager>.Instance.GetTriggerGroups(fteId);
            foreach (var triggerGroup in triggerGroups) {
                _passedFTEs.Add((int) triggerGroup);
            }
        }

        _passedFTEs.Add((int) fteId);
        DataChangedEvent();
    }

    public void NotifyDataChange() {
        DataChangedEvent?.Invoke();
    }

    /// <summary>
    /// The events raised by this method and most of the Notify methods below are invoked without a
    /// null check. The room and house unlock notifications use ?. instead.
    /// </summary>
    public void NotifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData) {
        UnlockAFurnitureGroupEvent(furnitureGroupData);
    }

    public void NotifyEnergyDataChanged() {
        EnergyChangedEvent();
    }

    public void NotifyCurRoomBeautyChanged() {
        CurRoomBeautyChangedEvent();
    }

    public void NotifyNewRoomUnlocked(ZRoomData roomData, ZRoomData previousRoomData) {
        NewRoomUnlockedEvent?.Invoke(roomData, previousRoomData);
    }

    public void NotifyNewHouseUnlocked(ZHouseData houseData, ZHouseData previousHouseData) {
        NewHouseUnlockedEvent?.Invoke(houseData, previousHouseData);
    }

    public void NotifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial) {
        ObtainFurnitureGroupEvent(furnitureGroupId, isSpecial);
    }

    public void NotifyObtainFurniture(int furnitureId, bool isSpecial) {
        ObtainFurnitureEvent(furnitureId, isSpecial);
    }

    public void NotifyRoomDecoratedMark(ZRoomData data) {
        RoomDecoratedMarkEvent(data);
    }

    /// <summary>
    /// LoadedEvent fires only after every field is filled, so handlers see the loaded state.
    /// </summary>
    public void Load(string data) {
        FromJson(data);
        if (LoadedEvent != null) LoadedEvent();
    }

    public void Load(JSONObject json) {
        FromJson(json);
        if (LoadedEvent != null) LoadedEvent();
    }

    public JSONObject ToJson() {
        return _serializer.ToJson(this, jsonObject);
    }

    public void FromJson(string data) {
        // The parsed object is kept, so a later ToJson serializes into this same instance.
        jsonObject = JSONObject.Create(data, -2, false, false);
        FromJson(jsonObject);
    }

    public void FromJson(JSONObject json) {
        _serializer.FromJson(this, json);
        // Mirrors the loaded group to PlayerPrefs without raising DataChangedEvent, because the
        // field was written by the serializer rather than by the setter.
        PlayerPrefs.SetInt(AB_TEST_PREF_KEY, abTestGroup);
    }
}
