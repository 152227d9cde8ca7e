using System;
using UnityEngine;

/// <summary>
/// Drives the player's home: which room the main dialog shows, the room list, buying a furniture
/// group, choosing and confirming its variant, and the hint that a new room has been unlocked.
/// </summary>
public class ZGameHomeLogic : ZLogicBase
{
    private const string MAIN_DIALOG_NAME = "Main_Dialog";
    private const string ROOM_CHAPTER_DIALOG_NAME = "Main_Room_Chapter_Dialog";

    private const string SLOT_FURNITURE_GROUP = "furniture_group";
    private const string SLOT_FURNITURE = "furniture";

    // Price types of the furniture group table: 0 coin, 1 gem; 2 (special) cannot be bought.
    private const int KEY_PRICE_TYPE_COIN = 0;
    private const int KEY_PRICE_TYPE_GEM = 1;

    private const int INVALID_ROOM_ID = -1;

    /// <summary>
    /// The new-room hint: which newly unlocked room to point at, and where. The main dialog hint
    /// goes once the room list has been opened; the room list hint goes once that room is entered.
    /// </summary>
    public class NewRoomHint
    {
        private readonly int m_newRoomId;
        private readonly bool m_hintInMainDialog;
        private readonly bool m_hintInRoomListDialog;

        public NewRoomHint(int newRoomId, bool hintInMainDialog, bool hintInRoomListDialog)
        {
            m_newRoomId = newRoomId;
            m_hintInMainDialog = hintInMainDialog;
            m_hintInRoomListDialog = hintInRoomListDialog;
        }

        public bool shouldShowHintInMainDialog()
        {
            return m_newRoomId != INVALID_ROOM_ID && m_hintInMainDialog;
        }

        public bool shouldShowHintInRoomListDialog()
        {
            return m_newRoomId != INVALID_ROOM_ID && m_hintInRoomListDialog;
        }

        public int getNewRoomIdInRoomListDialog()
        {
            return m_newRoomId;
        }
    }

    private NewRoomHint _newRoomHint = new NewRoomHint(INVALID_ROOM_ID, false, false);

    private ZOwnedHousesData ownedHouses
    {
        get { return Singleton<ZGameRuntime>.Instance.userData.ownedHouses; }
    }

    private ZRoomData currentRoom
    {
        get
        {
            ZHouseData currentHouse = ownedHouses.currentHouse;
            return currentHouse == null ? null : currentHouse.currentRoom;
        }
    }

    protected override void registerEvents()
    {
        ZGameEventComponent ec = GetEventComp();

        ec.Listen<GameEvents.IsInMySweetHome>(evt =>
        {
            if (evt.callback != null)
            {
                evt.callback(true, ownedHouses);
            }
        });

        // The beauty bar of the main dialog follows the current room's beauty.
        ec.Listen<UserDataProps.Beauty>(evt =>
        {
            ec.Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(ZUserData.ItemType.BEAUTY, false));
        });

        // Every push of the main dialog, at start or on coming home, shows the current room in it.
        ec.Listen<ZUIEvents.DialogPush>(evt =>
        {
            if (evt.dialogName != MAIN_DIALOG_NAME)
            {
                return;
            }
            ShowCurrentRoom(FindMainDialog());
        });

        ec.Listen<GameEvents.GameToHome>(evt =>
        {
            EnterHome();
        });

        ec.Listen<GameEvents.GoBackToMySweetHome>(evt =>
        {
            EnterHome();
        });

        ec.Listen<GameEvents.ClearCurrentRoomData>(evt =>
        {
            ZRoomData roomData = currentRoom;
            if (roomData == null)
            {
                return;
            }
            roomData.initialize();
            roomData.notifyDataChange();
            Singleton<ZGameRuntime>.Instance.userData.NotifyCurRoomBeautyChanged();
            ShowCurrentRoom(FindMainDialog());
        });

        ec.Listen<GameEvents.ZGH_EnterMainRoomChapterDialog>(evt =>
        {
            int roomId = evt.roomId;
            ZMainRoomChapterDialog dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist(ROOM_CHAPTER_DIALOG_NAME) as ZMainRoomChapterDialog;
            if (dialog == null)
            {
                return;
            }
            dialog.Init(roomId);

            // The room list has been opened, so the main dialog no longer needs to point at it.
            if (_newRoomHint.shouldShowHintInMainDialog())
            {
                SetNewRoomHint(new NewRoomHint(_newRoomHint.getNewRoomIdInRoomListDialog(), false, _newRoomHint.shouldShowHintInRoomListDialog()));
            }
        });

        ec.Listen<GameEvents.ZGH_EnterHomeAndOpenFurniturePanel>(evt =>
        {
            // The story sends a room id here.
            int roomId = evt.itemId;
            if (ownedHouses.setCurrentRoom(ZTableManager.Instance.GetRoomByID(roomId)))
            {
                TryClearNewRoomHint(roomId);
            }
            EnterHome();
            OpenFurniturePanelInCurrentRoom();
        });

        ec.Listen<GameEvents.ZGH_CheckNewRoomHint>(evt =>
        {
            if (evt.callback != null)
            {
                evt.callback(_newRoomHint);
            }
        });

        // Only the newest unlocked room is hinted, and a room already hinted keeps its state.
        ec.Listen<GameEvents.ZGH_UnlockANewRoom>(evt =>
        {
            int roomId = evt.roomId;
            if (_newRoomHint.getNewRoomIdInRoomListDialog() == roomId)
            {
                return;
            }
            ZRoomData newestRoom = ownedHouses.newestRoom;
            if (newestRoom == null || newestRoom.id != roomId)
            {
                return;
            }
            SetNewRoomHint(new NewRoomHint(roomId, true, true));
        });

        ec.Listen<GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom>(evt =>
        {
            TryClearNewRoomHint(evt.roomId);
        });

        // Locked groups never get here: their views ignore clicks.
        ec.Listen<GameEvents.HomeSelectFurnitureGroup>(evt =>
        {
            ZFurnitureGroupView view = evt.view;
            if (view == null || view.GetData() == null)
            {
                return;
            }

            ZFurnitureGroupData data = view.GetData();
            if (data.unlocked)
            {
                OpenBuyPanel(view);
            }
            else if (data.decorated)
            {
                OpenSelectPanel(view, false);
            }
        });

        ec.Listen<GameEvents.TryBuyFurnitureGroup>(evt =>
        {
            ZFurnitureGroupView view = evt.furnitureGroupView;
            if (view == null || view.GetData() == null)
            {
                return;
            }

            if (!evt.confirmed)
            {
                view.SetSelected(false);
                return;
            }
            BuyFurnitureGroup(view);
        });

        ec.Listen<GameEvents.FinishDecorationSelect>(evt =>
        {
            ZFurnitureGroupView view = evt.furnitureGroupView;
            int selectShowId = evt.selectShowId;
            GameObject panel = evt.panel;
            if (view == null || view.GetData() == null)
            {
                return;
            }

            if (!evt.confirmed)
            {
                // Drops the preview: the view shows what is placed again, without a beauty delta.
                view.UpdateDecoratedFurniture();
                ec.Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(0));
                CloseSelectPanel(view, panel);
                return;
            }
            ConfirmDecorationSelect(view, selectShowId, panel);
        });
    }

    private ZMainDialog FindMainDialog()
    {
        return Singleton<ZUIManager>.Instance.FindDialogByName(MAIN_DIALOG_NAME) as ZMainDialog;
    }

    /// <summary>
    /// Back to the main dialog with the current room: the dialogs above it are closed, or it is
    /// pushed when it is gone (the push shows the room).
    /// </summary>
    private void EnterHome()
    {
        ZUIManager uiManager = Singleton<ZUIManager>.Instance;
        ZMainDialog mainDialog = FindMainDialog();
        if (mainDialog == null)
        {
            uiManager.PushDialog(MAIN_DIALOG_NAME);
            return;
        }

        uiManager.ClearDialogsTillLevel(uiManager.FindDialogIndex(mainDialog) + 1);
        ShowCurrentRoom(mainDialog);
    }

    /// <summary>
    /// Shows the current room once its bundle is loaded: a room whose bundle is not here yet is
    /// downloaded first (the room list says how), and shown when the download is done if it is
    /// still the current room. Showing another room lets the previous room's bundle go.
    /// </summary>
    private void ShowCurrentRoom(ZMainDialog mainDialog)
    {
        ZRoomData roomData = currentRoom;
        if (mainDialog == null || roomData == null)
        {
            return;
        }

        ZGameEventComponent ec = GetEventComp();
        ec.Send(GameEvents.CheckRoomIsLoad.Create(roomData.id, (bool isLoaded) =>
        {
            if (isLoaded)
            {
                SetRoom(mainDialog, roomData);
                return;
            }

            ec.Send(GameEvents.DownloadRoom.Create(-1, roomData.entry, (int taskId) =>
            {
                if (currentRoom == roomData)
                {
                    SetRoom(FindMainDialog(), roomData);
                }
            }));
        }));
    }

    private void SetRoom(ZMainDialog mainDialog, ZRoomData roomData)
    {
        if (mainDialog == null || mainDialog.SetRoom(roomData) == null)
        {
            return;
        }
        // The beauty bar shows the room now on screen.
        GetEventComp().Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(ZUserData.ItemType.BEAUTY, false));
        GetEventComp().Send(GameEvents.ClearRoomCache.Create(roomData.id));
    }

    /// <summary>
    /// Selects the first group of the current room that waits for the player: ready to buy, or
    /// bought with no variant chosen yet. Selecting it opens its panel.
    /// </summary>
    private void OpenFurniturePanelInCurrentRoom()
    {
        ZMainDialog mainDialog = FindMainDialog();
        ZRoomData roomData = currentRoom;
        if (mainDialog == null || roomData == null)
        {
            return;
        }

        ZRoomView roomView = mainDialog.roomParentNode.GetComponentInChildren<ZRoomView>();
        if (roomView == null)
        {
            return;
        }

        foreach (ZFurnitureGroupData furnitureGroupData in roomData.furnitureGroups)
        {
            if (furnitureGroupData.entry == null)
            {
                continue;
            }
            if (!furnitureGroupData.unlocked && !(furnitureGroupData.decorated && furnitureGroupData.selectShowIdInvalid))
            {
                continue;
            }

            ZFurnitureGroupView view = roomView.GetGroupView(furnitureGroupData.entry.PositionParam);
            if (view != null)
            {
                roomView.SelectFurniture(view);
                return;
            }
        }
    }

    private void SetNewRoomHint(NewRoomHint newRoomHint)
    {
        _newRoomHint = newRoomHint;
        GetEventComp().Send(GameEvents.ZGH_NewRoomHintChanged.Create(_newRoomHint));
    }

    private void TryClearNewRoomHint(int roomId)
    {
        if (_newRoomHint.getNewRoomIdInRoomListDialog() != roomId)
        {
            return;
        }
        SetNewRoomHint(new NewRoomHint(INVALID_ROOM_ID, false, false));
    }

    /// <summary>
    /// The decoration panels live under the main dialog's decoration parent and are shown again
    /// for each group.
    /// </summary>
    private T GetDecorationPanel<T>() where T : ZDecorationPanelBase
    {
        ZMainDialog mainDialog = FindMainDialog();
        if (mainDialog == null || mainDialog.uiDecorationParent == null)
        {
            return null;
        }
        return mainDialog.uiDecorationParent.GetComponentInChildren<T>(true);
    }

    private void OpenBuyPanel(ZFurnitureGroupView view)
    {
        ZDecorationBuyPanel panel = GetDecorationPanel<ZDecorationBuyPanel>();
        if (panel == null)
        {
            Debug.LogWarning("can NOT find the decoration buy panel.");
            return;
        }
        panel.gameObject.SetActive(true);
        panel.initialize(view);
        panel.PlayShowAnimation();
    }

    /// <summary>
    /// A group with no valid variant yet (just bought) opens with its first variant previewed.
    /// </summary>
    private void OpenSelectPanel(ZFurnitureGroupView view, bool firstSet)
    {
        ZDecorationSelectPanel panel = GetDecorationPanel<ZDecorationSelectPanel>();
        if (panel == null)
        {
            Debug.LogWarning("can NOT find the decoration select panel.");
            return;
        }
        panel.gameObject.SetActive(true);
        panel.initialize(view, firstSet);
        panel.PlayShowAnimation();
        GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(true));

        ZFurnitureGroupData data = view.GetData();
        if (data.selectShowIdInvalid && data.availableSelectShowIds.Count > 0)
        {
            panel.selectFurniture(data.getDecoratedFurnitureEntry(data.availableSelectShowIds[0]));
        }
    }

    private void CloseSelectPanel(ZFurnitureGroupView view, GameObject panelObject)
    {
        view.SetSelected(false);
        ZDecorationSelectPanel panel = panelObject == null ? null : panelObject.GetComponent<ZDecorationSelectPanel>();
        if (panel != null)
        {
            panel.PlayHideAnimation();
        }
        GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(false));
    }

    private static bool TryGetPriceItemType(int priceType, out ZUserData.ItemType itemType)
    {
        switch (priceType)
        {
            case KEY_PRICE_TYPE_COIN:
                itemType = ZUserData.ItemType.COIN;
                return true;
            case KEY_PRICE_TYPE_GEM:
                itemType = ZUserData.ItemType.GEM;
                return true;
            default:
                itemType = ZUserData.ItemType.INVALID;
                return false;
        }
    }

    /// <summary>
    /// Pays the group's price, then decorates it and opens the variant panel. When the payment
    /// fails nothing changes; the cost handler has already shown the shortage.
    /// </summary>
    private void BuyFurnitureGroup(ZFurnitureGroupView view)
    {
        ZFurnitureGroupData data = view.GetData();
        ZTableFurnitureGroup.Entry entry = data.entry;
        ZUserData.ItemType itemType;
        if (!data.unlocked || entry == null || !TryGetPriceItemType(entry.PriceType, out itemType))
        {
            view.SetSelected(false);
            return;
        }

        Action<bool> onPaid = (bool success) =>
        {
            if (!success || !data.decorate())
            {
                view.SetSelected(false);
                return;
            }
            // Decorating may unlock the next group, so the other groups are refreshed too.
            view.UpdateRoomView();
            OpenSelectPanel(view, true);
        };

        if (entry.PriceNum <= 0)
        {
            onPaid(true);
            return;
        }
        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(itemType, entry.PriceNum, onPaid, SLOT_FURNITURE_GROUP));
    }

    /// <summary>
    /// An owned or free variant is placed at once; any other is paid for first. A failed payment
    /// keeps the panel open.
    /// </summary>
    private void ConfirmDecorationSelect(ZFurnitureGroupView view, int selectShowId, GameObject panel)
    {
        ZFurnitureGroupData data = view.GetData();
        if (data.getDecoratedFurnitureEntry(selectShowId) == null)
        {
            return;
        }

        if (data.hasOwnedSelectShowId(selectShowId))
        {
            ApplyDecorationSelect(view, selectShowId, panel);
            return;
        }

        int priceType = data.entry.GetShowPriceTypeByIndex(selectShowId - 1);
        int priceNum = data.entry.GetShowPriceNumByIndex(selectShowId - 1);
        ZUserData.ItemType itemType;
        if (!TryGetPriceItemType(priceType, out itemType))
        {
            return;
        }

        if (priceNum <= 0)
        {
            ApplyDecorationSelect(view, selectShowId, panel);
            return;
        }

        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(itemType, priceNum, (bool success) =>
        {
            if (success)
            {
                ApplyDecorationSelect(view, selectShowId, panel);
            }
        }, SLOT_FURNITURE));
    }

    private void ApplyDecorationSelect(ZFurnitureGroupView view, int selectShowId, GameObject panel)
    {
        ZFurnitureGroupData data = view.GetData();
        bool firstSet = data.selectShowIdInvalid;
        ZTableFurniture.Entry previousFurnitureEntry = data.decoratedFurnitureEntry;

        if (data.select(selectShowId))
        {
            ZTableFurniture.Entry currentFurnitureEntry = data.decoratedFurnitureEntry;
            view.UpdateDecoratedFurniture();
            view.PlayAppearFx();

            if (firstSet)
            {
                GetEventComp().Send(GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup.Create(currentFurnitureEntry));
            }
            GetEventComp().Send(GameEvents.ZGH_ChangeFurniture.Create(previousFurnitureEntry, currentFurnitureEntry, data.roomData.beautyValue));
        }

        CloseSelectPanel(view, panel);
    }
}
