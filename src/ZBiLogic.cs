/*
 * Turns game events into analytics records and sends purchases and level funnel steps to
 * ZTrackingManager. Awake runs the base setup, then restores two pieces of state from PlayerPrefs:
 * a counter of beginner-offer shows and the list of Facebook ids already counted. registerEvents
 * subscribes one lambda per GameEvents type, and each lambda copies the event's fields into a
 * private send or handle method. getShowBeginnerTimes and addNewFacebookId update the restored
 * state and write it back to PlayerPrefs at once, so it carries across sessions. Purchases and
 * funnel events each build their own small dictionary before calling the tracking manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from ZLogicBase and overrides Awake and registerEvents. Within this class, the private
/// send and handle methods are called only from the lambdas in registerEvents. Adding a new
/// analytics event therefore needs both a Listen call and a method.
/// </summary>
public class ZBiLogic : ZLogicBase
{
    /// <summary>
    /// Public slot strings. A slot arriving on an event is stored under KEY_SLOT exactly as given,
    /// with no mapping in between, so spelling and case must match.
    /// </summary>
    public const string SLOT_NO_GEM = "no_gem";
    public const string SLOT_POP_UP = "pop_up";
    public const string SLOT_IAP_SHOP = "iap_shop";
    public const string SLOT_IAP = "iap";
    public const string SLOT_RV = "gem_reward_video";
    public const string SLOT_FB_LOGIN = "fb_login";
    public const string SLOT_SEVEN_LOGIN = "seven_login";
    public const string SLOT_MONTHLY = "monthly";
    public const string SLOT_DAILY_QUEST = "daily_quest";
    public const string SLOT_DAILY_ACTIVITY = "daily_activity";
    public const string SLOT_WEEKLY_ACTIVITY = "weekly_activity";
    public const string SLOT_LEVEL_CHEST = "level_chest";
    public const string SLOT_ENERGY = "energy";

    /// <summary>
    /// Furniture slot values, kept public with the other slots for use outside this class.
    /// </summary>
    public const string SLOT_FURNITURE_GROUP = "furniture_group";
    public const string SLOT_FURNITURE = "furniture";

    /// <summary>
    /// Slot strings for the x2 and x3 level variants, spelled exactly as the tracking data expects.
    /// </summary>
    public const string SLOT_GOLD_LEVEL_X2 = "gold_level_x2";
    public const string SLOT_GOLD_LEVEL_X3 = "gold_level_x3";
    public const string SLOT_COIN_LEVEL_X2 = "coin_level_x2";
    public const string SLOT_COIN_LEVEL_X3 = "coin_level_x3";

    /// <summary>
    /// Chest type strings, carried by ZGB_SendChestOpenBi.chestType into sendChestOpenBi. Two of
    /// them share their text with other constants ("level" and "daily_activity"), so a bare string
    /// cannot tell which group it came from.
    /// </summary>
    public const string CHEST_TYPE_LEVEL = "level";
    public const string CHEST_TYPE_DAILY_ACTIVITY = "daily_activity";
    public const string CHEST_TYPE_WEEKLY_ACTIVITY = "weekly_activity";

    /// <summary>
    /// System tap types, carried by ZGB_SendSystemTapBi.systemType into sendSystemTapBi as plain
    /// strings.
    /// </summary>
    public const string SYSTEM_TYPE_ENJOY_YES = "enjoy_yes";
    public const string SYSTEM_TYPE_ENJOY_NO = "enjoy_no";
    public const string SYSTEM_TYPE_RATE_YES = "rate_yes";
    public const string SYSTEM_TYPE_RATE_NO = "rate_no";
    public const string SYSTEM_TYPE_SEND_ENERGY = "send_energy";

    //timing
    public const string PUSH_ID_NOON_TIMING_1 = "noon_timing_1";
    public const string PUSH_ID_NOON_TIMING_2 = "noon_timing_2";
    public const string PUSH_ID_NOON_TIMING_3 = "noon_timing_3";
    public const string PUSH_ID_NOON_TIMING_4 = "noon_timing_4";
    /// <summary>
    /// Push ids, carried by ZGB_SendNotificationVisitBi.pushId into sendNotificationVisitBi, so a
    /// visit can be tied to a particular notification.
    /// </summary>
    public const string PUSH_ID_NIGHT_TIMING_1 = "night_timing_1";
    public const string PUSH_ID_NIGHT_TIMING_2 = "night_timing_2";
    public const string PUSH_ID_NIGHT_TIMING_3 = "night_timing_3";
    
    //特殊
    public const string PUSH_ID_AWAKE = "awake";
    public const string PUSH_ID_FULL_ENERGY = "full_energy";

    /// <summary>
    /// Values for the name argument of the public static sendGdprProvisionBi.
    /// </summary>
    public const string GDPR_NAME_SHOW = "show";
    public const string GDPR_NAME_CONFIRM = "confirm";
    public const string GDPR_NAME_OPEN_URL = "open_url";

    //cost type
    private const string COST_TYPE_COIN = "coin";
    private const string COST_TYPE_GEM = "gem";
    private const string COST_TYPE_STORY = "story";
    /// <summary>
    /// getCostType returns this for any price type other than 0, 1 or 2, including the -1 that
    /// sendFurnitureBi starts with.
    /// </summary>
    private const string COST_TYPE_UNKNOWN = "unkownCostType";
    
    /// <summary>
    /// PlayerPrefs keys for the persisted state: an int for beginner shows and a JSON array string
    /// for Facebook ids. Renaming either key makes Awake find nothing and start again from zero or
    /// an empty list on every device.
    /// </summary>
    private const string KEY_LS_BEGINNER_TIMES = "zgb.ls.beginner.times";
    private const string KEY_LS_FACEBOOK_IDS = "zgb.ls.facebook.ids";

    /// <summary>
    /// Public key and reason values that other classes use to build their own records. This class
    /// does not read them.
    /// </summary>
    public const string KEY_REASON = "reason";
    public const string KEY_WATCH_AGAIN = "watchAgain";

    public const string REASON_COMMON = "common";
    public const string REASON_SHOP = "shop";

    // Basic BI information keys.
    private const string KEY_PLATFORM = "platform";
    private const string KEY_NATIVE_VERSION = "version";
    private const string KEY_CLIENT_ID = "clientId";
    private const string KEY_SERVER_TIME = "serverTIme";
    private const string KEY_LOG_ID = "logId";
    private const string KEY_DEVICE = "device";
    private const string KEY_OS_VERSION = "deviceOsVersion";
    /// <summary>
    /// Public; handleStartGame and handleEndGame use it as the only field of each funnel record.
    /// </summary>
    public const string KEY_LEVEL = "level";
    private const string KEY_COIN = "coin";
    private const string KEY_GEM = "gem";
    private const string KEY_ALL_BEAUTY = "allBeauty";
    private const string KEY_NOTIFICATION_GAME = "notificationGame";
    private const string KEY_NOTIFICATION_SYSTEM = "notificationSystem";

    // Added information keys.
    private const string KEY_SLOT = "slot";
    /// <summary>
    /// logPurchase uses these product, transaction and slot keys, with KEY_GROUP, as the whole of
    /// its purchase data.
    /// </summary>
    private const string KEY_PRODUCT_ID = "productId";
    private const string KEY_TRANSACTION_ID = "transactionId";
    private const string KEY_STEP = "step";
    private const string KEY_PRICE = "price";
    private const string KEY_GEM_BEFORE = "gemBefore";
    private const string KEY_GEM_AWARD = "gemAward";
    private const string KEY_GAIN_TYPE = "gainType";
    private const string KEY_COST = "cost";
    private const string KEY_COST_TYPE = "costType";
    private const string KEY_COIN_AFTER = "coinAfter";
    private const string KEY_COIN_AWARD = "coinAward";
    private const string KEY_LEVEL_RESULT = "level_result";
    private const string KEY_PLAY_TIME = "playTime";
    private const string KEY_MOVE_LEFT = "moveLeft";
    private const string KEY_MOVE_LEFT_AWARD = "moveLeftAward";
    private const string KEY_ENERGY_AFTER = "energyAfter";
    private const string KEY_LEVEL_START_TIME = "levelStartTime";
    private const string KEY_FLAG = "flag";
    private const string KEY_EASY_MODE = "easyMode";
    private const string KEY_ITEM_TYPE = "itemType";
    private const string KEY_BEFORE_NUM = "beforeNum";
    private const string KEY_AFTER_NUM = "afterNum";
    private const string KEY_TIMES = "times";
    private const string KEY_STORY_ID = "storyId";
    private const string KEY_BEAUTY = "beauty";
    private const string KEY_REWARD = "reward";
    private const string KEY_STORY_REWARD = "storyReward";
    private const string KEY_COST_NUM = "costNum";
    private const string KEY_FURNITURE_GROUP_ID = "furnitureGroupId";
    private const string KEY_FURNITURE_ID = "furnitureId";
    private const string KEY_BEFORE_BEAUTY = "beforeBeauty";
    private const string KEY_AFTER_BEAUTY = "afterBeauty";
    private const string KEY_ROOM_ID = "roomId";
    private const string KEY_PREVIOUS_BEAUTY = "preBeauty";
    private const string KEY_HOUSE_ID = "houseId";
    private const string KEY_CHEST_TYPE = "chestType";
    private const string KEY_CHEST_ID = "chestId";
    private const string KEY_OPEN_TYPE = "openType";
    private const string KEY_GEM_COST = "gemCost";
    private const string KEY_GEM_AFTER = "gemAfter";
    private const string KEY_CHEST_REWARD = "rewards";
    private const string KEY_QUEST_ID = "questId";
    private const string KEY_QUEST_TYPE = "questType";
    private const string KEY_BEFORE_ACTIVITY = "beforeActivity";
    private const string KEY_AFTER_ACTIVITY = "afterActivity";
    private const string KEY_REWARD_GEM = "rewardGem";
    private const string KEY_DAILY_ACTIVITY = "dailyActivity";
    private const string KEY_WEEKLY_ACTIVITY = "weeklyActivity";
    private const string KEY_DATE = "date";
    private const string KEY_MONTHLY_ACTIVITY = "monthlyActivity";
    private const string KEY_SHARE_TYPE = "share_type";
    private const string KEY_SYSTEM_TYPE = "sys_type";
    private const string KEY_PUSH_ID = "push_id";
    private const string KEY_GDPR_NAME = "name";
    private const string KEY_GDPR_VERSION = "ver";
    private const string KEY_BUILD_ENV = "buildEnv";
    /// <summary>
    /// In purchase data, holds the current A/B test group read from ZGameRuntime at the moment of
    /// purchase.
    /// </summary>
    private const string KEY_GROUP = "group";

    // Added values
    private const string CURRENCY = "USD";
    
    private const int GDPR_VERSION = 1;

    private const string SHARE_TYPE_PHOTO = "photo";
    private const string SHARE_TYPE_SETTINGS = "settings";
    private const string SHARE_TYPE_M3_WIN_CONSTANT = "m3_win_constant";
    private const string SHARE_TYPE_M3_WIN_CHALLENGE_TIMES = "m3_win_challenge_times";
    private const string SHARE_TYPE_M3_WIN_FEW_STEPS = "m3_win_few_steps";
    private const string SHARE_TYPE_M3_WIN_COST_GEMS = "m3_win_cost_gems";
    private const string SHARE_TYPE_GET_FURNITURE = "get_furniture";
    private const string SHARE_TYPE_GET_FURNITURE_GROUP = "get_furniture_group";

    /// <summary>
    /// Compared with string.Equals, which is ordinal and case-sensitive, in the SocialLoggedIn
    /// handler. Logins from any other platform string produce no record.
    /// </summary>
    private const string SOCIAL_PLATFORM_FACEBOOK = "facebook";

    // Constants for event types for BI events.
    private const string REASON_LEVEL = "level";
    private const string RESULT_FAIL = "fail";
    private const string RESULT_SUCCESS = "success";

    /// <summary>
    /// Event names as the tracking side receives them. Only the booster and funnel names are
    /// public.
    /// </summary>
    private const string EVENT_TYPE_LOGIN = "game_start";
    private const string EVENT_TYPE_IAP = "iap";
    private const string EVENT_TYPE_IAP_STEP = "iap_step";
    private const string EVENT_TYPE_BEGINNER = "beginner";
    private const string EVENT_TYPE_GEM_GAIN = "gem_gain";
    private const string EVENT_TYPE_GEM_COST = "gem_cost";
    private const string EVENT_TYPE_COIN_GAIN = "coin_gain";
    private const string EVENT_TYPE_COIN_COST = "coin_cost";
    private const string EVENT_TYPE_PLAY_LEVEL = "play_level";
    public const string EVENT_TYPE_BOOSTER_USE = "booster_use";
    private const string EVENT_TYPE_STORY = "story";
    private const string EVENT_TYPE_DAILY_QUEST = "daily_quest";
    private const string EVENT_TYPE_MONTHLY = "monthly";
    private const string EVENT_TYPE_MONTHLY_REWARD = "monthly_reward";
    private const string EVENT_TYPE_FURNITURE_GROUP = "furniture_group";
    private const string EVENT_TYPE_BUY_FURNITURE = "buy_furniture";
    private const string EVENT_TYPE_CHANGE_FURNITURE = "change_furniture";
    private const string EVENT_TYPE_ROOM = "room";
    private const string EVENT_TYPE_HOUSE = "house";
    private const string EVENT_TYPE_FB_FIRST_LOGIN = "fb_first_login";
    private const string EVENT_TYPE_CHEST_OPEN = "chest_open";
    private const string EVENT_TYPE_SHARE_SEND = "share_send";
    private const string EVENT_TYPE_SHARE_BACK = "share_back";
    private const string EVENT_TYPE_SYSTEM_TAP = "sys_tap";
    private const string EVENT_TYPE_NOTIFICATION_VISIT = "notification_visit";
    private const string EVENT_TYPE_GDPR_PROVISION = "gdpr_provision";
    /// <summary>
    /// The start and end funnel names go through the same shouldLevelBeRecorded filter, so a level
    /// that is sampled gets both kinds of entry.
    /// </summary>
    public const string EVENT_TYPE_FUNNEL_START_LEVEL = "start_level";
    public const string EVENT_TYPE_FUNNEL_END_LEVEL = "end_level";

    //number of times to show beginner new player prefs
    private int m_showBeginnerTimes;

    // Stores the facebook ids that have been logged in.
    private List<string> m_facebookIds = new List<string>();

    // id to adjust share type
    private static readonly Dictionary<string, string> FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE = new Dictionary<string, string>()
    {
        { "settings", SHARE_TYPE_SETTINGS },
        // condition id
        { "m3_win_constant", ZBiLogic.SHARE_TYPE_M3_WIN_CONSTANT },
        { "m3_win_challenge_times", ZBiLogic.SHARE_TYPE_M3_WIN_CHALLENGE_TIMES },
        { "m3_win_few_steps", ZBiLogic.SHARE_TYPE_M3_WIN_FEW_STEPS },
        { "m3_win_cost_gems", ZBiLogic.SHARE_TYPE_M3_WIN_COST_GEMS },
        // furniture id
        { "get_furniture_1", ZBiLogic.SHARE_TYPE_GET_FURNITURE },
        { "get_group_furniture_1", ZBiLogic.SHARE_TYPE_GET_FURNITURE_GROUP },
        { "room_photo_share", ZBiLogic.SHARE_TYPE_PHOTO }
    };

    /// <summary>
    /// base.Awake runs first. Then the counter and the id list are loaded, so the next beginner
    /// show continues the stored count. A Facebook id seen in an earlier session is also not
    /// reported as a first login again.
    /// </summary>
    protected override void Awake()
    {
        // Runs the base class setup before any of this class's own state is touched.
        base.Awake();

        // Loaded before any beginner event can call getShowBeginnerTimes. Otherwise the first
        // increment would start from the default zero and overwrite the stored count.
        handleShowBeginnerTimes();
        handleFacebookIds();
    }

    /// <summary>
    /// Static, so it can be called without a ZBiLogic instance. It reads only the static
    /// basicBiInfo and no instance state.
    /// </summary>
    public static void sendGdprProvisionBi(string name)
    {
        var biInfo = basicBiInfo;
    }

    /// <summary>
    /// Each Listen pairs a GameEvents type with a lambda that copies fields positionally into a
    /// method. Many parameters share a type, so a swapped argument still compiles while putting
    /// values into the wrong fields.
    /// </summary>
    protected override void registerEvents()
    {
        // log in and basic user info
        var eventComp = GetEventComp();
        // The login record is tied to user data becoming stable from the server rather than to
        // startup. The handler uses none of the event's fields.
        eventComp.Listen<GameEvents.UserDataStableFromServer>(
            new ZEventListenerForEvent<GameEvents.UserDataStableFromServer>.EventDelegate(
                (GameEvents.UserDataStableFromServer e) =>
                {
                    sendLoginBi();
                }
            )
        );

        // iap event
        eventComp.Listen<GameEvents.ZGB_LogPurchase>(
            new ZEventListenerForEvent<GameEvents.ZGB_LogPurchase>.EventDelegate(
                (GameEvents.ZGB_LogPurchase e) =>
                {
                    // The float dollar amount is passed as the purchase value. The currency is
                    // fixed inside logPurchase.
                    logPurchase(e.dollar, e.productId, e.transactionId, e.slot);
                }
            )
        );
        // Gem count before the purchase comes from the event. Price and gem amount are looked up
        // from the store table in sendIapBi.
        eventComp.Listen<GameEvents.ZGB_SendIapBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendIapBi>.EventDelegate(
                (GameEvents.ZGB_SendIapBi e) =>
                {
                    sendIapBi(e.productId, e.slot, e.gemBefore);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendIapStepBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendIapStepBi>.EventDelegate(
                (GameEvents.ZGB_SendIapStepBi e) =>
                {
                    // Step, product and transaction are forwarded in that order, matching
                    // sendIapStepBi's parameters.
                    sendIapStepBi(e.step, e.productId, e.transactionId);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendBeginnerBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendBeginnerBi>.EventDelegate(
                (GameEvents.ZGB_SendBeginnerBi e) =>
                {
                    // The event carries no data. The count comes from the persisted counter.
                    sendBeginnerBi();
                }
            )
        );

        // gem and coin change
        eventComp.Listen<GameEvents.ZGB_SendClaimGemBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendClaimGemBi>.EventDelegate(
                (GameEvents.ZGB_SendClaimGemBi e) =>
                {
                    // gainType and costType are free strings passed through from the caller.
                    sendClaimGemBi(e.gemBefore, e.gemAward, e.gainType);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendConsumeGemBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendConsumeGemBi>.EventDelegate(
                (GameEvents.ZGB_SendConsumeGemBi e) =>
                {
                    sendConsumeGemBi(e.gemBefore, e.cost, e.costType);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendClaimCoinBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendClaimCoinBi>.EventDelegate(
                (GameEvents.ZGB_SendClaimCoinBi e) =>
                {
                    // Coin events report the balance after the change, while gem events report the
                    // balance before it.
                    sendClaimCoinBi(e.coinAfter, e.coinAward);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendConsumeCoinBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendConsumeCoinBi>.EventDelegate(
                (GameEvents.ZGB_SendConsumeCoinBi e) =>
                {
                    sendConsumeCoinBi(e.coinAfter, e.cost, e.costType);
                }
            )
        );

        // Gameplay.
        eventComp.Listen<GameEvents.ZGB_SendSettleLevelBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendSettleLevelBi>.EventDelegate(
                (GameEvents.ZGB_SendSettleLevelBi e) =>
                {
                    // Ten positional arguments, several of them int (playTime, coinAward,
                    // moveLeft, moveLeftAward, levelStartTime). The order must stay exactly in
                    // step with sendSettleLevelBi's signature.
                    sendSettleLevelBi(
                        e.success, e.playTime, e.coinAward, e.moveLeft, e.moveLeftAward,
                        e.energyAfter, e.coinAfter, e.levelStartTime, e.flag, e.easyMode);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendBoosterUseBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendBoosterUseBi>.EventDelegate(
                (GameEvents.ZGB_SendBoosterUseBi e) =>
                {
                    // flag and itemType are both strings and beforeNum and afterNum are both ints,
                    // so the argument order matters here too.
                    sendBoosterUseBi(e.flag, e.itemType, e.beforeNum, e.afterNum);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendStoryBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendStoryBi>.EventDelegate(
                (GameEvents.ZGB_SendStoryBi e) =>
                {
                    sendStoryBi(e.storyId, e.beauty, e.items);
                }
            )
        );

        // Obtain furniture, change furniture, etc.
        eventComp.Listen<GameEvents.ObtainFurnitureGroup>(
            new ZEventListenerForEvent<GameEvents.ObtainFurnitureGroup>.EventDelegate(
                (GameEvents.ObtainFurnitureGroup e) =>
                {
                    // Obtaining a group and obtaining a single piece are separate events, each
                    // resolved by id against its own table.
                    sendFurnitureGroupBi(e.furnitureGroupId);
                }
            )
        );
        eventComp.Listen<GameEvents.ObtainFurniture>(
            new ZEventListenerForEvent<GameEvents.ObtainFurniture>.EventDelegate(
                (GameEvents.ObtainFurniture e) =>
                {
                    sendFurnitureBi(e.furnitureId);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGH_ChangeFurniture>(
            new ZEventListenerForEvent<GameEvents.ZGH_ChangeFurniture>.EventDelegate(
                (GameEvents.ZGH_ChangeFurniture e) =>
                {
                    // The previous entry can be null, for a slot that was empty.
                    // sendChangeFurnitureBi counts that case as zero beauty.
                    sendChangeFurnitureBi(e.previousFurnitureEntry, e.currentFurnitureEntry, e.currentRoomBeauty);
                }
            )
        );
        eventComp.Listen<GameEvents.NewRoomUnlocked>(
            new ZEventListenerForEvent<GameEvents.NewRoomUnlocked>.EventDelegate(
                (GameEvents.NewRoomUnlocked e) =>
                {
                    // Both the new room and the one before it are passed. sendRoomBi drops the
                    // event only when the new room is null.
                    sendRoomBi(e.roomData, e.previousRoomData);
                }
            )
        );
        eventComp.Listen<GameEvents.NewHouseUnlocked>(
            new ZEventListenerForEvent<GameEvents.NewHouseUnlocked>.EventDelegate(
                (GameEvents.NewHouseUnlocked e) =>
                {
                    sendHouseBi(e.houseData);
                }
            )
        );

        eventComp.Listen<GameEvents.SocialLoggedIn>(
            new ZEventListenerForEvent<GameEvents.SocialLoggedIn>.EventDelegate(
                (GameEvents.SocialLoggedIn e) =>
                {
                    // Only Facebook logins continue. sendFbFirstLoginBi then filters out ids that
                    // were already counted.
                    if (string.Equals(e.platform, SOCIAL_PLATFORM_FACEBOOK))
                    {
                        sendFbFirstLoginBi(e.fbId, e.slot);
                    }
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendChestOpenBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendChestOpenBi>.EventDelegate(
                (GameEvents.ZGB_SendChestOpenBi e) =>
                {
                    // The rewards dictionary may be null or empty. sendChestOpenBi serialises it
                    // only when it has entries.
                    sendChestOpenBi(e.chestType, e.chestId, e.openType, e.gemCost, e.gemAfter, e.rewards);
                }
            )
        );

        // quests, monthly, etc
        eventComp.Listen<GameEvents.ZGB_SendDailyQuestBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendDailyQuestBi>.EventDelegate(
                (GameEvents.ZGB_SendDailyQuestBi e) =>
                {
                    // Seven ints in a row. They must keep the parameter order of sendDailyQuestBi.
                    sendDailyQuestBi(e.questId, e.questType, e.beforeActivity, e.afterActivity, e.rewardGem,
                        e.dailyActivity, e.weeklyActivity);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendMonthlyBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendMonthlyBi>.EventDelegate(
                (GameEvents.ZGB_SendMonthlyBi e) =>
                {
                    // Passes the date, an item-and-count string and the month's sign-in count.
                    sendMonthlyBi(e.date, e.itemAndCount, e.monthSignInCount);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGB_SendMonthlyRewardBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendMonthlyRewardBi>.EventDelegate(
                (GameEvents.ZGB_SendMonthlyRewardBi e) =>
                {
                    sendMonthlyRewardBi(e.itemAndCount);
                }
            )
        );

        // share
        eventComp.Listen<GameEvents.ZGB_SendShareSendBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendShareSendBi>.EventDelegate(
                (GameEvents.ZGB_SendShareSendBi e) =>
                {
                    // The send side uses a share entry id. The back side uses ShareCompleted.id,
                    // and only for shares that succeeded.
                    sendShareSendBi(e.shareEntryId);
                }
            )
        );
        eventComp.Listen<GameEvents.ShareCompleted>(
            new ZEventListenerForEvent<GameEvents.ShareCompleted>.EventDelegate(
                (GameEvents.ShareCompleted e) =>
                {
                    // Failed or cancelled shares produce no share-back record.
                    if (!e.success)
                    {
                        return;
                    }

                    sendShareBackBi(e.id);
                }
            )
        );

        // system tap event
        eventComp.Listen<GameEvents.ZGB_SendSystemTapBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendSystemTapBi>.EventDelegate(
                (GameEvents.ZGB_SendSystemTapBi e) =>
                {
                    // The system type string passes through unchanged.
                    sendSystemTapBi(e.systemType);
                }
            )
        );

        // notification event (need to know which notification event is)
        eventComp.Listen<GameEvents.ZGB_SendNotificationVisitBi>(
            new ZEventListenerForEvent<GameEvents.ZGB_SendNotificationVisitBi>.EventDelegate(
                (GameEvents.ZGB_SendNotificationVisitBi e) =>
                {
                    // The push id identifies which notification led to the visit.
                    sendNotificationVisitBi(e.pushId);
                }
            )
        );

        // 漏斗事件
        eventComp.Listen<GameEvents.EraseStartGame>(
            new ZEventListenerForEvent<GameEvents.EraseStartGame>.EventDelegate(
                (GameEvents.EraseStartGame e) =>
                {
                    // Start comes from EraseStartGame.levelId and end from ZGF_EndLevel.level.
                    // Both are ints that go through the same recording filter.
                    handleStartGame(e.levelId);
                }
            )
        );
        eventComp.Listen<GameEvents.ZGF_EndLevel>(
            new ZEventListenerForEvent<GameEvents.ZGF_EndLevel>.EventDelegate(
                (GameEvents.ZGF_EndLevel e) =>
                {
                    handleEndGame(e.level);
                }
            )
        );
    }

    private static ZUserData userData
    {
        get { return Singleton<ZGameRuntime>.Instance.userData; }
    }

    private static Dictionary<string, object> basicBiInfo
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Builds a string-to-string copy of basicBiInfo, calling ToString on each value for APIs that
    /// accept only string data. A fresh dictionary is returned on every read.
    /// </summary>
    public static Dictionary<string, string> basicAdBiInfo
    {
        get
        {
            Dictionary<string, object> biInfo = basicBiInfo;
            Dictionary<string, string> adBiInfo = new Dictionary<string, string>();

            foreach (KeyValuePair<string, object> biInfoItem in biInfo)
            {
                // Skipping null values avoids calling ToString on null, so such a field is left
                // out of the result.
                if (biInfoItem.Key == null || biInfoItem.Value == null)
                {
                    continue;
                }

                adBiInfo.Add(biInfoItem.Key, biInfoItem.Value.ToString());
            }
            return adBiInfo;
        }
    }

    private void sendLoginBi()
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    /// <summary>
    /// Builds its own four-field dictionary instead of starting from basicBiInfo, then hands it to
    /// LogPurchase with the amount and the fixed CURRENCY.
    /// </summary>
    private void logPurchase(float dollar, string productId, string transactionId, string slot)
    {
        var biInfo = new Dictionary<string, object>();
        biInfo[KEY_PRODUCT_ID] = productId;
        biInfo[KEY_TRANSACTION_ID] = transactionId;
        biInfo[KEY_SLOT] = slot;
        // Read at call time, so the group reported is the one active when the purchase is logged.
        biInfo[KEY_GROUP] = Singleton<ZGameRuntime>.Instance.currentABTestGroup;
        Singleton<ZTrackingManager>.Instance.LogPurchase(dollar, CURRENCY, biInfo);
    }

    private void sendIapBi(string productId, string slot, float gemBefore)
    {
        // An unknown product id produces no record. Price and gem count come from the store table,
        // not from the event.
        ZTableIapStore.Entry storeItem = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(productId);
        if (storeItem == null)
        {
            return;
        }

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_SLOT, slot);
        biInfo.Add(KEY_PRODUCT_ID, productId);
        biInfo.Add(KEY_PRICE, storeItem.PurchaseDollar);
        biInfo.Add(KEY_GEM, storeItem.GemNum);
        biInfo.Add(KEY_GEM_BEFORE, gemBefore);
        // Each booster in the store entry is added as its own field, named after the booster, with
        // its count as the value.
        storeItem.ForAllBoosters((string boostName, int boostCount) => {
            biInfo.Add(boostName, boostCount);
        });
    }

    private void sendIapStepBi(string step, string productId, string transactionId)
    {
        // Writes step, product and transaction to the Unity console for each step event.
        Debug.LogFormat("bi iap {0} {1} {2}", step, productId, transactionId);

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendBeginnerBi()
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        // Each call increments and saves the persisted counter, so every beginner event counts as
        // one more show.
        int times = getShowBeginnerTimes();
    }

    private void sendClaimGemBi(long gemBefore, int gemAward, string gainType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendConsumeGemBi(long gemBefore, int cost, string costType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendClaimCoinBi(long coinAfter, int coinAward)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        adjustLevelAfterLevelCompleted(biInfo);
    }

    private void sendConsumeCoinBi(long coinAfter, int cost, string costType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendSettleLevelBi(bool success, int playTime, 
        int coinAward, int moveLeft, int moveLeftAward, long energyAfter, long coinAfter, 
        int levelStartTime, string flag, bool easyMode)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        adjustLevelAfterLevelCompleted(biInfo);
    }

    private void sendBoosterUseBi(string flag, string itemType, 
        int beforeNum, int afterNum)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendStoryBi(string storyId, int beauty, Dictionary<int, int> items)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        // Item ids and counts become string keys and string values. For example, {3: 2} gives the
        // field "3" with the value "2".
        JSONObject itemsJson = JSONObject.Create(JSONObject.Type.OBJECT);
        foreach (KeyValuePair<int, int> pair in items)
        {
            itemsJson.AddField(pair.Key.ToString(), pair.Value.ToString());
        }
    }

    private void sendFurnitureGroupBi(int furnitureGroupId)
    {
        // A group id missing from the table produces no record.
        ZTableFurnitureGroup.Entry entry = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
        if (entry == null)
        {
            return;
        }
        string costType = getCostType(entry.PriceType);
        // Price type 2 maps to "story", and its cost is reported as 0 whatever PriceNum holds. For
        // example, PriceType 2 with PriceNum 5 gives "story" and 0, while PriceType 1 with
        // PriceNum 5 gives "gem" and 5.
        int costNum = entry.PriceType == 2 ? 0 : entry.PriceNum;

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendFurnitureBi(int furnitureId)
    {
        ZTableFurniture.Entry entry = ZTableManager.Instance.GetFurnitureByID(furnitureId);
        if (entry == null)
        {
            return;
        }

        // Both are filled through ref by GetFurnitureShowPriceInfo and used only when that call
        // returns true.
        int priceType = -1;
        int priceNum = -1;
        // The price is resolved through ZGameTableTools rather than read from the entry. If no
        // price info can be found, no record is made.
        if (!ZGameTableTools.GetFurnitureShowPriceInfo(furnitureId, ref priceType, ref priceNum))
        {
            return;
        }

        string costType = getCostType(priceType);
        // Same rule as for groups: a story-type price (type 2) is reported with a cost of 0.
        int costNum = (priceType == 2) ? 0 : priceNum;

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendChangeFurnitureBi(ZTableFurniture.Entry previousFurnitureEntry,
        ZTableFurniture.Entry currentFurnitureEntry, int currentRoomBeauty)
    {
        // A null current entry produces no record. A null previous entry is allowed.
        if (currentFurnitureEntry == null)
        {
            return;
        }

        int afterBeauty = currentFurnitureEntry.Beauty;
        int beforeBeauty = 0;
        if (previousFurnitureEntry != null)
        {
            beforeBeauty = previousFurnitureEntry.Beauty;
        }
        // Works back to the room's beauty before the swap, assuming currentRoomBeauty already
        // includes the new piece. For example, room 120, new piece 30, old piece 10 gives 120 - 30
        // + 10 = 100. With no old piece it gives 90.
        int previousBeauty = currentRoomBeauty - afterBeauty + beforeBeauty;

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendRoomBi(ZRoomData roomData, ZRoomData previousRoomData)
    {
        if (roomData == null)
        {
            return;
        }

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendHouseBi(ZHouseData houseData)
    {
        if (houseData == null)
        {
            return;
        }

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendFbFirstLoginBi(string facebookId, string slot)
    {
        // The check and the save come before the record is built. A second login with the same id,
        // in this session or a later one, returns here.
        if (!isNewFacebookId(facebookId))
        {
            return;
        }

        // Saves the id to PlayerPrefs at once, so the first-login state survives a restart.
        addNewFacebookId(facebookId);

        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendChestOpenBi(string chestType, int chestId, string openType, int gemCost, long gemAfter, Dictionary<int, int> rewards)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        // A null or empty rewards dictionary is skipped. Otherwise, for example, {101: 5} becomes
        // the field "101" with the value "5".
        if (rewards != null && rewards.Count > 0)
        {
            JSONObject rewardJson = JSONObject.Create(JSONObject.Type.OBJECT);
            foreach (KeyValuePair<int, int> pair in rewards)
            {
                rewardJson.AddField(pair.Key.ToString(), pair.Value.ToString());
            }
        }
    }

    private void sendDailyQuestBi(int questId, int questType, int beforeActivity, int afterActivity, int rewardGem,
        int dailyActivity, int weeklyActivity)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendMonthlyBi(DateTime date, string itemAndCount, int monthSignInCount)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendMonthlyRewardBi(string itemAndCount)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendShareSendBi(string shareEntryId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendShareBackBi(string shareEntryId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendSystemTapBi(string systemType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    private void sendNotificationVisitBi(string pushId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
    }

    // 记录开始level
    private void handleStartGame(int levelId)
    {
        // Builds a one-field dictionary holding only the level and logs it with an event value of
        // 0. Levels the filter rejects produce nothing.
        if (shouldLevelBeRecorded(levelId))
        {
            Dictionary<string, object> levelBiInfo = new Dictionary<string, object>();
            levelBiInfo.Add(KEY_LEVEL, levelId);
            Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FUNNEL_START_LEVEL, 0f, levelBiInfo);
        }
    }

    // 记录结束level
    private void handleEndGame(int levelId)
    {
        // Mirrors handleStartGame with the end event name, so the start and end counts for a level
        // can be compared.
        if (shouldLevelBeRecorded(levelId))
        {
            Dictionary<string, object> levelBiInfo = new Dictionary<string, object>();
            levelBiInfo.Add(KEY_LEVEL, levelId);
            Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FUNNEL_END_LEVEL, 0f, levelBiInfo);
        }
    }

    /// <summary>
    /// Maps the numeric price types from the furniture tables: 0 to coin, 1 to gem, 2 to story, and
    /// anything else to the unknown value.
    /// </summary>
    private string getCostType(int priceType)
    {
        string costType;
        if (priceType == 0)
        {
            costType = COST_TYPE_COIN;
        }
        else if (priceType == 1)
        {
            costType = COST_TYPE_GEM;
        }
        else if (priceType == 2)
        {
            costType = COST_TYPE_STORY;
        }
        else
        {
            costType = COST_TYPE_UNKNOWN;
        }

        return costType;
    }

    // 读取看过的beginner次数
	private void handleShowBeginnerTimes()
    {
        // A missing key leaves the count at 0, so the first show after a fresh install is reported
        // as 1.
        if (PlayerPrefs.HasKey(KEY_LS_BEGINNER_TIMES))
        {
            m_showBeginnerTimes = PlayerPrefs.GetInt(KEY_LS_BEGINNER_TIMES);
        }
        else
        {
            m_showBeginnerTimes = 0;
        }
    }

    // 读取Facebook Ids.
    private void handleFacebookIds()
    {
        // With no stored value, the list stays as it was created, which is empty.
        if (!PlayerPrefs.HasKey(KEY_LS_FACEBOOK_IDS))
        {
            return;
        }

        string jsonString = PlayerPrefs.GetString(KEY_LS_FACEBOOK_IDS);
        // Parses the stored JSON. A value that is not an array leaves the current list untouched,
        // and Clear runs only after the array check passes.
        JSONObject obj = JSONObject.Create(jsonString);

        if (!obj.IsArray)
        {
            return;
        }

        m_facebookIds.Clear();
        for (int i = 0; i < obj.Count; i++)
        {
            m_facebookIds.Add(obj[i].ToString());
        }
    }

    // 判断是否是新的Facebook Id.
    private bool isNewFacebookId(string facebookId)
    {
        // List.Contains does an exact, case-sensitive string match by scanning the whole list.
        return !m_facebookIds.Contains(facebookId);
    }

    private void addNewFacebookId(string facebookId)
    {
        // Adding a duplicate does nothing and does not rewrite PlayerPrefs.
        if (m_facebookIds.Contains(facebookId))
        {
            return;
        }
        m_facebookIds.Add(facebookId);

        // Rebuilds the whole array from the list and stores it as one string, so the stored value
        // grows with every new id. Nothing here removes ids.
        JSONObject obj = JSONObject.Create(JSONObject.Type.ARRAY);

        foreach (string item in m_facebookIds)
        {
            obj.Add(item);
        }

        PlayerPrefs.SetString(KEY_LS_FACEBOOK_IDS, obj.ToString());
    }

    // 获取beginner新手礼包view出现的次数
    private int getShowBeginnerTimes()
    {
        // Pre-increments and saves at once, so the first call returns 1. The count persists
        // whatever happens to the record afterwards.
        m_showBeginnerTimes++;
        PlayerPrefs.SetInt(KEY_LS_BEGINNER_TIMES, m_showBeginnerTimes);
        return m_showBeginnerTimes;
    }

    private bool shouldLevelBeRecorded(int levelId)
    {
        // Records every level from 0 to 50, then multiples of 5 up to 100, plus 99, 199, 299, 499
        // and 999. For example, 37 and 75 are recorded, 73 and 150 are not, and 199 is. Negative
        // ids are always rejected.
        return levelId >= 0 && (levelId <=50 || (levelId % 5 == 0 && levelId <= 100)
            || levelId == 99 || levelId == 199 || levelId == 299 || levelId == 499 || levelId == 999);
    }

    private void adjustLevelAfterLevelCompleted(Dictionary<string, object> biInfo)
    {
    }
}
