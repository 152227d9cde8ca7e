/*
 * Defines the game's event payload types, plus one nested enum. Each class derives from
 * ZGameEventBase with itself as the type argument, so the inherited parameterless Create returns
 * an instance already typed as that class. Each static Create overload or named factory gets an
 * instance that way, copies its arguments into public fields and returns it, and leaves sending
 * and handling to other code. Classes with no fields carry nothing beyond their own type. Many
 * payloads carry a delegate instead of a result field, so an answer to a query-style event can
 * reach the sender only through that delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents
{
    /// <summary>
    /// Holds the three strings exactly as given. A null or empty error is passed on unchanged, and
    /// the receiver decides what it means.
    /// </summary>
    public class IAP_PurchaseVerifyPending : ZGameEventBase<IAP_PurchaseVerifyPending>
    {
        public string transactionId;
        public string productId;
        public string error;

        /// <summary>
        /// The argument-free Create() call inside resolves to the inherited factory, not to this
        /// overload, because this overload needs three arguments and so cannot be applied to zero.
        /// Every factory below uses the same overload resolution. It works because each one has at
        /// least one required parameter.
        /// </summary>
        public static IAP_PurchaseVerifyPending Create(string transactionId, string productId, string error)
        {
            var e = Create();
            e.transactionId = transactionId;
            e.productId = productId;
            e.error = error;
            return e;
        }
    }

    /// <summary>
    /// Has no fields: the event's type is its whole payload.
    /// </summary>
    public class IAP_RestoreTransaction_Success : ZGameEventBase<IAP_RestoreTransaction_Success>
    {
    }

    public class IAP_SetUserId : ZGameEventBase<IAP_SetUserId>
    {
        public string uid;

        public static IAP_SetUserId Create(string uid)
        {
            var e = Create();
            e.uid = uid;
            return e;
        }
    }

    /// <summary>
    /// Pairs a room table entry with a callback taking a ZAssetBundleTask and a bool. The event
    /// only stores the delegate, so when it is invoked and what the bool means are up to whichever
    /// handler reads it.
    /// </summary>
    public class InitRoomDownloadState : ZGameEventBase<InitRoomDownloadState>
    {
        public Action<ZAssetBundleTask, bool> callBack;
        public ZTableRoom.Entry entry;

        public static InitRoomDownloadState Create(ZTableRoom.Entry entry, Action<ZAssetBundleTask, bool> callback)
        {
            var e = Create();
            e.entry = entry;
            e.callBack = callback;
            return e;
        }
    }

    /// <summary>
    /// Stores the caller's array reference, not a copy. Changes the sender makes to the array after
    /// Create stay visible to anyone holding the event.
    /// </summary>
    public class IntroClickTarget : ZGameEventBase<IntroClickTarget>
    {
        public string[] intros;
        public bool isMask;

        public static IntroClickTarget Create(string[] i, bool mask)
        {
            var e = Create();
            e.intros = i;
            e.isMask = mask;
            return e;
        }
    }

    public class IntroEnable : ZGameEventBase<IntroEnable>
    {
        public bool enable;
        public ZIntroManager.Group group;

        /// <summary>
        /// Takes group before enable, the reverse of the field declaration order. Callers must
        /// follow the parameter list, not the field layout.
        /// </summary>
        public static IntroEnable Create(ZIntroManager.Group group, bool enable)
        {
            var e = Create();
            e.group = group;
            e.enable = enable;
            return e;
        }
    }

    public class IntroLoad : ZGameEventBase<IntroLoad>
    {
        public bool enable;
        public ZIntroManager.Group group;
        public bool ignoreFinish;

        /// <summary>
        /// ignoreFinish and enable are adjacent bool parameters, so swapping them at a call site
        /// still compiles and silently flips both meanings. Use named arguments when calling.
        /// </summary>
        public static IntroLoad Create(ZIntroManager.Group group, bool ignoreFinish, bool enable)
        {
            var e = Create();
            e.group = group;
            e.ignoreFinish = ignoreFinish;
            e.enable = enable;
            return e;
        }
    }

    /// <summary>
    /// Holds one flag, clear. The shown code gives no meaning to either value.
    /// </summary>
    public class IntroPause : ZGameEventBase<IntroPause>
    {
        public bool clear;

        public static IntroPause Create(bool clear)
        {
            var e = Create();
            e.clear = clear;
            return e;
        }
    }

    public class IntroResume : ZGameEventBase<IntroResume>
    {
    }

    public class IntroReverseStep : ZGameEventBase<IntroReverseStep>
    {
    }

    /// <summary>
    /// One payload class for many trigger kinds. Each named factory fixes the trigger value and
    /// chooses which of info and group to fill. info can hold a dialog name, a bridge name, a step
    /// name, a page id or a group name, depending on the factory, so its meaning is known only
    /// together with trigger.
    /// </summary>
    public class IntroTrigger : ZGameEventBase<IntroTrigger>
    {
        public string info;
        public ZIntroManager.Group group;
        public ZIntroManager.Trigger trigger;

        /// <summary>
        /// The general form of the named factories below. It writes trigger and info, with info
        /// null when omitted, but never writes group. For example,
        /// Create(ZIntroManager.Trigger.RoomLoaded) sets the same trigger as RoomLoaded(), and also
        /// writes info.
        /// </summary>
        public static IntroTrigger Create(ZIntroManager.Trigger t, string info = null)
        {
            var e = Create();
            e.trigger = t;
            e.info = info;
            return e;
        }

        /// <summary>
        /// Sets the DialogPush trigger and puts the given name in info. group is left untouched.
        /// </summary>
        public static IntroTrigger DialogPush(string name)
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.DialogPush;
            e.info = name;
            return e;
        }

        public static IntroTrigger BridgeTriggered(string name)
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.BridgeTriggered;
            e.info = name;
            return e;
        }

        /// <summary>
        /// StepFinished is the only factory in this class that writes group. Receivers that read
        /// group should expect it to be filled by this trigger kind.
        /// </summary>
        public static IntroTrigger StepFinished(string name, ZIntroManager.Group gp)
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.StepFinished;
            e.info = name;
            e.group = gp;
            return e;
        }

        /// <summary>
        /// Writes only trigger. info and group keep whatever values the inherited Create produced,
        /// and the same holds for every other argument-free factory in this class.
        /// </summary>
        public static IntroTrigger RoomLoaded()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.RoomLoaded;
            return e;
        }

        /// <summary>
        /// The page id goes into the generic info string, not into a dedicated field.
        /// </summary>
        public static IntroTrigger GamePageEntered(string pageId)
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.GamePageEntered;
            e.info = pageId;
            return e;
        }

        public static IntroTrigger PhotoButtonShown()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.PhotoButtonShown;
            return e;
        }

        public static IntroTrigger BoosterItemExpanded()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.BoosterItemExpanded;
            return e;
        }

        public static IntroTrigger HomeAnimDone()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.HomeAnimDone;
            return e;
        }

        public static IntroTrigger FurnitureUpdated()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.FurnitureUpdated;
            return e;
        }

        public static IntroTrigger BeautyValueAchieved()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.BeautyValueAchieved;
            return e;
        }

        /// <summary>
        /// The group name travels as a string in info, not in the ZIntroManager.Group field. Anyone
        /// matching by group must compare names, not the group value.
        /// </summary>
        public static IntroTrigger GroupFinished(string groupName)
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.GroupFinished;
            e.info = groupName;
            return e;
        }

        /// <summary>
        /// Sets a ZIntroManager.Trigger member. It is unrelated to the separate
        /// MainDecorationSelectOpened event class later in this file, even though the names match.
        /// </summary>
        public static IntroTrigger MainDecorationSelectOpened()
        {
            var e = Create();
            e.trigger = ZIntroManager.Trigger.MainDecorationSelectOpened;
            return e;
        }
    }

    /// <summary>
    /// Same shape as IntroUpdateTouchable: an array of intro names plus a RectTransform. Only the
    /// class type tells a receiver whether the area is for highlighting or for touch.
    /// </summary>
    public class IntroUpdateHighlight : ZGameEventBase<IntroUpdateHighlight>
    {
        public RectTransform area;
        public string[] intros;

        /// <summary>
        /// Takes the array first and the RectTransform second. The order in which the two fields
        /// are assigned has no effect.
        /// </summary>
        public static IntroUpdateHighlight Create(string[] i, RectTransform r)
        {
            var e = Create();
            e.area = r;
            e.intros = i;
            return e;
        }
    }

    public class IntroUpdateTouchable : ZGameEventBase<IntroUpdateTouchable>
    {
        public RectTransform area;
        public string[] intros;

        public static IntroUpdateTouchable Create(string[] i, RectTransform r)
        {
            var e = Create();
            e.area = r;
            e.intros = i;
            return e;
        }
    }

    /// <summary>
    /// The list counterpart of IsCoordValidInFTE. Both report through a single Action&lt;bool&gt;,
    /// so a receiver gives one bool for the whole list, not one per coordinate.
    /// </summary>
    public class IsCoordsValidInFTE : ZGameEventBase<IsCoordsValidInFTE>
    {
        public List<TaldaVel.ZCoordinate> coords;
        public Action<bool> validCallback;

        /// <summary>
        /// The list is stored by reference. A null or empty list is passed on as given, with no
        /// check here.
        /// </summary>
        public static IsCoordsValidInFTE Create(List<TaldaVel.ZCoordinate> coords, Action<bool> validCallback)
        {
            var e = Create();
            e.coords = coords;
            e.validCallback = validCallback;
            return e;
        }
    }

    public class IsCoordValidInFTE : ZGameEventBase<IsCoordValidInFTE>
    {
        public TaldaVel.ZCoordinate coord;
        public Action<bool> validCallback;

        public static IsCoordValidInFTE Create(TaldaVel.ZCoordinate coord, Action<bool> validCallback)
        {
            var e = Create();
            e.coord = coord;
            e.validCallback = validCallback;
            return e;
        }
    }

    /// <summary>
    /// A query event. It has no result field, so whatever a handler decides can reach the sender
    /// only by invoking callback.
    /// </summary>
    public class IsInGame : ZGameEventBase<IsInGame>
    {
        public Action<bool> callback;

        public static IsInGame Create(Action<bool> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class IsInMySweetHome : ZGameEventBase<IsInMySweetHome>
    {
        /// <summary>
        /// The callback takes two values, a bool and a ZOwnedHousesData, so one reply delivers both
        /// the answer and the related data.
        /// </summary>
        public Action<bool, ZOwnedHousesData> callback;

        public static IsInMySweetHome Create(Action<bool, ZOwnedHousesData> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class IsOpenDialogInStoryEnd : ZGameEventBase<IsOpenDialogInStoryEnd>
    {
        public int currentStep;
        public Action<bool> callback;

        /// <summary>
        /// currentStep is stored unchecked, so any int, including negative values, is passed on.
        /// </summary>
        public static IsOpenDialogInStoryEnd Create(int currentStep, Action<bool> callback)
        {
            var e = Create();
            e.currentStep = currentStep;
            e.callback = callback;
            return e;
        }
    }

    public class IsProcessingConflict : ZGameEventBase<IsProcessingConflict>
    {
        public Action<bool> callback;

        public static IsProcessingConflict Create(Action<bool> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class IsUIElementsHiddenByStory : ZGameEventBase<IsUIElementsHiddenByStory>
    {
        public Action<bool> callback;

        public static IsUIElementsHiddenByStory Create(Action<bool> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    /// <summary>
    /// Unlike most query events here, the callback parameter defaults to null. A null callback is a
    /// normal value for this event and needs a check before it is invoked.
    /// </summary>
    public class LoadBundle : ZGameEventBase<LoadBundle>
    {
        public Action<string, IAssetLoader> callback;
        public string bundleName;

        public static LoadBundle Create(string bundleName, Action<string, IAssetLoader> callback = null)
        {
            var e = Create();
            e.bundleName = bundleName;
            e.callback = callback;
            return e;
        }
    }

    /// <summary>
    /// Same fields and factory shape as ScreenFade: a direction flag plus an Action. Only the class
    /// type tells a receiver which fade is meant.
    /// </summary>
    public class LoadingFade : ZGameEventBase<LoadingFade>
    {
        public Action callBack;
        public bool fadeIn;

        public static LoadingFade Create(bool fadeIn, Action callBack)
        {
            var e = Create();
            e.fadeIn = fadeIn;
            e.callBack = callBack;
            return e;
        }
    }

    public class LoadingFinish : ZGameEventBase<LoadingFinish>
    {
    }

    public class LoadLocalUserData : ZGameEventBase<LoadLocalUserData>
    {
    }

    /// <summary>
    /// Another query event whose bool answer comes back only through callback.
    /// </summary>
    public class LoginEnsureToken : ZGameEventBase<LoginEnsureToken>
    {
        public Action<bool> callback;

        public static LoginEnsureToken Create(Action<bool> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class LoginFinished : ZGameEventBase<LoginFinished>
    {
    }

    /// <summary>
    /// Carries a list of ids. MailConsumeOne carries a single id, so a sender picks the class by
    /// how many mails are involved.
    /// </summary>
    public class MailConsume : ZGameEventBase<MailConsume>
    {
        public List<string> ids;

        public static MailConsume Create(List<string> ids)
        {
            var e = Create();
            e.ids = ids;
            return e;
        }
    }

    public class MailConsumeOne : ZGameEventBase<MailConsumeOne>
    {
        public string id;

        public static MailConsumeOne Create(string id)
        {
            var e = Create();
            e.id = id;
            return e;
        }
    }

    /// <summary>
    /// Holds one int, count, stored without any range check.
    /// </summary>
    public class MailCount : ZGameEventBase<MailCount>
    {
        public int count;

        public static MailCount Create(int count)
        {
            var e = Create();
            e.count = count;
            return e;
        }
    }

    public class MailFetchFromServer : ZGameEventBase<MailFetchFromServer>
    {
    }

    public class MailRead : ZGameEventBase<MailRead>
    {
        public List<string> ids;

        public static MailRead Create(List<string> ids)
        {
            var e = Create();
            e.ids = ids;
            return e;
        }
    }

    /// <summary>
    /// A single recipient string. MailSendMultiple keeps the same content type but takes a list of
    /// recipients.
    /// </summary>
    public class MailSend : ZGameEventBase<MailSend>
    {
        public ZJson.MailContent mailContent;
        public string to;

        public static MailSend Create(ZJson.MailContent mailContent, string to)
        {
            var e = Create();
            e.mailContent = mailContent;
            e.to = to;
            return e;
        }
    }

    /// <summary>
    /// Carries only recipients and no content object, unlike MailSend and MailSendMultiple.
    /// </summary>
    public class MailSendEnergy : ZGameEventBase<MailSendEnergy>
    {
        public List<string> to;

        public static MailSendEnergy Create(List<string> to)
        {
            var e = Create();
            e.to = to;
            return e;
        }
    }

    public class MailSendMultiple : ZGameEventBase<MailSendMultiple>
    {
        public ZJson.MailContent mailContent;
        public List<string> to;

        public static MailSendMultiple Create(ZJson.MailContent mailContent, List<string> to)
        {
            var e = Create();
            e.mailContent = mailContent;
            e.to = to;
            return e;
        }
    }

    public class MailShowDialog : ZGameEventBase<MailShowDialog>
    {
    }

    public class MainAnimHintPlay : ZGameEventBase<MainAnimHintPlay>
    {
    }

    public class MainDecorationSelectOpened : ZGameEventBase<MainDecorationSelectOpened>
    {
    }

    public class MonthlySignIn : ZGameEventBase<MonthlySignIn>
    {
    }

    public class MonthlySignInBonusClaimed : ZGameEventBase<MonthlySignInBonusClaimed>
    {
        public int itemId;

        public static MonthlySignInBonusClaimed Create(int itemId)
        {
            var e = Create();
            e.itemId = itemId;
            return e;
        }
    }

    public class MonthlySignInDataClaimed : ZGameEventBase<MonthlySignInDataClaimed>
    {
        public int claimedDay;
        public int itemId;

        /// <summary>
        /// claimedDay and itemId are two adjacent int parameters, so swapping them compiles without
        /// error. Keep the declared order.
        /// </summary>
        public static MonthlySignInDataClaimed Create(int claimedDay, int itemId)
        {
            var e = Create();
            e.claimedDay = claimedDay;
            e.itemId = itemId;
            return e;
        }
    }

    /// <summary>
    /// Replies through callback with a ZNetworkLogic.ReconnectEnv. The event itself clears nothing;
    /// any clearing belongs to its handler.
    /// </summary>
    public class NetworkGetAndClearReconnectEnv : ZGameEventBase<NetworkGetAndClearReconnectEnv>
    {
        public Action<ZNetworkLogic.ReconnectEnv> callback;

        public static NetworkGetAndClearReconnectEnv Create(Action<ZNetworkLogic.ReconnectEnv> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class NetworkSensitive : ZGameEventBase<NetworkSensitive>
    {
        public bool isStable;

        public static NetworkSensitive Create(bool isStable)
        {
            var e = Create();
            e.isStable = isStable;
            return e;
        }
    }

    public class NetworkSetEnv : ZGameEventBase<NetworkSetEnv>
    {
        public ZNetworkLogic.NetworkEnv env;

        public static NetworkSetEnv Create(ZNetworkLogic.NetworkEnv env)
        {
            var e = Create();
            e.env = env;
            return e;
        }
    }

    public class NewFeatureShown : ZGameEventBase<NewFeatureShown>
    {
        public ZTableNewFeature.Entry entry;

        public static NewFeatureShown Create(ZTableNewFeature.Entry entry)
        {
            var e = Create();
            e.entry = entry;
            return e;
        }
    }

    public class NewHouseUnlocked : ZGameEventBase<NewHouseUnlocked>
    {
        public ZHouseData houseData;
        public ZHouseData previousHouseData;

        /// <summary>
        /// Both the new and the previous house data are stored as given. A null previousHouseData
        /// is not rejected here.
        /// </summary>
        public static NewHouseUnlocked Create(ZHouseData houseData, ZHouseData previousHouseData)
        {
            var e = Create();
            e.houseData = houseData;
            e.previousHouseData = previousHouseData;
            return e;
        }
    }
    
    public class NewRoomUnlocked : ZGameEventBase<NewRoomUnlocked>
    {
        public ZRoomData roomData;
        public ZRoomData previousRoomData;

        /// <summary>
        /// Same shape as NewHouseUnlocked, using ZRoomData for the current and previous rooms.
        /// </summary>
        public static NewRoomUnlocked Create(ZRoomData roomData, ZRoomData previousRoomData)
        {
            var e = Create();
            e.roomData = roomData;
            e.previousRoomData = previousRoomData;
            return e;
        }
    }

    public class NormalDayNotRefreshWhenLogin : ZGameEventBase<NormalDayNotRefreshWhenLogin>
    {
    }

    public class NormalDayRefresh : ZGameEventBase<NormalDayRefresh>
    {
    }

    /// <summary>
    /// Identifies one furniture item by int id. ObtainFurnitureGroup has the same shape but holds a
    /// group id, so the same number means different things in the two classes.
    /// </summary>
    public class ObtainFurniture : ZGameEventBase<ObtainFurniture>
    {
        public int furnitureId;
        public bool isSpecial;

        public static ObtainFurniture Create(int furnitureId, bool isSpecial)
        {
            var e = Create();
            e.furnitureId = furnitureId;
            e.isSpecial = isSpecial;
            return e;
        }
    }

    public class ObtainFurnitureGroup : ZGameEventBase<ObtainFurnitureGroup>
    {
        public int furnitureGroupId;
        public bool isSpecial;

        public static ObtainFurnitureGroup Create(int furnitureGroupId, bool isSpecial)
        {
            var e = Create();
            e.furnitureGroupId = furnitureGroupId;
            e.isSpecial = isSpecial;
            return e;
        }
    }

    public class PauseMusic : ZGameEventBase<PauseMusic>
    {
        public bool pause;

        public static PauseMusic Create(bool pause)
        {
            var e = Create();
            e.pause = pause;
            return e;
        }
    }

    public class PhotoCloseButtonShowUp : ZGameEventBase<PhotoCloseButtonShowUp>
    {
    }

    public class PickAllChestByGem : ZGameEventBase<PickAllChestByGem>
    {
        public int chestId;

        public static PickAllChestByGem Create(int chestId)
        {
            var e = Create();
            e.chestId = chestId;
            return e;
        }
    }

    /// <summary>
    /// Holds playback settings. The volume field is spelled volum, and both factories below use
    /// that name.
    /// </summary>
    public class PlaySound : ZGameEventBase<PlaySound>
    {
        public string audioName;
        public System.Action callback;
        public bool loop;
        public float volum;

        /// <summary>
        /// Defaults apply when arguments are omitted. For example, Create("click") gives volum 1f,
        /// callback null and loop false.
        /// </summary>
        public static PlaySound Create(string audioName, float volum = 1f, Action callback = null, bool loop = false)
        {
            var e = Create();
            e.audioName = audioName;
            e.volum = volum;
            e.callback = callback;
            e.loop = loop;
            return e;
        }

        /// <summary>
        /// Looks up the audio table using the enum's underlying int value as the ID. If the lookup
        /// returns null, audioName becomes string.Empty, not null, so receivers get an empty name
        /// instead of a null reference. Otherwise the entry's Resource string is used. The
        /// remaining fields follow the same defaults as the string overload.
        /// </summary>
        public static PlaySound Create(ButtonSound soundType, float volum = 1f, Action callback = null, bool loop = false)
        {
            var e = Create();
            if (ZTableManager.Instance.GetAudioByID((int) soundType) == null)
            {
                e.audioName = string.Empty;
            }
            else
            {
                e.audioName = ZTableManager.Instance.GetAudioByID((int) soundType).Resource;
            }

            e.volum = volum;
            e.callback = callback;
            e.loop = loop;

            return e;
        }
    }

    /// <summary>
    /// Inside this class, the bare name PopCondition means the class itself. That is why the field
    /// type is written in full as ZPopDialogLogic.PopCondition.
    /// </summary>
    public class PopCondition : ZGameEventBase<PopCondition>
    {
        public ZPopDialogLogic.PopCondition condition;

        public static PopCondition Create(ZPopDialogLogic.PopCondition condition)
        {
            var e = Create();
            e.condition = condition;
            return e;
        }
    }

    /// <summary>
    /// Carries an Action named prevent and nothing else. Whether it is invoked is decided outside
    /// this class.
    /// </summary>
    public class PopQueryPrevent : ZGameEventBase<PopQueryPrevent>
    {
        public Action prevent;

        public static PopQueryPrevent Create(Action prevent)
        {
            var e = Create();
            e.prevent = prevent;
            return e;
        }
    }

    public class PopUpRateBDialog : ZGameEventBase<PopUpRateBDialog>
    {
        public Action onClose;

        public static PopUpRateBDialog Create(Action onClose)
        {
            var e = Create();
            e.onClose = onClose;
            return e;
        }
    }

    public class ProcessConflict : ZGameEventBase<ProcessConflict>
    {
    }

    public class PromptShowImage : ZGameEventBase<PromptShowImage>
    {
        public ZCommonPromptLayer.PromptUnit.Callback callback;
        public string text;

        /// <summary>
        /// callback uses the nested delegate type ZCommonPromptLayer.PromptUnit.Callback and
        /// defaults to null when omitted.
        /// </summary>
        public static PromptShowImage Create(string text, ZCommonPromptLayer.PromptUnit.Callback callback = null)
        {
            var e = Create();
            e.text = text;
            e.callback = callback;
            return e;
        }
    }

    public class PromptShowTip : ZGameEventBase<PromptShowTip>
    {
        public string text;

        public static PromptShowTip Create(string text)
        {
            var e = Create();
            e.text = text;
            return e;
        }
    }

    public class PurchaseContinue : ZGameEventBase<PurchaseContinue>
    {
        public ZTableM3TimesPrice.Entry entry;
        public TaldaVel.ZMapMode mode;

        /// <summary>
        /// Pairs a ZTableM3TimesPrice entry with a TaldaVel.ZMapMode. Both are stored exactly as
        /// passed.
        /// </summary>
        public static PurchaseContinue Create(ZTableM3TimesPrice.Entry entry, TaldaVel.ZMapMode mode)
        {
            var e = Create();
            e.entry = entry;
            e.mode = mode;
            return e;
        }
    }

    public class QueryRoomRootNode : ZGameEventBase<QueryRoomRootNode>
    {
        public Action<Transform> callback;

        /// <summary>
        /// The answer is a Transform delivered through callback, not returned from the event.
        /// </summary>
        public static QueryRoomRootNode Create(Action<Transform> callback)
        {
            var e = Create();
            e.callback = callback;
            return e;
        }
    }

    public class RateIt : ZGameEventBase<RateIt>
    {
    }

    public class RefreshShadow : ZGameEventBase<RefreshShadow>
    {
    }

    public class RoomDecoratedMark : ZGameEventBase<RoomDecoratedMark>
    {
        public ZRoomData data;

        public static RoomDecoratedMark Create(ZRoomData data)
        {
            var e = Create();
            e.data = data;
            return e;
        }
    }

    /// <summary>
    /// The nested enum is referenced from outside as SceneTargetMove.MoveAction.
    /// </summary>
    public class SceneTargetMove : ZGameEventBase<SceneTargetMove>
    {
        public MoveAction action;

        public static SceneTargetMove Create(MoveAction action)
        {
            var e = Create();
            e.action = action;
            return e;
        }

        /// <summary>
        /// With no explicit values, START, MOVED and END take the underlying ints 0, 1 and 2 in
        /// declaration order. Inserting a member in the middle shifts every value after it.
        /// </summary>
        public enum MoveAction
        {
            START,
            MOVED,
            END
        }
    }

    public class ScreenFade : ZGameEventBase<ScreenFade>
    {
        public Action callBack;
        public bool fadeIn;

        public static ScreenFade Create(bool fadeIn, Action callBack)
        {
            var e = Create();
            e.fadeIn = fadeIn;
            e.callBack = callBack;
            return e;
        }
    }

    /// <summary>
    /// Stores the list of ZSocial.FriendInfo by reference, without copying or filtering.
    /// </summary>
    public class SendHeartToFriend : ZGameEventBase<SendHeartToFriend>
    {
        public List<ZSocial.FriendInfo> friends;

        public static SendHeartToFriend Create(List<ZSocial.FriendInfo> friends)
        {
            var e = Create();
            e.friends = friends;
            return e;
        }
    }

    public class ServerConfigUpdated : ZGameEventBase<ServerConfigUpdated>
    {
        public JSONObject config;

        public static ServerConfigUpdated Create(JSONObject config)
        {
            var e = Create();
            e.config = config;
            return e;
        }
    }

    public class ServerUserDataGot : ZGameEventBase<ServerUserDataGot>
    {
        public bool isSuccess;
        public JSONObject jsonFile;

        /// <summary>
        /// isSuccess and jsonFile are set independently, so a false flag with a non-null object, or
        /// true with null, can both be built here.
        /// </summary>
        public static ServerUserDataGot Create(bool isSuccess, JSONObject jsonFile)
        {
            var e = Create();
            e.isSuccess = isSuccess;
            e.jsonFile = jsonFile;
            return e;
        }
    }

    /// <summary>
    /// The two types fit together: the List&lt;GameObject&gt; handed to getMovedGameObjects has the
    /// same type that SetAllMainDialogUiElementVisible.Create accepts.
    /// </summary>
    public class SetAllMainDialogUiElementInvisible : ZGameEventBase<SetAllMainDialogUiElementInvisible>
    {
        public Action<List<GameObject>> getMovedGameObjects;

        public static SetAllMainDialogUiElementInvisible Create(Action<List<GameObject>> getMovedGameObjects)
        {
            var e = Create();
            e.getMovedGameObjects = getMovedGameObjects;
            return e;
        }
    }

    /// <summary>
    /// Takes the list of moved GameObjects, which matches the type received through the invisible
    /// event's delegate.
    /// </summary>
    public class SetAllMainDialogUiElementVisible : ZGameEventBase<SetAllMainDialogUiElementVisible>
    {
        public List<GameObject> movedGameObjects;

        public static SetAllMainDialogUiElementVisible Create(List<GameObject> movedGameObjects)
        {
            var e = Create();
            e.movedGameObjects = movedGameObjects;
            return e;
        }
    }

    public class SevenRewardHasNew : ZGameEventBase<SevenRewardHasNew>
    {
        public bool has;

        public static SevenRewardHasNew Create(bool has)
        {
            var e = Create();
            e.has = has;
            return e;
        }
    }

    /// <summary>
    /// Unlike the Action callbacks elsewhere, this is a Func: a receiver passes an int and gets a
    /// Transform back from the sender's side.
    /// </summary>
    public class SevenRewardReceive : ZGameEventBase<SevenRewardReceive>
    {
        public Func<int, Transform> getTransCallback;

        public static SevenRewardReceive Create(Func<int, Transform> getTransCallback)
        {
            var e = Create();
            e.getTransCallback = getTransCallback;
            return e;
        }
    }

    public class SevenShowDialog : ZGameEventBase<SevenShowDialog>
    {
    }

    public class ShareCaptureImage : ZGameEventBase<ShareCaptureImage>
    {
        public string fileName;
        public Action<string> onSaveDone;
        public bool needAdjustRoomUis;
        public int width;
        public int height;

        /// <summary>
        /// width and height are stored unchecked, so zero or negative sizes are passed on.
        /// onSaveDone receives a single string.
        /// </summary>
        public static ShareCaptureImage Create(string fileName, Action<string> onSaveDone, bool needAdjustRoomUis,
            int width, int height)
        {
            var e = Create();
            e.fileName = fileName;
            e.onSaveDone = onSaveDone;
            e.needAdjustRoomUis = needAdjustRoomUis;
            e.width = width;
            e.height = height;
            return e;
        }
    }

    public class ShareCompleted : ZGameEventBase<ShareCompleted>
    {
        public string id;
        public string msg;
        public bool success;

        /// <summary>
        /// The parameter order is id, success, msg, while the fields are declared id, msg, success.
        /// </summary>
        public static ShareCompleted Create(string id, bool success, string msg)
        {
            var e = Create();
            e.id = id;
            e.success = success;
            e.msg = msg;
            return e;
        }
    }

    public class ShareM3WinConstant : ZGameEventBase<ShareM3WinConstant>
    {
    }

    public class ShareNormal : ZGameEventBase<ShareNormal>
    {
        public string id;

        public static ShareNormal Create(string id)
        {
            var e = Create();
            e.id = id;
            return e;
        }
    }

    public class SharePhoto : ZGameEventBase<SharePhoto>
    {
    }

    public class ShareShowM3WinConstantButton : ZGameEventBase<ShareShowM3WinConstantButton>
    {
    }

    public class ShareToFbMessenger : ZGameEventBase<ShareToFbMessenger>
    {
    }

    public class ShareTryM3Win : ZGameEventBase<ShareTryM3Win>
    {
        public int failedTimes;
        public TaldaVel.ZEraseRuntimeData runtimeData;

        /// <summary>
        /// Takes runtimeData first and failedTimes second, the reverse of the field order.
        /// failedTimes is stored without checks, so negative counts are passed on.
        /// </summary>
        public static ShareTryM3Win Create(TaldaVel.ZEraseRuntimeData runtimeData, int failedTimes)
        {
            var e = Create();
            e.failedTimes = failedTimes;
            e.runtimeData = runtimeData;
            return e;
        }
    }
}
