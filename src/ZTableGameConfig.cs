/*
 * Describes one row of integer game settings, keyed by its id. Entry.Load reads every column
 * through JSONObject.GetField into a matching private int, and each public property hands that int
 * back unchanged, so the values are fixed once Load has run. The KEY_ constants are the column
 * names. This class only stores and exposes the numbers; any meaning such as seconds or levels is
 * applied by the code that reads the properties.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the game config table. The game reads the single row with id 1.
/// </summary>
[System.Serializable]
public class ZTableGameConfig : ZTableBase<ZTableGameConfig.Entry, int>
{
	/// <summary>
	/// Each constant is the exact JSON column name that one GetField call in Load reads, so
	/// changing the text here changes which column feeds the field. The 33 constants pair one to
	/// one with the 33 private fields.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_INIT_COIN = "init_coin";
	public static readonly string KEY_INIT_GEM = "init_gem";
	public static readonly string KEY_MAX_ENERGY = "max_energy";
	public static readonly string KEY_PER_ENERGY_RECOVER_CD = "per_energy_recover_cd";
	public static readonly string KEY_ENTER_LIFE = "enter_life";
	public static readonly string KEY_ENTER_M3_ENERGY = "enter_m3_energy";
	public static readonly string KEY_SUCCESS_M3_ENERGY = "success_m3_energy";
	public static readonly string KEY_FB_GEM_REWARD = "fb_gem_reward";
	public static readonly string KEY_FB_LOGIN_GUIDE = "fb_login_guide";
	public static readonly string KEY_FIRST_RATE_LEVEL = "first_rate_level";
	public static readonly string KEY_RATE_US_CD = "rate_us_cd";
	public static readonly string KEY_FRIEND_EVERYDAY_ENERGY_LIMIT = "friend_everyday_energy_limit";
	public static readonly string KEY_BEGINNER_PACK_RECOMMEND_LEVEL = "beginner_pack_recommend_level";
	public static readonly string KEY_LEVEL_CHEST_UNLOCK_LV = "level_chest_unlock_lv";
	public static readonly string KEY_HIDE_UI_UNLOCK_FUR_GROUP = "hide_ui_unlock_fur_group";
	public static readonly string KEY_ITEM_RANDOM_NUM = "item_random_num";
	/// <summary>
	/// Property names drop the underscores of these keys: m3_4_elements_change feeds
	/// M34ElementsChange, m3_5_elements_change feeds M35ElementsChange and m3_6_elements_change
	/// feeds M36ElementsChange.
	/// </summary>
	public static readonly string KEY_M3_4_ELEMENTS_CHANGE = "m3_4_elements_change";
	public static readonly string KEY_M3_5_ELEMENTS_CHANGE = "m3_5_elements_change";
	public static readonly string KEY_M3_6_ELEMENTS_CHANGE = "m3_6_elements_change";
	public static readonly string KEY_M3_DROP_WEIGHT_RATIO = "m3_drop_weight_ratio";
	public static readonly string KEY_M3_ENERGY_BOMB_CAPACITY = "m3_energy_bomb_capacity";
	public static readonly string KEY_M3_ENERGY_NUM = "m3_energy_num";
	public static readonly string KEY_M3_ENERGY_OPEN_LEVEL = "m3_energy_open_level";
	public static readonly string KEY_M3_LIMIT_COMBINE_MAX = "m3_limit_combine_max";
	public static readonly string KEY_M3_MAX_ENERGY = "m3_max_energy";
	public static readonly string KEY_M3_RES_STEP_BOMB = "m3_res_step_bomb";
	public static readonly string KEY_M3_RES_STEP_LINE_H = "m3_res_step_line_h";
	public static readonly string KEY_M3_RES_STEP_LINE_V = "m3_res_step_line_v";
	public static readonly string KEY_M3_BUY_STEP_NUM = "m3_buy_step_num";
	public static readonly string KEY_M3_BUY_TIME_NUM = "m3_buy_time_num";
	public static readonly string KEY_SHARE_RESOURCE_VERSION = "share_resource_version";
	public static readonly string KEY_SHARE_WIN_CONSTANT_CD = "share_win_constant_cd";

	/// <summary>
	/// Fields are private and only getters are public, so a caller can read a loaded row but can
	/// only change it by calling Load again.
	/// </summary>
	public class Entry : ZTableRow<int>
	{
		/// <summary>
		/// Id mirrors the id column and is the same value Key returns.
		/// </summary>
		public int Id { get { return _Id; } }
		/// <summary>
		/// Coins a new player starts with.
		/// </summary>
		public int InitCoin { get { return _InitCoin; } }
		/// <summary>
		/// Gems a new player starts with.
		/// </summary>
		public int InitGem { get { return _InitGem; } }
		/// <summary>
		/// Energy a new player starts with, and where recovery over time stops.
		/// </summary>
		public int MaxEnergy { get { return _MaxEnergy; } }
		/// <summary>
		/// Seconds to recover one energy.
		/// </summary>
		public int PerEnergyRecoverCd { get { return _PerEnergyRecoverCd; } }
		/// <summary>
		/// Energy a level needs to start.
		/// </summary>
		public int EnterLife { get { return _EnterLife; } }
		/// <summary>
		/// Energy taken when a level starts.
		/// </summary>
		public int EnterM3Energy { get { return _EnterM3Energy; } }
		/// <summary>
		/// Energy given back when a level is passed.
		/// </summary>
		public int SuccessM3Energy { get { return _SuccessM3Energy; } }
		/// <summary>
		/// Properties without a summary are plain copies of the column named by the matching KEY_
		/// constant, and nothing in this class checks their range.
		/// </summary>
		public int FbGemReward { get { return _FbGemReward; } }
		/// <summary>
		/// Level from which the Facebook login guide may pop.
		/// </summary>
		public int FbLoginGuide { get { return _FbLoginGuide; } }
		public int FirstRateLevel { get { return _FirstRateLevel; } }
		/// <summary>
		/// Seconds.
		/// </summary>
		public int RateUsCd { get { return _RateUsCd; } }
		public int FriendEverydayEnergyLimit { get { return _FriendEverydayEnergyLimit; } }
		public int BeginnerPackRecommendLevel { get { return _BeginnerPackRecommendLevel; } }
		public int LevelChestUnlockLv { get { return _LevelChestUnlockLv; } }
		public int HideUiUnlockFurGroup { get { return _HideUiUnlockFurGroup; } }
		public int ItemRandomNum { get { return _ItemRandomNum; } }
		public int M34ElementsChange { get { return _M34ElementsChange; } }
		public int M35ElementsChange { get { return _M35ElementsChange; } }
		public int M36ElementsChange { get { return _M36ElementsChange; } }
		public int M3DropWeightRatio { get { return _M3DropWeightRatio; } }
		public int M3EnergyBombCapacity { get { return _M3EnergyBombCapacity; } }
		public int M3EnergyNum { get { return _M3EnergyNum; } }
		public int M3EnergyOpenLevel { get { return _M3EnergyOpenLevel; } }
		public int M3LimitCombineMax { get { return _M3LimitCombineMax; } }
		public int M3MaxEnergy { get { return _M3MaxEnergy; } }
		public int M3ResStepBomb { get { return _M3ResStepBomb; } }
		public int M3ResStepLineH { get { return _M3ResStepLineH; } }
		public int M3ResStepLineV { get { return _M3ResStepLineV; } }
		public int M3BuyStepNum { get { return _M3BuyStepNum; } }
		public int M3BuyTimeNum { get { return _M3BuyTimeNum; } }
		/// <summary>
		/// ShareResourceVersion is an int read from share_resource_version, separate from the
		/// string VERSION held in ZTableGameShareConfig.
		/// </summary>
		public int ShareResourceVersion { get { return _ShareResourceVersion; } }
		/// <summary>
		/// Seconds.
		/// </summary>
		public int ShareWinConstantCd { get { return _ShareWinConstantCd; } }

		/// <summary>
		/// Key returns _Id, so rows are keyed by the id column.
		/// </summary>
		public override int Key { get { return _Id; } }

		/// <summary>
		/// None of these fields has an initializer, so each starts at the int default of 0 until
		/// Load assigns it.
		/// </summary>
		private int _Id;
		private int _InitCoin;
		private int _InitGem;
		/// <summary>
		/// Only the column value is stored here; no clamp or floor is applied to it in this class.
		/// </summary>
		private int _MaxEnergy;
		private int _PerEnergyRecoverCd;
		private int _EnterLife;
		private int _EnterM3Energy;
		private int _SuccessM3Energy;
		private int _FbGemReward;
		private int _FbLoginGuide;
		private int _FirstRateLevel;
		private int _RateUsCd;
		private int _FriendEverydayEnergyLimit;
		private int _BeginnerPackRecommendLevel;
		private int _LevelChestUnlockLv;
		private int _HideUiUnlockFurGroup;
		private int _ItemRandomNum;
		private int _M34ElementsChange;
		private int _M35ElementsChange;
		private int _M36ElementsChange;
		private int _M3DropWeightRatio;
		private int _M3EnergyBombCapacity;
		private int _M3EnergyNum;
		private int _M3EnergyOpenLevel;
		private int _M3LimitCombineMax;
		private int _M3MaxEnergy;
		private int _M3ResStepBomb;
		private int _M3ResStepLineH;
		private int _M3ResStepLineV;
		private int _M3BuyStepNum;
		private int _M3BuyTimeNum;
		private int _ShareResourceVersion;
		private int _ShareWinConstantCd;

		/// <summary>
		/// Load makes one GetField call per column, and each call writes by ref into its own field,
		/// so the calls are independent and their order does not matter. Adding a setting takes
		/// four matching pieces: a KEY_ constant, a private field, a getter and a GetField line
		/// here.
		/// </summary>
		public override void Load(JSONObject obj)
		{
			// The last argument is null in all 33 calls. The text tables in this program instead
			// pass string.Empty at that position to GetFieldUnescape.
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _InitCoin, KEY_INIT_COIN, null);
			obj.GetField(ref _InitGem, KEY_INIT_GEM, null);
			obj.GetField(ref _MaxEnergy, KEY_MAX_ENERGY, null);
			obj.GetField(ref _PerEnergyRecoverCd, KEY_PER_ENERGY_RECOVER_CD, null);
			obj.GetField(ref _EnterLife, KEY_ENTER_LIFE, null);
			obj.GetField(ref _EnterM3Energy, KEY_ENTER_M3_ENERGY, null);
			obj.GetField(ref _SuccessM3Energy, KEY_SUCCESS_M3_ENERGY, null);
			obj.GetField(ref _FbGemReward, KEY_FB_GEM_REWARD, null);
			obj.GetField(ref _FbLoginGuide, KEY_FB_LOGIN_GUIDE, null);
			obj.GetField(ref _FirstRateLevel, KEY_FIRST_RATE_LEVEL, null);
			obj.GetField(ref _RateUsCd, KEY_RATE_US_CD, null);
			obj.GetField(ref _FriendEverydayEnergyLimit, KEY_FRIEND_EVERYDAY_ENERGY_LIMIT, null);
			obj.GetField(ref _BeginnerPackRecommendLevel, KEY_BEGINNER_PACK_RECOMMEND_LEVEL, null);
			obj.GetField(ref _LevelChestUnlockLv, KEY_LEVEL_CHEST_UNLOCK_LV, null);
			obj.GetField(ref _HideUiUnlockFurGroup, KEY_HIDE_UI_UNLOCK_FUR_GROUP, null);
			obj.GetField(ref _ItemRandomNum, KEY_ITEM_RANDOM_NUM, null);
			obj.GetField(ref _M34ElementsChange, KEY_M3_4_ELEMENTS_CHANGE, null);
			obj.GetField(ref _M35ElementsChange, KEY_M3_5_ELEMENTS_CHANGE, null);
			obj.GetField(ref _M36ElementsChange, KEY_M3_6_ELEMENTS_CHANGE, null);
			obj.GetField(ref _M3DropWeightRatio, KEY_M3_DROP_WEIGHT_RATIO, null);
			obj.GetField(ref _M3EnergyBombCapacity, KEY_M3_ENERGY_BOMB_CAPACITY, null);
			obj.GetField(ref _M3EnergyNum, KEY_M3_ENERGY_NUM, null);
			obj.GetField(ref _M3EnergyOpenLevel, KEY_M3_ENERGY_OPEN_LEVEL, null);
			obj.GetField(ref _M3LimitCombineMax, KEY_M3_LIMIT_COMBINE_MAX, null);
			obj.GetField(ref _M3MaxEnergy, KEY_M3_MAX_ENERGY, null);
			obj.GetField(ref _M3ResStepBomb, KEY_M3_RES_STEP_BOMB, null);
			obj.GetField(ref _M3ResStepLineH, KEY_M3_RES_STEP_LINE_H, null);
			obj.GetField(ref _M3ResStepLineV, KEY_M3_RES_STEP_LINE_V, null);
			obj.GetField(ref _M3BuyStepNum, KEY_M3_BUY_STEP_NUM, null);
			obj.GetField(ref _M3BuyTimeNum, KEY_M3_BUY_TIME_NUM, null);
			obj.GetField(ref _ShareResourceVersion, KEY_SHARE_RESOURCE_VERSION, null);
			obj.GetField(ref _ShareWinConstantCd, KEY_SHARE_WIN_CONSTANT_CD, null);
		}
	}

	/// <summary>
	/// Each table class overrides TableFile with its own name. This one returns game_config, and
	/// nothing in this class reads it.
	/// </summary>
	protected override string TableFile { get { return "game_config"; } }
}
