/*
 * Keeps one shared set of 35 data tables, each registered under the asset name its text is loaded
 * from, and gives typed access to them and their entries. The private constructor builds every
 * table empty and records it both in a typed field and in a name-keyed dictionary. The loading
 * methods walk that dictionary, fetch each table's text from an asset bundle or a folder, and pass
 * it to the table's LoadTable. The getters read the typed fields, so they return whatever the most
 * recent load placed in each table.
 */
using System.Collections.Generic;
using System;
using TaldaVel;

/// <summary>
/// Reached only through the static Instance property, since the constructor is private.
/// </summary>
[System.Serializable]
public class ZTableManager
{
	/// <summary>
	/// Filled on the first read of Instance and then reused for the rest of the run.
	/// </summary>
	private static ZTableManager _instance = null;
	/// <summary>
	/// Key is the asset name of a table's text, value is the table that parses it. Every loader
	/// iterates this dictionary, so a table that is not added here is never loaded by them.
	/// </summary>
	private Dictionary<string, ZTableInterface> _tableDict;
	
	/// <summary>
	/// Each typed field points at the same object stored in _tableDict under its key, so a getter
	/// and a loader touch the same instance without a lookup or cast.
	/// </summary>
	private ZTableM3Element _tableM3Element;
	private ZTableM3Swap _tableM3Swap;
	private ZTableM3Msg _tableM3Msg;
	private ZTableIapStore _tableIapStore;
	private ZTableFurnitureGroup _tableFurnitureGroup;
	private ZTableFurniture _tableFurniture;
	private ZTableBooster _tableBooster;
	private ZTableAdsVideo _tableAdsVideo;
	private ZTableNewFeature _tableNewFeature;
	private ZTableItem _tableItem;
	private ZTableAdsBanner _tableAdsBanner;
	private ZTableMonthlySignIn _tableMonthlySignIn;
	private ZTable7daysLogin _table7daysLogin;
	private ZTableAudio _tableAudio;
	private ZTableStory _tableStory;
	private ZTableString _tableString;
	private ZTableStoryContent _tableStoryContent;
	private ZTableM3Level _tableM3Level;
	private ZTableM3Praise _tableM3Praise;
	private ZTableM3Score _tableM3Score;
	private ZTableM3Goal _tableM3Goal;
	private ZTableM3TimesPrice _tableM3TimesPrice;
	private ZTableLevelChest _tableLevelChest;
	private ZTableShare _tableShare;
	private ZTableBadWords _tableBadWords;
	private ZTableHouse _tableHouse;
	private ZTableFurnitureType _tableFurnitureType;
	private ZTableRoom _tableRoom;
	private ZTableAdConfig _tableAdConfig;
	private ZTablePlayerName _tablePlayerName;
	private ZTableIllegal _tableIllegal;
	private ZTablePopDialog _tablePopDialog;
	private ZTableDailyQuest _tableDailyQuest;
	private ZTableQuestActivityReward _tableQuestActivityReward;
	private ZTableGameConfig _tableGameConfig;
		
	/// <summary>
	/// Registers every table. To add one, create it, store it in its field and Add it under a new
	/// key. Dictionary.Add throws ArgumentException on a key that is already present, so each key
	/// must be unique.
	/// </summary>
	private ZTableManager()
	{
		_tableDict = new Dictionary<string, ZTableInterface>();
		
		_tableM3Element = new ZTableM3Element();
		_tableDict.Add("m3_element", _tableM3Element);
		_tableM3Swap = new ZTableM3Swap();
		_tableDict.Add("m3_swap", _tableM3Swap);
		_tableM3Msg = new ZTableM3Msg();
		_tableDict.Add("m3_msg", _tableM3Msg);
		_tableIapStore = new ZTableIapStore();
		_tableDict.Add("iap_store", _tableIapStore);
		_tableFurnitureGroup = new ZTableFurnitureGroup();
		_tableDict.Add("furniture_group", _tableFurnitureGroup);
		_tableFurniture = new ZTableFurniture();
		_tableDict.Add("furniture", _tableFurniture);
		_tableItem = new ZTableItem();
		_tableDict.Add("item", _tableItem);
		_tableFurnitureType = new ZTableFurnitureType();
		_tableDict.Add("furniture_type", _tableFurnitureType);
		_tableRoom = new ZTableRoom();
		_tableDict.Add("room", _tableRoom);
		_tableBooster = new ZTableBooster();
		_tableDict.Add("booster", _tableBooster);
		_tableAdsVideo = new ZTableAdsVideo();
		_tableDict.Add("ads_video", _tableAdsVideo);
		_tableNewFeature = new ZTableNewFeature();
		_tableDict.Add("new_feature", _tableNewFeature);
		_tableAdsBanner = new ZTableAdsBanner();
		_tableDict.Add("ads_banner", _tableAdsBanner);
		_tableMonthlySignIn = new ZTableMonthlySignIn();
		_tableDict.Add("monthly_sign_in", _tableMonthlySignIn);
		_table7daysLogin = new ZTable7daysLogin();
		_tableDict.Add("7days_login", _table7daysLogin);
		_tableAudio = new ZTableAudio();
		_tableDict.Add("audio", _tableAudio);
		_tableStory = new ZTableStory();
		_tableDict.Add("story", _tableStory);
		_tableString = new ZTableString();
		_tableDict.Add("string", _tableString);
		_tableStoryContent = new ZTableStoryContent();
		_tableDict.Add("story_content", _tableStoryContent);
		_tableM3Level = new ZTableM3Level();
		_tableDict.Add("m3_level", _tableM3Level);
		_tableM3Praise = new ZTableM3Praise();
		_tableDict.Add("m3_praise", _tableM3Praise);
		_tableM3Score = new ZTableM3Score();
		_tableDict.Add("m3_score", _tableM3Score);
		_tableM3Goal = new ZTableM3Goal();
		_tableDict.Add("m3_goal", _tableM3Goal);
		_tableM3TimesPrice = new ZTableM3TimesPrice();
		_tableDict.Add("m3_times_price", _tableM3TimesPrice);
		_tableLevelChest = new ZTableLevelChest();
		_tableDict.Add("level_chest", _tableLevelChest);
		_tableShare = new ZTableShare();
		_tableDict.Add("share", _tableShare);
		_tableBadWords = new ZTableBadWords();
		_tableDict.Add("bad_words", _tableBadWords);
		_tableHouse = new ZTableHouse();
		_tableDict.Add("house", _tableHouse);
		_tableAdConfig = new ZTableAdConfig();
		_tableDict.Add("ad_config", _tableAdConfig);
		_tablePlayerName = new ZTablePlayerName();
		_tableDict.Add("player_name", _tablePlayerName);
		_tableIllegal = new ZTableIllegal();
		_tableDict.Add("illegal", _tableIllegal);
		_tablePopDialog = new ZTablePopDialog();
		_tableDict.Add("pop_dialog", _tablePopDialog);
		_tableDailyQuest = new ZTableDailyQuest();
		_tableDict.Add("daily_quest", _tableDailyQuest);
		_tableQuestActivityReward = new ZTableQuestActivityReward();
		_tableDict.Add("quest_activity_reward", _tableQuestActivityReward);
		_tableGameConfig = new ZTableGameConfig();
		_tableDict.Add("game_config", _tableGameConfig);
		
	}
	
	/// <summary>
	/// The first read builds the manager with all tables empty; later reads return that same
	/// object.
	/// </summary>
	public static ZTableManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ZTableManager();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Feeds one table's text to the table registered under name. A name with no registered table
	/// is ignored without any log.
	/// </summary>
	public void LoadOneTable(string name, string content)
	{
		if(_tableDict.ContainsKey(name))
		{
			_tableDict[name].LoadTable(content);
		}
	}

	/// <summary>
	/// Loads every registered table from an asset bundle, using each dictionary key as the asset
	/// name.
	/// </summary>
	public void LoadTables(UnityEngine.AssetBundle bundle)
	{
		foreach (var kvp in _tableDict)
		{
			string key = kvp.Key;
			
			// LoadAsset returns a plain Object; the as-cast yields null both when the asset is
			// absent and when it is not a TextAsset.
			var go = bundle.LoadAsset(key, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;

			if (go == null)
			{
				// A missing table is logged and skipped, so the loop still loads the rest and the
				// skipped table keeps its earlier contents.
				UnityEngine.Debug.LogError("Table not found: " + key);
				continue;
			}

			kvp.Value.LoadTable(go.text);
		}
	}

	/// <summary>
	/// Loads every registered table from the folder filepath through the resource manager, logging
	/// and skipping any that cannot be found.
	/// </summary>
	public void ReloadTables(string filepath)
	{
		int tableCount = _tableDict.Count;
		int loadedCount = 0;
		
		foreach (var kvp in _tableDict)
		{
			string key = kvp.Key;
			
			// The asset path is the folder plus the key, for example filepath "Tables" and key
			// "m3_level" give "Tables/m3_level".
			var go = Singleton<ZResourceManager>.Instance.CreateSync<UnityEngine.TextAsset>(filepath + "/" + key, false);

			if (go == null)
			{
				UnityEngine.Debug.LogError("Table not found: " + key);
				continue;
			}

			kvp.Value.LoadTable(go.text);
			loadedCount++;
		}
	}

	/// <summary>
	/// Loads every registered table within this call and reports progress to task as each one
	/// finishes. Done is called only when loadedCount reaches the number of registered tables,
	/// which happens only if every table was found.
	/// </summary>
	public void AddLoadTableTasks(string filepath, InitTask task)
	{
		int tableCount = _tableDict.Count;
		int loadedCount = 0;
		
		foreach (var kvp in _tableDict)
		{
			string key = kvp.Key;

			var go = Singleton<ZResourceManager>.Instance.CreateSync<UnityEngine.TextAsset>(filepath + "/" + key, false);

			if (go == null)
			{
				UnityEngine.Debug.LogError("Table not found: " + key);
				continue;
			}

			kvp.Value.LoadTable(go.text);
			loadedCount ++;
			
			// The 1.0f factor makes the division floating point; with 35 tables, after 7 loads the
			// progress is 7 * 1.0 / 35 = 0.2, while integer division would give 0.
			task.SetProgress(loadedCount * 1.0f / tableCount);
			// Checked after each successful load, so Done fires on the last one, when progress has
			// just been set to 1.
			if (loadedCount == tableCount)
				task.Done();
		}
	}

	/// <summary>
	/// Loads every registered table from filepath plus "/" plus its key through the resource
	/// manager. This overload has no branch that skips a table whose asset is not found.
	/// </summary>
	public void LoadTables(string filepath)
	{
		foreach (var kvp in _tableDict)
		{
			string key = kvp.Key;
			
			var go = Singleton<ZResourceManager>.Instance.CreateSync<UnityEngine.TextAsset>(filepath + "/" + key, false);
			
			kvp.Value.LoadTable(go.text);
		}
	}

	/// <summary>
	/// Each table has a pair of methods: one returns the whole table object, the other forwards an
	/// id to that table's GetEntryByID. What an unknown id returns is decided by the table class.
	/// </summary>
	public ZTableM3Element GetM3Element()
	{
		return _tableM3Element;
	}
	
	/// <summary>
	/// Element entries are looked up by a ZElementName value, not by a number or string.
	/// </summary>
	public ZTableM3Element.Entry GetM3ElementByID(TaldaVel.ZElementName id)
	{
		return _tableM3Element.GetEntryByID(id);
	}
	public ZTableM3Swap GetM3Swap()
	{
		return _tableM3Swap;
	}
	
	/// <summary>
	/// Swap, message, booster, ads video, new feature, story, string, score and share entries are
	/// keyed by strings.
	/// </summary>
	public ZTableM3Swap.Entry GetM3SwapByID(string id)
	{
		return _tableM3Swap.GetEntryByID(id);
	}
	public ZTableM3Msg GetM3Msg()
	{
		return _tableM3Msg;
	}
	
	public ZTableM3Msg.Entry GetM3MsgByID(string id)
	{
		return _tableM3Msg.GetEntryByID(id);
	}
	public ZTableIapStore GetIapStore()
	{
		return _tableIapStore;
	}
	
	/// <summary>
	/// Store, furniture, item and most of the other tables below use integer ids.
	/// </summary>
	public ZTableIapStore.Entry GetIapStoreByID(int id)
	{
		return _tableIapStore.GetEntryByID(id);
	}
	public ZTableFurnitureGroup GetFurnitureGroup()
	{
		return _tableFurnitureGroup;
	}
	
	public ZTableFurnitureGroup.Entry GetFurnitureGroupByID(int id)
	{
		return _tableFurnitureGroup.GetEntryByID(id);
	}
	public ZTableFurniture GetFurniture()
	{
		return _tableFurniture;
	}
	
	public ZTableFurniture.Entry GetFurnitureByID(int id)
	{
		return _tableFurniture.GetEntryByID(id);
	}
	public ZTableBooster GetBooster()
	{
		return _tableBooster;
	}
	
	public ZTableBooster.Entry GetBoosterByID(string id)
	{
		return _tableBooster.GetEntryByID(id);
	}
	public ZTableAdsVideo GetAdsVideo()
	{
		return _tableAdsVideo;
	}
	
	public ZTableAdsVideo.Entry GetAdsVideoByID(string id)
	{
		return _tableAdsVideo.GetEntryByID(id);
	}
	public ZTableNewFeature GetNewFeature()
	{
		return _tableNewFeature;
	}
	
	public ZTableNewFeature.Entry GetNewFeatureByID(string id)
	{
		return _tableNewFeature.GetEntryByID(id);
	}
	public ZTableItem GetItem()
	{
		return _tableItem;
	}
	
	public ZTableItem.Entry GetItemByID(int id)
	{
		return _tableItem.GetEntryByID(id);
	}
	public ZTableAdsBanner GetAdsBanner()
	{
		return _tableAdsBanner;
	}
	
	public ZTableAdsBanner.Entry GetAdsBannerByID(int id)
	{
		return _tableAdsBanner.GetEntryByID(id);
	}
	public ZTableMonthlySignIn GetMonthlySignIn()
	{
		return _tableMonthlySignIn;
	}
	
	public ZTableMonthlySignIn.Entry GetMonthlySignInByID(int id)
	{
		return _tableMonthlySignIn.GetEntryByID(id);
	}
	public ZTable7daysLogin Get7daysLogin()
	{
		return _table7daysLogin;
	}
	
	/// <summary>
	/// Entries of the table registered as "7days_login" are keyed by an integer id.
	/// </summary>
	public ZTable7daysLogin.Entry Get7daysLoginByID(int id)
	{
		return _table7daysLogin.GetEntryByID(id);
	}
	public ZTableAudio GetAudio()
	{
		return _tableAudio;
	}
	
	public ZTableAudio.Entry GetAudioByID(int id)
	{
		return _tableAudio.GetEntryByID(id);
	}
	public ZTableStory GetStory()
	{
		return _tableStory;
	}
	
	public ZTableStory.Entry GetStoryByID(string id)
	{
		return _tableStory.GetEntryByID(id);
	}
	public ZTableString GetString()
	{
		return _tableString;
	}
	
	/// <summary>
	/// Looks up entries of the table registered as "string" by a string id.
	/// </summary>
	public ZTableString.Entry GetStringByID(string id)
	{
		return _tableString.GetEntryByID(id);
	}
	public ZTableStoryContent GetStoryContent()
	{
		return _tableStoryContent;
	}
	
	public ZTableStoryContent.Entry GetStoryContentByID(int id)
	{
		return _tableStoryContent.GetEntryByID(id);
	}
	public ZTableM3Level GetM3Level()
	{
		return _tableM3Level;
	}
	
	public ZTableM3Level.Entry GetM3LevelByID(int id)
	{
		return _tableM3Level.GetEntryByID(id);
	}
	public ZTableM3Praise GetM3Praise()
	{
		return _tableM3Praise;
	}
	
	public ZTableM3Praise.Entry GetM3PraiseByID(int id)
	{
		return _tableM3Praise.GetEntryByID(id);
	}
	public ZTableM3Score GetM3Score()
	{
		return _tableM3Score;
	}
	
	public ZTableM3Score.Entry GetM3ScoreByID(string id)
	{
		return _tableM3Score.GetEntryByID(id);
	}
	public ZTableM3Goal GetM3Goal()
	{
		return _tableM3Goal;
	}
	
	/// <summary>
	/// Goal entries are keyed by a ZLvTarget value.
	/// </summary>
	public ZTableM3Goal.Entry GetM3GoalByID(ZLvTarget id)
	{
		return _tableM3Goal.GetEntryByID(id);
	}
	public ZTableM3TimesPrice GetM3TimesPrice()
	{
		return _tableM3TimesPrice;
	}
	
	public ZTableM3TimesPrice.Entry GetM3TimesPriceByID(int id)
	{
		return _tableM3TimesPrice.GetEntryByID(id);
	}
	public ZTableLevelChest GetLevelChest()
	{
		return _tableLevelChest;
	}
	
	public ZTableLevelChest.Entry GetLevelChestByID(int id)
	{
		return _tableLevelChest.GetEntryByID(id);
	}
	public ZTableShare GetShare()
	{
		return _tableShare;
	}
	
	public ZTableShare.Entry GetShareByID(string id)
	{
		return _tableShare.GetEntryByID(id);
	}
	public ZTableBadWords GetBadWords()
	{
		return _tableBadWords;
	}
	
	/// <summary>
	/// Returns an entry of the table registered as "bad_words", selected by an integer id.
	/// </summary>
	public ZTableBadWords.Entry GetBadWordsByID(int id)
	{
		return _tableBadWords.GetEntryByID(id);
	}
	public ZTableHouse GetHouse()
	{
		return _tableHouse;
	}
	
	public ZTableHouse.Entry GetHouseByID(int id)
	{
		return _tableHouse.GetEntryByID(id);
	}
	public ZTableFurnitureType GetFurnitureType()
	{
		return _tableFurnitureType;
	}
	
	public ZTableFurnitureType.Entry GetFurnitureTypeByID(int id)
	{
		return _tableFurnitureType.GetEntryByID(id);
	}
	public ZTableRoom GetRoom()
	{
		return _tableRoom;
	}
	
	public ZTableRoom.Entry GetRoomByID(int id)
	{
		return _tableRoom.GetEntryByID(id);
	}
	public ZTableAdConfig GetAdConfig()
	{
		return _tableAdConfig;
	}
	
	public ZTableAdConfig.Entry GetAdConfigByID(int id)
	{
		return _tableAdConfig.GetEntryByID(id);
	}
	public ZTablePlayerName GetPlayerName()
	{
		return _tablePlayerName;
	}
	
	public ZTablePlayerName.Entry GetPlayerNameByID(int id)
	{
		return _tablePlayerName.GetEntryByID(id);
	}
	public ZTableIllegal GetIllegal()
	{
		return _tableIllegal;
	}
	
	/// <summary>
	/// Returns an entry of the table registered as "illegal", selected by an integer id.
	/// </summary>
	public ZTableIllegal.Entry GetIllegalByID(int id)
	{
		return _tableIllegal.GetEntryByID(id);
	}
	public ZTablePopDialog GetPopDialog()
	{
		return _tablePopDialog;
	}
	
	public ZTablePopDialog.Entry GetPopDialogByID(int id)
	{
		return _tablePopDialog.GetEntryByID(id);
	}
	public ZTableDailyQuest GetDailyQuest()
	{
		return _tableDailyQuest;
	}
	
	public ZTableDailyQuest.Entry GetDailyQuestByID(int id)
	{
		return _tableDailyQuest.GetEntryByID(id);
	}
	public ZTableQuestActivityReward GetQuestActivityReward()
	{
		return _tableQuestActivityReward;
	}
	
	/// <summary>
	/// Reward entries are selected by integer id, like the daily quest entries above.
	/// </summary>
	public ZTableQuestActivityReward.Entry GetQuestActivityRewardByID(int id)
	{
		return _tableQuestActivityReward.GetEntryByID(id);
	}
	public ZTableGameConfig GetGameConfig()
	{
		return _tableGameConfig;
	}
	
	/// <summary>
	/// Game config entries are reached by integer id through the same forwarding as every other
	/// ByID getter.
	/// </summary>
	public ZTableGameConfig.Entry GetGameConfigByID(int id)
	{
		return _tableGameConfig.GetEntryByID(id);
	}
			
}
