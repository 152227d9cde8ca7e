/*
 * Runs scripted stories in response to game events such as main-dialog pushes, coin and beauty
 * changes, FTE completion and room or furniture unlocks. For each event it picks a matching story
 * table entry and plays its steps one at a time, pushing one dialog per step. The fields
 * _currentStory, _currentStoryStep, _currentStepIndex and _choiceInCurrentStory are shared by
 * every path. TriggerStory starts a story, NextStep and JumpToLastStep move between steps, and
 * NextStory or EndCurrentStory finish it. Finishing saves the story as passed, then fires the
 * story's follow-up events, which may start the next story. _currentStory must be set before
 * TriggerStory runs, and EndCurrentStory reads it before ReleaseCurrentStory clears it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ZStoryLogic : ZLogicBase {

	/// <summary>
	/// Set to true right after TriggerStory sends the hide event, and back to false in
	/// EndCurrentStory; its value answers IsUIElementsHiddenByStory queries.
	/// </summary>
	private bool _hasHiddenUIElements = false;
	private ZTableStory.Entry _currentStory;
	private ZTableStoryContent.Entry _currentStoryStep;
	private ZStoryDialogBase _currentDialog;
	/// <summary>
	/// Option id passed to NextStory, counted from 1, since NextStory reads option slot optionId -
	/// 1; 0 means no option. EndCurrentStory saves it as the story's pass value.
	/// </summary>
	private int _choiceInCurrentStory;
	/// <summary>
	/// Number of next-event slots scanned on a story entry; scans also stop early at the first
	/// empty slot.
	/// </summary>
	private int MAX_TRIGGER_COUNT = 3;
	/// <summary>
	/// Index into the current story's dialog list: -1 when no story is loaded, 0 once TriggerStory
	/// starts one.
	/// </summary>
	private int _currentStepIndex = -1;
	/// <summary>
	/// Maps item id to the number of times that item was granted during the story; cleared by
	/// TriggerStory and reported in the BI event at the end of EndCurrentStory.
	/// </summary>
	private Dictionary<int, int> m_rewardItemsInAStory = new Dictionary<int, int>();

	public ZStoryLogic() {
	}

	/// <summary>
	/// With no story the id part is empty, so the result looks like ", False"; otherwise it is
	/// "&lt;id&gt;, True" or "&lt;id&gt;, False".
	/// </summary>
	public string CurrentStoryId() {
		if (_currentStory == null) {
			return ", " + _hasHiddenUIElements;
		}

		return _currentStory.Id + ", " + _hasHiddenUIElements;
	}

	private void StoryDebug(string log) {
		Debug.LogWarning(log);
	}

	protected override void registerEvents() {
		ZGameEventComponent ec = GetEventComp();

		ec.Listen<GameEvents.UserDataLoaded>(delegate(GameEvents.UserDataLoaded evt) {
			// Unless the last account merge kept local data, a running story is ended without
			// triggering follow-ups and without saving.
			if (Singleton<ZAccountManager>.Instance.lastTimeMergeResult != ZUserVersionMap.RecordMergeResult.UseLocal) {
				if (_currentStory != null) {
					EndCurrentStory(true, true);
				}
			}
		});

		ec.Listen<GameEvents.StoryNextStep>(delegate(GameEvents.StoryNextStep evt) {
			NextStep();
		});

		ec.Listen<GameEvents.StoryNextStory>(delegate(GameEvents.StoryNextStory evt) {
			NextStory(evt.optId);
		});

		ec.Listen<GameEvents.StorySkip>(delegate(GameEvents.StorySkip evt) {
			SkipStoryChain();
		});

		ec.Listen<GameEvents.StoryForceFinishAll>(delegate(GameEvents.StoryForceFinishAll evt) {
			if (_currentStory != null) {
				EndCurrentStory(true, false);
			}
		});

		// The close request goes out before JumpToLastStep pushes the last step's dialog, so the
		// step dialog already on screen is dismissed first.
		ec.Listen<GameEvents.StoryJumpToLastStep>(delegate(GameEvents.StoryJumpToLastStep evt) {
			StoryDebug("Story 100 " + _currentStory);
			ec.Send(GameEvents.StoryCloseCurrentDialog.Create());
			StoryDebug("Story 101 " + _currentStory);
			JumpToLastStep();
		});

		ec.Listen<GameEvents.IsUIElementsHiddenByStory>(delegate(GameEvents.IsUIElementsHiddenByStory evt) {
			evt.callback(_hasHiddenUIElements);
		});

		// Answers true only when all of these hold: a story and a step are loaded, evt.currentStep
		// is the story's last step, and one of the story's next-event slots before the first empty
		// one has type 3, which TriggerEvent treats as opening a dialog.
		ec.Listen<GameEvents.IsOpenDialogInStoryEnd>(delegate(GameEvents.IsOpenDialogInStoryEnd evt) {
			if (_currentStory == null) {
				evt.callback(false);
				return;
			}

			if (_currentStoryStep == null) {
				evt.callback(false);
				return;
			}

			if (ZGameTableTools.GetLastStepOfStory(_currentStory) != evt.currentStep) {
				evt.callback(false);
				return;
			}

			for (int i = 0; i < MAX_TRIGGER_COUNT; i++) {
				int type = _currentStory.GetNextEventTypeByIndex(i);
				if (type <= 0) {
					break;
				}

				if (type == 3) {
					evt.callback(true);
					return;
				}
			}

			evt.callback(false);
		});

		ec.Listen<ZUIEvents.DialogPush>(delegate(ZUIEvents.DialogPush evt) {
			StoryDebug("GetEvent");
			// Only the main dialog starts stories. The checks run in a fixed order: first the
			// name-change FTE, then a GameToHome trigger keyed by player level, and last the
			// resumption of the story persisted as currentRunningStory.
			if (evt.dialogName != "Main_Dialog") {
				return;
			}

			ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
			if (userData.IsStoryPassed("new_player_1") && !userData.IsStoryPassed("new_player_2")) {
				ZGameDialogBase dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Name_Change_Dialog");
				dialog.InitForFTE("new_player_1");
				return;
			}

			if (TryToTriggerStory(ZStoryTriggerType.GameToHome, Singleton<ZGameRuntime>.Instance.userData.GetLevel().ToString())) {
				return;
			}

			// TriggerStory persists currentRunningStory and EndCurrentStory clears it, so a
			// non-empty value means a story was left unfinished.
			string story = userData.currentRunningStory;
			if (string.IsNullOrEmpty(story)) {
				return;
			}

			ZTableStory.Entry storyEntry = ZTableManager.Instance.GetStoryByID(story);
			if (storyEntry == null) {
				return;
			}

			TryToTriggerStory(storyEntry);
		});

		ec.Listen<ZUIEvents.DialogPopFinish>(delegate(ZUIEvents.DialogPopFinish evt) {
			StoryDebug("GetEvent");
			// Once the name-change dialog closes, the RenameFteDone trigger is tried, keyed by the
			// player's level.
			if (evt.dialogName == "Main_Name_Change_Dialog") {
				TryToTriggerStory(ZStoryTriggerType.RenameFteDone, Singleton<ZGameRuntime>.Instance.userData.GetLevel().ToString());
			}
		});

		ec.Listen<UserDataProps.Coin>(delegate(UserDataProps.Coin evt) {
			if (Singleton<ZGameRuntime>.Instance.userData == null) {
				return;
			}

			// The trigger parameter is the new coin total as a string, so only a story whose
			// parameter equals that exact amount can match.
			TryToTriggerStory(ZStoryTriggerType.CoinChange, Singleton<ZGameRuntime>.Instance.userData.GetCoins().ToString());
		});

		ec.Listen<UserDataProps.Beauty>(delegate(UserDataProps.Beauty evt) {
			if (Singleton<ZGameRuntime>.Instance.userData == null) {
				return;
			}

			// Picks the highest-Order beauty story whose room threshold is already reached; see
			// FindStoryForBeauty.
			ZTableStory.Entry story = FindStoryForBeauty();
			if (story == null) {
				return;
			}

			TryToTriggerStory(story);
		});

		ec.Listen<GameEvents.FteEnd>(delegate(GameEvents.FteEnd evt) {
			TryToTriggerStory(ZStoryTriggerType.FteDone, evt.fteId);
		});

		ec.Listen<GameEvents.NewRoomUnlocked>(delegate(GameEvents.NewRoomUnlocked evt) {
			TryToTriggerStory(ZStoryTriggerType.NewRoomUnlocked, evt.roomData.id.ToString());
		});

		ec.Listen<GameEvents.ObtainFurnitureGroup>(delegate(GameEvents.ObtainFurnitureGroup evt) {
			// Each story that needs furniture records keeps a JSON record in user data. The new
			// group id is appended to it, and the story's TriggerPara is then tested as the
			// house-level condition.
			var storyList = ZGameTableTools.IsFurnitureActionRecordNeeded();
			var userData = Singleton<ZGameRuntime>.Instance.userData;
			if (storyList.Count > 0) {
				foreach (var story in storyList) {
					var json = userData.GetStoryExtraRecords(story.Id);
					ZFurnitureUnlockExtraInfo extraInfo = new ZFurnitureUnlockExtraInfo();
					extraInfo.FromJson(json);
					extraInfo.furnitureGroupIds.Add(evt.furnitureGroupId);
					userData.SetStoryExtraRecords(story.Id, extraInfo.ToJson());

					int houseLevelCond = System.Convert.ToInt32(story.TriggerPara);
					// On the first story whose condition matches, its trigger is scheduled one
					// second later and the loop stops, so stories later in the list do not get
					// this group id recorded.
					if (extraInfo.MatchCondition(houseLevelCond)) {
						MonoBehaviourExt.Delay(this, 1.0f, delegate()
						{
							this.TryToTriggerStory(story);
						});
						break;
					}
				}
			}
		});

		ec.Listen<GameEvents.FurnitureGroupUnlocked>(delegate(GameEvents.FurnitureGroupUnlocked evt) {
			List<ZTableStory.Entry> storyList = new List<ZTableStory.Entry>();
			StoryDebug("Story trigger 9: " + evt.furnitureGroupData.id);
			// At most one story can come from this lookup, so the sort below leaves the list as it
			// is; the trigger itself runs after one second.
			ZTableStory.Entry story = FindStoryForFurnitureGroupSet(evt.furnitureGroupData.id, (int)ZStoryTriggerType.FurnitureGroupUnlocked);
			if (story != null) {
				storyList.Add(story);
			}

			storyList.Sort(delegate(ZTableStory.Entry a, ZTableStory.Entry b) {
				return a.Order - b.Order;
			});

			if (storyList.Count > 0) {
				MonoBehaviourExt.Delay(this, 1.0f, delegate() {
					this.TryToTriggerStory(storyList[storyList.Count - 1]);
				});
			}
		});

		ec.Listen<GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup>(delegate(GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup evt) {
			var storyList = new List<ZTableStory.Entry>();
			var storyDetailList = ZGameTableTools.IsFurnitureActionRecordNeeded();
			var userData = Singleton<ZGameRuntime>.Instance.userData;
			if (storyDetailList.Count > 0)
			{
				// Unlike the group handler, every listed story that has a pre-story records the
				// furniture id, and each story whose condition matches becomes a candidate.
				foreach(var story in storyDetailList) {
					if (story != null && GameUtils.IsConfigStringNull(story.PreStoryId) == false) {
						var json = userData.GetStoryExtraRecords(story.Id);
						ZFurnitureUnlockExtraInfo extraInfo = new ZFurnitureUnlockExtraInfo();
						extraInfo.FromJson(json);
						extraInfo.furnitureIds.Add(evt.furnitureEntry.Id);
						userData.SetStoryExtraRecords(story.Id, extraInfo.ToJson());

						int houseLevelCond = System.Convert.ToInt32(story.TriggerPara);
						if (extraInfo.MatchCondition(houseLevelCond)) {
							storyList.Add(story);
						}
					}
				}
			}
			StoryDebug("Story trigger 8: " + evt.furnitureEntry.Id);
			ZTableFurnitureGroup.Entry group = ZGameTableTools.FindGroupForFurniture(evt.furnitureEntry.Id);
			// The group-level story joins the candidates. After sorting, the candidate with the
			// highest Order is triggered one second later.
			ZTableStory.Entry groupStory = FindStoryForFurnitureGroupSet(group.Id, (int)ZStoryTriggerType.FirstFurnitureSetInFurnitureGroup);
			if (groupStory != null) {
				storyList.Add(groupStory);
			}

			storyList.Sort(delegate(ZTableStory.Entry a, ZTableStory.Entry b) {
				return a.Order - b.Order;
			});

			if (storyList.Count > 0) {
				MonoBehaviourExt.Delay(this, 1.0f, delegate() {
					this.TryToTriggerStory(storyList[storyList.Count - 1]);
				});
			}
		});
	}

	public bool HasStoryRunning {
		get {
			return _currentStory != null;
		}
	}

	/// <summary>
	/// Collects entries with trigger type 9 whose TriggerPara item belongs to the given group, then
	/// returns the one with the highest Order, or null if none match.
	/// </summary>
	private ZTableStory.Entry FindStoryForFurnitureGroupUnlocked(int groupIdUnlocked)
	{
		List<ZTableStory.Entry> storys = new List<ZTableStory.Entry>();
		List<ZTableStory.Entry> attrList =ZTableManager.Instance.GetStory().entries;
		foreach(ZTableStory.Entry store in attrList)
		{
			if(store.Trigger == 9)
			{
				int groupIdTrigger = ZGameTableTools.GetFurnitureGroupByItemId(System.Convert.ToInt32(store.TriggerPara)).Id;
				if(groupIdUnlocked.ToString() == groupIdTrigger.ToString())
				{
					storys.Add(store);
				}
			}
		}
		storys.Sort(delegate(ZTableStory.Entry a, ZTableStory.Entry b) {
			return a.Order - b.Order;
		});
		if(storys.Count > 0)
		{
			return storys[storys.Count - 1];
		}
		return null;
	}

	/// <summary>
	/// Sorts ascending by Order and returns the last entry, so the highest Order wins. List.Sort is
	/// not stable, so among entries with equal Order any one may be returned.
	/// </summary>
	private ZTableStory.Entry FindStoryForFurnitureGroupSet(int groupIdSet, int triggerType)
	{
		List<ZTableStory.Entry> storys = new List<ZTableStory.Entry>();
		List<ZTableStory.Entry> attrList =ZTableManager.Instance.GetStory().entries;
		foreach(ZTableStory.Entry store in attrList)
		{
			if(store.Trigger == triggerType)
			{
				int groupIdTrigger = ZGameTableTools.GetFurnitureGroupByItemId(System.Convert.ToInt32(store.TriggerPara)).Id;
				if(groupIdSet.ToString() == groupIdTrigger.ToString())
				{
					storys.Add(store);
				}
			}
		}
		storys.Sort(delegate(ZTableStory.Entry a, ZTableStory.Entry b) {
			return a.Order - b.Order;
		});
		if(storys.Count > 0)
		{
			return storys[storys.Count - 1];
		}
		return null;
	}

	/// <summary>
	/// TriggerPara is a room id and Trigger2para a beauty threshold. For example, with limit 500
	/// and the room's beautyValue at 620 the entry qualifies; a room that is not unlocked yields no
	/// roomData and is skipped.
	/// </summary>
	private ZTableStory.Entry FindStoryForBeauty()
	{
		var userData = Singleton<ZGameRuntime>.Instance.userData;
		ZOwnedHousesData curUserHouseData = userData.ownedHouses;
		List<ZTableStory.Entry> storys = new List<ZTableStory.Entry>();
		List<ZTableStory.Entry> attrList =ZTableManager.Instance.GetStory().entries;
		foreach(ZTableStory.Entry store in attrList)
		{
			if(store.Trigger == (int)ZStoryTriggerType.BeautyChange)
			{
				int para = System.Convert.ToInt32(store.TriggerPara);
		        int limit = System.Convert.ToInt32(store.Trigger2para);
				ZRoomData roomData = null;
				ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(para);
				curUserHouseData.isRoomUnlocked(roomEntry, out roomData);
				if(roomData != null && limit <= roomData.beautyValue)
				{
					storys.Add(store);
				}
			}
		}
		storys.Sort(delegate(ZTableStory.Entry a, ZTableStory.Entry b) {
			return a.Order - b.Order;
		});
		if(storys.Count > 0)
		{
			return storys[storys.Count - 1];
		}
		return null;
	}

	/// <summary>
	/// A running story that is not yet passed blocks the trigger and returns false. A passed one is
	/// first ended with donotTriggerNext, so its follow-ups do not fire. The return value is what
	/// lets the main-dialog handler fall through to its next check.
	/// </summary>
	private bool TryToTriggerStory(ZStoryTriggerType type, string para) {
		if (_currentStory != null) {
			if (!Singleton<ZGameRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id)) {
				return false;
			}

			EndCurrentStory(true);
		}

		StoryDebug("TryToTriggerStory");
		ZTableStory.Entry story = ZGameTableTools.GetStoryByTriggerTypeAndPara((int)type, para);

		if (story == null) {
			return false;
		}

		_currentStory = story;
		StoryDebug("Story 000 " + _currentStory);
		return TriggerStory();
	}

	/// <summary>
	/// Unlike the overload above, a running story that has already passed is overwritten without
	/// calling EndCurrentStory.
	/// </summary>
	private void TryToTriggerStory(ZTableStory.Entry story) {
		if (_currentStory != null && !Singleton<ZGameRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id)) {
			return;
		}

		StoryDebug("TryToTriggerStory");
		_currentStory = story;
		StoryDebug("Story 001 " + _currentStory);
		TriggerStory();
	}

	/// <summary>
	/// Requires _currentStory to be set. It clears _currentStory and returns false when the
	/// pre-story is not passed, or when PreStoryOption is positive and differs from the saved
	/// option. For example, PreStoryOption 2 against a saved option of 1 is rejected. It also
	/// rejects a story that is already passed.
	/// </summary>
	private bool TriggerStory() {
		StoryDebug("TriggerStory");
		if (GameUtils.IsConfigStringNull(_currentStory.PreStoryId) == false) {
			if (!Singleton<ZGameRuntime>.Instance.userData.IsStoryPassed(_currentStory.PreStoryId)) {
				StoryDebug("Story 002 " + _currentStory.Id + ", " +  _currentStory.PreStoryId);
				_currentStory = null;
				return false;
			}

			if (_currentStory.PreStoryOption > 0 && Singleton<ZGameRuntime>.Instance.userData.GetPassedStoryOptionId(_currentStory.PreStoryId) != _currentStory.PreStoryOption) {
				_currentStory = null;
				StoryDebug("Story 003 " + _currentStory);
				return false;
			}
		}

		if (Singleton<ZGameRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id)) {
			_currentStory = null;
			StoryDebug("Story 004 " + _currentStory);
			return false;
		}

		// Setup order: clear the dialog stack down to level 1, persist the running story, hide the
		// main UI, announce StoryStart, reset reward counts, then load and show step 0.
		Singleton<ZUIManager>.Instance.ClearDialogsTillLevel(1);
		Singleton<ZGameRuntime>.Instance.userData.currentRunningStory = _currentStory.Id;
		GetEventComp().Send(GameEvents.SetAllMainDialogUiElementInvisible.Create());
		StoryDebug("Story 100 " + _hasHiddenUIElements);
		_hasHiddenUIElements = true;
		GetEventComp().Send(GameEvents.StoryStart.Create(_currentStory.Id));
		m_rewardItemsInAStory.Clear();
		_currentStepIndex = 0;
		int dialogId = _currentStory.GetDialogByIndex(_currentStepIndex);
		_currentStoryStep = ZTableManager.Instance.GetStoryContentByID(dialogId);
		StoryDebug("TriggerStory _currentStoryStep " + dialogId);
		TriggerStoryStep();
		return true;
	}

	/// <summary>
	/// Only drops the reference; the dialog itself is not closed here.
	/// </summary>
	private void ReleaseCurrentStep() {
		if (_currentDialog != null) {
			_currentDialog = null;
		}
	}

	private void TriggerStoryStep() {
		StoryDebug("TriggerStoryStep");
		ReleaseCurrentStep();
		string dialogPath = string.Empty;
		// The dialog name comes from the step type, so type 2 gives "Main_Story_Type_2_Dialog",
		// while type 5 reuses the type 0 dialog. The pushed dialog must derive from
		// ZStoryDialogBase for the cast to work.
		if (_currentStoryStep.Type != 5) {
			dialogPath = "Main_Story_Type_" + _currentStoryStep.Type.ToString() + "_Dialog";
		} else {
			dialogPath = "Main_Story_Type_0_Dialog";
		}
		ZStoryDialogBase dlg = Singleton<ZUIManager>.Instance.PushDialog(dialogPath) as ZStoryDialogBase;
		dlg.Init(_currentStory, _currentStoryStep);
		_currentDialog = dlg;
		StoryDebug("TriggerStoryStep, dlg name = " + dialogPath);
	}

	/// <summary>
	/// Expects a running story. SkipType 0 means the story cannot be skipped, so nothing happens.
	/// </summary>
	private void SkipStoryChain() {
		if (_currentStory.SkipType == 0) {
			return;
		}

		// The current story and every skippable story that follows it are marked passed. If a
		// non-skippable follower exists, it replaces _currentStory directly, without the StoryEnd
		// and show-UI events that EndCurrentStory sends. Otherwise the story ends with no
		// follow-ups and no further save.
		List<ZTableStory.Entry> skippableList = new List<ZTableStory.Entry>();
		ZTableStory.Entry storyToTrigger = GetStoryChain(_currentStory, skippableList);
		foreach (ZTableStory.Entry storyToSkip in skippableList) {
			DoSkipStory(storyToSkip);
		}

		if (storyToTrigger != null) {
			_currentStory = storyToTrigger;
			StoryDebug("Story 005 " + _currentStory);
			TriggerStory();
		} else {
			EndCurrentStory(true, true);
		}
	}

	/// <summary>
	/// Stores 10 as the pass value where a played story would store its chosen option.
	/// </summary>
	private void DoSkipStory(ZTableStory.Entry story) {
		SaveStoryData(story.Id, 10);
	}
	
	/// <summary>
	/// Walks the slots up to the first type-0 slot and returns the parameter of the first type-1
	/// slot (next story), skipping other types. For example, types [4, 1, 0] return slot 1's
	/// parameter; with no type-1 slot the result is empty.
	/// </summary>
	private string GetNextStoryIdIfExists(ZTableStory.Entry story) {
		string nextStoryId = string.Empty;
		for (int i = 0; i < MAX_TRIGGER_COUNT; i++) {
			if (story.GetNextEventTypeByIndex(i) == 0) {
				break;
			}

			if (story.GetNextEventTypeByIndex(i) == 1) {
				nextStoryId = story.GetNextEventParamByIndex(i);
				break;
			}
		}

		return nextStoryId;
	}

	/// <summary>
	/// The starting story is always added to the skip list, whatever its SkipType. The walk then
	/// follows next-story links while each linked story has SkipType 1, and stops when a lookup
	/// yields null.
	/// </summary>
	private ZTableStory.Entry GetStoryChain(ZTableStory.Entry story, List<ZTableStory.Entry> skippableList) {
		skippableList.Add(story);
		string nextStoryId = GetNextStoryIdIfExists(story);
		ZTableStory.Entry nextStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
		while (nextStory != null) {
			if (nextStory.SkipType != 1) { // ( 0 不可跳过 1 可跳过)
				return nextStory;
			}

			skippableList.Add(nextStory);
			nextStoryId = GetNextStoryIdIfExists(nextStory);
			nextStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
		}

		return null;
	}

	private void NextStory(int optionId = 0) {
		_choiceInCurrentStory = optionId;
		// Option slots are 0-based while option ids start at 1, so option 1 reads slot 0.
		int nextTriggerType = _currentStoryStep.GetOptionTypeByIndex(_choiceInCurrentStory - 1);
		string nextStoryId = string.Empty;
		string nextFteId = string.Empty;
		string nextDialog = string.Empty;
		string nextItemPack = string.Empty;
		int storyCurStep = _currentStoryStep.Id;
		// Steps with id 101 or above ignore option choices entirely.
		if (storyCurStep >= 101) {
			return;
		}
		if (nextTriggerType == 1) {
			nextStoryId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
		} else if (nextTriggerType == 2) {
			nextFteId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
		} else if (nextTriggerType == 3) {
			nextDialog = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
		} else if (nextTriggerType == 4) {
			nextItemPack = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
		} else if (nextTriggerType == 5) {
			nextItemPack = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
		}

		// A type-4 reward is counted before EndCurrentStory so that it appears in the BI report
		// sent there.
		if(_currentStory != null){
			if (nextTriggerType == 4){
				int storyItemId = System.Convert.ToInt32(nextItemPack);
				AddRewardItemsInAStory(storyItemId);
			}
			// hideDlg is passed as donotTriggerNext. When the option leads to a story or an FTE,
			// the story's own type 1–3 follow-ups are suppressed, but its type-4 items are still
			// granted.
			bool hideDlg = !GameUtils.IsConfigStringNull(nextStoryId) || !GameUtils.IsConfigStringNull(nextFteId);
			EndCurrentStory(hideDlg);
			
		}

		StoryDebug("nextTriggerType = " + nextTriggerType + ", nextStoryId = " + nextStoryId + ", nextFteId = " + nextFteId);
		// The option's target runs only after the story has ended. A type-5 parameter is a room id
		// used to enter the home and open its furniture panel.
		if (nextTriggerType == 1 && !GameUtils.IsConfigStringNull(nextStoryId)) { // ( 1 剧情 2 FTE 3 界面 0 无)
			ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID(nextStoryId);
			if (story != null) {
				_currentStory = story;
				StoryDebug("Story 006 " + _currentStory);
				TriggerStory();
			}
		} else if (nextTriggerType == 2 && !GameUtils.IsConfigStringNull(nextFteId)) {
			GetEventComp().Send(GameEvents.FteTriggerNextOne.Create(nextFteId));
		} else if (nextTriggerType == 4 && !GameUtils.IsConfigStringNull(nextItemPack)) {
			int itemId = System.Convert.ToInt32(nextItemPack);
			GetEventComp().Send(GameEvents.UserAddItem.Create(itemId, 1, "storystep_"+storyCurStep));
		} else if (nextTriggerType == 5 && !GameUtils.IsConfigStringNull(nextItemPack)) {//通知
			int roomId = System.Convert.ToInt32(nextItemPack);
			GetEventComp().Send(GameEvents.ZGH_EnterHomeAndOpenFurniturePanel.Create(roomId));
		}
	}

	/// <summary>
	/// Scans up to 100 dialog slots for the last non-zero one. For example, dialogs [11, 12, 13, 0]
	/// give index 2 and step 13. Leaving _currentStepIndex there means the next NextStep reads
	/// index 3, finds 0, and ends the story.
	/// </summary>
	private void JumpToLastStep() {
		if (_currentStory == null) {
			return;
		}

		_currentStepIndex = 0;
		for (int i = 0; i < 100; i++) {
			int stepId = _currentStory.GetDialogByIndex(i);
			if (stepId == 0) {
				break;
			}

			_currentStepIndex = i;
		}
		StoryDebug("NextStep, _lastStepIndex = " + _currentStepIndex);
		int lastStepId = _currentStory.GetDialogByIndex(_currentStepIndex);
		StoryDebug("NextStep, lastStepId = " + lastStepId);
		// If the first slot is already 0, the index stays at 0 and the id is 0, so the story
		// simply ends.
		if (lastStepId == 0) {
			EndCurrentStory();
			return;
		}
		ReleaseCurrentStep();
		_currentStoryStep = ZTableManager.Instance.GetStoryContentByID(lastStepId);
		if (_currentStoryStep == null) {
			EndCurrentStory();
			return;
		}
		StoryDebug("NextStep, _currentStoryStep = " + _currentStoryStep);
		TriggerStoryStep();
	}

	/// <summary>
	/// A step id of 0 marks the end of the list, and a missing content entry also ends the story.
	/// Both end with follow-ups and saving enabled.
	/// </summary>
	private void NextStep() {
		if (_currentStory == null) {
			return;
		}

		_currentStepIndex++;
		StoryDebug("NextStep, _currentStepIndex = " + _currentStepIndex);
		int currentStepId = _currentStory.GetDialogByIndex(_currentStepIndex);
		StoryDebug("NextStep, currentStepId = " + currentStepId);
		if (currentStepId == 0) {
			EndCurrentStory();
			return;
		}

		ReleaseCurrentStep();
		_currentStoryStep = ZTableManager.Instance.GetStoryContentByID(currentStepId);
		if (_currentStoryStep == null) {
			EndCurrentStory();
			return;
		}
		StoryDebug("NextStep, _currentStoryStep = " + _currentStoryStep);
		TriggerStoryStep();
	}

	/// <summary>
	/// donotTriggerNext suppresses only types 1–3; a type-4 item is granted and counted either way.
	/// Callers invoke this after ReleaseCurrentStory, so type 1 can set a fresh _currentStory.
	/// </summary>
	private void TriggerEvent(int nextEvtType, string triggerPara, bool donotTriggerNext, string storyId) {
		string nextStoryId = string.Empty;
		string fteId = string.Empty;
		string dlgName = string.Empty;
		string itemId = string.Empty;
		if (nextEvtType == 1) {
			nextStoryId = triggerPara;
		} else if (nextEvtType == 2) {
			fteId = triggerPara;
		} else if (nextEvtType == 3) {
			dlgName = triggerPara;
		} else if (nextEvtType == 4) {
			itemId = triggerPara;
		}

		if (nextEvtType == 1 && !GameUtils.IsConfigStringNull(nextStoryId) && !donotTriggerNext) { // ( 1 剧情 2 FTE 3 界面 0 无)
			_currentStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
			StoryDebug("Story 006 " + _currentStory);
			TriggerStory();
		} else if (nextEvtType == 2 && !GameUtils.IsConfigStringNull(fteId) && !donotTriggerNext) {
			MonoBehaviourExt.Delay(this, 0.1f, delegate() { // 用于防止mosaic UI的hide逻辑把mosaic演出fte的界面隐藏掉。处发fte界面也在下一帧执行。
				GetEventComp().Send(GameEvents.FteTriggerNextOne.Create(fteId));
			});

		} else if (nextEvtType == 3 && !GameUtils.IsConfigStringNull(dlgName) && !donotTriggerNext) {
			// Pushes the dialog only if it is not already open, and initialises it with the id of
			// the story that just ended.
			ZGameDialogBase dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist(dlgName);
			dialog.InitForFTE(storyId);
		} else if (nextEvtType == 4 && !GameUtils.IsConfigStringNull(itemId)) {
			int storyItemId = System.Convert.ToInt32(itemId);
			GetEventComp().Send(GameEvents.UserAddItem.Create(storyItemId, 1, "story_" + storyId));

			AddRewardItemsInAStory(storyItemId);
		}
	}

	private void EndCurrentStory(bool donotTriggerNext = false, bool donotSave = false) {
		// The persisted running story is cleared only when it matches this story, so a different
		// saved id is left alone.
		if (_currentStory != null && _currentStory.Id == Singleton<ZGameRuntime>.Instance.userData.currentRunningStory) {
			Singleton<ZGameRuntime>.Instance.userData.currentRunningStory = string.Empty;
		}
		GetEventComp().Send(GameEvents.StoryEnd.Create(_currentStory.Id)); // 发此消息可让界面暂时脱离剧情状态，不受剧情控制，如点击隐藏None的UI
		GetEventComp().Send(GameEvents.SetAllMainDialogUiElementVisible.Create());
		StoryDebug("Story 101 " + _hasHiddenUIElements);
		_hasHiddenUIElements = false;
		// The id is captured now because ReleaseCurrentStory nulls _currentStory before the
		// follow-ups and the BI report need it.
		string storyId = _currentStory.Id;
		
		StoryDebug("EndCurrentStory " + donotTriggerNext);
		int firstNextEvtType = _currentStory.GetNextEventTypeByIndex(0);
		int secondNextEvtType = _currentStory.GetNextEventTypeByIndex(1);
		// An item in slot 0 followed by a dialog in slot 1 grants the item and shows it in the
		// story item dialog with a count of 1. Slot 1's dialog is not pushed through TriggerEvent
		// in this case.
		if (firstNextEvtType == 4 && secondNextEvtType == 3) {
			string triggerPara = _currentStory.GetNextEventParamByIndex(0); // 只有一个触发的剧情的触发方式为先获得item，紧接着弹出界面展示
			// With donotSave, the story is neither recorded as passed nor are any of its follow-up
			// events fired.
			if (donotSave == false) {
				SaveStoryData(_currentStory.Id, _choiceInCurrentStory);
			}
			ReleaseCurrentStory();
			if (donotSave == false) {
				TriggerEvent(4, triggerPara, donotTriggerNext, storyId);
				ZStoryItemDialog storyItemDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Story_Item_Dialog") as ZStoryItemDialog;
				storyItemDialog.Init(System.Convert.ToInt32(triggerPara), 1);
			}
		} else {
			// Follow-ups are read into this map before ReleaseCurrentStory clears the story. The
			// map is keyed by event type, so Add throws if two slots share a type.
			Dictionary<int, string> nextConditions = new Dictionary<int, string>();
			if (donotSave == false) {
				for (int i = 0; i < MAX_TRIGGER_COUNT; i++) {
					if(_currentStory.GetNextEventTypeByIndex(i) <= 0) {
						break;
					}
					nextConditions.Add(_currentStory.GetNextEventTypeByIndex(i), _currentStory.GetNextEventParamByIndex(i));
				}
				SaveStoryData(_currentStory.Id, _choiceInCurrentStory);
			}
			ReleaseCurrentStory();
			if (donotSave == false) {
				foreach (KeyValuePair<int, string> pair in nextConditions) {
					TriggerEvent(pair.Key, pair.Value, donotTriggerNext, storyId);
				}
			}
		}
		// The BI report is sent even when donotSave skipped saving.
		StoryDebug("Send BI, " + m_rewardItemsInAStory.Count);
		GetEventComp().Send(GameEvents.ZGB_SendStoryBi.Create(storyId, Singleton<ZGameRuntime>.Instance.userData.ownedHouses.beautyValue, m_rewardItemsInAStory));
	}

	/// <summary>
	/// The hidden-UI flag and the reward counts are not reset here; other methods manage them.
	/// </summary>
	private void ReleaseCurrentStory() {
		ReleaseCurrentStep();
		_currentStory = null;
		StoryDebug("Story 007 " + _currentStory);
		_currentStepIndex = -1;
		_currentStoryStep = null;
		_choiceInCurrentStory = 0;
	}

	/// <summary>
	/// para is the chosen option id, or the skip value from DoSkipStory.
	/// </summary>
	private void SaveStoryData(string storyId, int para) {
		Singleton<ZGameRuntime>.Instance.userData.SetStoryPassed(storyId, para);
	}

	/// <summary>
	/// Counts grants per item; for example, item 3001 granted twice gives {3001: 2}.
	/// </summary>
	private void AddRewardItemsInAStory(int itemId)
	{
		if(m_rewardItemsInAStory.ContainsKey(itemId)) {
			m_rewardItemsInAStory[itemId] += 1;
		} else {
			m_rewardItemsInAStory[itemId] = 1;
		}
	}
}
