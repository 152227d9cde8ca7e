/*
 * Builds and refreshes a monthly sign-in calendar dialog: a seven-column grid of day cells for the
 * current month, padded with blank cells for the neighbouring months, plus a month-end bonus panel
 * and a reset-time label. Init must run first, either directly or through InitForDailyTask. It
 * rebuilds the grid from the shared user sign-in data and the month's table config, then registers
 * event handlers. Those handlers call RefreshDaysList, RefreshBonus and RefreshTimeLeft to redraw
 * after a daily or bonus claim, then may close the dialog. ClaimBonus only sends the claim request
 * event.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZMainMonthlySignInDialog : ZGameDialogBase
{
    /// <summary>
    /// goDaysRootHigh and goDaysRootLow are only read for their local positions, which Init copies
    /// onto goDaysRoot depending on how many grid rows were built.
    /// </summary>
    public GameObject goDaysRootHigh;
    public GameObject goDaysRootLow;
    public GameObject goDaysRoot;
    public GameObject goWeekHigh;
    public GameObject goWeekLow;

    public MonthlySignInDayItem normalItemTemplate;
    public MonthlySignInDayItem emptyItemTemplate;
    public MonthlySignInDayItem todayItemTemplate;
    public MonthlySignInDayItem passedItemTemplate;

    /// <summary>
    /// Grid spacing in anchored units: cell n sits at column n % 7 times itemOffsetX and row n / 7
    /// times -itemOffsetY.
    /// </summary>
    public int itemOffsetX = 120;
    public int itemOffsetY = 120;

    public Text txtUnclaimable;
    public Text txtClaimable;
    public Text txtClaimed;
    public GameObject goUnclaimable;
    public GameObject goClaimable;
    public GameObject goClaimed;
    public Text txtTimeLeft;

    public Image imgBonus;
    public Text txtBonusCount;
    public Text txtBonusClaimStat;

    public Text txtTitle;

    // for effect
    public GameObject goClaimableEffect;
    public GameObject goClaimableEffect1;

    /// <summary>
    /// Overlay cell for today, shown while today is unclaimed; it shares today's grid slot but is
    /// kept out of both lists.
    /// </summary>
    private MonthlySignInDayItem _todayItem;
    /// <summary>
    /// Today's regular cell, shown only once today is claimed; the claim handler swaps it in for
    /// _todayItem and plays its claimed animation.
    /// </summary>
    private MonthlySignInDayItem _todayPassedItem;

    /// <summary>
    /// Every grid cell in layout order, blanks included; its Count is the next cell's grid index.
    /// </summary>
    private List<MonthlySignInDayItem> _allDayItems = new List<MonthlySignInDayItem>();
    /// <summary>
    /// Only this month's day cells, in order, so index i is day i + 1; RefreshDaysList relies on
    /// this.
    /// </summary>
    private List<MonthlySignInDayItem> _thisMonthItems = new List<MonthlySignInDayItem>();

    public void Init()
    {
        // Templates stay hidden so only the instantiated copies appear.
        GameUtils.SetVisible(normalItemTemplate, normalItemTemplate.gameObject, false);
        GameUtils.SetVisible(emptyItemTemplate, emptyItemTemplate.gameObject, false);
        GameUtils.SetVisible(todayItemTemplate, todayItemTemplate.gameObject, false);
        GameUtils.SetVisible(passedItemTemplate, passedItemTemplate.gameObject, false);

        ZMonthlySignInData monthlyData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;

        // All date logic in Init uses this refresh-adjusted time, not DateTime.Now.
        DateTime currentDate = ZTimeUtils.GetNormalRefreshTime();
        
        ZLocalizeLabel.SetText(txtTitle, "TID_CODE_MONTH_NUM_" + currentDate.Month);
        
        var monthCfg = ZGameTableTools.GetMonthlySignInCfg(currentDate.Year, currentDate.Month);
        var currentDateMonth = currentDate.Month;
        var currentDateDay = currentDate.Day;
        var currentDay = ZTimeUtils.GetDayOfWeek(currentDate.DayOfWeek);
        // Number of leading blank cells, i.e. the column of day 1. Adding 35, a multiple of 7,
        // keeps the sum from going negative before % 7 for any day up to 31. Example: weekday
        // index 3 on day 10 gives (3 - 10 + 1 + 35) % 7 = 1 blank.
        var emptyCount = (currentDay - currentDateDay + 1 + 35) % 7;
        var lastMonthDays = ZTimeUtils.GetMonthDaysCount(currentDate.AddMonths(-1));
        var monthDayCount = ZTimeUtils.GetMonthDaysCount(currentDate);

        List<GameObject> toDelete = new List<GameObject>();
        Transform transRoot = goDaysRoot.transform;
        // Children are collected first and destroyed afterwards, so removal does not change the
        // indices this loop walks.
        for (int i = 0; i < transRoot.childCount; ++i)
        {
            toDelete.Add(transRoot.GetChild(i).gameObject);
        }
        foreach (var goItem in toDelete)
        {
            Destroy(goItem);
        }



        _allDayItems.Clear();
        _thisMonthItems.Clear();
        for (var i = 0; i < emptyCount; ++i)
        {
            var dayItem = Instantiate<MonthlySignInDayItem>(emptyItemTemplate);
            GameUtils.SetVisible(dayItem, dayItem.gameObject, true);
            // Leading blanks show the last days of the previous month. Example: 30 days last month
            // and 2 blanks give 29 and 30.
            dayItem.InitEmpty(lastMonthDays - emptyCount + i + 1);

            // Example: grid index 9 is column 2, row 1, giving (240, -120) with the default
            // offsets.
            int offsetX = (_allDayItems.Count % 7) * itemOffsetX;
            int offsetY = -(_allDayItems.Count / 7) * itemOffsetY;
            dayItem.transform.parent = transRoot;
            dayItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offsetY);
            dayItem.transform.localScale = Vector3.one;

            _allDayItems.Add(dayItem);
        }

        for (var i = 0; i < monthDayCount; ++i)
        {
            MonthlySignInDayItem dayItem;
            // Every day up to and including today uses the passed template. Later days use the
            // normal template.
            if (i + 1 <= currentDate.Day)
            {
                dayItem = Instantiate<MonthlySignInDayItem>(passedItemTemplate);
                if (i + 1 == currentDate.Day)
                {
                    // Today gets a second cell. Its position is computed before the passed cell is
                    // added, so both land on the same grid slot.
                    var dayItem2 = Instantiate<MonthlySignInDayItem>(todayItemTemplate);
                    GameUtils.SetVisible(dayItem2, dayItem.gameObject, true);
                    dayItem2.InitNormal(i + 1, monthlyData.IsDayClaimed(i + 1), monthCfg.GetDayItemIdByIndex(i), monthCfg.GetDayItemNumByIndex(i));

                    int offsetX2 = (_allDayItems.Count % 7) * itemOffsetX;
                    int offsetY2 = -(_allDayItems.Count / 7) * itemOffsetY;
                    dayItem2.transform.parent = transRoot;
                    dayItem2.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX2, offsetY2);

                    dayItem2.transform.localScale = Vector3.one;

                    Vector3 pos = dayItem2.transform.localPosition;
                    dayItem2.transform.localPosition = new Vector3(pos.x,pos.y,0);

                    dayItem2.transform.localScale = Vector3.one;
                    _todayItem = dayItem2;
                    dayItem2.gameObject.SetActive(!monthlyData.IsDayClaimed(i + 1));
                    _todayPassedItem = dayItem;
                }
            }
            else
            {
                dayItem = Instantiate<MonthlySignInDayItem>(normalItemTemplate);
            }
            GameUtils.SetVisible(dayItem, dayItem.gameObject, true);
            dayItem.InitNormal(i + 1, monthlyData.IsDayClaimed(i + 1), monthCfg.GetDayItemIdByIndex(i), monthCfg.GetDayItemNumByIndex(i));

            int offsetX = (_allDayItems.Count % 7) * itemOffsetX;
            int offsetY = -(_allDayItems.Count / 7) * itemOffsetY;
            dayItem.transform.parent = transRoot;
            dayItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offsetY);
            dayItem.transform.localScale = Vector3.one;

            _allDayItems.Add(dayItem);
            _thisMonthItems.Add(dayItem);

            if (i + 1 == currentDate.Day)
            {
                dayItem.gameObject.SetActive(monthlyData.IsDayClaimed(i + 1));
            }
        }

        // Trailing blanks needed to finish the last row. The outer % 7 turns a full row into 0.
        // Example: 33 cells gives 33 % 7 = 5, so 2 blanks numbered 1 and 2.
        int nextEmpty = (7 - (_allDayItems.Count % 7)) % 7;

        for (var i = 0; i < nextEmpty; ++i)
        {
            var dayItem = Instantiate<MonthlySignInDayItem>(emptyItemTemplate, transRoot);
            GameUtils.SetVisible(dayItem, dayItem.gameObject, true);
            dayItem.InitEmpty(i + 1);

            int offsetX = (_allDayItems.Count % 7) * itemOffsetX;
            int offsetY = -(_allDayItems.Count / 7) * itemOffsetY;
            dayItem.transform.parent = transRoot;
            dayItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offsetY);
            dayItem.transform.localScale = Vector3.one;

            _allDayItems.Add(dayItem);
        }

        // More than 35 cells means six rows, so the taller position and week header are used; five
        // rows or fewer use the low variants.
        if (_allDayItems.Count > 35)
        {
            goDaysRoot.transform.localPosition = goDaysRootHigh.transform.localPosition;
        }
        else
        {
            goDaysRoot.transform.localPosition = goDaysRootLow.transform.localPosition;
        }

        goWeekHigh.SetActive(_allDayItems.Count > 35);
        goWeekLow.SetActive(_allDayItems.Count <= 35);

        RefreshBonus();
        RefreshTimeLeft();

        // Daily claim handler: redraws everything, swaps the today overlay for the passed cell,
        // and plays its claimed animation. In that animation's callback the dialog closes after a
        // fly-in reward animation if the month bonus is not yet claimable. Otherwise it stays open
        // with the bonus effects on and a resource sync animation sent.
        GetEventComp().Listen<GameEvents.MonthlySignInDataClaimed>(evt =>
        {
            RefreshDaysList();
            RefreshBonus();
            RefreshTimeLeft();

            _todayItem.gameObject.SetActive(false);
            _todayPassedItem.gameObject.SetActive(true);

            _todayPassedItem.SetClaimed(() =>
            {
                if (!monthlyData.MonthlyBonusClaimable())
                {
                    GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(evt.itemId, 0, "animation", _todayPassedItem.transform.position));
                    OnClose();
                }
                else
                {
                    goClaimableEffect.SetActive(true);
                    goClaimableEffect1.SetActive(true);

                    ZTableItem.Entry cfg = ZTableManager.Instance.GetItemByID(evt.itemId);
                    GetEventComp().Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(ZUserDataUtils.GetSubType(cfg), true));
                }
            });
        });

        // Bonus claim handler: furniture rewards leave the dialog open, and any other item type
        // plays the reward animation from the bonus icon and closes it.
        GetEventComp().Listen<GameEvents.MonthlySignInBonusClaimed>(evt =>
        {
            RefreshBonus();
            RefreshTimeLeft();
            ZTableItem.Entry cfg = ZTableManager.Instance.GetItemByID(evt.itemId);
            if (ZUserDataUtils.GetSubType(cfg) != ZUserData.ItemType.FURNITURE)
            {
                GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(evt.itemId, 0, "monthly", imgBonus.transform.position));
                OnClose();
            }
        });
    }

    public void RefreshDaysList()
    {
        ZMonthlySignInData monthlyData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;

        // Re-applies each day's claimed state by index, passing -1 for item id and count instead
        // of the config values Init used.
        for (var i = 0; i < _thisMonthItems.Count; ++i)
        {
            _thisMonthItems[i].InitNormal(i + 1, monthlyData.IsDayClaimed(i + 1), -1, -1);
        }
    }

    public void RefreshTimeLeft()
    {
        DateTime currentDate = ZTimeUtils.GetNormalRefreshTime();
        ZMonthlySignInData monthlyData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;
        bool dayClaimed = monthlyData.IsDayClaimed(currentDate.Day);

        // nextRefreshDate
        DateTime nextRefreshDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second, DateTimeKind.Utc);
        nextRefreshDate = nextRefreshDate.AddDays(1);
        nextRefreshDate = new DateTime(nextRefreshDate.Year, nextRefreshDate.Month, nextRefreshDate.Day, 0, 0, 0, DateTimeKind.Utc);
        nextRefreshDate = nextRefreshDate.AddHours(ZTimeUtils.REFRESH_HOUR_UTC);
        DateTime nextRefreshDateLocal = nextRefreshDate.ToLocalTime();
        DateTime actTime = DateTime.Now;
        // Local time of the next refresh, formatted as zero-padded hours and minutes, such as
        // 08:05.
        string timeStr = string.Format("{0}:{1}", nextRefreshDateLocal.Hour.ToString("D2"), nextRefreshDateLocal.Minute.ToString("D2"));
        if (!monthlyData.IsDayClaimed(currentDate.Day))
        {
            // Compares only the day of month of the local refresh time with the local clock's day
            // to choose between the today and tomorrow wording.
            if (nextRefreshDateLocal.Day == actTime.Day)
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_SIGN_IN_RESET_TODAY", timeStr);
            }
            else
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_SIGN_IN_RESET_TOMORROW", timeStr);
            }
        }
        else
        {
            ZLocalizeLabel.SetText(txtTimeLeft, "TID_UI_COME_TOMORROW_MONTHLY");
        }
    }

    public void RefreshBonus()
    {
        DateTime currentDate = ZTimeUtils.GetNormalRefreshTime();
        ZMonthlySignInData monthlyData = Singleton<ZGameRuntime>.Instance.userData.monthlySignInData;
        bool monthlyBonusClaimed = monthlyData.MonthlyBonusClaimed();
        bool monthlyBonusClaimable = monthlyData.MonthlyBonusClaimable();
        goClaimed.SetActive(monthlyBonusClaimed);
        // Claimable state shows only when the bonus is claimable and not yet claimed; the
        // unclaimable state depends only on claimability.
        goClaimable.SetActive(monthlyBonusClaimed ? false : monthlyBonusClaimable);
        goUnclaimable.SetActive(!monthlyBonusClaimable);

        var dayLeft = monthlyData.BonusClaimLeftDays();
        var claimedCount = monthlyData.ClaimedCount();

        var monthCfg = ZGameTableTools.GetMonthlySignInCfg(currentDate.Year, currentDate.Month);
        // Progress text fills in the claimed day count and the month's required minimum sign-ins.
        ZLocalizeLabel.SetText(txtUnclaimable, "TID_CODE_MONTH_REWARD_PROCESS", claimedCount, monthCfg.MinSignInTimes);

        var cfg = ZGameTableTools.GetMonthlySignInCfg(currentDate.Year, currentDate.Month);
        Sprite imgSp = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(cfg.MonthlyItemIcon, false);
        imgBonus.sprite = imgSp;
        txtBonusCount.text = cfg.MonthlyItemNum.ToString();
        
        // Effects are reset off on every refresh and turned back on only in the claimable,
        // unclaimed branch below.
        goClaimableEffect.SetActive(false);
        goClaimableEffect1.SetActive(false);

        // Counts of 1 or less hide the count label. Nothing in this method shows it again.
        if (cfg.MonthlyItemNum <= 1)
        {
            txtBonusCount.gameObject.SetActive(false);
        }


        // Not-claimable is checked first, so the claimed wording is reached only when the bonus is
        // also claimable.
        if (!monthlyBonusClaimable)
        {
            ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC1", dayLeft);
        }
        else if (monthlyBonusClaimed)
        {
            ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC2");
        }
        else
        {
            ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC3");

            goClaimableEffect.SetActive(true);
            goClaimableEffect1.SetActive(true);
        }
    }

    public void ClaimBonus()
    {
        // Only sends the request; this method changes no UI itself. Visible updates come from the
        // MonthlySignInBonusClaimed handler that Init registers.
        GetEventComp().Send(GameEvents.ClaimMonthlySignInBonus.Create());
    }

    public override void InitForDailyTask(int dailyTaskId)
    {
        // Base setup runs before Init builds the grid and registers the event handlers.
        base.InitForDailyTask(dailyTaskId);
        Init();
    }
}
