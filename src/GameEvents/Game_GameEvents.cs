/*
 * Defines the game's event classes, each deriving from ZGameEventBase parameterised by itself, so
 * ZGameEventSystem, which keys listeners by an event's exact runtime type, treats every class as
 * its own event. Most classes pair public fields with a static Create that gets an instance from
 * ZGameEventBase's Create and fills the fields, mostly straight from the arguments. The rest
 * declare no data and signal by their type alone. Events that carry an Action let a listener hand
 * a result back, because ZGameEventSystem's Callback returns nothing, and the sender gets no reply
 * when no listener is registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameEvents {
    /// <summary>
    /// Carries one value of each of four kinds, and nothing records which of them a sender filled,
    /// so listeners and senders must agree on which values count.
    /// </summary>
    public class AniEvent : ZGameEventBase<AniEvent>
    {
        public int valueInt;
        public float valueFloat;
        public string valueString;
        public UnityEngine.Object valueObj;

        /// <summary>
        /// Only valueInt is required. Omitted arguments leave 0, an empty string and null, so a
        /// listener cannot tell an omitted float from an explicit 0.
        /// </summary>
        public static AniEvent Create(int valueInt, float valueFloat = 0, string valueString = "", UnityEngine.Object valueObj = null)
        {
            var ret = ZGameEventBase<AniEvent>.Create();
            ret.valueInt = valueInt;
            ret.valueFloat = valueFloat;
            ret.valueString = valueString;
            ret.valueObj = valueObj;
            return ret;
        }
    }

    public class AssetBundleDownloadChange : ZGameEventBase<AssetBundleDownloadChange>
    {
        public ZAssetBundleTask task;
        public string errorMsg;

        /// <summary>
        /// Both arguments are stored as given. errorMsg is not derived from the task, so any task
        /// may arrive with null or empty text.
        /// </summary>
        public static AssetBundleDownloadChange Create(ZAssetBundleTask task, string errorMsg)
        {
            var ret = ZGameEventBase<AssetBundleDownloadChange>.Create();
            ret.task = task;
            ret.errorMsg = errorMsg;
            return ret;
        }
    }

    public class ChangeUserLevel : ZGameEventBase<ChangeUserLevel>
    {
        public int delta;
        public string slot;

        /// <summary>
        /// delta and slot are passed through unchanged, with no check on delta's sign or range or
        /// on slot being null.
        /// </summary>
        public static ChangeUserLevel Create(int delta, string slot)
        {
            var ret = ZGameEventBase<ChangeUserLevel>.Create();
            ret.delta = delta;
            ret.slot = slot;
            return ret;
        }
    }

    public class DoPickAll : ZGameEventBase<DoPickAll>
    {
        public string type;

        public static DoPickAll Create(string type)
        {
            var ret = ZGameEventBase<DoPickAll>.Create();
            ret.type = type;
            return ret;
        }
    }

    public class GoldMultiply : ZGameEventBase<GoldMultiply>
    {
        public int multiply;

        /// <summary>
        /// The parameter mul is stored in multiply with no check, so 0 or negative values reach
        /// listeners unchanged.
        /// </summary>
        public static GoldMultiply Create(int mul)
        {
            var ret = ZGameEventBase<GoldMultiply>.Create();
            ret.multiply = mul;
            return ret;
        }
    }


    /// <summary>
    /// ClearCurrentRoomData and HideAllRoomUis carry no data, and their empty public constructors
    /// add nothing beyond the default one.
    /// </summary>
    public class ClearCurrentRoomData : ZGameEventBase<ClearCurrentRoomData>
    {
        public ClearCurrentRoomData()
        {
        }
    }

    public class HideAllRoomUis : ZGameEventBase<HideAllRoomUis>
    {
        public HideAllRoomUis()
        {
        }
    }

    public class FlyUserResourceAnim : ZGameEventBase<FlyUserResourceAnim>
    {
        public Vector3 fromPos;
        public int itemId;
        public Action onFinish;
        public int count;
        public FlyCurveType curveType;
        public bool isReverse;

        public static FlyUserResourceAnim Create(int itemId, Vector3 fromPos, long count, Action onFinish = null, bool isReverse = false)
        {
            var ret = ZGameEventBase<FlyUserResourceAnim>.Create();
            ret.fromPos = fromPos;
            ret.itemId = itemId;
            // onFinish defaults to null, so a listener has to check it before invoking it.
            ret.onFinish = onFinish;
            // No parameter sets curveType, so every event built here uses Line. A different curve
            // requires setting the field on the returned instance before sending it.
            ret.curveType = FlyCurveType.Line;
            ret.itemId = itemId;
            // count arrives as a long but the field is an int. In the default unchecked context
            // the cast keeps only the low 32 bits, so 3,000,000,000 becomes -1,294,967,296.
            ret.count = (int)count;
            ret.isReverse = isReverse;
            return ret;
        }
    }

    public class CameraControlEnable : ZGameEventBase<CameraControlEnable>
    {
        public bool enable;

        /// <summary>
        /// Enabling and disabling both travel as this one type, so a single listener receives both
        /// and must branch on enable.
        /// </summary>
        public static CameraControlEnable Create(bool enable)
        {
            var ins = ZGameEventBase<CameraControlEnable>.Create();
            ins.enable = enable;
            return ins;
        }
    }

    public class GameStart : ZGameEventBase<GameStart>
    {
        public GameStart() { }
    }

    public class GameToHome : ZGameEventBase<GameToHome>
    {
        public GameToHome() { }
    }

    public class GameQuit : ZGameEventBase<GameQuit>
    {
        public GameQuit() { }
    }

    public class GameAskForQuit : ZGameEventBase<GameAskForQuit>
    {
        public GameAskForQuit() { }
    }

    public class HomeSelectFurnitureGroup : ZGameEventBase<HomeSelectFurnitureGroup>
    {
        public ZFurnitureGroupView view;

        public static HomeSelectFurnitureGroup Create(ZFurnitureGroupView view)
        {
            var ret = ZGameEventBase<HomeSelectFurnitureGroup>.Create();
            ret.view = view;
            return ret;
        }
    }

    public class GDPRAgreed : ZGameEventBase<GDPRAgreed>
    {
        public GDPRAgreed() { }
    }

    public class GameTargetDisplayDialogClosed : ZGameEventBase<GameTargetDisplayDialogClosed>
    {
        public GameTargetDisplayDialogClosed() { }
    }

    public class GameMatchWaitForInput : ZGameEventBase<GameMatchWaitForInput>
    {
        public GameMatchWaitForInput() { }
    }

    public class GameMatchAnimDone : ZGameEventBase<GameMatchAnimDone>
    {
        public GameMatchAnimDone() { }
    }

    public class GameLevelPageStarted : ZGameEventBase<GameLevelPageStarted>
    {
        public string levelPageId;

        /// <summary>
        /// The parameter id is stored in levelPageId without any check.
        /// </summary>
        public static GameLevelPageStarted Create(string id)
        {
            var ret = ZGameEventBase<GameLevelPageStarted>.Create();
            ret.levelPageId = id;
            return ret;
        }
    }

    public class GoBackToMySweetHome : ZGameEventBase<GoBackToMySweetHome>
    {
        public GoBackToMySweetHome() { }
    }

    public class FinishDecorationSelect : ZGameEventBase<FinishDecorationSelect>
    {
        public bool confirmed;
        public ZFurnitureGroupView furnitureGroupView;
        public int selectShowId;
        /// <summary>
        /// panel is a Unity object. If it is destroyed before a listener runs, Unity's overloaded
        /// == makes it compare equal to null even though the field is still set.
        /// </summary>
        public UnityEngine.GameObject panel;

        /// <summary>
        /// All four values are positional with no defaults. confirmed is stored whether or not
        /// furnitureGroupView or panel is null.
        /// </summary>
        public static FinishDecorationSelect Create(bool confirmed, ZFurnitureGroupView furnitureGroupView, int selectShowId, UnityEngine.GameObject panel)
        {
            var ret = ZGameEventBase<FinishDecorationSelect>.Create();
            ret.confirmed = confirmed;
            ret.furnitureGroupView = furnitureGroupView;
            ret.selectShowId = selectShowId;
            ret.panel = panel;
            return ret;
        }
    }

    public class AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility : ZGameEventBase<AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility>
    {
        public bool decorationSelectPanelVisible;

        /// <summary>
        /// Visibility is sent as one bool, not as separate show and hide events, so one listener
        /// handles both states.
        /// </summary>
        public static AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility Create(bool decorationSelectPanelVisible)
        {
            var ret = ZGameEventBase<AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility>.Create();
            ret.decorationSelectPanelVisible = decorationSelectPanelVisible;
            return ret;
        }
    }

    /// <summary>
    /// FteTriggerNextOne names its string fteName, while FteStart and FteEnd use fteId. All three
    /// are plain strings passed through unchanged.
    /// </summary>
    public class FteTriggerNextOne : ZGameEventBase<FteTriggerNextOne>
    {
        public string fteName;

        public static FteTriggerNextOne Create(string fteName)
        {
            var ret = ZGameEventBase<FteTriggerNextOne>.Create();
            ret.fteName = fteName;
            return ret;
        }
    }

    /// <summary>
    /// FteStart and FteEnd carry the same single string. A listener that needs both must subscribe
    /// to each type, since dispatch matches the exact type.
    /// </summary>
    public class FteStart : ZGameEventBase<FteStart>
    {
        public string fteId;

        public static FteStart Create(string id)
        {
            var ret = ZGameEventBase<FteStart>.Create();
            ret.fteId = id;
            return ret;
        }
    }

    public class FteEnd : ZGameEventBase<FteEnd>
    {
        public string fteId;

        public static FteEnd Create(string id)
        {
            var ret = ZGameEventBase<FteEnd>.Create();
            ret.fteId = id;
            return ret;
        }
    }

    public class FteForceFinishAll : ZGameEventBase<FteForceFinishAll>
    {
        public FteForceFinishAll() { }
    }

    public class BeautyChangedDueToFurnitureGroupSelection : ZGameEventBase<BeautyChangedDueToFurnitureGroupSelection>
    {
        public int beautyValueDelta;

        /// <summary>
        /// beautyValueDelta is stored as given, so negative values reach listeners unchanged.
        /// </summary>
        public static BeautyChangedDueToFurnitureGroupSelection Create(int beautyValueDelta)
        {
            var ret = ZGameEventBase<BeautyChangedDueToFurnitureGroupSelection>.Create();
            ret.beautyValueDelta = beautyValueDelta;
            return ret;
        }
    }

    public class FurnitureGroupUnlocked : ZGameEventBase<FurnitureGroupUnlocked>
    {
        public ZFurnitureGroupData furnitureGroupData;

        public static FurnitureGroupUnlocked Create(ZFurnitureGroupData furnitureGroupData)
        {
            var ret = ZGameEventBase<FurnitureGroupUnlocked>.Create();
            ret.furnitureGroupData = furnitureGroupData;
            return ret;
        }
    }

    /// <summary>
    /// Identifies a product by an int id plus a slot string, while IAP_Purchase_Success and
    /// IAP_PurchaseVerified use string product ids. Nothing here converts between the two.
    /// </summary>
    public class IAP_BuyProduct : ZGameEventBase<IAP_BuyProduct>
    {
        public int id;
        public string slot;
        public static IAP_BuyProduct Create(int id, string slot)
        {
            var ret = ZGameEventBase<IAP_BuyProduct>.Create();
            ret.id = id;
            ret.slot = slot;
            return ret;
        }
    }

    /// <summary>
    /// IAP_PurchaseSuccess, IAP_PurchaseSuccessFinal and IAP_Purchase_Success are three distinct
    /// types. A listener added for one receives none of the others, because ZGameEventSystem.Do
    /// matches the exact runtime type.
    /// </summary>
    public class IAP_PurchaseSuccess : ZGameEventBase<IAP_PurchaseSuccess>
    {
        public int id;
        public static IAP_PurchaseSuccess Create(int id)
        {
            var ret = ZGameEventBase<IAP_PurchaseSuccess>.Create();
            ret.id = id;
            return ret;
        }
    }

    public class IAP_PurchaseSuccessFinal : ZGameEventBase<IAP_PurchaseSuccessFinal>
    {
        public int id;

        public static IAP_PurchaseSuccessFinal Create(int id)
        {
            var ret = ZGameEventBase<IAP_PurchaseSuccessFinal>.Create();
            ret.id = id;
            return ret;
        }
    }
    public class IAP_Purchase_Success : ZGameEventBase<IAP_Purchase_Success>
    {
        public string productID;

        public static IAP_Purchase_Success Create(string id)
        {
            var ret = ZGameEventBase<IAP_Purchase_Success>.Create();
            ret.productID = id;
            return ret;
        }
    }

    public class FinishM3Level : ZGameEventBase<FinishM3Level>
    {
        public int level;

        public static FinishM3Level Create(int level)
        {
            var ret = ZGameEventBase<FinishM3Level>.Create();
            ret.level = level;
            return ret;
        }
    }

    public class IAP_PurchaseVerified : ZGameEventBase<IAP_PurchaseVerified>
    {
        public string productId;
        public string tranId;
        /// <summary>
        /// onExecuted lets a listener report a bool back to the sender. If no listener is
        /// registered, Do returns and nothing ever calls it.
        /// </summary>
        public Action<bool> onExecuted;
        /// <summary>
        /// Argument order is productId then tranId. IAP_PurchaseVerifyFail.Create takes
        /// transactionId first, so the same two strings passed in the same order to both end up
        /// swapped in one of them.
        /// </summary>
        public static IAP_PurchaseVerified Create(string productId, string tranId, Action<bool> onExecuted)
        {
            var ret = ZGameEventBase<IAP_PurchaseVerified>.Create();
            ret.productId = productId;
            ret.tranId = tranId;
            ret.onExecuted = onExecuted;
            return ret;
        }

    }
    public class IAP_PurchaseVerifyFail : ZGameEventBase<IAP_PurchaseVerifyFail>
    {
        public string transactionId;
        public string productId;
        public string error;

        /// <summary>
        /// Takes transactionId before productId, the reverse of IAP_PurchaseVerified.Create. All
        /// three parameters are strings, so a swap compiles without warning.
        /// </summary>
        public static IAP_PurchaseVerifyFail Create(string transactionId, string productId, string error)
        {
            var ret = ZGameEventBase<IAP_PurchaseVerifyFail>.Create();
            ret.transactionId = transactionId;
            ret.productId = productId;
            ret.error = error;
            return ret;
        }
    }

}

namespace GameEvents {
    public class IAP_Init : ZGameEventBase<IAP_Init>
    {
        public string uid;
        public static IAP_Init Create(string uid)
        {
            var ret = ZGameEventBase<IAP_Init>.Create();
            ret.uid = uid;
            return ret;
        }
    }

    /// <summary>
    /// IAP_InitSuccess and the three BeginnerPack events declare no members. An instance comes from
    /// ZGameEventBase's own Create, as the factories here use it.
    /// </summary>
    public class IAP_InitSuccess : ZGameEventBase<IAP_InitSuccess>
    {
    }

    public class BeginnerPackDialogClosed : ZGameEventBase<BeginnerPackDialogClosed>
    {
    }

    public class BeginnerPackClearPref : ZGameEventBase<BeginnerPackClearPref>
    {
    }

    public class BeginnerPackShowDialog : ZGameEventBase<BeginnerPackShowDialog>
    {
    }

    public class BoosterChange : ZGameEventBase<BoosterChange>
    {
        public string boosterId;
        public int changeCount;

        public static BoosterChange Create(string id, int count)
        {
            var ret = ZGameEventBase<BoosterChange>.Create();
            ret.boosterId = id;
            ret.changeCount = count;
            return ret;
        }
    }

    public class CameraSetState : ZGameEventBase<CameraSetState>
    {
        /// <summary>
        /// Reset is 0 and LookAt is 1 by declaration order, so an opType left at its default value
        /// is Reset.
        /// </summary>
        public enum OPType
        {
            Reset,
            LookAt,
        }

        public OPType opType;
        public Vector3 pos;
        public Vector3 forward;
        public Action callback;
        public float distance;
        public float duration;

        /// <summary>
        /// Only callback is optional. pos, forward, distance and duration must be given even for
        /// Reset, and they are stored whatever opType is.
        /// </summary>
        public static CameraSetState Create(OPType opType, Vector3 pos, Vector3 forward,
            float distance, float duration, Action callback = null)
        {
            var ret = ZGameEventBase<CameraSetState>.Create();
            ret.opType = opType;
            ret.pos = pos;
            ret.forward = forward;
            ret.distance = distance;
            ret.duration = duration;
            ret.callback = callback;

            return ret;
        }
    }

    public class ChestReardPicked : ZGameEventBase<ChestReardPicked>
    {
        public int rewardIdx;
        public int cardIndex;

        /// <summary>
        /// rewardIdx and cardIndex are both positional ints, so swapping them compiles. They are
        /// stored as given.
        /// </summary>
        public static ChestReardPicked Create(int rewardIdx, int cardIndex)
        {
            var ret = ZGameEventBase<ChestReardPicked>.Create();
            ret.rewardIdx = rewardIdx;
            ret.cardIndex = cardIndex;
            return ret;
        }
    }

    public class ChestStatusUpdated : ZGameEventBase<ChestStatusUpdated>
    {
        public ChestStatusUpdated() { }
    }

    public class CloseTip : ZGameEventBase<CloseTip> { }

    public class ClearRoomCache : ZGameEventBase<ClearRoomCache>
    {
        public int filterId;

        /// <summary>
        /// The argument roomId is stored in filterId, which is the only field.
        /// </summary>
        public static ClearRoomCache Create(int roomId)
        {
            var ret = ZGameEventBase<ClearRoomCache>.Create();
            ret.filterId = roomId;
            return ret;
        }
    }

    public class CheckRoomIsLoad : ZGameEventBase<CheckRoomIsLoad>
    {
        public Action<bool> callBack;
        public int roomId;
        /// <summary>
        /// callBack lets a listener answer with a bool. If CheckRoomIsLoad has no listeners, Do
        /// returns without calling anything, so the sender gets no reply and must not wait on one.
        /// </summary>
        public static CheckRoomIsLoad Create(int roomId, Action<bool> callBack)
        {
            var ret = ZGameEventBase<CheckRoomIsLoad>.Create();
            ret.callBack = callBack;
            ret.roomId = roomId;
            return ret;
        }
    }

    public class CheckUserOffline : ZGameEventBase<CheckUserOffline>
    {
        public Action<bool> callback;
        /// <summary>
        /// As with CheckRoomIsLoad, the answer arrives only through callback, and only if some
        /// listener invokes it.
        /// </summary>
        public static CheckUserOffline Create(Action<bool> callback)
        {
            var ret = ZGameEventBase<CheckUserOffline>.Create();
            ret.callback = callback;
            return ret;
        }
    }

    public class CanSendHeartToFriend : ZGameEventBase<CanSendHeartToFriend>
    {
        public string fbUserId;
        public Action<bool> callback;
        /// <summary>
        /// fbUserId and the reply callback are stored as given. A null callback is not rejected, so
        /// a listener must check it before answering.
        /// </summary>
        public static CanSendHeartToFriend Create(string fbUserId, Action<bool> callback)
        {
            var ret = ZGameEventBase<CanSendHeartToFriend>.Create();
            ret.fbUserId = fbUserId;
            ret.callback = callback;
            return ret;
        }
    }

    public class ClaimDailyTaskChest : ZGameEventBase<ClaimDailyTaskChest>
    {
        public int chestId;

        public static ClaimDailyTaskChest Create(int chestId)
        {
            var ret = ZGameEventBase<ClaimDailyTaskChest>.Create();
            ret.chestId = chestId;
            return ret;
        }
    }

    public class ClaimDailyTaskActivity : ZGameEventBase<ClaimDailyTaskActivity>
    {
        public int taskId;

        public static ClaimDailyTaskActivity Create(int taskId)
        {
            var ret = ZGameEventBase<ClaimDailyTaskActivity>.Create();
            ret.taskId = taskId;
            return ret;
        }
    }
    public class ClaimLevelChest : ZGameEventBase<ClaimLevelChest>
    {
        public int chestId;
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy, so changes the caller makes after
        /// Create are visible to listeners.
        /// </summary>
        public Dictionary<int, int> pickedRewards;

        public static ClaimLevelChest Create(int chestId, Dictionary<int, int> pickedRewards)
        {
            var ret = ZGameEventBase<ClaimLevelChest>.Create();
            ret.chestId = chestId;
            ret.pickedRewards = pickedRewards;
            return ret;
        }
    }

    public class ClaimMonthlySignInBonus : ZGameEventBase<ClaimMonthlySignInBonus>
    {        
    }

    public class DailyChestIsOpen : ZGameEventBase<DailyChestIsOpen>
    {
        public System.Action<bool> callBack;
        /// <summary>
        /// The open state comes back only through callBack. With no listener registered, nothing
        /// calls it.
        /// </summary>
        public static DailyChestIsOpen Create(System.Action<bool> callBack)
        {
            var ret = ZGameEventBase<DailyChestIsOpen>.Create();
            ret.callBack = callBack;
            return ret;
        }
    }

    public class DailyChestSetOpen : ZGameEventBase<DailyChestSetOpen>
    {
    }

    public class DailyQuestDialogClose : ZGameEventBase<DailyQuestDialogClose>{}

    public class DailyTaskActivityRefreshed : ZGameEventBase<DailyTaskActivityRefreshed> { }

    public class DailyTaskProgressUpdated : ZGameEventBase<DailyTaskProgressUpdated>
    {
        public int taskId;
        public int taskProgress;

        /// <summary>
        /// taskId then taskProgress, both ints. A swapped pair compiles and is stored as given.
        /// </summary>
        public static DailyTaskProgressUpdated Create(int taskId, int taskProgress)
        {
            var ret = ZGameEventBase<DailyTaskProgressUpdated>.Create();
            ret.taskId = taskId;
            ret.taskProgress = taskProgress;
            return ret;
        }
    }

    public class DailyTaskProgressAdded : ZGameEventBase<DailyTaskProgressAdded>
    {
        public int taskId;
        public int deltaProgress;

        /// <summary>
        /// A separate type from DailyTaskProgressUpdated, so the two have independent listener
        /// lists. deltaProgress is stored with no check on sign or size.
        /// </summary>
        public static DailyTaskProgressAdded Create(int taskId, int deltaProgress)
        {
            var ret = ZGameEventBase<DailyTaskProgressAdded>.Create();
            ret.taskId = taskId;
            ret.deltaProgress = deltaProgress;
            return ret;
        }
    }

    public class DailyTaskProgressAccomplished : ZGameEventBase<DailyTaskProgressAccomplished>
    {
        public int taskId;

        public static DailyTaskProgressAccomplished Create(int taskId)
        {
            var ret = ZGameEventBase<DailyTaskProgressAccomplished>.Create();
            ret.taskId = taskId;
            return ret;
        }
    }

    public class DailyTaskListRefresh : ZGameEventBase<DailyTaskListRefresh> {

        public int taskId;

        public static DailyTaskListRefresh Create(int taskId)
        {
            var ret = ZGameEventBase<DailyTaskListRefresh>.Create();
            ret.taskId = taskId;
            return ret;
        }
    }

    public class DailyTaskListRefreshAll : ZGameEventBase<DailyTaskListRefreshAll>
    { }

    /// <summary>
    /// DailyTaskFilter and DailyTaskGo carry the same ZTableDailyQuest.Entry payload. Because they
    /// are different types, each has its own listeners.
    /// </summary>
    public class DailyTaskFilter : ZGameEventBase<DailyTaskFilter>
    {
        public ZTableDailyQuest.Entry cfg;
        public static DailyTaskFilter Create(ZTableDailyQuest.Entry cfg)
        {
            var ret = ZGameEventBase<DailyTaskFilter>.Create();
            ret.cfg = cfg;
            return ret;
        }
    }

    public class DailyTaskGo : ZGameEventBase<DailyTaskGo>
    {
        public ZTableDailyQuest.Entry cfg;
        public static DailyTaskGo Create(ZTableDailyQuest.Entry cfg)
        {
            var ret = ZGameEventBase<DailyTaskGo>.Create();
            ret.cfg = cfg;
            return ret;
        }
    }

    public class DebugAdminResponce : ZGameEventBase<DebugAdminResponce>
    {
        public string cmd;
        public string resp;

        public static DebugAdminResponce Create(string cmd, string resp)
        {
            var ret = ZGameEventBase<DebugAdminResponce>.Create();
            ret.cmd = cmd;
            ret.resp = resp;
            return ret;
        }
    }

    public class DebugSetValue : ZGameEventBase<DebugSetValue>
    {
        public string key;
        public string value;

        public static DebugSetValue Create(string key, string value)
        {
            var ret = ZGameEventBase<DebugSetValue>.Create();
            ret.key = key;
            ret.value = value;
            return ret;
        }
    }

    public class DebugSaveData : ZGameEventBase<DebugSaveData> { }

    public class DebugLoadData : ZGameEventBase<DebugLoadData> { }

    public class DontRateIt : ZGameEventBase<DontRateIt> { }

    public class DownloadRoom : ZGameEventBase<DownloadRoom>
    {
        public int taskId;
        public ZTableRoom.Entry entry;
        public System.Action<int> callBack;

        /// <summary>
        /// callBack takes an int from whichever listener handles the download. taskId and entry are
        /// stored as given.
        /// </summary>
        public static DownloadRoom Create(int taskId, ZTableRoom.Entry entry, System.Action<int> callBack)
        {
            var ret = ZGameEventBase<DownloadRoom>.Create();
            ret.taskId = taskId;
            ret.entry = entry;
            ret.callBack = callBack;
            return ret;
        }
    }

    public class DumpRateInfo : ZGameEventBase<DumpRateInfo>
    {
        public DumpRateInfo() { }
    }

    public class EnterFriendRoom : ZGameEventBase<EnterFriendRoom>
    {
        public ZSocial.FriendInfo friendInfo;

        public static EnterFriendRoom Create(ZSocial.FriendInfo friendInfo)
        {
            var ret = ZGameEventBase<EnterFriendRoom>.Create();
            ret.friendInfo = friendInfo;
            return ret;
        }

    }

    public class Gem2Coin : ZGameEventBase<Gem2Coin>
    {
        public long CurrentCoin;
        public long CurrentGem;

        /// <summary>
        /// Stores coin and gem as longs in CurrentCoin and CurrentGem with no narrowing, unlike the
        /// int count in FlyUserResourceAnim.
        /// </summary>
        public static Gem2Coin Create(long coin, long gem)
        {
            var ret = ZGameEventBase<Gem2Coin>.Create();
            ret.CurrentCoin = coin;
            ret.CurrentGem = gem;
            return ret;
        }
    }

    public class GameVersionUpdate : ZGameEventBase<GameVersionUpdate>
    {
        public bool force;

        /// <summary>
        /// force is the only payload, so one type covers both the forced and the optional case.
        /// </summary>
        public static GameVersionUpdate Create(bool force)
        {
            var ret = ZGameEventBase<GameVersionUpdate>.Create();
            ret.force = force;
            return ret;
        }

    }

    public class GetLoginStatus : ZGameEventBase<GetLoginStatus>
    {
        public Action<ZLoginLogic.LoginState> callback;

        /// <summary>
        /// The listener replies with a ZLoginLogic.LoginState through callback. When no listener is
        /// registered, nothing calls it.
        /// </summary>
        public static GetLoginStatus Create(Action<ZLoginLogic.LoginState> callback)
        {
            var ret = ZGameEventBase<GetLoginStatus>.Create();
            ret.callback = callback;
            return ret;
        }
    }

    public class GroupTableReloaded : ZGameEventBase<GroupTableReloaded> {}

    public class HomeToMatch : ZGameEventBase<HomeToMatch>
    {
        public HomeToMatch() { }
    }

    public class FacebookVerifiedFailed: ZGameEventBase<FacebookVerifiedFailed>
    {
        public FacebookVerifiedFailed() { }
    }

}
