/*
 * Drives the player's saved data through game events and checks the results. It covers the
 * starting values and keeping them across restarts, refused and accepted spending with the coin
 * label, animated grants, energy recovery on the game clock, a clock turned back between runs, the
 * level cap and a house round trip through the save.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UserDataTests
    {
        /// <summary>
        /// Read on every access, so after each EnterMain it gives the newly loaded user data, not
        /// the one from an earlier run.
        /// </summary>
        static ZUserData User { get { return ZGameRuntime.Instance.userData; } }

        /// <summary>
        /// Each test changes user data only by sending events through the shared event manager.
        /// </summary>
        static void Send(ZGameEvent evt) { Singleton<ZEventManager>.Instance.Send(evt); }

        [Fact]
        public void TheFirstRunSavesTheStartingValuesAndAChangeIsThereAfterARestart()
        {
            // A new data path gives a first run, and passing the same path to a later EnterMain
            // reloads that save.
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            var save = Path.Combine(path, "userData" + User.GetClientId());
            Assert.True(File.Exists(save));
            Assert.Equal(1000, User.GetCoins());
            Assert.Equal(30, User.GetGems());
            Assert.Equal(5, User.energyData.curValue);

            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, 50, "test"));
            Assert.Equal(1050, User.GetCoins());

            // Entering main again on the same path acts as a restart, so 1050 here shows the grant
            // was saved.
            GameHost.EnterMain(path);
            Assert.Equal(1050, User.GetCoins());
        }

        [Fact]
        public void SpendingMoreThanHeldIsRefusedAndSpendingLessLowersTheCoinsOnTheLabel()
        {
            GameHost.EnterMain();
            bool? paid = null;
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, 5000, ok => paid = ok));
            // The callback has already run with false right after Send, and the coins stay at
            // 1000.
            Assert.False(paid);
            Assert.Equal(1000, User.GetCoins());

            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, 300, ok => paid = ok));
            // Frames let the label refresh before it is read: 1000 - 300 leaves 700.
            Player.Scenes.Frames(30);
            Assert.True(paid);
            Assert.Equal(700, User.GetCoins());
            Assert.Equal("700", Object.FindObjectOfType<ZUserCoinLabel>().GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void AnAnimatedGrantShowsTheNewCountWhenItsIconHasFlownToTheLabel()
        {
            GameHost.EnterMain();
            var label = Object.FindObjectOfType<ZUserCoinLabel>().GetComponent<UnityEngine.UI.Text>();
            Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 250, "test"));
            Assert.Equal(1250, User.GetCoins());
            // The coins change at once, but the label keeps 1000 until the icon has flown, which
            // sixty frames allow.
            Assert.Equal("1000", label.text);
            Player.Scenes.Frames(60);
            Assert.Equal("1250", label.text);
        }

        [Fact]
        public void SpentEnergyComesBackOnePointPerRecoveryPeriodOfTheGameClock()
        {
            GameHost.EnterMain();
            // Recovery period in seconds from config row 1; spending 2 of 5 leaves 3.
            var cd = ZTableManager.Instance.GetGameConfigByID(1).PerEnergyRecoverCd;
            User.energyData.DecreaseEnergy(2);
            Assert.Equal(3, User.energyData.curValue);

            var text = new GameObject("cd").AddComponent<UnityEngine.UI.Text>();
            ZEnergyTimeFormatUtils.UpdateHeartCdTime(text);
            // The game's clock is the wall clock, which may pass a second between the two calls.
            Assert.Contains(text.text, new[] { Countdown(cd), Countdown(cd - 1) });

            // One period plus a second gives back exactly one point (3 to 4), and another period
            // gives 5, the full amount; two frames let the update run.
            ShiftClock(cd + 1);
            Player.Scenes.Frames(2);
            Assert.Equal(4, User.energyData.curValue);
            ShiftClock(cd);
            Player.Scenes.Frames(2);
            Assert.Equal(5, User.energyData.curValue);
            Assert.True(User.energyData.hasFullEnergy);
        }

        [Fact]
        public void AClockTurnedBackBetweenRunsIsMovedUpToTheLastSavedTime()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            // Shifting the clock two hours ahead before the grant makes the save record that later
            // time, and it is turned back before the restart.
            ShiftClock(7200);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, 50, "test"));
            var saved = User.GetRecentLocalStableTime();
            ShiftClock(-7200);

            GameHost.EnterMain(path);
            // Though the clock was set back 7200 seconds, the reloaded stable time is not earlier
            // than the saved one.
            Assert.True(ZTimeUtils.GetLocalStableTime() >= saved);
        }

        [Fact]
        public void FinishingALevelRaisesTheLevelUpToTheLastLevelRow()
        {
            GameHost.EnterMain();
            // Finishing level 1 moves to 2, while finishing the level numbered by the row count
            // keeps the level at that count.
            Send(GameEvents.FinishM3Level.Create(1));
            Assert.Equal(2, User.GetLevel());
            var last = ZTableManager.Instance.GetM3Level().entries.Count;
            Send(GameEvents.FinishM3Level.Create(last));
            Assert.Equal(last, User.GetLevel());
            Assert.Equal(last, User.GetFinishedLevel());
        }

        [Fact]
        public void AHouseWithADecoratedGroupAndANewRoomRoundTripsThroughTheSave()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            var room = User.ownedHouses.currentHouse.currentRoom;
            var group = room.furnitureGroups.Find(g => g.unlocked);
            // Both calls return true on success, and select(1) makes show 1 the selected one.
            Assert.True(group.decorate());
            Assert.True(group.select(1));
            // The JSON before the restart must equal the JSON after the reload, so nothing is lost
            // or added in the round trip.
            var json = User.ownedHouses.ToJson().ToString();

            GameHost.EnterMain(path);
            var loaded = User.ownedHouses.currentHouse.currentRoom.furnitureGroups.Find(g => g.id == group.id);
            Assert.True(loaded.decorated);
            Assert.Equal(1, loaded.selectShowId);
            Assert.Equal(json, User.ownedHouses.ToJson().ToString());
        }

        /// <summary>
        /// Two-digit minutes and seconds: 125 gives "02 : 05".
        /// </summary>
        static string Countdown(int seconds) { return string.Format("{0:00} : {1:00}", seconds / 60, seconds % 60); }

        /// <summary>Moves the game's clock on, as time passing would.</summary>
        static void ShiftClock(int seconds)
        {
            // Reflection reaches the private static offset of the game's clock. Each call adds to
            // it, so shifts stack within a test.
            var field = typeof(ZTimeUtils).GetField("_localTimeOffset", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, (int)field.GetValue(null) + seconds);
        }
    }
}
