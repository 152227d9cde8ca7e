/*
 * Drives a room-picking dialog built from a house strip, a horizontally scrolling room carousel
 * and a description label for the selected house. Awake attaches the house panel and the room list
 * panel at runtime, and Init must run after that to fill both. Each frame the room list picks the
 * current room as the item that straddles the viewport center, scales items by their position
 * along the view, and reports changes to the dialog, which looks up the owning house and updates
 * the house highlight and description. Clicking a house works the other way: the dialog asks the
 * room list to snap to that house's first room, and a shared stopUpdatingHouseUi flag holds the
 * house highlight still until the snap finishes. Owned-house data is fetched through an
 * IsInMySweetHome event on every read rather than stored.
 */
using System;
using System.Collections.Generic;
using SuperScrollView;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the current house and room entries. The nested panels find this dialog with
/// GetComponentInParent and call into its members, including private ones, which nested classes may
/// reach.
/// </summary>
public class ZMainRoomChapterDialog : ZGameDialogBase
{
    public GameObject houseListRoot;
    public Text description;
    public GameObject roomListRoot;

    /// <summary>
    /// Chooses the house panel kind in Awake. As a readonly false it always yields
    /// ZMainHouseNonListPanel; the scroll-list variant is attached only when it is true.
    /// </summary>
    private readonly bool HOUSE_USING_LIST = false;
    private ZMainHouseBasePanel _houseListPanel;
    private ZMainRoomListPanel _roomListPanel;
    private ZTableHouse.Entry _currentHouseEntry;
    private ZTableRoom.Entry _currentRoomEntry;
    /// <summary>
    /// Set true by the room list while it snaps after a house click, and cleared when the snap
    /// finishes. While it is true, OnRoomChanged still tracks the current house but leaves the
    /// house panel highlight and description alone.
    /// </summary>
    private bool _stopUpdatingHouseUi = false;

    /// <summary>
    /// Adds the panels as components at runtime, so their own Awake runs here and can resolve this
    /// dialog through GetComponentInParent. Init relies on both fields being set.
    /// </summary>
    private void Awake()
    {
        if (HOUSE_USING_LIST)
        {
            _houseListPanel = houseListRoot.AddComponent<ZMainHouseListPanel>();
        }
        else
        {
            _houseListPanel = houseListRoot.AddComponent<ZMainHouseNonListPanel>();
        }
        
        _roomListPanel = roomListRoot.AddComponent<ZMainRoomListPanel>();
    }

    public ZTableHouse.Entry currentHouseEntry
    {
        get => _currentHouseEntry;
    }

    public bool stopUpdatingHouseUi
    {
        set
        {
            _stopUpdatingHouseUi = value;
        }
    }

    /// <summary>
    /// Sends IsInMySweetHome and keeps the data passed to its callback. The value is set only if a
    /// handler invokes the callback before Send returns; otherwise null comes back. It is fetched
    /// anew on every read, so callers that use it several times store it in a local.
    /// </summary>
    private ZOwnedHousesData ownedHouses
    {
        get
        {
            ZOwnedHousesData ret = null;
            GetEventComp().Send(GameEvents.IsInMySweetHome.Create((isInMyHome, ownedHousesData) =>
            {
                ret = ownedHousesData;
            }));
            return ret;
        }
    }

    /// <summary>
    /// Uses the same event as ownedHouses but keeps the flag instead; the result is false when no
    /// handler answers synchronously.
    /// </summary>
    private bool isInMySweetHome
    {
        get
        {
            bool ret = false;
            GetEventComp().Send(GameEvents.IsInMySweetHome.Create((isInMyHome, ownedHousesData) =>
            {
                ret = isInMyHome;
            }));
            return ret;
        }
    }

    private ZMainRoomListPanel roomListPanel
    {
        get => _roomListPanel;
    }

    /// <summary>
    /// Fills the house panel, then the room list, and focuses the list on the room with this id.
    /// The current room itself is picked later, when the list first measures its items in Start.
    /// </summary>
    public void Init(int roomId)
    {
        _houseListPanel.Initialize();
        _roomListPanel.InitializeRoomsList(roomId);
    }

    /// <summary>
    /// Compares entries by reference, so passing the current entry again does nothing. fromClick is
    /// forwarded so that only user clicks make the room list snap to the house's first room.
    /// </summary>
    public void ChangeHouse(ZTableHouse.Entry houseEntry, bool fromClick)
    {
        if (_currentHouseEntry != houseEntry)
        {
            _currentHouseEntry = houseEntry;
            OnHouseChanged(fromClick);
        }
    }

    /// <summary>
    /// The room list calls this whenever the centered room changes. A null current entry means the
    /// coming-soon slot: the house is cleared and its highlight removed regardless of
    /// stopUpdatingHouseUi, and the description switches to the coming-soon text only if a house
    /// was set before.
    /// </summary>
    public void OnRoomChanged(ZTableRoom.Entry previousRoomEntry, ZTableRoom.Entry currentRoomEntry)
    {
        ZTableHouse.Entry previousHouseEntry = _currentHouseEntry;
        _currentRoomEntry = currentRoomEntry;
        if (currentRoomEntry == null)
        {
            // With isRoom true, UpdateDescription returns immediately, so the label is set only
            // through OnHouseChanged.
            UpdateDescription(true);
            _currentHouseEntry = null;
            _houseListPanel.SetSelectedHouse(_currentHouseEntry);
            if (previousHouseEntry != null)
            {
                OnHouseChanged(false);
            }
            return;
        }

        ZOwnedHousesData ownedHousesData = ownedHouses;
        UpdateDescription(true);
        // Updated even during a house-click snap; only the highlight and description below wait
        // for the flag to clear.
        _currentHouseEntry = ownedHousesData.getHouseContainingRoom(currentRoomEntry);
        if (!_stopUpdatingHouseUi)
        {
            _houseListPanel.SetSelectedHouse(_currentHouseEntry);
            // Reference comparison: moving between two rooms of the same house refreshes the
            // highlight but not the description.
            if (previousHouseEntry != _currentHouseEntry)
            {
                OnHouseChanged(false);
            }
        }
    }

    /// <summary>
    /// fromClick true makes the room list snap to the first room of the newly chosen house. The
    /// description is refreshed in either case.
    /// </summary>
    private void OnHouseChanged(bool fromClick)
    {
        if (fromClick)
        {
            _roomListPanel.FocusInCurrentHouse();
        }
        UpdateDescription(false);
    }

    /// <summary>
    /// With no house it shows the coming-soon text. Otherwise it shows the house's description or
    /// its locked description, depending on whether the owned-house data reports the house
    /// unlocked.
    /// </summary>
    private void UpdateDescription(bool isRoom)
    {
        if (isRoom) return;

        if (_currentHouseEntry == null)
        {
            ZLocalizeLabel.SetText(description, "TID_CODE_NEW_ROOM_IS_COMING_SOON");
        }
        else
        {
            bool unlocked = ownedHouses.isHouseUnlocked(_currentHouseEntry);
            ZLocalizeLabel.SetText(description, unlocked ? _currentHouseEntry.Desc : _currentHouseEntry.LockedDesc);
        }
    }

    /// <summary>
    /// Common interface the dialog uses for either house panel; the base implementations do
    /// nothing.
    /// </summary>
    private class ZMainHouseBasePanel : ZComponentBase
    {
        public virtual void Initialize()
        {}
        
        public virtual void SetSelectedHouse(ZTableHouse.Entry houseEntry)
        {}
        
        /// <summary>
        /// Shown as the last entry of a house list. Its child named button shows a translated
        /// coming-soon tip when pressed.
        /// </summary>
        protected class ZComingSoonPanel : ZComponentBase
        {
            private void Awake()
            {
                GameObject buttonGo = transform.Find("button").gameObject;
                Button button = buttonGo.GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClicked();
                });
            }

            private void OnClicked()
            {
                GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEW_HOUSE_IS_COMING_SOON")));
            }
        }
    }
    
    /// <summary>
    /// Scroll-list house panel. A button opens a pooled LoopListView2 of owned houses plus a
    /// trailing coming-soon item, and a back button closes it again. Only the items currently shown
    /// are searched or updated when the selection changes.
    /// </summary>
    private class ZMainHouseListPanel : ZMainHouseBasePanel
    {
        private GameObject _houseButtonGo;
        private GameObject _housesRootGo;
        private LoopListView2 _housesListView;
        private ZMainRoomChapterDialog _mainRoomChapterDialog;
        
        /// <summary>
        /// Starts collapsed, with the house button showing and the list hidden. The houseRoot and
        /// comingSoon children of the content are the item prefabs named in OnGetHouseByIndex, so
        /// their components are attached here.
        /// </summary>
        private void Awake()
        {
            _houseButtonGo = transform.Find("houseButton").gameObject;
            _housesRootGo = transform.Find("housesRoot").gameObject;
            
            _houseButtonGo.SetActive(true);
            _housesRootGo.SetActive(false);

            Button houseButton = _houseButtonGo.GetComponent<Button>();
            houseButton.onClick.AddListener(() =>
            {
                OnHouseButtonClick();
            });
        
            GameObject scrollViewGo = _housesRootGo.transform.Find("scrollListRoot/ScrollView").gameObject;
            _housesListView = scrollViewGo.GetComponent<LoopListView2>();

            GameObject backButtonGo = _housesRootGo.transform.Find("backButton").gameObject;
            Button backButton = backButtonGo.GetComponent<Button>();
            backButton.onClick.AddListener(() =>
            {
                OnCloseHousesList();
            });
            
            scrollViewGo.transform.Find("Viewport/Content/houseRoot").gameObject.AddComponent<ZHouseRootPanel>();
            scrollViewGo.transform.Find("Viewport/Content/comingSoon").gameObject.AddComponent<ZComingSoonPanel>();

            _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
        }
        
        /// <summary>
        /// Creates one item per sorted owned house plus one for coming soon, then centers the house
        /// that owned-house data marks as current.
        /// </summary>
        public override void Initialize()
        {
            ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
            
            _housesListView.InitListView(ownedHousesData.sortedEntries.Count + 1, OnGetHouseByIndex);
            FocusInHouse(ownedHousesData.currentHouse.entry);
        }
        
        /// <summary>
        /// Ignores null and any house whose item is not currently shown. Otherwise it marks that
        /// item selected without notifying the dialog (fromClick false) and snaps the list to it.
        /// </summary>
        public override void SetSelectedHouse(ZTableHouse.Entry houseEntry)
        {
            if (houseEntry == null) return;
        
            ZHouseRootPanel foundHouseRootPanel = null;
            for (int i = 0; i < _housesListView.ShownItemCount; i++)
            {
                LoopListViewItem2 itemLoopList = _housesListView.GetShownItemByIndex(i);
                if (itemLoopList != null)
                {
                    ZHouseRootPanel houseRootPanel = itemLoopList.GetComponent<ZHouseRootPanel>();
                    if (houseRootPanel != null && houseRootPanel.houseEntry.Id == houseEntry.Id)
                    {
                        foundHouseRootPanel = houseRootPanel;
                        break;
                    }
                }
            }

            if (foundHouseRootPanel == null) return;
            
            foundHouseRootPanel.SelectHouse(false);
            SnapToHouse(houseEntry);
        }

        /// <summary>
        /// Re-derives each shown item's selected state from the room list's current room before the
        /// list becomes visible.
        /// </summary>
        private void OnHouseButtonClick()
        {
            _houseButtonGo.SetActive(false);
            _housesRootGo.SetActive(true);
            for (int i = 0; i < _housesListView.ShownItemCount; i++)
            {
                LoopListViewItem2 itemLoopList = _housesListView.GetShownItemByIndex(i);
                if (itemLoopList != null)
                {
                    ZHouseRootPanel houseRootPanel = itemLoopList.GetComponent<ZHouseRootPanel>();
                    if (houseRootPanel != null)
                    {
                        houseRootPanel.SetSelected();
                    }
                }
            }
        }

        private void OnCloseHousesList()
        {
            _houseButtonGo.SetActive(true);
            _housesRootGo.SetActive(false);
        }
        
        /// <summary>
        /// Indices 0..Count-1 map to sortedEntries, and index Count is the coming-soon item.
        /// Example: three houses give four items, with index 3 as coming soon. Out-of-range indices
        /// return null.
        /// </summary>
        private LoopListViewItem2 OnGetHouseByIndex(LoopListView2 listView, int index)
        {
            ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
            
            int totalCount = ownedHousesData.sortedEntries.Count + 1;
            if (index < 0 || index >= totalCount)
            {
                return null;
            }

            LoopListViewItem2 itemLoopList;
            if (index == totalCount - 1) // coming soon at the end
            {
                itemLoopList = listView.NewListViewItem("comingSoon");
            }
            else
            {
                itemLoopList = listView.NewListViewItem("houseRoot");
                ZHouseRootPanel houseRootPanel = itemLoopList.GetComponent<ZHouseRootPanel>();
                // Init also decides the item's selected state and can call ChangeHouse on the
                // dialog.
                houseRootPanel.Init(ownedHousesData.sortedEntries[index]);
            }
            
            return itemLoopList;
        }

        private void FocusInHouse(ZTableHouse.Entry houseEntry)
        {
            GoToHouse(houseEntry, false);
        }
        
        private void SnapToHouse(ZTableHouse.Entry houseEntry)
        {
            GoToHouse(houseEntry, true);
        }
        
        /// <summary>
        /// Finds the house's position in sortedEntries (-1 if absent). Snapping finishes any
        /// running snap before aiming at the new one. Focusing jumps at once and offsets by half
        /// the leftover viewport so the item sits centered, using the first shown item's size as
        /// the size of every item. Example: a viewport of 800 and an item of 200 give an offset of
        /// 300.
        /// </summary>
        private void GoToHouse(ZTableHouse.Entry houseEntry, bool isSnapping)
        {
            if (houseEntry == null) return;
            
            List<ZTableHouse.Entry> houseEntries = _mainRoomChapterDialog.ownedHouses.sortedEntries;
            int aimItemIndex = houseEntries.FindIndex(aHouseEntry => houseEntry.Id == aHouseEntry.Id);
            LoopListViewItem2 itemLoopList = _housesListView.GetShownItemByIndex(0);
            if (isSnapping)
            {
                _housesListView.FinishSnapImmediately();
                _housesListView.SetSnapTargetItemIndex(aimItemIndex);
            }
            else
            {
                _housesListView.MovePanelToItemIndex(aimItemIndex, (_housesListView.ViewPortSize - itemLoopList.ItemSize) / 2);
            }
        }
        
        /// <summary>
        /// List item for one house, reused by the pooled list. Its normal and selected child
        /// objects are toggled by _selected.
        /// </summary>
        protected class ZHouseRootPanel : ZComponentBase
        {
            private GameObject _normalGo;
            private GameObject _selectedGo;
            private Text _title;
            private bool _selected;
            private ZTableHouse.Entry _houseEntry;
            private ZMainRoomChapterDialog _mainRoomChapterDialog;

            private void Awake()
            {
                Button button = GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClicked();
                });
            }

            public ZTableHouse.Entry houseEntry
            {
                get => _houseEntry;
            }

            /// <summary>
            /// Can run many times on one pooled item, so child lookups are cached lazily. The item
            /// starts selected when it is the house marked current in owned-house data. In that
            /// case the dialog is told with fromClick false, which sets its house and description
            /// without moving the room list.
            /// </summary>
            public void Init(ZTableHouse.Entry houseEntry)
            {
                InitializeUiElements();
    
                _houseEntry = houseEntry;
                ZLocalizeLabel.SetText(_title, houseEntry.Title);
                _selected = _mainRoomChapterDialog.ownedHouses.currentHouse.entry.Id == houseEntry.Id;

                if (_selected)
                {
                    _mainRoomChapterDialog.ChangeHouse(_houseEntry, false);
                }
                
                UpdateUi();
            }

            /// <summary>
            /// Selected when this house contains the room list's current room. While the
            /// coming-soon slot is current, the last sorted house counts as selected instead.
            /// </summary>
            public void SetSelected()
            {
                ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
                int houseId;
                if (_mainRoomChapterDialog.roomListPanel.isCurrentRoomComingSoon)
                {
                    List<ZTableHouse.Entry> houseEntries = ownedHousesData.sortedEntries;
                    houseId = houseEntries[houseEntries.Count - 1].Id;
                }
                else
                {
                    houseId = ownedHousesData.getHouseContainingRoom(_mainRoomChapterDialog.roomListPanel.currentRoomEntry).Id;
                }
                
                _selected = houseId == _houseEntry.Id;
                UpdateUi();
            }
            
            /// <summary>
            /// Returns early if already selected, so a click on the selected house neither re-sends
            /// nor moves the room list. Unselecting reaches only the items currently shown;
            /// off-screen items take their state from Init when they are shown again.
            /// </summary>
            public void SelectHouse(bool fromClick)
            {
                if (_selected) return;
                
                Select();
                UnselectOthers();
                if (fromClick)
                {
                    _mainRoomChapterDialog.ChangeHouse(_houseEntry, true);
                }
            }

            private void InitializeUiElements()
            {
                if (_normalGo == null)
                {
                    _normalGo = transform.Find("normal").gameObject;
                }
                if (_selectedGo == null)
                {
                    _selectedGo = transform.Find("selected").gameObject;
                }
                if (_title == null)
                {
                    _title = transform.Find("title").GetComponent<Text>();
                }
                if (_mainRoomChapterDialog == null)
                {
                    _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
                }
            }
            
            private void OnClicked()
            {
                SelectHouse(true);
            }
            
            /// <summary>
            /// Select and Unselect both guard on the current value, so UpdateUi runs only on a real
            /// change.
            /// </summary>
            private void Select()
            {
                if (_selected) return;
                _selected = true;
                UpdateUi();
            }

            private void Unselect()
            {
                if (!_selected) return;
                _selected = false;
                UpdateUi();
            }
            
            /// <summary>
            /// Walks the owning LoopListView2's shown items, skipping this one and any item without
            /// a house panel, such as the coming-soon item.
            /// </summary>
            private void UnselectOthers()
            {
                LoopListViewItem2 itemLoopList = GetComponent<LoopListViewItem2>();
                LoopListView2 loopListView2 = itemLoopList.ParentListView;
                for (int i = 0; i < loopListView2.ShownItemCount; i++)
                {
                    LoopListViewItem2 otherItemLoopList = loopListView2.GetShownItemByIndex(i);
                    if (otherItemLoopList != null && otherItemLoopList != itemLoopList)
                    {
                        ZHouseRootPanel houseRootPanel = otherItemLoopList.GetComponent<ZHouseRootPanel>();
                        if (houseRootPanel != null)
                        {
                            houseRootPanel.Unselect();
                        }
                    }
                }
            }
            
            private void UpdateUi()
            {
                _normalGo.SetActive(!_selected);
                _selectedGo.SetActive(_selected);
            }
        }
    }
    
    /// <summary>
    /// Fixed house panel with one prebuilt child per owned house under the switch button, opened
    /// and closed by an animation. Clicking a house highlights it by swapping avatar sprites and
    /// tells the dialog, which snaps the room list.
    /// </summary>
    private class ZMainHouseNonListPanel : ZMainHouseBasePanel
    {
        private GameObject _houseListRoot;
        private ZHouseRootPanel[] _houses;
        private List<ZTableHouse.Entry> _houseEntries;
        /// <summary>
        /// Starts true, so the first switch press plays the close animation.
        /// </summary>
        private bool _showList = true;
        private GameObject _switchButtonRoot;
        private ZMainRoomChapterDialog _mainRoomChapterDialog;
        /// <summary>
        /// Set while the open or close animation plays and cleared by its completion callback.
        /// Switch presses and house clicks are ignored meanwhile.
        /// </summary>
        private bool _playingSwitchAnimation;

        private void Awake()
        {
            _switchButtonRoot = transform.Find("switchButton").gameObject;
            Button switchButton = _switchButtonRoot.GetComponent<Button>();
            switchButton.onClick.AddListener(() =>
            {
                OnSwitch();
            });
            
            _houseListRoot = _switchButtonRoot.transform.Find("houseListRoot").gameObject;
            _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
        }

        private void Start()
        {

        }

        /// <summary>
        /// Expects children named houseRoot_1, houseRoot_2 and so on, one per sorted house in
        /// order, so house entry i binds to houseRoot_{i+1}. Example: two houses use houseRoot_1
        /// and houseRoot_2. Must run before SetSelectedHouse, which iterates _houses.
        /// </summary>
        public override void Initialize()
        {
            _houseEntries = _mainRoomChapterDialog.ownedHouses.sortedEntries;
            int totalHouses = _houseEntries.Count;
            _houses = new ZHouseRootPanel[totalHouses];
            Transform houseListTrans = _houseListRoot.transform.Find("scrollListRoot/ScrollView/Viewport/Content");
            for (int i = 0; i < _houses.Length; i++)
            {
                _houses[i] = houseListTrans.Find(string.Format("houseRoot_{0}", i + 1)).gameObject.AddComponent<ZHouseRootPanel>();
                _houses[i].Initialize(_houseEntries[i]);
                _houses[i].SetOnClicked(houseEntry =>
                {
                    OnHouseClicked(houseEntry);
                });
            }
            
            houseListTrans.Find("comingSoon").gameObject.AddComponent<ZComingSoonPanel>();
        }
        
        /// <summary>
        /// Highlights the one panel whose house id matches and resets every other one. A null entry
        /// resets all of them, as happens when the coming-soon room is centered.
        /// </summary>
        public override void SetSelectedHouse(ZTableHouse.Entry houseEntry)
        {
            foreach (ZHouseRootPanel house in _houses)
            {
                if (houseEntry != null && house.houseEntry.Id == houseEntry.Id)
                {
                    house.SetHighlightedAvatar();
                }
                else
                {
                    house.SetNormalAvatar();
                }
            }
        }

        /// <summary>
        /// _showList is flipped before the animation starts, so it already names the state being
        /// animated toward.
        /// </summary>
        private void OnSwitch()
        {
            if (_playingSwitchAnimation) return;
            _playingSwitchAnimation = true;
            
            _showList = !_showList;
            UpdateUi();
        }

        /// <summary>
        /// The completion callback is the only place the animation guard is cleared.
        /// </summary>
        private void UpdateUi()
        {
            this.PlayObjectAnimation(_switchButtonRoot, _showList ? "UI_main_room_chapter_button_open" : "UI_main_room_chapter_button_close", () =>
            {
                _playingSwitchAnimation = false;
            });
        }

        /// <summary>
        /// Highlights locally first, then ChangeHouse with fromClick true snaps the room list to
        /// the house's first room. Clicking the already current house only re-highlights, since
        /// ChangeHouse skips an equal entry.
        /// </summary>
        private void OnHouseClicked(ZTableHouse.Entry houseEntry)
        {
            if (_playingSwitchAnimation) return;
            
            SetSelectedHouse(houseEntry);
            _mainRoomChapterDialog.ChangeHouse(houseEntry, true);
        }
        
        /// <summary>
        /// One prebuilt house button. It loads both avatar sprites once in Initialize and swaps
        /// Image.overrideSprite between them.
        /// </summary>
        private class ZHouseRootPanel : ZComponentBase
        {
            private Image _avatar;
            private Text _title;
            private Sprite _normalAvatar;
            private Sprite _highlightedAvatar;
            private ZTableHouse.Entry _houseEntry;
            private Action<ZTableHouse.Entry> _onClicked;

            private void Awake()
            {
                Button button = GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClicked();
                });
                _avatar = transform.Find("avatar").GetComponent<Image>();
                _title = transform.Find("title").GetComponent<Text>();
            }

            public ZTableHouse.Entry houseEntry
            {
                get => _houseEntry;
            }

            public void Initialize(ZTableHouse.Entry houseEntry)
            {
                _houseEntry = houseEntry;
                _normalAvatar = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_houseEntry.Avatar);
                // The highlighted sprite's path is the normal avatar path with _h appended.
                _highlightedAvatar = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_houseEntry.Avatar + "_h");
                
                ZLocalizeLabel.SetText(_title, houseEntry.Title);
            }
        
            public void SetOnClicked(Action<ZTableHouse.Entry> onClicked)
            {
                _onClicked = onClicked;
            }
            
            public void SetNormalAvatar()
            {
                _avatar.overrideSprite = _normalAvatar;
            }
            
            public void SetHighlightedAvatar()
            {
                _avatar.overrideSprite = _highlightedAvatar;
            }

            /// <summary>
            /// Does nothing until SetOnClicked has supplied a handler.
            /// </summary>
            private void OnClicked()
            {
                if (_onClicked != null)
                {
                    _onClicked(_houseEntry);
                }
            }
        }
    }
    
    /// <summary>
    /// Carousel of rooms backed by a pooled LoopListView2. The item layout is a left padding item,
    /// one item per sorted owned room, a coming-soon room item with no entry, then a right padding
    /// item, so the room at entry index i is list item i + 1.
    /// </summary>
    private class ZMainRoomListPanel : ZComponentBase
    {
        /// <summary>
        /// Room state set in ZRoomPanel.Init; comingSoon is used only for the item without an
        /// entry.
        /// </summary>
        private enum State : int
        {
            locked,
            unlocked,
            decorated,
            comingSoon
        }
        
        /// <summary>
        /// Download state of a room's resources, moved by the InitRoomDownloadState reply and by
        /// polling the task in ZRoomPanel.Update.
        /// </summary>
        private enum ResourceState : int
        {
            undownloaded,
            downloading,
            downloaded
        }
        
        private const float LIGHT_FADE_IN_OUT_INTERVAL = 0.3f;
        /// <summary>
        /// Scale-curve breakpoints, as fractions of the viewport width, applied to an item's center
        /// x in AdjustRoomPanelSize.
        /// </summary>
        private const float LEFT_SHARP_CHANGE_POINT = 0.2f;
        private const float MAX_SIZE_POINT = 0.5f;
        private const float RIGHT_SHARP_CHANGE_POINT = 0.8f;
        /// <summary>
        /// Scales reached at the edges, at the 0.2 and 0.8 breakpoints, and at the center.
        /// </summary>
        private const float MIN_ITEM_SCALE = 0.6f;
        private const float SHARP_CHANGE_ITEM_SCALE = 0.7f;
        private const float MAX_ITEM_SCALE = 1f;
        /// <summary>
        /// The three extras are the left padding, the coming-soon room and the right padding.
        /// </summary>
        private const int EXTRA_ITEM_COUNT = 3; // ListLoop must add padding item needed by ListLoop.

        private LoopListView2 _roomsListView;
        private RectTransform _viewportRectTransform;
        private ZRoomPanel _previousRoom;
        private ZRoomPanel _currentRoom;
        private ZMainRoomChapterDialog _mainRoomChapterDialog;
        private int _numberOfRoomsInViewport;
        private GameObject _buttonsGo;
        private GameObject _buttonUnlockedGo;

        
        /// <summary>
        /// Sizes each padding item to half the space left beside one room, so the first and last
        /// rooms can reach the viewport center. Example: a viewport of 1000 and a room of 300 give
        /// padding 350 and _numberOfRoomsInViewport 3; a room wider than the viewport gives padding
        /// 0. The Enter button forwards to the current room as if it were clicked.
        /// </summary>
        private void Awake()
        {
            _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
            
            GameObject scrollViewGo = transform.Find("scrollListRoot/ScrollView").gameObject;
            _roomsListView = scrollViewGo.GetComponent<LoopListView2>();
            _roomsListView.mOnSnapItemFinished = OnViewSnapItemFinished;
            _viewportRectTransform = scrollViewGo.transform.Find("Viewport").GetComponent<RectTransform>();

            RectTransform contentRectTransform = _viewportRectTransform.Find("Content").GetComponent<RectTransform>();
            RectTransform roomItemRectTransform = contentRectTransform.transform.Find("room").GetComponent<RectTransform>();
            roomItemRectTransform.gameObject.AddComponent<ZRoomPanel>();
            
            RectTransform leftPaddingRectTransform = contentRectTransform.Find("leftPadding").GetComponent<RectTransform>();
            RectTransform rightPaddingRectTransform = contentRectTransform.Find("rightPadding").GetComponent<RectTransform>();
            float paddingWidth = Mathf.Max(0, (_viewportRectTransform.rect.width - roomItemRectTransform.rect.width) / 2f);
            leftPaddingRectTransform.sizeDelta = new Vector2(paddingWidth, leftPaddingRectTransform.rect.height);
            rightPaddingRectTransform.sizeDelta = new Vector2(paddingWidth, rightPaddingRectTransform.rect.height);
            _numberOfRoomsInViewport = Mathf.FloorToInt(_viewportRectTransform.rect.width / roomItemRectTransform.rect.width);
            
            _buttonsGo = transform.Find("buttons").gameObject;
            Button enterButton = _buttonsGo.GetComponent<Button>();
            enterButton.onClick.AddListener(() =>
            {
                OnEnterButtonClicked();
            });
            _buttonUnlockedGo = transform.Find("buttons/unlocked_button").gameObject;
        }

        /// <summary>
        /// Measures once at Start, so item scales and the first current room exist before Update
        /// begins running.
        /// </summary>
        private void Start()
        {
            AdjustAllRoomPanelsSize();
        }

        /// <summary>
        /// Runs when a snap ends. Clearing the flag lets room changes update the house highlight
        /// again after a house-click snap.
        /// </summary>
        public void OnViewSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
        {
            _mainRoomChapterDialog.stopUpdatingHouseUi = false;
        }

        /// <summary>
        /// Both properties read _currentRoom, which stays null until an item first covers the
        /// viewport center.
        /// </summary>
        public bool isCurrentRoomComingSoon
        {
            get => _currentRoom.isComingSoon;
        }

        public ZTableRoom.Entry currentRoomEntry
        {
            get => _currentRoom.roomEntry;
        }
        
        private ZRoomPanel currentRoom
        {
            get => _currentRoom;
        }
        
        /// <summary>
        /// The item count is the room count plus EXTRA_ITEM_COUNT. It then jumps without animation
        /// to the room with the given id.
        /// </summary>
        public void InitializeRoomsList(int roomId)
        {
            ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
            List<ZTableRoom.Entry> roomEntries = ownedHousesData.sortedRoomEntries;
            _roomsListView.InitListView(roomEntries.Count + EXTRA_ITEM_COUNT, OnGetRoomByIndex);
            FocusInRoom(ZTableManager.Instance.GetRoomByID(roomId));
        }

        /// <summary>
        /// Snaps to the first room listed by the current house and marks the move as a house click,
        /// so the house highlight holds still during it.
        /// </summary>
        public void FocusInCurrentHouse()
        {
            ZTableHouse.Entry houseEntry = _mainRoomChapterDialog.currentHouseEntry;
            int roomId = houseEntry.GetRoomByIndex(0);
            ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
            SnapToRoom(roomEntry, true);
        }
        
        /// <summary>
        /// Recomputes every shown item's scale each frame, which is also how the current room is
        /// detected during scrolls and snaps.
        /// </summary>
        private void Update ()
        {
            AdjustAllRoomPanelsSize();
        }
        
        private void AdjustAllRoomPanelsSize()
        {
            for (int i = 0; i < _roomsListView.ShownItemCount; i++)
            {
                LoopListViewItem2 itemLoopList = _roomsListView.GetShownItemByIndex(i);
                if (itemLoopList != null)
                {
                    ZRoomPanel panel = itemLoopList.GetComponent<ZRoomPanel>();
                    if (panel != null)
                    {
                        AdjustRoomPanelSize(panel);
                    }
                }
            }
        }
        
        /// <summary>
        /// Converts the item's left and right edges from content space to viewport space, treating
        /// localPosition as the left edge; distanceToViewportCenter holds the item's midpoint x
        /// there. The checks below assume viewport x runs from 0 at the left edge to width at the
        /// right.
        /// </summary>
        private void AdjustRoomPanelSize(ZRoomPanel roomPanel)
        {
            RectTransform rectTransform = roomPanel.rectTransform;
            Vector2 leftPointPos = rectTransform.localPosition;
            Vector2 rightPointPos = new Vector2(rectTransform.localPosition.x + rectTransform.rect.width, rectTransform.localPosition.y);
            Vector2 worldLeftPointPos = rectTransform.parent.TransformPoint(leftPointPos);
            Vector2 worldRightPointPos = rectTransform.parent.TransformPoint(rightPointPos);
            Vector2 viewportLeftPointPos = _viewportRectTransform.InverseTransformPoint(worldLeftPointPos);
            Vector2 viewportRightPointPos = _viewportRectTransform.InverseTransformPoint(worldRightPointPos);
            float distanceToViewportCenter = viewportLeftPointPos.x + (viewportRightPointPos.x - viewportLeftPointPos.x) / 2;
            float width = _viewportRectTransform.rect.width;

            // The room whose span covers the viewport's middle becomes current;
            // TrySwitchCurrentRoom ignores a repeat of the same panel.
            if (width / 2 >= viewportLeftPointPos.x && width / 2 <= viewportRightPointPos.x)
            {
                TrySwitchCurrentRoom(roomPanel);
            }

            // Piecewise-linear scale over the midpoint as a fraction of width: 0.6 outside the
            // viewport or at its edges, 0.7 at 0.2 and 0.8, and 1 at 0.5. Example: width 1000 and
            // midpoint 350 fall in the second segment, giving 0.7 + 0.3 × 150 / 300 = 0.85;
            // midpoint 100 gives 0.6 + 0.1 × 100 / 200 = 0.65.
            float scale;
            if (distanceToViewportCenter <= 0 || distanceToViewportCenter >= width)
            {
                scale = MIN_ITEM_SCALE;
            }
            else if (distanceToViewportCenter <= LEFT_SHARP_CHANGE_POINT * width)
            {
                scale = MIN_ITEM_SCALE + (SHARP_CHANGE_ITEM_SCALE - MIN_ITEM_SCALE) * distanceToViewportCenter / (LEFT_SHARP_CHANGE_POINT * width);
            }
            else if (distanceToViewportCenter <= MAX_SIZE_POINT * width)
            {
                scale = SHARP_CHANGE_ITEM_SCALE + (MAX_ITEM_SCALE - SHARP_CHANGE_ITEM_SCALE) * (distanceToViewportCenter - LEFT_SHARP_CHANGE_POINT * width) / ((MAX_SIZE_POINT - LEFT_SHARP_CHANGE_POINT) * width);
            }
            else if (distanceToViewportCenter <= RIGHT_SHARP_CHANGE_POINT * width)
            {
                scale = MAX_ITEM_SCALE - (MAX_ITEM_SCALE - SHARP_CHANGE_ITEM_SCALE) * (distanceToViewportCenter - MAX_SIZE_POINT * width) / ((RIGHT_SHARP_CHANGE_POINT - MAX_SIZE_POINT) * width);
            }
            else
            {
                scale = SHARP_CHANGE_ITEM_SCALE - (SHARP_CHANGE_ITEM_SCALE - MIN_ITEM_SCALE) * (distanceToViewportCenter - RIGHT_SHARP_CHANGE_POINT * width) / ((1 - RIGHT_SHARP_CHANGE_POINT) * width);
            }

            roomPanel.SetScale(scale);
        }
        
        /// <summary>
        /// Index 0 and the last index are the padding templates. Indices 1..Count carry
        /// roomEntries[index - 1], and index Count + 1 gets a null entry, which makes it the
        /// coming-soon room. Example: four rooms give seven items, with index 5 as coming soon and
        /// index 6 as right padding.
        /// </summary>
        private LoopListViewItem2 OnGetRoomByIndex(LoopListView2 listView, int index)
        {
            ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;

            List<ZTableRoom.Entry> roomEntries = ownedHousesData.sortedRoomEntries;
            int roomCount = roomEntries.Count;
            int totalCount = roomEntries.Count + EXTRA_ITEM_COUNT; // ListLoop must add padding item needed by ListLoop.
            if (index < 0 || index >= totalCount)
            {
                return null;
            }
            
            LoopListViewItem2 itemLoopList;
            if (index == 0)
            {
                itemLoopList = listView.NewListViewItem("leftPadding");
            }
            else if (index == totalCount - 1)
            {
                itemLoopList = listView.NewListViewItem("rightPadding");
            }
            else
            {
                itemLoopList = listView.NewListViewItem("room");
                ZRoomPanel roomPanel = itemLoopList.GetComponent<ZRoomPanel>();
                // RoomStateChange is passed so that a download state change can refresh the
                // buttons when it concerns the current room.
                roomPanel.Init(index == roomCount + 1 ? null : roomEntries[index - 1], RoomStateChange);
            }
            
            return itemLoopList;
        }
        
        /// <summary>
        /// _previousRoom keeps the last current panel so its light can be hidden and its entry
        /// passed on.
        /// </summary>
        private void TrySwitchCurrentRoom(ZRoomPanel roomPanel)
        {
            if (_currentRoom != roomPanel)
            {
                _previousRoom = _currentRoom;
                _currentRoom = roomPanel;
                
                OnRoomChanged();
            }
        }
        
        /// <summary>
        /// Order: sound, light swap, buttons from the new room's state, then the dialog. The dialog
        /// receives null for a coming-soon room, and null as the previous entry when there was no
        /// previous room.
        /// </summary>
        private void OnRoomChanged()
        {
            GetEventComp().Send(GameEvents.PlaySound.Create("ui_room_change"));
            if (_previousRoom != null)
            {
                _previousRoom.HideLight();
            }
            _currentRoom.ShowLight();
            
            updateButton();
            
            _mainRoomChapterDialog.OnRoomChanged(_previousRoom == null ? null : _previousRoom.roomEntry, _currentRoom.roomEntry);
        }

        private void FocusInRoom(ZTableRoom.Entry roomEntry)
        {
            GoToRoom(roomEntry, false, false);
        }

        private void SnapToRoom(ZTableRoom.Entry roomEntry, bool fromHouseClick)
        {
            GoToRoom(roomEntry, true, fromHouseClick);
        }

        /// <summary>
        /// Turns an entry into a list item index: the entry index + 1, or Count + 1 for a null
        /// entry, which means coming soon. FindIndex yields -1 for an entry not in the owned list,
        /// which aims at item 0.
        /// </summary>
        private void GoToRoom(ZTableRoom.Entry roomEntry, bool isSnapping, bool fromHouseClick)
        {
            List<ZTableRoom.Entry> roomEntries = _mainRoomChapterDialog.ownedHouses.sortedRoomEntries;
            int aimItemIndex;
            if (roomEntry == null)
            {
                aimItemIndex = roomEntries.Count;
            }
            else
            {
                aimItemIndex = roomEntries.FindIndex(aRoomEntry => roomEntry.Id == aRoomEntry.Id);
            }
            if (isSnapping)
            {
                // A snap needs the target item among the shown items. If it is not there, the list
                // first jumps next to it, from the side of the current room.
                LoopListViewItem2 itemLoopList = _roomsListView.GetShownItemByItemIndex(aimItemIndex + 1);
                if (itemLoopList == null)
                {
                    int curItemIndex;
                    if(currentRoom.isComingSoon)
                    {
                        curItemIndex = roomEntries.Count;
                    }
                    else
                    {
                        // Gives -1 when there is no current entry, treating the current position
                        // as before every room.
                        curItemIndex = currentRoomEntry == null ? -1 : roomEntries.FindIndex(aRoomEntry => aRoomEntry.Id == currentRoomEntry.Id);
                    }
                    // Moving forward places the item _numberOfRoomsInViewport before the target at
                    // the left edge, so the target sits near the right and the snap travels only a
                    // short way. Example: target entry 9 with three rooms per viewport jumps to
                    // item 7. Moving backward puts the target item itself at the left edge.
                    if (curItemIndex < aimItemIndex)
                    {
                        _roomsListView.MovePanelToItemIndex(aimItemIndex + 1 - _numberOfRoomsInViewport, 0);
                    }
                    else
                    {
                        _roomsListView.MovePanelToItemIndex(aimItemIndex + 1, 0);
                    }
                }
                
                // If ending a running snap fires the finished callback, that callback clears
                // stopUpdatingHouseUi, so the flag is set only afterwards, for the new snap.
                _roomsListView.FinishSnapImmediately();
                if (fromHouseClick)
                {
                    _mainRoomChapterDialog.stopUpdatingHouseUi = true;
                }
                
                _roomsListView.SetSnapTargetItemIndex(aimItemIndex + 1);
            }
            else
            {
                // Focus jumps without a snap and centers the target using the size of the second
                // shown item, which is the first room after the left padding when the list is at
                // its start.
                LoopListViewItem2 itemLoopList = _roomsListView.GetShownItemByIndex(1);
                _roomsListView.MovePanelToItemIndex(aimItemIndex + 1, (_roomsListView.ViewPortSize - itemLoopList.ItemSize) / 2);
            }
        }
        
        /// <summary>
        /// Locked rooms hide the buttons. Otherwise the buttons show, with the unlocked_button
        /// child only for unlocked or decorated rooms, so the coming-soon room shows the buttons
        /// without it.
        /// </summary>
        private void updateButton()
        {
            if(currentRoom.isLocked)
            {
                _buttonsGo.SetActive(false);
            }
            else
            {
                _buttonsGo.SetActive(true);
                _buttonUnlockedGo.SetActive(currentRoom.isUnlocked || currentRoom.isDecorated);
            }
        }
        
        private void OnEnterButtonClicked()
        {
            _currentRoom.OnClicked();
        }

        /// <summary>
        /// Called with a room id after any panel's resource state changes; only a change to the
        /// current room refreshes the buttons.
        /// </summary>
        private void RoomStateChange(int id)
        {
            if(_currentRoom != null && _currentRoom.roomEntry != null && _currentRoom.roomEntry.Id == id)
            {
                updateButton();
            }
        }
        
        /// <summary>
        /// One pooled room item. Init resets it for a new entry each time the list hands it out,
        /// and a null entry makes it the coming-soon room.
        /// </summary>
        private class ZRoomPanel : ZComponentBase
        {
            private ZTableRoom.Entry _roomEntry;
            private RectTransform _rectTransform;
            private RectTransform _rootRectTransform;
            private State _state;
            private Image _icon;
            private GameObject _lockedGo;
            private GameObject _decoratedGo;
            private GameObject _backgroundGo;
            private ResourceState _resourceState;
            private ZMainRoomListPanel _roomListPanel;
            private ZMainRoomChapterDialog _mainRoomChapterDialog;
            /// <summary>
            /// Serial id of the download task polled in Update; -1 stops polling.
            /// </summary>
            private int _taskId = -1;
            private Action<int> _resourceStateChanged;

            private void Awake()
            {
                _rectTransform = GetComponent<RectTransform>();
                _rootRectTransform = _rectTransform.Find("root").GetComponent<RectTransform>();
                _icon = _rootRectTransform.Find("icon").GetComponent<Image>();
                _lockedGo = _rootRectTransform.Find("locked").gameObject;
                _decoratedGo = _rootRectTransform.Find("higher").gameObject;
                _backgroundGo = _rootRectTransform.Find("background").gameObject;
                _roomListPanel = GetComponentInParent<ZMainRoomListPanel>();
                Button button = GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClicked();
                });

                _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
            }

            public bool isComingSoon
            {
                get => _roomEntry == null;
            }

            public ZTableRoom.Entry roomEntry
            {
                get => _roomEntry;
            }

            public RectTransform rectTransform
            {
                get => _rectTransform;
            }

            public bool isLocked
            {
                get => _state == State.locked;
            }

            public bool isUnlocked
            {
                get => _state == State.unlocked;
            }

            public bool isDecorated
            {
                get => _state == State.decorated;
            }

            public bool isUndownloaded
            {
                get => _resourceState == ResourceState.undownloaded;
            }

            public bool isDownloading
            {
                get => _resourceState == ResourceState.downloading;
            }

            public bool isDownloaded
            {
                get => _resourceState == ResourceState.downloaded;
            }

            /// <summary>
            /// Task and resource state are reset first, dropping whatever the previous entry of
            /// this reused item left behind. For unlocked rooms the icon comes from index 0, unless
            /// the entry names an icon furniture group whose selected show id is valid; in that
            /// case that id picks the icon.
            /// </summary>
            public void Init(ZTableRoom.Entry roomEntry, Action<int> resourceStateChanged)
            {
                _roomEntry = roomEntry;
                _resourceStateChanged = resourceStateChanged;
                _taskId = -1;
                _resourceState = ResourceState.undownloaded;
                if (isComingSoon)
                {
                    _icon.enabled = false;
                    _state = State.comingSoon;
                }
                else
                {
                    _icon.enabled = true;
                    ZRoomData roomData;
                    bool unlocked = _mainRoomChapterDialog.ownedHouses.isRoomUnlocked(_roomEntry, out roomData);
                	string iconName;
                    if (unlocked)
                    {
                        if (roomData.decorated)
                        {
                            _state = State.decorated;
                        }
                        else
                        {
                            _state = State.unlocked;
                        }
                        
                        if (_roomEntry.IconFurnitureGroup == 0)
                        {
                            iconName = _roomEntry.GetIconByIndex(0);
                        }
                        else
                        {
                            ZFurnitureGroupData furnitureGroupData = roomData.getFurnitureGroup(_roomEntry.IconFurnitureGroup);
                            if (furnitureGroupData.selectShowIdInvalid)
                            {
                                iconName = _roomEntry.GetIconByIndex(0);
                            }
                            else
                            {
                                iconName = _roomEntry.GetIconByIndex(furnitureGroupData.selectShowId);
                            }
                        }
                        
                        GetEventComp().Send(GameEvents.InitRoomDownloadState.Create(_roomEntry, (task, isDownload) =>
                        {
                            if(isDownload)
                            {
                                if (task == null)
                                {
                                    ChangeResourceState(ResourceState.undownloaded);
                                }
                                else if (task.Status == ZTaskStatus.Doing || task.Status == ZTaskStatus.Start)
                                {
                                    ChangeResourceState(ResourceState.downloading, task.SerialId);
                                }
                                else if (task.Status == ZTaskStatus.Todo)
                                {
                                    ChangeResourceState(ResourceState.undownloaded, task.SerialId);
                                }
                                else if (task.Status == ZTaskStatus.Error)
                                {
                                    ChangeResourceState(ResourceState.undownloaded);
                                }
                                else if (task.Status == ZTaskStatus.Done)
                                {
                                    ChangeResourceState(ResourceState.downloaded);
                                }
                            }
                            else
                            {
                                ChangeResourceState(ResourceState.downloaded);
                            }
                        }));
                    }
                    else
                    {
                        // Locked rooms use IconLocked and never query download state, so they stay
                        // undownloaded.
                        iconName = _roomEntry.IconLocked;
                        _state = State.locked;
                    }
                    _icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconName);
                }
                UpdateUi();
            }

            /// <summary>
            /// The higher overlay needs both the decorated state and downloaded resources, and the
            /// background shows for every state except decorated. When in the sweet home, a
            /// new-room hint check is also sent, with an empty callback.
            /// </summary>
            private void UpdateUi()
            {
                _lockedGo.SetActive(_state == State.locked);
                _decoratedGo.SetActive(_state == State.decorated && _resourceState == ResourceState.downloaded);
                _backgroundGo.SetActive(_state != State.decorated);
                
                if (_mainRoomChapterDialog.isInMySweetHome)
                {
                    GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create(newRoomHint => {}));
                }
            }

            /// <summary>
            /// Polls the asset bundle task pool by serial id each frame. A downloading item moves
            /// to downloaded on Done or back to undownloaded on Error, and both clear the id. A
            /// waiting undownloaded item moves to downloading on Start and keeps the id. If the
            /// pool returns no task, the state stays as it is.
            /// </summary>
            public void Update()
            {
                if (_taskId != -1)
                {
                    ZAssetBundleTask task = Singleton<ZAssetBundleManager>.Instance.AssetBundleTaskPool.GetWorkTaskForSerialId(_taskId);
                    if (task != null)
                    {
                        if (_resourceState == ResourceState.downloading)
                        {
                            if (task.Status == ZTaskStatus.Done)
                            {
                                ChangeResourceState(ResourceState.downloaded);
                            }
                            else if (task.Status == ZTaskStatus.Error)
                            {
                                ChangeResourceState(ResourceState.undownloaded);
                            }
                        }
                        else if (_resourceState == ResourceState.undownloaded)
                        {
                            if (task.Status == ZTaskStatus.Start)
                            {
                                ChangeResourceState(ResourceState.downloading, _taskId);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Also reached through the Enter button. Only the current room acts on its state. Any
            /// other room is snapped to instead, with fromHouseClick false, so the house highlight
            /// follows during the snap.
            /// </summary>
            public void OnClicked()
            {       
                if (this == _roomListPanel.currentRoom)
                {
                    switch (_state)
                    {
                        case State.locked:
                            GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_ROOM_LOCKED")));
                            break;
                        case State.unlocked:
                        case State.decorated:
                            EnterRoom();
                            break;
                        case State.comingSoon:
                            GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEW_ROOM_IS_COMING_SOON")));
                            break;
                    }
                }
                else
                {
                    _roomListPanel.SnapToRoom(_roomEntry, false);
                }
            }
            
            /// <summary>
            /// Sends the unlock event, makes this the current room in owned-house data when it
            /// differs, clears its new-room hint, and only then sends GameToHome, so the stored
            /// current room is already updated when that last event goes out.
            /// </summary>
            private void EnterRoom()
            {
                GetEventComp().Send(GameEvents.ZGH_UnlockANewRoom.Create(_roomEntry.Id));
                
                bool needChangeRoomId = _mainRoomChapterDialog.ownedHouses.currentHouse.currentRoom.entry.Id != _roomEntry.Id;
                if (needChangeRoomId)
                {
                    _mainRoomChapterDialog.ownedHouses.setCurrentRoom(_roomEntry);
                }
                GetEventComp().Send(GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom.Create(_roomEntry.Id));
                GetEventComp().Send(GameEvents.GameToHome.Create());
            }

            /// <summary>
            /// Scales the root child, so the item's own RectTransform, which the list lays out,
            /// keeps its size.
            /// </summary>
            public void SetScale(float scale)
            {
                _rootRectTransform.localScale = new Vector3(scale, scale, 1);
            }
            
            /// <summary>
            /// DOComplete(true) finishes any running tween on the group before the new fade starts,
            /// so fades from quick room changes do not overlap.
            /// </summary>
            public void ShowLight()
            {
                CanvasGroup light = GetLight();
                if (light == null) return;

                light.DOComplete(true);
                light.DOFade(1, LIGHT_FADE_IN_OUT_INTERVAL);
            }
            
            public void HideLight()
            {
                CanvasGroup light = GetLight();
                if (light == null) return;
                
                light.DOComplete(true);
                light.DOFade(0, LIGHT_FADE_IN_OUT_INTERVAL);
            }

            private CanvasGroup GetLight()
            {
                return null;
            }
            
            /// <summary>
            /// taskId defaults to -1, so states set without an id stop polling. The list panel is
            /// notified with the room id. This is reached only for rooms with an entry, since
            /// coming-soon and locked rooms never start download tracking.
            /// </summary>
            private void ChangeResourceState(ResourceState resourceState, int taskId = -1)
            {
                _resourceState = resourceState;
                _taskId = taskId;
                UpdateUi();
                
                if (_resourceStateChanged != null)
                {
                    _resourceStateChanged(_roomEntry.Id);
                }
            }
        }
    }
}
