/*
 * Checks the reward features end to end: daily quests and their chests, monthly sign-in and its
 * bonus, seven-days login, level chests and the beginner pack, started as the Player starts the
 * game with the Player's commands. Each test gets its own save folder, and the constructor points
 * GAME_SERVER_PATH at a new empty folder for the game's online path, putting the previous value
 * back in Dispose. xUnit makes a new instance for each test, so every test runs against a fresh
 * save and server folder, and the assembly turns off parallel tests, so the shared variable is not
 * raced. Enter may be called more than once in a test; each call restarts the game on the same
 * save, which is how day changes and restarts are checked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The rewards as a player reaches them: daily quests, monthly sign-in, seven-days login, level
    /// chests and the beginner pack, started as the Player starts the game, online against a
    /// server folder of the test's own.
    /// </summary>
    public class RewardsTests : IDisposable
    {
        /// <summary>
        /// One folder for the whole test, so each Enter restarts on the save the earlier ones
        /// wrote.
        /// </summary>
        readonly string data = GameHost.NewDataPath();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the override.
        /// </summary>
        readonly string server = Environment.GetEnvironmentVariable("GAME_SERVER_PATH");

        public RewardsTests()
        {
            // A new folder each test, so no server-side state carries over between tests.
            Environment.SetEnvironmentVariable("GAME_SERVER_PATH", GameHost.NewDataPath());
        }

        public void Dispose()
        {
            // Puts back the value found at construction, which may be null.
            Environment.SetEnvironmentVariable("GAME_SERVER_PATH", server);
        }

        static ZUserData User { get { return ZGameRuntime.Instance.userData; } }

        static void Tap(string target)
        {
            // The command's reply is asserted to be empty, so a tap that answers with any text
            // fails the test at once.
            Assert.Equal("", Player.Commands.Run("tap " + target));
        }

        static T Top<T>() where T : ZGameDialogBase
        {
            // Null when the top dialog is not a T, which the tests use to check that a dialog
            // closed.
            return ZUIManager.Instance.GetTop() as T;
        }

        static void Send(ZGameEvent evt)
        {
            ZGameRuntime.Instance.GetEventComp().Send(evt);
        }

        /// <summary>Starts (again) on this test's save; the level is raised as the game raises it, and saved.</summary>
        void Enter(int level = 1)
        {
            GameHost.EnterMain(data);
            // Every test expects the online path, backed by the server folder set in the
            // constructor.
            Assert.False(ZGameRuntime.Instance.isOffline);
            // Only raises: a lower or equal level leaves the save alone.
            if (level > User.GetLevel())
            {
                // Sends the difference, e.g. from level 1 to 5 it sends 4; 40 frames let the
                // change apply and save.
                Send(GameEvents.ChangeUserLevel.Create(level - User.GetLevel(), "test"));
                Player.Scenes.Frames(40);
            }
        }

        /// <summary>How many of an item the player has (the kinds the reward tables give).</summary>
        static long Count(int itemId)
        {
            var item = ZTableManager.Instance.GetItemByID(itemId);
            // Maps an item to the counter the save keeps for it; a booster is counted by the id in
            // its TypeParam.
            switch (ZUserDataUtils.GetSubType(item))
            {
                case ZUserData.ItemType.COIN: return User.GetCoins();
                case ZUserData.ItemType.GEM: return User.GetGems();
                case ZUserData.ItemType.ENERGY: return User.energyData.curValue;
                case ZUserData.ItemType.BOOSTER: return User.m3UserData.GetBoosterCount(item.TypeParam);
                // Any other item kind stops the test with that kind in the message.
                default: throw new ArgumentException(item.Type);
            }
        }

        /// <summary>Moves on a normal day with the debug panel's button, and closes the panel.</summary>
        static void NextNormalDay()
        {
            // Opens the debug panel, presses its day button, and closes the panel again.
            foreach (var button in new[] { "Debug", "加一天normal", "Debug" })
                Assert.Equal("", Player.Commands.Run("press " + button));
        }

        [Fact]
        public void DailyQuestClaimsOnceAndOpensTheActivityChest()
        {
            // Starts at the level that opens daily quests, so their button is on the main screen.
            Enter(ZGameTableTools.DailyTaskOpenLevel());
            var redMark = ZMainDialog.instance.transform.Find("DailyTaskButton/RedMark").gameObject;
            Assert.False(redMark.activeSelf);
            // Two quests done: today's monthly sign-in and 300 coins spent.
            Tap("ZMainDialog.OnMonthlySignIn");
            // Signing in for today completes one quest.
            Object.FindObjectsOfType<MonthlySignInDayItem>().Single(d => d.name.StartsWith("todayItem")).OnClick();
            // Spending 300 coins completes the second; the callback asserts the spend went
            // through.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, 300, ok => Assert.True(ok), "test"));
            Player.Scenes.Frames(60);
            // The red mark appears once a quest waits to be claimed.
            Assert.True(redMark.activeSelf);

            Assert.Equal("", Player.Commands.Run("press DailyTaskButton"));
            var items = Object.FindObjectsOfType<ZDailyTaskItem>();
            // One item per quest in the table.
            Assert.Equal(ZTableManager.Instance.GetDailyQuest().entries.Count, items.Length);
            Assert.Equal(2, items.Count(i => i.goTaskDone.activeSelf));
            Assert.Contains(items, i => i.txtProgress.text == "300/300");

            long gems = User.GetGems();
            // Each done quest is claimed twice; the second claim must add nothing.
            foreach (var item in items.Where(i => i.goTaskDone.activeSelf).ToList())
            {
                item.OnClaim();
                item.OnClaim();
            }
            // 10 activity per quest, so two quests give 20, once each.
            Assert.Equal(20, User.dailyTaskData.DailyActivity());
            // Each claim gives 1 gem: 2 in all.
            Assert.Equal(gems + 2, User.GetGems());
            Assert.Equal(2, items.Count(i => i.goTaskClaimed.activeSelf));

            // 20 activity opens the first daily chest; its rewards are given once.
            var chest = Object.FindObjectsOfType<ZDailyTaskChestItem>().Single(c => c.goOpenable.activeSelf);
            long coins = User.GetCoins();
            chest.OnClick();
            Tap("ZMainDailyQuestRewardCollectDialog.OnClaim");
            // The first chest gives 50 coins.
            Assert.Equal(coins + 50, User.GetCoins());
            Assert.True(chest.goOpened.activeSelf);
            // An opened chest's second click opens no collect dialog; the quest dialog stays on
            // top.
            chest.OnClick();
            Assert.IsType<ZMainDailyQuestDialog>(ZUIManager.Instance.GetTop());
        }

        [Fact]
        public void ANewNormalDayRefreshesTheQuests()
        {
            Enter();
            Tap("ZMainDialog.OnMonthlySignIn");
            Object.FindObjectsOfType<MonthlySignInDayItem>().Single(d => d.name.StartsWith("todayItem")).OnClick();
            Player.Scenes.Frames(60);
            Tap("ZMainDialog.OnDailyTask");
            Object.FindObjectsOfType<ZDailyTaskItem>().Single(i => i.goTaskDone.activeSelf).OnClaim();
            // The sign-in quest alone gives 10 activity.
            Assert.Equal(10, User.dailyTaskData.DailyActivity());

            NextNormalDay();
            Player.Scenes.Frames(40);
            var task = ZGameTableTools.GetDailyTaskCfg(ZDailyTaskType.MonthlySignIn);
            // The new day zeroes the activity, claims and progress of every quest.
            Assert.Equal(0, User.dailyTaskData.DailyActivity());
            Assert.False(User.dailyTaskData.IsDailyTaskClaimed(task.Id));
            Assert.Equal(0, User.dailyTaskData.GetProgress(task.Id));
            Assert.DoesNotContain(Object.FindObjectsOfType<ZDailyTaskItem>(), i => i.goTaskDone.activeSelf || i.goTaskClaimed.activeSelf);
        }

        [Fact]
        public void WinningUpToItsLevelOpensTheMonthlySignInWhichGivesTodaysItemOnce()
        {
            Enter();
            // The sign-in calendar follows the game's refresh time, not the raw clock; day indexes
            // are zero-based, so the 1st is index 0.
            var now = ZTimeUtils.GetNormalRefreshTime();
            var cfg = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
            int itemId = cfg.GetDayItemIdByIndex(now.Day - 1);
            Assert.False(ZMainDialog.instance.transform.Find("MonthlyButton").gameObject.activeSelf);
            // The earlier features the wins bring, and their dialogs, are closed with the back key.
            while (User.GetLevel() < ZGameTableTools.MonthlySignInOpenLevel())
            {
                for (int i = 0; i < 9 && !(ZUIManager.Instance.GetTop() is ZMainDialog); i++)
                    Player.Commands.Run("back");
                GameHost.WinLevel();
            }
            // The win that reaches the level leaves the new feature dialog for monthly sign-in on
            // top.
            var feature = Top<ZMainNewFeatureDialog>();
            Assert.Equal(ZLocalizationManager.Instance.Translate("TID_NEW_FEATURE_MONTHLY_SIGN_IN"), feature.titleLabel.text);
            Player.Commands.Run("back");
            // The main screen's monthly button carries a new-feature marker until it is pressed.
            Assert.NotNull(ZMainDialog.instance.transform.Find("MonthlyButton/NewFeature(Clone)"));

            var days = Object.FindObjectsOfType<MonthlySignInDayItem>();
            // One day item per day of the month, whatever its state.
            Assert.Equal(DateTime.DaysInMonth(now.Year, now.Month), days.Count(d => d.name.StartsWith("normalItem") || d.name.StartsWith("passedItem") || d.name.StartsWith("todayItem")));
            // Counted after the wins: a level's rewards may hold today's item too.
            long before = Count(itemId);
            days.Single(d => d.name.StartsWith("todayItem")).OnClick();
            Player.Scenes.Frames(60);
            // Today's item adds the table's amount for today, once.
            Assert.Equal(before + cfg.GetDayItemNumByIndex(now.Day - 1), Count(itemId));
            Assert.True(User.monthlySignInData.IsDayClaimed(now.Day));
            // Claiming today closes the sign-in dialog.
            Assert.Null(Top<ZMainMonthlySignInDialog>());

            Assert.Equal("", Player.Commands.Run("press MonthlyButton"));
            // Pressing the button clears the marker.
            Assert.Null(ZMainDialog.instance.transform.Find("MonthlyButton/NewFeature(Clone)"));
            // Clicking every day again, today's included, must change nothing.
            foreach (var day in Object.FindObjectsOfType<MonthlySignInDayItem>())
                day.OnClick();
            Player.Scenes.Frames(60);
            Assert.Equal(before + cfg.GetDayItemNumByIndex(now.Day - 1), Count(itemId));
            Assert.Equal(1, User.monthlySignInData.ClaimedCount());
        }

        [Fact]
        public void MonthlyBonusComesAtTheTablesSignInCount()
        {
            Enter();
            var now = ZTimeUtils.GetNormalRefreshTime();
            var cfg = ZGameTableTools.GetMonthlySignInCfg(now.Year, now.Month);
            // A save that signed in on MinSignInTimes - 1 other days of this month.
            var flags = Enumerable.Range(1, 31).Where(d => d != now.Day).Take(cfg.MinSignInTimes - 1).ToList();
            // Builds the save's sign-in state: this month, no bonus, and 31 flags with the chosen
            // days set; e.g. a count of 5 marks 4 days other than today.
            User.monthlySignInData.FromJson(JSONObject.Create("{\"_currentMonth\": \"" + now.Month + "\", \"_monthlyBonusClaimed\": \"False\", \"_claimedFlags\": ["
                + string.Join(",", Enumerable.Range(1, 31).Select(d => flags.Contains(d) ? "\"True\"" : "\"False\"")) + "]}"));
            // The bonus item names a furniture piece by the id in its TypeParam.
            var furniture = ZTableManager.Instance.GetFurnitureByID(int.Parse(ZTableManager.Instance.GetItemByID(cfg.MonthlyItemId).TypeParam));

            Tap("ZMainDialog.OnMonthlySignIn");
            Tap("ZMainMonthlySignInDialog.ClaimBonus");
            // One sign-in short of the count, the bonus is refused.
            Assert.False(User.monthlySignInData.MonthlyBonusClaimed());

            // Today's sign-in reaches the count, and the bonus can be claimed.
            Object.FindObjectsOfType<MonthlySignInDayItem>().Single(d => d.name.StartsWith("todayItem")).OnClick();
            Player.Scenes.Frames(60);
            Assert.NotNull(Top<ZMainMonthlySignInDialog>());
            Tap("ZMainMonthlySignInDialog.ClaimBonus");
            Assert.True(User.monthlySignInData.MonthlyBonusClaimed());
            Assert.True(User.ownedHouses.ownedFurniture(furniture));
            Assert.NotNull(Top<ZMainMonthlyRewardDialog>());

            // Restarting on the same save must keep the bonus claimed.
            Enter();
            Assert.True(User.monthlySignInData.MonthlyBonusClaimed());
        }

        [Fact]
        public void SevenDaysPopsWithANewDayAndGivesThatDay()
        {
            // The first session raises the level to 2 on this save; the next start is where the
            // dialog is checked.
            Enter(2);
            var days = ZTableManager.Instance.Get7daysLogin().entries;

            Enter();
            // A restart with an unclaimed day brings the seven-days dialog up.
            Assert.NotNull(Top<ZSevenDaysRewardDialog>());
            long before = Count(days[0].ItemId);
            Tap("ZSevenDaysRewardDialog.OnComfirm");
            Player.Scenes.Frames(60);
            Assert.Equal(before + days[0].ItemNum, Count(days[0].ItemId));
            // The first day claimed.
            Assert.Equal(1, User.sevenDaysData.lastGotDays);
            Assert.Null(Top<ZSevenDaysRewardDialog>());
            Player.Scenes.Frames(40);

            Enter();
            // A restart on the same day does not bring it up again.
            Assert.Null(Top<ZSevenDaysRewardDialog>());

            NextNormalDay();
            Enter();
            // After the day change the next restart shows day 2.
            Assert.NotNull(Top<ZSevenDaysRewardDialog>());
            before = Count(days[1].ItemId);
            Tap("ZSevenDaysRewardDialog.OnComfirm");
            Player.Scenes.Frames(60);
            Assert.Equal(before + days[1].ItemNum, Count(days[1].ItemId));
            Assert.Equal(2, User.sevenDaysData.lastGotDays);
        }

        [Fact]
        public void LevelChestOpensAtItsLevelAndGemsOpenTheRest()
        {
            var chest = ZTableManager.Instance.GetLevelChestByID(1);
            // One level short of the chest: tapping it opens nothing.
            Enter(chest.NeedLevel - 1);
            Tap("ZMainDialog.OnOpenableChestClicked");
            Assert.Null(Top<ZMainLevelChestDialog>());

            // Reaching the chest's level makes the same tap open its dialog.
            Send(GameEvents.ChangeUserLevel.Create(1, "test"));
            Tap("ZMainDialog.OnOpenableChestClicked");
            var dialog = Top<ZMainLevelChestDialog>();
            Assert.NotNull(dialog);
            // The three items' counts before any claim.
            var before = Enumerable.Range(0, 3).Select(i => Count(chest.GetItemIdByIndex(i))).ToArray();

            // A draw of 0.9 picks the chest's third item, its gems; get-all comes while they count up.
            var draws = typeof(UnityEngine.Random).GetField("rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var was = draws.GetValue(null);
            draws.SetValue(null, new HighDraw());
            dialog.cards[1].OnClaimClicked();
            draws.SetValue(null, was);
            Player.Scenes.Frames(30);
            // Lists the items that rose by exactly their amount; only the third, index 2, may.
            var gained = Enumerable.Range(0, 3).Where(i => Count(chest.GetItemIdByIndex(i)) == before[i] + chest.GetItemNumByIndex(i)).ToList();
            Assert.Equal(new[] { 2 }, gained);
            // A claim moves the save on to the next chest.
            Assert.Equal(chest.NextChestId, User.currentLevelChestId);

            Tap("ZMainLevelChestDialog.OnGetAll");
            for (int i = 0; i < 3; i++)
            {
                // Get-all pays for itself in gems, so the gem item's net change is its amount
                // minus the price.
                long spent = ZTableManager.Instance.GetItemByID(chest.GetItemIdByIndex(i)).Type == "gem" ? chest.GetAllNeedGem : 0;
                Assert.Equal(before[i] + chest.GetItemNumByIndex(i) - spent, Count(chest.GetItemIdByIndex(i)));
            }
            Player.Scenes.Frames(90);
            // Lets the counters finish, then checks the top labels against the save.
            AssertLabelsShowTheSave();
        }

        [Fact]
        public void RightAfterTheLevelUpThatUnlocksChestsTheButtonSaysTheChestIsNotYetOpenable()
        {
            // One level below the unlock, so the next level-up is the one that unlocks chests.
            Enter(ZTableManager.Instance.GetGameConfigByID(1).LevelChestUnlockLv - 1);
            Send(GameEvents.ChangeUserLevel.Create(1, "test"));
            Player.Scenes.Frames(40);
            // Right after that level-up only the not-openable button is shown, and pressing it
            // brings a message dialog.
            Assert.Equal("", Player.Commands.Run("press NotOpenableChestButton"));
            Player.Scenes.Frames(30);
            Assert.NotNull(Top<ZCommonMessageImageDialog>());
            Assert.Equal("", Player.Commands.Run("press CloseButton"));
            Player.Scenes.Frames(30);
            Assert.NotNull(Top<ZMainDialog>());

            Player.Commands.Run("press NotOpenableChestButton");
            Player.Scenes.Frames(30);
            // The back key closes the same message dialog.
            Player.Commands.Run("back");
            Assert.NotNull(Top<ZMainDialog>());
        }

        /// <summary>Draws 0.9 every time.</summary>
        class HighDraw : System.Random { protected override double Sample() { return 0.9; } }

        static void AssertLabelsShowTheSave()
        {
            // The dump writes each label as its name followed by its Text in quotes, which the
            // checks below match.
            var dump = Player.Commands.Dump();
            Assert.Contains("CoinLabel [Text \"" + User.GetCoins() + "\"", dump);
            Assert.Contains("GemLabel [Text \"" + User.GetGems() + "\"", dump);
            Assert.Contains("EnergyLabel [Text \"" + User.energyData.curValue + "\"", dump);
        }

        [Fact]
        public void PickAllWithTooFewGemsSpendsNothing()
        {
            var chest = ZTableManager.Instance.GetLevelChestByID(1);
            Enter(chest.NeedLevel);
            // Spends enough to leave one gem short of get-all: with 30 gems and a price of 10 it
            // spends 21, leaving 9.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, (int)User.GetGems() - chest.GetAllNeedGem + 1, ok => Assert.True(ok), "test"));
            long gems = User.GetGems(), coins = User.GetCoins();

            Tap("ZMainDialog.OnOpenableChestClicked");
            Tap("ZMainLevelChestDialog.OnGetAll");
            Assert.Equal(gems, User.GetGems());
            Assert.Equal(coins, User.GetCoins());
            // The save stays on this chest.
            Assert.Equal(chest.Id, User.currentLevelChestId);
        }

        [Fact]
        public void ChestPicksFollowTheWeights()
        {
            Enter();
            var logic = ZGameRuntime.Instance.GetLogic<ZChestLogic>();
            var counts = new int[3];
            // 1000 picks from chest 1; the weights 5, 3 and 2 expect 500, 300 and 200.
            for (int i = 0; i < 1000; i++)
                counts[logic.PickOneRewardFromChest(1)]++;
            // Weights 5, 3, 2.
            Assert.InRange(counts[0], 430, 570);
            Assert.InRange(counts[1], 230, 370);
            Assert.InRange(counts[2], 130, 270);
        }

        [Fact]
        public void BeginnerPackButtonFromItsLevelOpensTheDetailAndBuys()
        {
            Enter();
            // Not shown on a new save's first level.
            Assert.Null(Object.FindObjectOfType<ZBeginnerPackButton>());

            // Raises the save to the pack's level, then restarts; only the restart must show the
            // button.
            Enter(ZTableManager.Instance.GetGameConfigByID(1).BeginnerPackRecommendLevel);
            Enter();
            var button = Object.FindObjectOfType<ZBeginnerPackButton>();
            Assert.NotNull(button);
            var pack = ZGameTableTools.GetBeginnerPackEntries()[0];
            // Both countdowns move a second at a time as the clock runs: a label drawn at the last
            // second's frame may be a second behind the clock.
            Action<UnityEngine.UI.Text> countsDown = label =>
            {
                var first = label.text;
                System.Threading.Thread.Sleep(2000);
                Player.Scenes.Frames(35);
                int left = ZGameTableTools.GetPackLeftTime(pack);
                Assert.Contains(label.text, new[] { GameUtils.DurationToHMS(left), GameUtils.DurationToHMS(left + 1) });
                Assert.NotEqual(first, label.text);
            };
            countsDown(button.leftTimeLabel);

            Tap("ZBeginnerPackButton.OnBuy");
            Assert.NotNull(Top<ZMainBeginnerPackDetailDialog>());
            countsDown(Object.FindObjectOfType<ZBeginnerPackItem>().txtTime);
            int bought = 0;
            // Buying only sends the store event for the pack's id, once.
            ZGameRuntime.Instance.GetEventComp().Listen<GameEvents.IAP_BuyProduct>(e => { if (e.id == pack.Id) bought++; });
            long gems = User.GetGems();
            Tap("ZBeginnerPackItem.OnBuy");
            Assert.Equal(1, bought);
            // Buying the pack spends no gems.
            Assert.Equal(gems, User.GetGems());

            // Closed, the detail brings the main screen's button back, each time.
            for (int i = 0; i < 2; i++)
            {
                Player.Commands.Run("press CloseButton");
                Player.Scenes.Frames(60);
                Assert.True(button.animRoot.gameObject.activeInHierarchy);
                // Pressing the button reopens the detail for the next pass.
                Assert.Equal("", Player.Commands.Run("press uiBeginnerPack"));
                Player.Scenes.Frames(30);
            }
        }
    }
}
