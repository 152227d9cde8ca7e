/*
 * Shows the player's friend list, or only the player's own row when there are no friends, and lets
 * the player tick friends and send them hearts. init picks one of two ModeHelper subclasses from
 * the friend list, and each later button handler goes through that helper, so in non-friends mode
 * the heart and check-all actions do nothing. FriendsComp keeps one ItemData per friend plus one
 * for the user, sorts them, and feeds them to a LoopListView2 that builds Item views on demand. A
 * row's check click changes its ItemData and calls back through FriendsComp.onItemCheckChanged so
 * the dialog can sync its check-all toggle. init must be called before the first Update, which
 * uses m_modeHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SuperScrollView;

public class ZMainFriendDialog : ZGameDialogBase
{
	private enum Mode
	{
		friends,
		nonFriends
	}

	/// <summary>
	/// Reads the dialog's fields through properties on every access, so it sees values assigned
	/// after it was built, such as m_friendsInfo and m_userInfo.
	/// </summary>
	private abstract class ModeHelper
	{
		private ZMainFriendDialog m_dialog;
		private readonly Mode m_mode;

		protected ModeHelper(ZMainFriendDialog dialog, Mode mode)
		{
			m_dialog = dialog;
			m_mode = mode;
		}

		public abstract void init();
		public abstract void moveListViewToTop();
		public abstract void updateUserInfo();
		public abstract void updateFriendsInfo();
		public abstract bool canCheckAll();
		public abstract void setCheckAll(bool checkAll);
		public abstract void giveHeart();
	
		protected GameObject uiFriendsRoot { get { return m_dialog.uiFriendsRoot; } }
		protected GameObject uiNonFriendsRoot { get { return m_dialog.uiNonFriendsRoot; } }
		protected List<ZSocial.FriendInfo> friendsInfo { get { return m_dialog.m_friendsInfo; } }
		protected ZSocial.UserInfo userInfo { get { return m_dialog.m_userInfo; } }
		protected FriendsComp friendsComp { get { return m_dialog.m_friendsComp; } }
		protected NonFriendsComp nonFriendsComp { get { return m_dialog.m_nonFriendsComp; } }
		public Mode mode { get { return m_mode; } }
	}

	/// <summary>
	/// Forwards every action to FriendsComp; both update methods also refresh the list view so the
	/// rows already on screen redraw with the new data.
	/// </summary>
	private class ModeFriendsHelper : ModeHelper
	{
		public ModeFriendsHelper(ZMainFriendDialog dialog)
			: base(dialog, Mode.friends)
		{
		}

		/// <summary>
		/// Shows the friends root and hides the other one before filling the list.
		/// </summary>
		public override void init()
		{
			uiFriendsRoot.SetActive(true);
			uiNonFriendsRoot.SetActive(false);

			friendsComp.init(friendsInfo, userInfo);
		}

		public override void moveListViewToTop()
		{
			friendsComp.moveListViewToTop();
		}

		public override void updateUserInfo()
		{
			friendsComp.updateUserInfo(userInfo);
			friendsComp.refresh();
		}

		public override void updateFriendsInfo()
		{
			friendsComp.updateFriendsInfo();
			friendsComp.refresh();
		}

		public override bool canCheckAll()
		{
			return friendsComp.canCheckAll();
		}

		public override void setCheckAll(bool checkAll)
		{
			friendsComp.setCheckAll(checkAll);
		}

		public override void giveHeart()
		{
			friendsComp.giveHeart();
		}
	}

	/// <summary>
	/// Used when the friend list is null or empty: only the user's own Item is shown, and the list,
	/// check-all and heart actions are no-ops.
	/// </summary>
	private class ModeNonFriendsHelper : ModeHelper
	{
		public ModeNonFriendsHelper(ZMainFriendDialog dialog)
			: base(dialog, Mode.nonFriends)
		{
		}

		public override void init()
		{
			uiFriendsRoot.SetActive(false);
			uiNonFriendsRoot.SetActive(true);

			nonFriendsComp.init(userInfo);
		}

		public override void moveListViewToTop() {}
		public override void updateUserInfo()
		{
			nonFriendsComp.updateUserInfo(userInfo);
		}

		public override void updateFriendsInfo() {}
		/// <summary>
		/// Returning false makes onCheckAll always leave m_checkAll false in this mode.
		/// </summary>
		public override bool canCheckAll() { return false; }
		public override void setCheckAll(bool checkAll) {}
		public override void giveHeart() {}
	}

	/// <summary>
	/// Backs one list row, either the user (info is a ZSocial.UserInfo) or a friend (a
	/// ZSocial.FriendInfo). The userInfo and friendInfo getters cast with 'as', so asking for the
	/// other kind returns null.
	/// </summary>
	private class ItemData
	{
		private enum State
		{
			selected,
			unselected,
			heartSent
		}

		private readonly bool m_isUser;
		private object m_info;
		/// <summary>
		/// null means the row has no checkbox state: it is the user row, or a friend row whose
		/// CanSendHeartToFriend reply has not set a state yet.
		/// </summary>
		private State? m_state;

		public ItemData(bool isUser, object info)
		{
			m_isUser = isUser;
			m_info = info;

			updateState();
		}

		public bool isUser { get { return m_isUser; } }
		public ZSocial.UserInfo userInfo { get { return m_info as ZSocial.UserInfo; } }
		public ZSocial.FriendInfo friendInfo { get { return m_info as ZSocial.FriendInfo; } }
		public object info { set { m_info = value; } }
		public bool stateNotSet { get { return m_state == null; } }
		public bool isSelected { get { return m_state != null && m_state.Value == State.selected; } }
		public bool isUnselected { get { return m_state != null && m_state.Value == State.unselected; } }
		public bool isHeartSent { get { return m_state != null && m_state.Value == State.heartSent; } }

		public void setSelected()
		{
			m_state = State.selected;
		}

		public void setUnselected()
		{
			m_state = State.unselected;
		}

		public void setHeartSent()
		{
			m_state = State.heartSent;
		}



		/// <summary>
		/// The user row is given no state. A friend row sends a CanSendHeartToFriend query, and its
		/// callback sets unselected when a heart can be sent, else heartSent. Until the callback
		/// runs, the state keeps its old value, which is null on the first call. Calling this again
		/// after a send replaces a selected state with whatever the query now reports.
		/// </summary>
		public void updateState()
		{
			if (m_isUser)
			{
				m_state = null;
			}
			else
			{
				Singleton<ZEventManager>.Instance.Send(GameEvents.CanSendHeartToFriend.Create(friendInfo.id, canSend =>
				{
					if (canSend)
					{
						m_state = State.unselected;
					}
					else
					{
						m_state = State.heartSent;
					}
				}));
			}
		}
	}

	/// <summary>
	/// View for one row. Awake looks up its children by fixed paths under "root", so each of those
	/// paths must exist on the row object.
	/// </summary>
	private class Item : ZComponentBase
	{
		private Image m_icon;
		private Text m_gameUserName;
		private Text m_fbName;
		private Text m_level;
		private Text m_roomDesc;
		private Image m_roomBackground;
		private GameObject m_roomIcon;
		private Text m_beautyValue;
		private GameObject m_stateGo;
		private GameObject m_stateBackgroundGo;
		private GameObject m_checkGo;
		private GameObject m_sentGo;
		private Button m_roomButton;
		private Button m_checkButton;
		private ItemData m_itemData;
		private FriendsComp m_friendsComp;
		private GameObject m_userBackgroundGo;
		private GameObject m_friendBackgrondGo;
		private Text m_index;

		private void Awake()
		{
			m_icon = transform.Find("root/icon").GetComponent<Image>();
			m_gameUserName = transform.Find("root/name").GetComponent<Text>();
			m_fbName = transform.Find("root/fbname").GetComponent<Text>();
			m_level = transform.Find("root/level/desc").GetComponent<Text>();

			m_roomButton = transform.Find("root/room").GetComponent<Button>();
			m_roomButton.onClick.AddListener(onRoomClicked);

			m_roomDesc = transform.Find("root/room/desc").GetComponent<Text>();
			m_roomBackground = transform.Find("root/room").GetComponent<Image>();
			m_roomIcon = transform.Find("root/room/icon").gameObject;
			m_beautyValue = transform.Find("root/room/beauty/value").GetComponent<Text>();

			m_stateGo = transform.Find("root/status_root").gameObject;
			m_checkButton = m_stateGo.GetComponent<Button>();
			m_checkButton.onClick.AddListener(onCheck);
			m_stateBackgroundGo = transform.Find("root/status_root/background").gameObject;
			m_checkGo = transform.Find("root/status_root/check").gameObject;
			m_sentGo = transform.Find("root/status_root/sent").gameObject;

			m_userBackgroundGo = transform.Find("root/user_background").gameObject;
			m_friendBackgrondGo = transform.Find("root/friend_background").gameObject;

			m_index = transform.Find("root/rank/caption").GetComponent<Text>();
		}

		/// <summary>
		/// Shows a 1-based rank: index 0 displays "1".
		/// </summary>
		public void setIndex(int index)
		{
			m_index.text = (index+1).ToString();
		}

		/// <summary>
		/// Data and the owning FriendsComp are stored before the null check, so a later click on a
		/// row bound to null data returns early in onCheck. The user and friend backgrounds are
		/// toggled as opposites.
		/// </summary>
		public void initWithItemData(ItemData itemData, FriendsComp friendsComp)
		{
			m_itemData = itemData;
			m_friendsComp = friendsComp;

			if (itemData == null)
			{
				return;
			}

			m_userBackgroundGo.SetActive(itemData.isUser);
			m_friendBackgrondGo.SetActive(!itemData.isUser);

			if (itemData.isUser)
			{
				initWithUserInfo(itemData.userInfo);
			}
			else
			{
				initWithFriendInfo(itemData.friendInfo);
			}
		}

		/// <summary>
		/// Fills the row from the player's runtime data: the name is passed through
		/// GetNameDescription with a limit of 15, the room label uses the newest house and room,
		/// and the beauty value comes from the current house's current room. The room button is
		/// disabled and its background and icon hidden.
		/// </summary>
		public void initWithUserInfo(ZSocial.UserInfo userInfo)
		{
			string desc = ZSocialLogicBase.GetNameDescription(Singleton<ZGameRuntime>.Instance.userData.GetUserName(), 15);
			ZLocalizeLabel.SetText(m_fbName, desc);
			// With a non-null userInfo this overwrites m_fbName with userInfo.name, so the name
			// set just above only stays when userInfo is null.
			updateWithUserInfo(userInfo);
			ZLocalizeLabel.SetText(m_gameUserName, string.IsNullOrEmpty(desc) ? string.Empty : desc);
			m_level.text = (Singleton<ZGameRuntime>.Instance.userData.GetLevel()).ToString();

			m_roomButton.enabled = false;
			m_roomBackground.enabled = false;
			m_roomIcon.SetActive(false);

			ZTableHouse.Entry house = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.newestHouse.entry;
			ZLocalizeLabel.SetText(m_roomDesc, "TID_UI_FRIEND_ROOM_NAME", Singleton<ZLocalizationManager>.Instance.Translate(house.Title),
				Singleton<ZGameRuntime>.Instance.userData.ownedHouses.newestHouse.id.ToString(), Singleton<ZGameRuntime>.Instance.userData.ownedHouses.newestRoom.id.ToString());
			m_beautyValue.text = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.beautyValue.ToString();

			updateStateUi();
		}

		public void updateWithUserInfo(ZSocial.UserInfo userInfo)
		{
			if (userInfo == null)
			{
				return;
			}
			ZLocalizeLabel.SetText(m_fbName, string.IsNullOrEmpty(userInfo.name) ? string.Empty : userInfo.name);
		}

		/// <summary>
		/// A negative level or beauty value blanks that label, and an empty gameUserName falls back
		/// to the friend's name.
		/// </summary>
		private void initWithFriendInfo(ZSocial.FriendInfo friendInfo)
		{
			ZLocalizeLabel.SetText(m_fbName, friendInfo.name);
			ZLocalizeLabel.SetText(m_gameUserName, string.IsNullOrEmpty(friendInfo.gameUserName) ? friendInfo.name : friendInfo.gameUserName);
			m_level.text = friendInfo.level < 0 ? string.Empty : friendInfo.level.ToString();

			m_roomButton.enabled = true;
			m_roomBackground.enabled = true;
			m_roomIcon.SetActive(true);

			// If either id is negative, the room label is left empty and no house lookup is made.
			if (friendInfo.newestHouseId < 0 || friendInfo.newestRoomId < 0)
			{
				m_roomDesc.text = string.Empty;
			}
			else
			{
				ZTableHouse.Entry house = ZTableManager.Instance.GetHouseByID(friendInfo.newestHouseId);
				ZLocalizeLabel.SetText(m_roomDesc, "TID_UI_FRIEND_ROOM_NAME", Singleton<ZLocalizationManager>.Instance.Translate(house.Title),
					friendInfo.newestHouseId.ToString(), friendInfo.newestRoomId.ToString());
			}
			m_beautyValue.text = friendInfo.newestRoomBeautyValue < 0 ? string.Empty : friendInfo.newestRoomBeautyValue.ToString();

			updateStateUi();
		}

		/// <summary>
		/// Only friend rows send EnterFriendRoom; for the user row the button is also disabled in
		/// initWithUserInfo.
		/// </summary>
		private void onRoomClicked()
		{
			if (m_itemData.isUser)
			{
				return;
			}
			ZSocial.FriendInfo info = m_itemData.friendInfo;
			GetEventComp().Send(GameEvents.EnterFriendRoom.Create(info));
		}

		/// <summary>
		/// Toggles between selected and unselected, ignoring rows with no state or whose heart was
		/// already sent, then redraws and tells FriendsComp so the dialog can resync check-all.
		/// </summary>
		private void onCheck()
		{
			if (m_itemData == null || m_itemData.stateNotSet || m_itemData.isHeartSent)
			{
				return;
			}

			if (m_itemData.isSelected)
			{
				m_itemData.setUnselected();
			}
			else
			{
				m_itemData.setSelected();
			}
			updateStateUi();

			if (m_friendsComp != null && m_friendsComp.onItemCheckChanged != null)
			{
				m_friendsComp.onItemCheckChanged();
			}
		}

		/// <summary>
		/// The user row and rows without state hide the whole status area. A heart-sent row shows
		/// the sent mark and disables its button; otherwise the check mark follows isSelected.
		/// </summary>
		private void updateStateUi()
		{
			if (m_itemData == null || m_itemData.isUser || m_itemData.stateNotSet)
			{
				m_checkButton.enabled = false;
				m_stateGo.SetActive(false);
				return;
			}
			m_stateGo.SetActive(true);
			m_stateBackgroundGo.SetActive(!m_itemData.isHeartSent);
			m_sentGo.SetActive(m_itemData.isHeartSent);
			m_checkGo.SetActive(m_itemData.isSelected);
			m_checkButton.enabled = !m_itemData.isHeartSent;
		}
	}

	/// <summary>
	/// Holds the row data and the recycled list view. Views are rebuilt from ItemData in
	/// onGetItemByIndex, so row state lives in ItemData and refresh redraws only the rows on
	/// screen.
	/// </summary>
	private class FriendsComp : ZComponentBase
	{
		private LoopListView2 m_userListView;
		private List<ItemData> m_itemData = new List<ItemData>();
		private Action m_onItemCheckChanged;

		private void Awake()
		{
			m_userListView = GetComponentInChildren<LoopListView2>();
		}

		public Action onItemCheckChanged
		{
			get { return m_onItemCheckChanged; }
			set { m_onItemCheckChanged = value; }
		}

		/// <summary>
		/// Builds and sorts the row data, then sizes the list view to its count and scrolls to the
		/// first row.
		/// </summary>
		public void init(List<ZSocial.FriendInfo> friends, ZSocial.UserInfo user)
		{
			prepareItemData(friends, user);
			m_userListView.InitListView(m_itemData.Count, onGetItemByIndex);
			m_userListView.MovePanelToItemIndex(0, 0);
		}

		public void moveListViewToTop()
		{
			m_userListView.MovePanelToItemIndex(0, 0);
		}

		/// <summary>
		/// Replaces the info of the user row only; friend rows are left unchanged.
		/// </summary>
		public void updateUserInfo(ZSocial.UserInfo user)
		{
			foreach(ItemData itemData in m_itemData)
			{
				if (!itemData.isUser)
				{
					continue;
				}
				itemData.info = user;
			}
		}

		/// <summary>
		/// Only re-sorts the rows; heart states are not queried again.
		/// </summary>
		public void updateFriendsInfo()
		{
			sortItemData();
		}

		public void refresh()
		{
			m_userListView.RefreshAllShownItem();
		}

		/// <summary>
		/// True while at least one row is unselected; false for rows that are all selected,
		/// heart-sent or still without state.
		/// </summary>
		public bool canCheckAll()
		{
			bool can = false;
			foreach(ItemData itemData in m_itemData)
			{
				if (itemData.isUnselected)
				{
					can = true;
					break;
				}
			}
			return can;
		}

		/// <summary>
		/// Only moves rows between selected and unselected; heart-sent rows and rows without state
		/// keep their state.
		/// </summary>
		public void setCheckAll(bool checkAll)
		{
			foreach(ItemData itemData in m_itemData)
			{
				if (checkAll)
				{
					if (itemData.isUnselected)
					{
						itemData.setSelected();
					}
				}
				else
				{
					if (itemData.isSelected)
					{
						itemData.setUnselected();
					}
				}
			}

			refresh();
		}

		/// <summary>
		/// Gathers the selected rows and sends them in one SendHeartToFriend event, then re-queries
		/// each sent row so it can become heartSent, redraws, and reports the count as daily task
		/// progress plus a "send_energy" tap event. Nothing is sent when no row is selected. With 3
		/// friends ticked, one event carries 3 infos and progress goes up by 3.
		/// </summary>
		public void giveHeart()
		{
			List<ZSocial.FriendInfo> ids = new List<ZSocial.FriendInfo>();
			List<ItemData> recieved = new List<ItemData>();
			foreach(ItemData itemData in m_itemData)
			{
				if (itemData.isSelected)
				{
					ids.Add(itemData.friendInfo);
					recieved.Add(itemData);
				}
			}
			if (ids.Count == 0)
			{
				return;
			}

			GetEventComp().Send(GameEvents.SendHeartToFriend.Create(ids));
			foreach(ItemData itemData in recieved)
			{
				itemData.updateState();
				
			}
			refresh();

			int dailyTaskId = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.SendNEnergies).Id; 
			GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(dailyTaskId), ids.Count));

			GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("send_energy"));
		}

		/// <summary>
		/// Returns null for an index outside the data. Each view comes from the "user_info"
		/// template, and GetOrAddComponent adds Item only the first time a pooled object is used,
		/// then rebinds it to the current data and rank.
		/// </summary>
		private LoopListViewItem2 onGetItemByIndex(LoopListView2 listView, int index)
		{
			if (index < 0 || index >= m_itemData.Count)
			{
				return null;
			}
			LoopListViewItem2 listViewItem = listView.NewListViewItem("user_info");
			var itemScript = listViewItem.gameObject.GetOrAddComponent<Item>();
			ItemData itemData = m_itemData[index];
			itemScript.initWithItemData(itemData, this);
			itemScript.setIndex(index);
			return listViewItem;
		}

		/// <summary>
		/// The user row is appended after the friends, and the sort then places it among them.
		/// </summary>
		private void prepareItemData(List<ZSocial.FriendInfo> friends, ZSocial.UserInfo user)
		{
			foreach(ZSocial.FriendInfo friend in friends)
			{
				m_itemData.Add(new ItemData(false, friend));
			}
			m_itemData.Add(new ItemData(true, user));

			sortItemData();
		}

		/// <summary>
		/// Orders rows by level descending, then by house id, then by room id, all descending:
		/// compare returns 1 when the left value is smaller. The user row uses the runtime level
		/// and current house and room, while friend rows use their newest house and room. Example:
		/// friend A at level 15, friend B at level 12 with house 3, user at level 12 with house 2
		/// gives A, B, user.
		/// </summary>
		private void sortItemData()
		{
			m_itemData.Sort((lhs, rhs) => {
				int lhsLevel, lhsHouseId, lhsRoomId;
				if (lhs.isUser)
				{
					lhsLevel = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
					lhsHouseId = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.id;
					lhsRoomId = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.id;
				}
				else
				{
					lhsLevel = lhs.friendInfo.level;
					lhsHouseId = lhs.friendInfo.newestHouseId;
					lhsRoomId = lhs.friendInfo.newestRoomId;
				}

				int rhsLevel, rhsHouseId, rhsRoomId;
				if (rhs.isUser)
				{
					rhsLevel = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
					rhsHouseId = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.id;
					rhsRoomId = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.id;
				}
				else
				{
					rhsLevel = rhs.friendInfo.level;
					rhsHouseId = rhs.friendInfo.newestHouseId;
					rhsRoomId = rhs.friendInfo.newestRoomId;
				}

				Func<int, int, int> compare = (ilsh, irhs) => {
					if (ilsh < irhs)
					{
						return 1;
					}
					else if(ilsh > irhs)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				};

				int compareResult = compare(lhsLevel, rhsLevel);
				if (0 != compareResult)
				{
					return compareResult;
				}

				compareResult = compare(lhsHouseId, rhsHouseId);
				if (0 != compareResult)
				{
					return compareResult;
				}

				return compare(lhsRoomId, rhsRoomId);
			});
		}
	}

	/// <summary>
	/// Holds only the user's own row, found at child "user_info", with an Item added to it in
	/// Awake.
	/// </summary>
	private class NonFriendsComp : ZComponentBase
	{
		private Item m_user;

		private void Awake()
		{
			m_user = transform.Find("user_info").gameObject.AddComponent<Item>();
		}

		public void init(ZSocial.UserInfo userInfo)
		{
			m_user.initWithUserInfo(userInfo);
		}

		public void updateUserInfo(ZSocial.UserInfo userInfo)
		{
			m_user.updateWithUserInfo(userInfo);
		}
	}

	/// <summary>
	/// Roots that the mode helpers show or hide; uiCheckGo mirrors m_checkAll.
	/// </summary>
	public GameObject uiFriendsRoot;
	public GameObject uiNonFriendsRoot;
	public GameObject uiCheckGo;
	private List<ZSocial.FriendInfo> m_friendsInfo;
	private ZSocial.UserInfo m_userInfo;
	private FriendsComp m_friendsComp;
	private NonFriendsComp m_nonFriendsComp;
	private ModeHelper m_modeHelper;
	/// <summary>
	/// Whether the check-all toggle is on; always written together with uiCheckGo.
	/// </summary>
	private bool m_checkAll = false;
	private bool m_appearAnimCompleted;

	
	private void Awake()
	{
		m_friendsComp = uiFriendsRoot.AddComponent<FriendsComp>();
		// Each row's check change reaches this dialog's onItemCheckChanged through FriendsComp.
		m_friendsComp.onItemCheckChanged = () => onItemCheckChanged();
		m_nonFriendsComp = uiNonFriendsRoot.AddComponent<NonFriendsComp>();
	}
	
		
	private void Start()
	{
	}
		
	
	/// <summary>
	/// Each frame until OnAppearFinished sets m_appearAnimCompleted, the list is scrolled back to
	/// its first row; in non-friends mode this does nothing.
	/// </summary>
	private void Update()
	{
		if (!m_appearAnimCompleted)
		{
			m_modeHelper.moveListViewToTop();
		}
	}

	protected override void OnAppearFinished()
	{
		m_appearAnimCompleted = true;
	}

	/// <summary>
	/// A null or empty list chooses non-friends mode. handleCheckAll then applies m_checkAll, which
	/// starts false, so the toggle starts hidden and no row is ticked.
	/// </summary>
	public void init(List<ZSocial.FriendInfo> friendsInfo)
	{
		m_friendsInfo = friendsInfo;
		if (friendsInfo == null || friendsInfo.Count == 0)
		{
			m_modeHelper = new ModeNonFriendsHelper(this);
		}
		else
		{
			m_modeHelper = new ModeFriendsHelper(this);
		}
		m_modeHelper.init();

		handleCheckAll();
	}

	/// <summary>
	/// With no reachable network a tip is shown instead of sharing.
	/// </summary>
	public void onAskFriends()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NO_NETWORK_SYSTEM_DESC")));
		}
		else
		{
			GetEventComp().Send(ZGameEventBase<GameEvents.ShareToFbMessenger>.Create());
		}

	}

	/// <summary>
	/// With no reachable network a tip is shown and no heart is sent.
	/// </summary>
	public void onGiveHeart()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NO_NETWORK_SYSTEM_DESC")));
		}
		else
		{
			m_modeHelper.giveHeart();
		}
	}

	public void onGrantFriendPermission()
	{
	}

	/// <summary>
	/// Toggles, but is forced off when no row can be ticked. Example: off with one unselected row
	/// turns on and ticks it; pressing again finds no unselected row, so canCheckAll is false, it
	/// turns off and every ticked row is cleared.
	/// </summary>
	public void onCheckAll()
	{
		m_checkAll = m_modeHelper.canCheckAll() && !m_checkAll;

		handleCheckAll();
	}

	private void handleCheckAll()
	{
		uiCheckGo.SetActive(m_checkAll);
		m_modeHelper.setCheckAll(m_checkAll);
	}

	/// <summary>
	/// After a single row changes, the toggle shows on when no unselected row is left, for example
	/// once the last unticked friend is ticked, and also when every row is heart-sent or without
	/// state.
	/// </summary>
	private void onItemCheckChanged()
	{
		m_checkAll = !m_modeHelper.canCheckAll();
		uiCheckGo.SetActive(m_checkAll);
	}

}
