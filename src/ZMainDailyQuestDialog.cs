/*
 * Builds and maintains the daily quest dialog: a scrolling task list, a daily activity bar with
 * chests placed along it, three weekly chests and refresh-time labels. Init must run once; it
 * fills everything in creation mode, then subscribes to events that rerun the same builders in
 * refresh mode, which reuse the widgets made the first time instead of creating new ones. Progress
 * values come from the runtime user data's dailyTaskData, while totals and chest thresholds come
 * from the quest tables. Choosing a task sends a go event and closes the dialog, and closing
 * broadcasts its own event.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using SuperScrollView;

public class ZMainDailyQuestDialog : ZGameDialogBase
{
    public LoopListView2 loopListView;
    public Image imgDailyActivityFg;
    public RectMask2D imgDailyActivityFgMask;
    public Image imgDailyActivityBg;
    public Text txtDailyActivity;
    public ZDailyTaskChestItem dailyChestTemplate;
    public Text txtWeeklyActivityRefreshTime;
    public Text txtDailyActivityRefreshTime;
    public Text txtWeeklyActivity;
    public ZDailyTaskChestItem weeklyChest1;
    public ZDailyTaskChestItem weeklyChest2;
    public ZDailyTaskChestItem weeklyChest3;

    /// <summary>
    /// Created on the first InitDailyActivity call and ticked from Update; later calls only
    /// retarget it, so the label counts from its shown value to the new one.
    /// </summary>
    private NumberAnim _dailyActivityAnim;

    /// <summary>
    /// Chest widgets keyed by chest Id, filled only in creation mode; refresh mode looks each Id up
    /// here, so the table must yield the same Ids as on the first call or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<int, ZDailyTaskChestItem> dailyChests = new Dictionary<int, ZDailyTaskChestItem>();

    public void Init()
    {
        GameController.instance.OpenQianDao();

        // The listeners are registered only after every creation-mode build, so their refresh-mode
        // calls always find the list view, chest dictionary and counter animation already set up.
        InitTaskList();

        InitDailyActivity();
        InitWeeklyActivity();
        UpdateWeeklyRefreshTime();
        UpdateDailyRefreshTime();

            var ec = GetEventComp();

        ec.Listen<GameEvents.DailyTaskActivityRefreshed>(
                (evt) =>
            {
                InitDailyActivity(false);
                InitWeeklyActivity();
            });

        ec.Listen<GameEvents.DailyTaskFilter>(
            (evt) =>
        {
            // _hasGone is set on the first filter event and never cleared here, so only one
            // DailyTaskGo is sent even if several filter events arrive before the dialog closes.
            if (_hasGone)
            {
                Debug.LogWarning (">>>>> Already Exist!");
                return;
            }
            _hasGone = true;
            ec.Send(GameEvents.DailyTaskGo.Create(evt.cfg));
            OnClose();
        });

        ec.Listen<GameEvents.DailyTaskListRefreshAll>(
            (evt) => {
                InitTaskList(false);
            });
    }

    public override float OnPop(Action callback)
    {
        var ret = base.OnPop(callback);

        return ret;
    }

    private void InitDailyActivity(bool firstTimeCreate = true)
    {
        // Horizontal span, in local units, across which the first chest is placed in proportion to
        // its activity threshold.
        float xMin = 0f;
        float xMax = 524f;

        if (firstTimeCreate)
        {
            GameUtils.SetVisible(dailyChestTemplate, dailyChestTemplate.gameObject, false);
        }

        var chestItems = ZGameTableTools.GetDailyActivityChestItems();

        // Maximum reachable activity is the sum of RewardActivity over every daily quest entry; it
        // scales both the first chest's position and the fill bar.
        int fullActivity = 0;

        foreach (var e in ZTableManager.Instance.GetDailyQuest().entries)
        {
            fullActivity += e.RewardActivity;
        }

        int iChest = 0;
        var svrUserData = Singleton<ZGameRuntime>.Instance.userData;
        var dt = svrUserData.dailyTaskData;
        float segmentLength = 0f;
        foreach (var chestItem in chestItems)
        {
            ZDailyTaskChestItem itemUI;

            if (firstTimeCreate)
            {
                ++iChest;
                itemUI = GameObject.Instantiate(dailyChestTemplate);
                GameUtils.SetVisible(itemUI, itemUI.gameObject, true);
                dailyChests[chestItem.Id] = itemUI;
                itemUI.transform.SetParent(dailyChestTemplate.transform.parent);
                var localPosition = dailyChestTemplate.gameObject.transform.localPosition;
                if (iChest == 1)
                {
                    // Only the first chest's position uses its threshold. Example: a total of 200
                    // and a first threshold of 50 give 524 × 50 / 200 = 131.
                    segmentLength = xMin + (xMax - xMin) * chestItem.RequestActivityNum / fullActivity;
                }

                // Later chests are spaced a fixed 160 units from the first, so with the example
                // above the second and third sit at 291 and 451, whatever their thresholds.
                itemUI.gameObject.transform.localPosition = new Vector3(iChest == 1 ? segmentLength : segmentLength + 160.0f * (iChest - 1), localPosition.y, localPosition.z);
                itemUI.gameObject.transform.localScale = Vector3.one;
            }
            else
            {
                itemUI = dailyChests[chestItem.Id];
            }

            // Chest state is reapplied in both modes from the current task data.
            var chestOpened = dt.IsDailyChestOpened(chestItem.Id);
            var chestOpenable = dt.IsDailyChestOpenable(chestItem.Id);
            itemUI.SetChestState(chestOpenable, chestOpened, chestItem);
        }

        //activity value
        {
            int dailyActivity = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.DailyActivity();

            if (_dailyActivityAnim == null)
            {
                _dailyActivityAnim = new NumberAnim(NumberAnim.IncType.VALUE, "###,###", 0, uint.MaxValue, dailyActivity);
                _dailyActivityAnim.AddUIText(txtDailyActivity);
                _dailyActivityAnim.SetSpeed(1);
            }
            else
            {
                int iOldValue = 0;
                try
                {
                    // Reads the previous value back from the label; grouped "1,234" text is
                    // accepted and empty text counts as zero.
                    int.TryParse(txtDailyActivity.text, System.Globalization.NumberStyles.AllowThousands, null, out iOldValue);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    throw;
                }

                // The pulse animation plays only on an increase; an equal or smaller value just
                // retargets the counter.
                if (dailyActivity > iOldValue)
                {
                    txtDailyActivity.GetComponent<Animation>().Play("fx_num_add");
                }

                _dailyActivityAnim.ChangeTo(dailyActivity);
            }

            // The fill ratio is clamped at 1 so activity beyond the total cannot widen the mask
            // past the foreground. Example: 150 of 200 gives 0.75, so the mask becomes three
            // quarters of the foreground width and keeps its own height.
            float scale = (float)dailyActivity / (float)fullActivity;
            if (scale > 1)
            {
                scale = 1;
            }

            RectTransform mask = imgDailyActivityFgMask.GetComponent<RectTransform>();
            mask.sizeDelta = new Vector2(scale * imgDailyActivityFg.GetComponent<RectTransform>().rect.width, mask.rect.height);
        }
    }

    /// <summary>
    /// Advances the activity counter animation every frame once it exists.
    /// </summary>
    private void Update()
    {
        if (_dailyActivityAnim != null)
        {
            _dailyActivityAnim.Update();
        }
    }

    //weekly activity
    private void InitWeeklyActivity()
    {
        var items = ZGameTableTools.GetWeeklyActivityChestItems();

        // A count other than three is logged; the three fixed widgets are then filled from indexes
        // 0, 1 and 2.
        if (items.Count != 3)
        {
            Debug.LogError("Wrong weekly publicchests count");
        }

        var dt = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData;
        weeklyChest1.SetChestState(dt.IsWeeklyChestOpenable(items[0].Id), dt.IsWeeklyChestOpened(items[0].Id), items[0]);
        weeklyChest2.SetChestState(dt.IsWeeklyChestOpenable(items[1].Id), dt.IsWeeklyChestOpened(items[1].Id), items[1]);
        weeklyChest3.SetChestState(dt.IsWeeklyChestOpenable(items[2].Id), dt.IsWeeklyChestOpened(items[2].Id), items[2]);
    }

    private void UpdateDailyRefreshTime()
    {

        DateTime localNext = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.NextLocalDailyRefreshDate();
        DateTime localSrv = ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.StableServerTime);

        string nextDayStr = localNext.Hour.ToString("D2") + ":" + localNext.Minute.ToString("D2");
    }

    private void UpdateWeeklyRefreshTime()
    {
        DateTime localNext = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.NextLocalWeeklyRefreshDate();
        DateTime localSrv = ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.StableServerTime);

        // Day compares day of month only: when the next weekly refresh falls on the current local
        // day, the label shows hours and minutes left, e.g. a refresh at 23:00 seen at 20:30 gives
        // 02:30.
        if (localNext.Day == localSrv.Day)
        {
            TimeSpan elapse = localNext.Subtract(localSrv);
            string nextRefrestTimeStr = elapse.Hours.ToString("D2") + ":" + elapse.Minutes.ToString("D2");
            txtWeeklyActivityRefreshTime.text = Singleton<ZLocalizationManager>.Instance.Translate<string>("TID_CODE_WEEKLY_QUEST_RESET_TIME", nextRefrestTimeStr);
        }
        else
        {
            string weekDayStr = String.Empty;
            // Otherwise the label names the refresh weekday; only Monday and Sunday are translated
            // here, and any other day leaves the name empty.
            if (localNext.DayOfWeek == DayOfWeek.Monday)
            {
                weekDayStr = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_MONDAY");
            }
            else if (localNext.DayOfWeek == DayOfWeek.Sunday)
            {
                weekDayStr = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_SUNDAY");
            }

            ZLocalizeLabel.SetText(txtWeeklyActivityRefreshTime, "TID_CODE_WEEKLY_QUEST_RESET_DAY", weekDayStr);
        }

        // Convert.ToInt32 needs the label to hold plain integer text, which the assignment at the
        // end of this method writes on each call.
        int iOldValue = Convert.ToInt32(txtWeeklyActivity.text);
        int iNewValue = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData.WeeklyActivity();
        if (iNewValue > iOldValue)
        {
            txtWeeklyActivity.GetComponent<Animation>().Play("fx_num_add");
        }

        txtWeeklyActivity.text = iNewValue.ToString();
    }

    /// <summary>
    /// Display order for the list view; OnGetItemByIndex indexes into it, so it is rebuilt in place
    /// before each list init or refresh.
    /// </summary>
    private List<ZTableDailyQuest.Entry> _sortedDailyTasks = new List<ZTableDailyQuest.Entry>();
    private bool _hasGone;

    private void InitTaskList(bool create = true)
    {
        _sortedDailyTasks.Clear();
        var data = Singleton<ZGameRuntime>.Instance.userData.dailyTaskData;
        foreach (var item in ZTableManager.Instance.GetDailyQuest().entries)
        {
            _sortedDailyTasks.Add(item);
        }


        // Unclaimed tasks come before claimed ones; within each group accomplished tasks come
        // first, then ascending Order. Example: an accomplished unclaimed task precedes an
        // unfinished one, and every claimed task sorts after both.
        _sortedDailyTasks.Sort((a, b) =>
        {
            bool aClaimed = data.IsDailyTaskClaimed(a.Id);
            bool aCompleted = data.IsDailyTaskAcommplished(a.Id);

            bool bClaimed = data.IsDailyTaskClaimed(b.Id);
            bool bCompleted = data.IsDailyTaskAcommplished(b.Id);

            if (aClaimed && !bClaimed)
                return 1;
            if (!aClaimed && bClaimed)
                return -1;

            if (aCompleted && !bCompleted)
                return -1;
            if (!aCompleted && bCompleted)
                return 1;

            return a.Order - b.Order;
        });

        // Creation mode sets the item count once; refresh mode redraws the visible items from the
        // resorted list without changing that count, which matches because the entries come from
        // the same table.
        if (create)
            loopListView.InitListView(_sortedDailyTasks.Count, OnGetItemByIndex);
        else
            loopListView.RefreshAllShownItem();
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        // Indexes outside the sorted list return null instead of an item.
        if (index < 0 || index >= _sortedDailyTasks.Count)
        {
            return null;
        }
        // Items come from the list view's "dailyTaskItem" prefab and are bound to the task at that
        // sorted position.
        LoopListViewItem2 item = listView.NewListViewItem("dailyTaskItem");
        var item_script = item.GetComponent<ZDailyTaskItem>();
        item_script.Init(_sortedDailyTasks[index]);
        return item;
    }


    public override void OnClose()
    {
        base.OnClose();
        // Closing is broadcast after the base close, including when a task selection triggered it.
        GetEventComp().Send(ZGameEventBase<GameEvents.DailyQuestDialogClose>.Create());
    }
}
