/*
 * Drives the home-scene main screen. Awake publishes the component as the static instance. Start
 * caps the frame rate, builds the list of five currency and entry elements, asks the event bus
 * whether the player is in their own home, and subscribes to events that refresh the level chest,
 * the monthly sign-in and daily-task buttons, photo mode and element visibility. Most actions are
 * sent through GetEventComp(). Queries such as IsInMySweetHome answer through callbacks. OnHome,
 * OnPanelElement and OnBeautyChanged read the values those callbacks assign right after Send
 * returns, so they see the answer only if the callback ran during Send. Otherwise their defaults
 * stay.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ZMainDialog : ZGameDialogBase
{
    // Ani
    private const string kAniMenuOpen = "UI_main_bottom_left_open";
    private const string kAniMenuClose = "UI_main_bottom_left_close";
    private const string kAniPhoto = "UI_main_photo";

    //LocalStorage
    private const string kLsFirstTimeToShowPhoto = "mdl.ls.first.time.to.show.photo";

    // Photo
    private const string kPhotoOpen = "form_mid_open";
    private const string kPhotoClose = "form_mid_close";

    /// <summary>
    /// Assigned in Awake, so the most recently awakened main dialog is the one held here.
    /// </summary>
    public static ZMainDialog instance;

    // UiElements
    public GameObject uiCoin = null;

    public GameObject uiGem = null;
    public GameObject uiBeauty = null;
    public GameObject uiHeart = null;
    public GameObject uiMatch3 = null;

    /// <summary>
    /// Roots switched on or off together by the SetAllMainDialogUiElementVisible and
    /// SetAllMainDialogUiElementInvisible events.
    /// </summary>
    public GameObject[] uiElementsRoots;

    public GameObject uiBackgroundPanelElements = null;
    /// <summary>
    /// Switched on for the span of DoSomethingWithoutInterruption and by the
    /// ZGH_ProtectMainDialogFromInterrupting event.
    /// </summary>
    public GameObject uiBackgroundPanelAll = null;
    public GameObject uiDecorationParent;
    public GameObject uiCenter;
    public Transform roomParentNode;

    public GameObject goCoinFlyEnd;
    public GameObject goGemFlyEnd;

    public Animation playHintAnim;

    public GameObject goDailyTaskButton;
    public GameObject redMarkDailyTask;

    /// <summary>
    /// Set when the level chest dialog is pushed. RefreshLevelChest clears it once the chest is no
    /// longer openable, and while it is set the first-openable record is not written.
    /// </summary>
    bool isChestOpen = false;
    public GameObject goChestOpenable;
    public GameObject goChestNotOpenable;

    public GameObject room_button;

    /// <summary>
    /// Toggled by OnMenu and reset to closed by every InitUI.
    /// </summary>
    bool _menuOpened = false;

    /// <summary>
    /// Built in Start by PopulateAllUiElements, so it is null before Start has run.
    /// </summary>
    List<GameObject> ALL_UI_ELEMENTS;

    Canvas _rootCanvas;

    // 在 Awake() 中保存实例
    private void Awake()
    {
        instance = this;
    }

    GameObject _redMarkOnHomeButton;

    public void RefRed()
    {
    }

    void Start()
    {
        RefRed();

        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is non-zero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

        // Must come before the IsInMySweetHome send, because EnterUi reads ALL_UI_ELEMENTS if the
        // callback runs during that send.
        PopulateAllUiElements();

        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouses) => { EnterUi(isInMyHome, ownedHouses); }));

        var listener = GetEventComp();

        listener.Listen<GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility>((evt) =>
        {
            AdjustUiOnDecorationSelectPanelVisibilityChanged(evt.decorationSelectPanelVisible);
        });

        // A level change and a chest status change both rerun InitUI, which refreshes the chest
        // and both entrances.
        listener.Listen<UserDataProps.Level>((e) => { InitUI(); });

        listener.Listen<GameEvents.ChestStatusUpdated>((e) => { InitUI(); });

        listener.Listen<GameEvents.MainAnimHintPlay>((e) =>
        {
            PlayM3Anim();
        });

        listener.Listen<GameEvents.QueryRoomRootNode>((e) =>
        {
            // Answers the room-root query by handing roomParentNode to the asker's callback.
            e.callback(roomParentNode);
        });

        listener.Listen<GameEvents.LoginFinished>((e) =>
        {
            RefreshMonthlySignInEntrance();
            RefreshDailyTaskEntrance();
        });

        listener.Listen<UserDataProps.Beauty>((e) => { OnBeautyChanged(); });

        listener.Listen<GameEvents.ZGTP_ExitPhotoMode>((e) => { ExitPhotoMode(); });

        listener.Listen<GameEvents.MonthlySignInBonusClaimed>((e) => { RefreshMonthlySignInEntrance(); });
        listener.Listen<GameEvents.MonthlySignInDataClaimed>((e) => { RefreshMonthlySignInEntrance(); });
        listener.Listen<GameEvents.MonthlySignInDataClaimed>((e) => { RefreshMonthlySignInEntrance(); });

        listener.Listen<GameEvents.DailyTaskListRefreshAll>((evt) => { RefreshDailyTaskEntrance(); });
        listener.Listen<GameEvents.DailyTaskActivityRefreshed>((evt) => { RefreshDailyTaskEntrance(); });
        listener.Listen<GameEvents.DailyTaskProgressAccomplished>((evt) => { RefreshDailyTaskEntrance(); });

        listener.Listen<GameEvents.SetAllMainDialogUiElementInvisible>((e) => { SetUiElementInvisible(); });
        listener.Listen<GameEvents.SetAllMainDialogUiElementVisible>((e) => { SetUiElementVisible(); });

        listener.Listen<GameEvents.ZGH_NewRoomHintChanged>((e) => {
        });

        listener.Listen<GameEvents.ZGH_ProtectMainDialogFromInterrupting>((e) => {
            // The event's protecting flag directly shows or hides the full background panel.
            uiBackgroundPanelAll.SetActive(e.protecting);
        });

        CheckNewRoomHint();

        room_button.SetActive(false);
    
        // The beauty element starts visible only while PlayerPrefs has no int under that key, or
        // holds the default -1.
        uiBeauty.SetActive(PlayerPrefs.GetInt("hadJiangLi", -1) == -1);
    }

    void OnDestroy()
    {
        // Announces destruction so listeners can drop their references to this dialog.
        GetEventComp().Send(ZGameEventBase<GameEvents.ZGH_MainDialogDestroyed>.Create());
    }

    void CheckNewRoomHint()
    {
        GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create(
            (ZGameHomeLogic.NewRoomHint newRoomHint) =>
            {
            }));
    }

    void RefreshMonthlySignInEntrance()
    {
        // The entrance shows only online and at or above the table's opening level. The red mark
        // also requires show, so a player below that level gets neither the button nor the mark,
        // even with an unclaimed bonus.
        bool show = !Singleton<ZGameRuntime>.Instance.isOffline && (Singleton<ZGameRuntime>.Instance.userData.GetLevel() >= ZGameTableTools.MonthlySignInOpenLevel());
        bool haveNotify = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData.HasUnclaimed();

        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.MONTHLY, show);
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.MONTHLY, show && haveNotify);
    }

    void RefreshDailyTaskEntrance()
    {
        var data = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData;
        // The red mark is wanted when either the chest reward or any activity reward is still
        // unclaimed. Like the monthly entrance, it appears only while the button itself is shown.
        bool hasNotify = data.HasChestUnclaimed() || data.HasLeftActivitiesUnclaimed();

        bool show = !Singleton<ZGameRuntime>.Instance.isOffline && (Singleton<ZGameRuntime>.Instance.userData.GetLevel() >= ZGameTableTools.DailyTaskOpenLevel());

        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.DAILYTASK, show);
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.DAILYTASK, show && hasNotify);
    }

    void PlayUiAnimImmediately(List<GameObject> gameObjects, bool isVisible)
    {
        // A null or empty list does nothing.
        if (gameObjects == null || gameObjects.Count == 0)
        {
            return;
        }

        foreach (var go in gameObjects)
        {
            PlayUiElementAnimImmediately(go, isVisible);
        }
    }

    void PlayUiAnimVisually(List<GameObject> gameObjects, bool isVisible)
    {
        if (gameObjects == null || gameObjects.Count == 0)
        {
            return;
        }

        foreach (var go in gameObjects)
        {
            PlayUiElementAnimVisually(go, isVisible);
        }

        // The completion event is timed on the first element that carries a ZMainDialogUiElement.
        // The durations of later elements are not consulted, and if no element has the component,
        // no event is sent.
        ZMainDialogUiElement uiElement = null;
        foreach (var go in gameObjects)
        {
            uiElement = go.GetComponent<ZMainDialogUiElement>();
            if (uiElement != null)
            {
                break;
            }
        }

        if (uiElement == null)
        {
            return;
        }

        float duration = uiElement.duration;

        // After that duration, ZGH_AllMainDialogUiElementAnimationCompleted is sent with the same
        // visibility flag the animation used.
        this.Delay(duration, () =>
        {
            GetEventComp().Send(GameEvents.ZGH_AllMainDialogUiElementAnimationCompleted.Create(isVisible));
        });

    }

    void PlayUiElementAnimImmediately(GameObject go, bool isVisible)
    {
        if (go == null)
        {
            return;
        }

        // Objects without a ZMainDialogUiElement are skipped silently.
        ZMainDialogUiElement uiElement = go.GetComponent<ZMainDialogUiElement>();
        if (uiElement != null)
        {
            uiElement.actImmediately(isVisible);
        }
    }

    void PlayUiElementAnimVisually(GameObject go, bool isVisible)
    {
        ZMainDialogUiElement uiElement = go.GetComponent<ZMainDialogUiElement>();
        if (uiElement != null)
        {
            uiElement.actVisually(isVisible);
        }
    }

    public void OnPhotoOpen()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.ZGTP_ShowMainRoomPhotoDialog>.Create());
    }

    public void OnPhotoClose()
    {
        // Closing the photo dialog is what enters photo mode.
        EnterPhotoMode();
    }

    void PlayM3Anim()
    {
        // StopAll stops any other clip on this Animation before playing the default clip, so
        // repeated calls restart the hint.
        playHintAnim.Play(PlayMode.StopAll);
    }

    void InitUI()
    {
        // Resets the menu flag, then refreshes the level chest and the two menu entrances.
        _menuOpened = false;

        RefreshLevelChest();

        ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;

        RefreshMonthlySignInEntrance();

        RefreshDailyTaskEntrance();
    }

    // 宝箱
    void RefreshLevelChest()
    {
        // Number of entries in the match-3 level table.
        int maxLevel = ZTableManager.Instance.GetM3Level().entries.Count;

        ZChestLogic chestLogic = Singleton<ZGameRuntime>.Instance.GetLogic<ZChestLogic>();

        // 等级宝箱没解锁
        if (!chestLogic.IsLevelChestUnlocked())
        {
            return;
        }

        // Read first: the getter sets the chest id that LevelToOpenCurrentLevelChest asks about.
        int chestId = chestLogic.CurrentLevelChestId;

        // -1 可打开
        // -2 到达最高等级
        // >0 倒计时时间
        int timeOrStatus = chestLogic.LevelToOpenCurrentLevelChest();
        bool chestOpenable = (timeOrStatus == -1);
        bool tooHighLevel = (timeOrStatus == -2);

        // Records the chest id the first time it becomes openable while no chest dialog is open.
        // For example, a stored 0 and chestId 3 writes 3, and later refreshes with chest 3 do not
        // write again.
        if (chestOpenable && !isChestOpen)
        {
            int firstOpenableChestid = PlayerPrefs.GetInt("player_first_time_chest_openable", 0);

            if (firstOpenableChestid != chestId)
            {
                PlayerPrefs.SetInt("player_first_time_chest_openable", chestId);
            }
        }

        if (!chestOpenable && isChestOpen)
        {
            isChestOpen = false;
        }

        int count = 0;
        if (!chestOpenable)
        {
            if (tooHighLevel)
            {
                count = maxLevel + 10;
            }
            else
            {
                count = timeOrStatus;
            }
        }

        // Exactly one of the two chest buttons is active at any time.
        goChestOpenable.SetActive(chestOpenable);
        goChestNotOpenable.SetActive(!chestOpenable);
    }

    // 爆炸入口
    public void OnMatch3()
    {
        // Sends ErasePrepare carrying the player's current level.
        GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<ZGameRuntime>.Instance.userData.GetLevel()));
    }

    // 打开左下角的菜单
    public void OnMenu()
    {
        // Each press flips the menu. Only the opening press clears the menu buttons' state.
        _menuOpened = !_menuOpened;

        if (_menuOpened)
        {
            ZMenuButtonManager.Instance.ClearMenuState();
        }
    }

    public void OnGem()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
        // The pushed dialog is cast with as and then given the IAP shop slot.
        dialog.SetSlot(ZBiLogic.SLOT_IAP_SHOP);
    }

    // 点击金币
    public void OnCoin()
    {
        PlayM3Anim();
    }

    // “每日任务”按鈕
    public void OnDailyTask()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Dialog") as ZMainDailyQuestDialog;
        dialog.Init();
    }

    // “月签到”按鈕
    public void OnMonthlySignIn()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Monthly_Login_Dialog") as ZMainMonthlySignInDialog;
        dialog.Init();
    }

    public void OnOpenableChestClicked()
    {
        ZChestLogic chestLogic = Singleton<ZGameRuntime>.Instance.GetLogic<ZChestLogic>();
        int chestId = chestLogic.CurrentLevelChestId;
        // Only a configured chest whose level is reached opens; LevelToOpenCurrentLevelChest also
        // answers -1 when there is no chest at all.
        if (chestLogic.TryToGetLevelChest(chestId) == null || chestLogic.LevelToOpenCurrentLevelChest() != -1)
        {
            return;
        }

        // Set before pushing the dialog, so the refreshes that follow skip the first-openable
        // record until the chest stops being openable.
        isChestOpen = true;
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Level_Chest_Dialog") as ZMainLevelChestDialog;
        if (dialog != null)
        {
            dialog.Init(chestId);
        }
    }

    public void OnNotOpenableChestClicked()
    {
        ZChestLogic chestLogic = Singleton<ZGameRuntime>.Instance.GetLogic<ZChestLogic>();
        // This value is formatted into the level-up text as an int. The done button then sends
        // ErasePrepare with the current level, as OnMatch3 does.
        int timeOrStatus = chestLogic.LevelToOpenCurrentLevelChest();

        ZCommonMessageImageDialog messageWindow = ZCommonMessageImageDialog.Show();
        messageWindow.SetImage("Icon/common/pic_go_m3", true);
        messageWindow.SetTitle(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_LEVEL_CHEST"));
        messageWindow.SetDesc(Singleton<ZLocalizationManager>.Instance.Translate<int>("TID_CODE_CHEER_LEVEL_UP", timeOrStatus));
        messageWindow.SetButtonText(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_GO"));
        messageWindow.SetDoneAction(() =>
        {
            GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<ZGameRuntime>.Instance.userData.GetLevel()));
        });
    }

    public void OnQuit()
    {
        // Quits through the SDK, whereas OnQuitGame below only sends GameAskForQuit.
        CytarenSdk.Instance.OnQuitGame();
    }

    public void OnQuitGame() {
        GetEventComp().Send(ZGameEventBase<GameEvents.GameAskForQuit>.Create());
    }
    public void OnHome()
    {
        // Stays -1 if the hint callback does not run during Send. In the player's own home, a
        // pending new-room hint selects the hint's room. Otherwise, the current room of the house
        // data from IsInMySweetHome is used.
        int roomId = -1;
        bool isInMyHome = false;
        ZOwnedHousesData ownedHouses = null;
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMySweetHome, ZOwnedHousesData onwedHousesData) =>
        {
            isInMyHome = isInMySweetHome;
            ownedHouses = onwedHousesData;
        }));
        if (isInMyHome)
        {
            GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create((ZGameHomeLogic.NewRoomHint newRoomHint) =>
            {
                if (newRoomHint.shouldShowHintInMainDialog() || newRoomHint.shouldShowHintInRoomListDialog())
                {
                    roomId = newRoomHint.getNewRoomIdInRoomListDialog();
                }
                else
                {
                    roomId = ownedHouses.currentHouse.currentRoom.id;
                }
            }));
        }
        else
        {
            roomId = ownedHouses.currentHouse.currentRoom.id;
        }
        GetEventComp().Send(GameEvents.ZGH_EnterMainRoomChapterDialog.Create(roomId));
    }

    public Vector2 WorldToCanvas(Vector3 pos)
    {
        // The parent Canvas is looked up once and cached.
        if (_rootCanvas == null)
            _rootCanvas = GetComponentInParent<Canvas>();

        Vector2 v2 = Camera.main.WorldToViewportPoint(pos);

        // Shifts the viewport x away from the right edge. For example, 0.9 becomes 0.7 and 0.3
        // becomes 0.5. The result is then scaled by the canvas rect size, so on a 1080-wide canvas
        // 0.7 becomes 756.
        float v = v2.x >= 0.8f ? -0.2f : 0.2f;
        v2.x = v2.x + v;

        RectTransform rect = _rootCanvas.GetComponent<RectTransform>();
        return new Vector2(v2.x * rect.rect.width, v2.y * rect.rect.height);
    }

    void ShowDesc(bool needShow, Vector3 pos, string name, string desc)
    {
        Vector2 v = (WorldToCanvas(pos));
    }

    public ZRoomView SetRoom(ZRoomData roomData)
    {
        // The old room's children are removed only when the new view loaded. A null result leaves
        // the current room in place and is returned to the caller.
        ZRoomView room = ZRoomView.LoadRoomView(roomData);

        if (room != null)
        {
            GameUtils.RemoveAllChildren(roomParentNode);
            // With worldPositionStays set to false, the room keeps its local layout under the new
            // parent.
            room.transform.SetParent(roomParentNode, false);
        }

        return room;
    }

    // 设置
    public void OnSetting()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.ShowSettingDialog>.Create());
    }

    // 7日签到
    public void On7Days()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.SevenShowDialog>.Create());
    }

    // facebook
    public void OnFacebook()
    {
        GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.main));
    }

    // 好友话题排行
    public void OnFriends()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.ShowFriendsDialog>.Create());
    }

    // 邮箱
    public void OnMail()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.MailShowDialog>.Create());
    }

    public void OnPanelElement()
    {
        bool isInMySweetHome = false;
        // Photo mode is left only when the player is in their own home, as reported by the
        // callback.
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouse) => { isInMySweetHome = isInMyHome; }));

        if (isInMySweetHome)
        {
            ExitPhotoMode();
        }
    }

    public void OnGoHome()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.GoBackToMySweetHome>.Create());
    }

    private void EnterPhotoMode()
    {
        // Shows the background panel, then sends the photo-mode, hide-room-UI and first-time
        // tutorial events in that order.
        uiBackgroundPanelElements.SetActive(true);
        GetEventComp().Send(ZGameEventBase<GameEvents.ZGH_EnterPhotoMode>.Create());
        GetEventComp().Send(ZGameEventBase<GameEvents.HideAllRoomUis>.Create());

        GetEventComp().Send(ZGameEventBase<GameEvents.ZGTP_ShowFtueWhenFirstEnterPhotoMode>.Create());
    }

    private void ExitPhotoMode()
    {
        // Reverses EnterPhotoMode: hides the panel, leaves photo mode and refreshes the room UIs.
        uiBackgroundPanelElements.SetActive(false);
        GetEventComp().Send(ZGameEventBase<GameEvents.ZGH_ExitPhotoMode>.Create());
        GetEventComp().Send(ZGameEventBase<GameEvents.UpdateAllRoomUis>.Create());
    }

    // 进入主界面时，需要做下的界面状态处理
    private void EnterUi(bool isInMyHome, ZOwnedHousesData ownedHouses)
    {
        // In the player's own home, every element is snapped hidden and then animated back in. The
        // empty exception list makes GetAllUiElementsBut return a copy of all five.
        InitUI();  

        if (isInMyHome)
        {
            PlayUiAnimImmediately(ALL_UI_ELEMENTS, false);
            PlayUiAnimVisually(GetAllUiElementsBut(new List<GameObject>()), true);
        }
        else
        {
            EnterFriendMode();
        }
    }

    private void EnterFriendMode()
    {
        // An empty list makes PlayUiAnimVisually return at once, so in friend mode the elements
        // stay hidden and no completion event is sent.
        PlayUiAnimImmediately(ALL_UI_ELEMENTS, false);
        PlayUiAnimVisually(new List<GameObject>(), true);
        uiBackgroundPanelElements.SetActive(true);
    }

    private void PopulateAllUiElements()
    {
        ALL_UI_ELEMENTS = new List<GameObject>()
        {
            uiCoin,
            uiGem,
            uiBeauty,
            uiHeart,
            uiMatch3
        };
    }

    private List<GameObject> GetAllUiElementsBut(List<GameObject> exceptions)
    {
        // Works on a copy so ALL_UI_ELEMENTS is never changed. Remove drops only the first match
        // of each exception.
        List<GameObject> everythingElse = new List<GameObject>(ALL_UI_ELEMENTS);
        foreach (var notOfEverythingElse in exceptions)
        {
            everythingElse.Remove(notOfEverythingElse);
        }

        return everythingElse;
    }

    private void PlayEnterPhotoModeAnim(System.Action callback)
    {
    }

    private void PlayExitPhotoModeAnim(System.Action callback)
    {
    }

    private void DoSomethingWithoutInterruption(System.Action doSomething, ref System.Action somethingDone)
    {
        // Turns the panel on and runs the action at once. It then replaces the caller's
        // somethingDone with a wrapper that turns the panel off before running the original, so
        // the panel stays on until the caller invokes that delegate.
        uiBackgroundPanelAll.SetActive(true);

        if (doSomething != null)
            doSomething();

        System.Action copyOfSomethingDone = somethingDone;
        somethingDone = () =>
        {
            uiBackgroundPanelAll.SetActive(false);
            if (copyOfSomethingDone != null)
                copyOfSomethingDone();
        };
    }

    private void OnBeautyChanged()
    {
        // Stays -1 when the player is not in their own home, so the threshold test below fails
        // unless the threshold is -1 or lower.
        int beautyValue = -1;
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouses) =>
        {
            if (isInMyHome)
            {
                beautyValue = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.beautyValue;
            }
        }));

        bool smallPhotoShouldBeShownOnIcon = beautyValue >= Singleton<ZGameRuntime>.Instance.GameConfig.HideUiUnlockFurGroup;

        if (smallPhotoShouldBeShownOnIcon)
        {
            // Once the key exists, the icon event is never sent again from here.
            if (PlayerPrefs.HasKey(kLsFirstTimeToShowPhoto))
            {
                return;
            }

            System.Action setIconShownToPlayer = () =>
            {
                GetEventComp().Send(ZGameEventBase<GameEvents.PhotoCloseButtonShowUp>.Create());
            };
            System.Action setKeyShownToLs = () =>
            {
                PlayerPrefs.SetInt(kLsFirstTimeToShowPhoto, 1);
            };
            // The key is saved at once; the wrapped setIconShownToPlayer then lifts the input block
            // and fires the icon event.
            DoSomethingWithoutInterruption(setKeyShownToLs, ref setIconShownToPlayer);
            setIconShownToPlayer();
        }
    }

    private void AdjustUiOnDecorationSelectPanelVisibilityChanged(bool decorationSelectPanelVisible)
    {
        // This list holds the same five elements as ALL_UI_ELEMENTS, so the call below receives an
        // empty list and returns without animating or sending the completion event.
        List<GameObject> gameObjectsShouldBeHiddenWhenDecorationPanelShows = new List<GameObject>()
        {
            uiCoin,
            uiGem,
            uiBeauty,
            uiHeart,
            uiMatch3
        };

        if (Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.beautyValue < Singleton<ZGameRuntime>.Instance.GameConfig.HideUiUnlockFurGroup)
        {
        }

        PlayUiAnimVisually(
            GetAllUiElementsBut(gameObjectsShouldBeHiddenWhenDecorationPanelShows),
            !decorationSelectPanelVisible);

        // Showing the panel hides the room UIs. Hiding it refreshes them only when the story
        // reports the UI elements are not hidden.
        if (decorationSelectPanelVisible)
        {
            GetEventComp().Send(ZGameEventBase<GameEvents.HideAllRoomUis>.Create());
        }
        else
        {
            GetEventComp().Send(GameEvents.IsUIElementsHiddenByStory.Create((bool hidden) =>
            {
                if (!hidden)
                {
                    GetEventComp().Send(ZGameEventBase<GameEvents.UpdateAllRoomUis>.Create());
                }
            }));
        }
    }

    private void SetUiElementInvisible()
    {
        // Switches off every root and then hides the room UIs. SetUiElementVisible below mirrors
        // this and refreshes them.
        foreach (var go in uiElementsRoots)
        {
            go.SetActive(false);
        }

        GetEventComp().Send(ZGameEventBase<GameEvents.HideAllRoomUis>.Create());
    }

    private void SetUiElementVisible()
    {
        foreach (var go in uiElementsRoots)
        {
            go.SetActive(true);
        }

        GetEventComp().Send(ZGameEventBase<GameEvents.UpdateAllRoomUis>.Create());
    }
}
