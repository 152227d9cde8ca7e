/*
 * Drives match-3 from the main screen through the Player's own tap, drag, touch, press and back
 * commands, then reads the results from the live dialogs, the save and the board controller. Each
 * test enters the main screen on a fresh save with a fixed board seed, so board layouts, swap
 * searches and cell ids repeat from run to run. The helpers chain: EnterMain prepares the save and
 * seed, PlayFromStartDialog taps Play and closes the banner, and Settle advances frames until the
 * board waits or the level ends. FindSwap probes the live board with temporary swaps, and Drag
 * plays the swap it returns. The expected counts follow a new save: 5 energy, 30 gems, 1000 coins
 * and 20 moves on level 1.
 */
using System.Linq;
using System.Reflection;
using TaldaVel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Match-3 from the main screen's Play to the level's end dialogs, booted as the Player boots
    /// the game and driven with the Player's own commands (tap, drag, touch).
    /// </summary>
    public class M3DialogFlowTests
    {
        /// <summary>
        /// The command's reply is not checked, so a tap that finds no target does not fail here;
        /// the asserts that follow it do.
        /// </summary>
        static void Tap(string target) { Player.Commands.Run("tap " + target); }
        static void Frames(int n) { Player.Scenes.Frames(n); }
        static ZGameDialogBase Top() { return ZUIManager.Instance.GetTop(); }
        static ZUserData User { get { return ZGameRuntime.Instance.userData; } }
        /// <summary>
        /// Null while no level is running, which several tests assert after leaving a level.
        /// </summary>
        static ZEraseMapController Board { get { return ZEraseManager.Instance.eraseController; } }

        /// <summary>The main screen, with the board's random pieces on a fixed seed.</summary>
        static void EnterMain()
        {
            // Fresh save folder on every call, so each test starts from a new save.
            GameHost.EnterMain();
            // New features are another area's pop-ups; none comes up between these dialogs.
            ZGameRuntime.Instance.userData.shownFeatureLevel = int.MaxValue;
            // Swaps the private static generator for one seeded with 11; it has to happen before
            // Play builds the board, or the pieces would not repeat.
            typeof(ZEraseRandom).GetField("_randomGen", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new ZConsistentRandom(11));
        }

        /// <summary>Play on the start dialog, the banner closed, then frames until the board waits.</summary>
        static void PlayFromStartDialog()
        {
            // Play spends energy; 70 frames let the scene change before the banner is closed.
            Tap("ZM3PregameDialog.Play");
            Frames(70);
            // The banner covers the board until it is closed, so Settle would otherwise wait on
            // nothing the player can reach.
            Tap("ADSManager.CloseBigBanner");
            Settle();
        }

        static void Settle()
        {
            // Stops at whichever comes first: 3000 frames, the board gone (the level was left),
            // the board waiting for a move, or the level ended; the 5 frames after it let dialogs
            // react.
            for (int i = 0; i < 3000 && Board != null && !Board.isWaitingForInput && !Board.eraseRuntime.hasEnded; i++)
                Frames(1);
            Frames(5);
        }

        static void EnterLevel()
        {
            // The same entry path the individual tests spell out, bundled for tests that only need
            // the board ready.
            EnterMain();
            Tap("ZMainDialog.OnMatch3");
            PlayFromStartDialog();
        }

        /// <summary>A swap of a cell with its right or upper neighbour that makes a match (or none).</summary>
        static (int x, int y, string dir) FindSwap(bool match, params ZElementName[] colors)
        {
            // The search order is fixed: all right-hand swaps row by row from y = 0, then all
            // upward swaps, so on the fixed seed the same pair is found each time.
            var map = Board.eraseMap;
            foreach (var (dir, d) in new[] { ("right", ZDirection.RIGHT), ("up", ZDirection.TOP) })
                for (int y = 0; y < map.height; y++)
                    for (int x = 0; x < map.width; x++)
                    {
                        var a = new ZCoordinate(x, y);
                        // Skips pairs the map refuses to swap, so the elements read below are
                        // swappable.
                        if (!map.CanSwap(a, a + d)) continue;
                        var ea = map.GetElement(a, ZElementLayer.OBJECT);
                        var eb = map.GetElement(a + d, ZElementLayer.OBJECT);
                        // Swaps for real, looks for erase patterns, then swaps back, leaving the
                        // board as it was.
                        map.SwapElement(a, a + d);
                        var patterns = ZPatternUtil.FindErasePatterns(map, ea, eb);
                        map.SwapElement(a, a + d);
                        // With no colours given any piece qualifies; the colour filter applies
                        // only when a match is wanted.
                        bool colorOk = colors.Length == 0 || colors.Contains(ea.name) || colors.Contains(eb.name);
                        // Both cells must hold NORMAL_ pieces, so special pieces are never picked;
                        // e.g. FindSwap(false) returns the first normal pair whose swap makes no
                        // pattern.
                        if ((patterns.Count > 0) == match && (!match || colorOk) && ea.name.ToString().StartsWith("NORMAL") && eb.name.ToString().StartsWith("NORMAL"))
                            return (x, y, dir);
                    }
            // No such swap: the null direction is what FindSwapText checks to fall back to any
            // colour.
            return (-1, -1, null);
        }

        static void Drag((int x, int y, string dir) swap)
        {
            // The Player's drag takes the cell and the direction word, e.g. "drag 2 4 up".
            Player.Commands.Run("drag " + swap.x + " " + swap.y + " " + swap.dir);
            Settle();
        }

        /// <summary>
        /// A cell's piece id; a different id after a move means the piece there was replaced or
        /// moved. An empty cell throws here.
        /// </summary>
        static int IdAt(int x, int y) { return Board.eraseMap.GetElement(new ZCoordinate(x, y), ZElementLayer.OBJECT).id; }

        [Fact]
        public void PlayOpensTheStartDialogThenSpendsEnergyAndOpensTheBoard()
        {
            EnterMain();
            Tap("ZMainDialog.OnMatch3");
            var start = Top() as ZM3PregameDialog;
            // Tapping Play on the main screen opens the start dialog, not the board.
            Assert.NotNull(start);
            Assert.True(start.targets[1].root.activeSelf);
            Assert.Equal("20", start.targets[0].num.text);
            Assert.Equal(3, start.GetComponentsInChildren<ZM3BoosterItem>(false).Length);
            // A new save holds 5 energy; nothing is spent until the start dialog's Play.
            Assert.Equal(5, User.energyData.curValue);

            PlayFromStartDialog();
            Assert.True(Top() is ZEraseGameDialog);
            // One heart spent: 5 becomes 4.
            Assert.Equal(4, User.energyData.curValue);
            Assert.Equal(8, Board.eraseMap.width);
            Assert.Equal(20, Board.eraseRuntime.moveLeft);
        }

        [Fact]
        public void WithoutEnergyTheEnergyDialogOpensAndNothingIsSpent()
        {
            EnterMain();
            // Spends all 5 hearts, so Play cannot start a level.
            User.energyData.DecreaseEnergy(5);
            Tap("ZMainDialog.OnMatch3");
            PlayFromStartDialog();
            // The "(Clone)" suffix is Unity's name for an instantiated prefab.
            Assert.Equal("Main_Energy_Details_Dailog(Clone)", Top().name);
            Assert.Equal(0, User.energyData.curValue);
            Assert.Null(Board);
            Assert.Null(Object.FindObjectOfType<ZEraseGameDialog>());
            // The back key closes the energy dialog back to the main screen.
            Player.Commands.Run("back");
            Assert.True(Top() is ZMainDialog);
        }

        [Fact]
        public void ADragWithoutAMatchSwapsBackAndOneWithAMatchIsPlayedOut()
        {
            EnterLevel();
            var none = FindSwap(false);
            // Taken before the drag so the swap-back can be checked by id.
            int before = IdAt(none.x, none.y);
            Drag(none);
            Assert.Equal(before, IdAt(none.x, none.y));
            // A swap that makes no match costs no move.
            Assert.Equal(20, Board.eraseRuntime.moveLeft);

            var match = FindSwap(true);
            before = IdAt(match.x, match.y);
            Drag(match);
            Assert.NotEqual(before, IdAt(match.x, match.y));
            // A matching swap costs one move: 20 becomes 19.
            Assert.Equal(19, Board.eraseRuntime.moveLeft);
            // Settle ended because the board waits again, not because the level ended.
            Assert.True(Board.isWaitingForInput);
        }

        [Fact]
        public void MeetingTheGoalsEndsWithBonusTimeTheCoinRewardAndTheNextLevelAtHome()
        {
            EnterLevel();
            bool bonus = false;
            // Up to 40 moves, stopping once the level ends, the board goes or another dialog is on
            // top.
            for (int i = 0; i < 40 && Board != null && !Board.eraseRuntime.hasEnded && Top() is ZEraseGameDialog; i++)
            {
                // Prefers a match of the goal pieces so the goal is met within the moves.
                Player.Commands.Run("drag " + string.Join(" ", FindSwapText()));
                // Frames until the board waits again or the complete dialog shows; bonus records
                // whether the success dialog was on top on any frame.
                for (int f = 0; f < 3000 && Board != null && !Board.isWaitingForInput && !(Top() is ZM3GameLevelCompleteDialog); f++)
                {
                    Frames(1);
                    bonus |= Top() is ZM3GameSuccessDialog;
                }
            }
            // The complete dialog comes after the bonus play-out; up to 3000 more frames wait for
            // it.
            for (int f = 0; f < 3000 && !(Top() is ZM3GameLevelCompleteDialog); f++)
            {
                Frames(1);
                bonus |= Top() is ZM3GameSuccessDialog;
            }
            Assert.True(bonus);
            var complete = Top() as ZM3GameLevelCompleteDialog;
            Assert.NotNull(complete);
            // The first two characters of the coin label are skipped before the number is parsed.
            int reward = int.Parse(complete.coinLabel.text.Substring(2));
            Assert.True(reward >= 20);
            // The new save's 1000 coins plus the shown reward, so the label and the save agree.
            Assert.Equal(1000 + reward, User.GetCoins());
            Assert.Equal(2, User.GetLevel());
            // A win returns the heart Play spent, back to 5.
            Assert.Equal(5, User.energyData.curValue);

            // ContinueButton leaves for home, where the board is gone.
            Assert.Equal("", Player.Commands.Run("press ContinueButton"));
            Frames(60);
            Assert.True(Top() is ZMainDialog);
            Assert.Null(Board);
        }

        /// <summary>A match of the level's goal pieces when there is one, else any match.</summary>
        static string[] FindSwapText()
        {
            var s = FindSwap(true, ZElementName.NORMAL_A, ZElementName.NORMAL_B);
            if (s.dir == null) s = FindSwap(true);
            return new[] { s.x.ToString(), s.y.ToString(), s.dir };
        }

        /// <summary>The level down to its last move, which a match then spends.</summary>
        static ZM3GameContinueDialog RunOutOfMoves()
        {
            EnterLevel();
            // Takes the level's moves through the runtime, so only the next matching drag runs up
            // to the continue dialog.
            Board.eraseRuntime.CostMoveOrTime(Board.eraseRuntime.moveLeft);
            Drag(FindSwap(true));
            // Waits up to 300 frames; the caller gets null if another dialog is on top by then.
            for (int f = 0; f < 300 && !(Top() is ZM3GameContinueDialog); f++)
                Frames(1);
            return Top() as ZM3GameContinueDialog;
        }

        [Fact]
        public void OutOfMovesPayingGemsAddsMovesAndPlayGoesOn()
        {
            var dialog = RunOutOfMoves();
            Assert.NotNull(dialog);
            Assert.Equal("9", dialog.costGem.text);
            Tap("ZM3GameContinueDialog.OnPurchase");
            Frames(30);
            // The first continue costs 9 of the save's 30 gems: 21 left.
            Assert.Equal(21, User.GetGems());
            // A paid continue gives 5 moves.
            Assert.Equal(5, Board.eraseRuntime.moveLeft);
            Assert.True(Top() is ZEraseGameDialog);
            Settle();
            Assert.True(Board.isWaitingForInput);
        }

        [Fact]
        public void TheSecondContinuePutsItsBoosterOnTheBoard()
        {
            RunOutOfMoves();
            Tap("ZM3GameContinueDialog.OnPurchase");
            Settle();
            // Leaves one move, which the drag below spends, bringing the continue dialog up again.
            Board.eraseRuntime.CostMoveOrTime(Board.eraseRuntime.moveLeft - 1);
            Drag(FindSwap(true));
            for (int f = 0; f < 300 && !(Top() is ZM3GameContinueDialog); f++)
                Frames(1);
            // The second continue costs 18, double the first.
            Assert.Equal("18", ((ZM3GameContinueDialog)Top()).costGem.text);
            Tap("ZM3GameContinueDialog.OnPurchase");
            Settle();
            // 21 - 18 = 3 gems left.
            Assert.Equal(3, User.GetGems());
            Assert.Equal(5, Board.eraseRuntime.moveLeft);
            // The second continue's booster shows up as a line piece on the board.
            Assert.Contains(Names(), n => n == ZElementName.LINE_H || n == ZElementName.LINE_V);
        }

        static System.Collections.Generic.IEnumerable<ZElementName> Names()
        {
            var map = Board.eraseMap;
            // Reads every cell of the object layer column by column, skips empty cells, and lists
            // the names so later board changes do not alter the result.
            return Enumerable.Range(0, map.width).SelectMany(x => Enumerable.Range(0, map.height)
                .Select(y => map.GetElement(new ZCoordinate(x, y), ZElementLayer.OBJECT))).Where(e => e != null).Select(e => e.name).ToList();
        }

        [Fact]
        public void OutOfMovesWithTooFewGemsNothingIsSpent()
        {
            var dialog = RunOutOfMoves();
            // 30 - 25 = 5 gems, fewer than the 9 the continue costs.
            User.ModifyGems(-25);
            Tap("ZM3GameContinueDialog.OnPurchase");
            Frames(30);
            Assert.Equal(5, User.GetGems());
            Assert.True(dialog != null && dialog.gameObject.activeInHierarchy);
            // No moves were added, so the level stays at 0 moves.
            Assert.Equal(0, Board.eraseRuntime.moveLeft);
        }

        [Fact]
        public void ClosingTheContinueDialogOpensTheRestartDialogAndCountsAFail()
        {
            RunOutOfMoves();
            Tap("ZM3GameContinueDialog.OnClose");
            Frames(30);
            Assert.True(Top() is ZM3GameRestartDialog);
            // The fail is counted against level 1.
            Assert.Equal(1, User.m3UserData.GetFailCount(1));
            // Closing spends no gems: still the save's 30.
            Assert.Equal(30, User.GetGems());

            // Retry: the lost level is left and played again for another heart.
            var lost = Board;
            Tap("ZM3GameRestartDialog.Play");
            Settle();
            // A retry builds a new board controller rather than reusing the lost one.
            Assert.NotSame(lost, Board);
            Assert.Equal(20, Board.eraseRuntime.moveLeft);
            // Each play took a heart: 5, then 4, then 3 after the retry.
            Assert.Equal(3, User.energyData.curValue);
        }

        [Fact]
        public void BuyingABoosterWithGemsAddsIt()
        {
            EnterMain();
            User.m3UserData.UnlockBooster("pre_line_erase");
            Tap("ZMainDialog.OnMatch3");
            // With none in stock, the booster's button opens the buy dialog.
            Tap("ZM3PregameDialog.OnBooster pre_line_erase");
            var buy = Top() as ZM3BuyBoosterDialog;
            Assert.NotNull(buy);
            Assert.Equal("x3", buy.boosterNum.text);
            // Three boosters for 24 gems.
            Assert.Equal("24", buy.price.text);

            Tap("ZM3BuyBoosterDialog.OnBuy");
            Assert.Equal(3, User.m3UserData.GetBoosterCount("pre_line_erase"));
            // 30 - 24 = 6 gems left.
            Assert.Equal(6, User.GetGems());
            Assert.True(Top() is ZM3PregameDialog);
            Assert.Equal("x3", Top().GetComponentsInChildren<ZM3BoosterItem>(false)[0].num.text);

            // A second buy, and a tap on another booster, find only 6 gems; the count stays.
            Tap("ZM3BuyBoosterDialog.OnBuy");
            Tap("ZM3PregameDialog.OnBooster pre_double_bomb");
            Assert.Equal(6, User.GetGems());
        }

        [Fact]
        public void APreGameBoosterChosenInTheStartDialogIsOnTheBoardAtStart()
        {
            EnterMain();
            User.m3UserData.UnlockBooster("pre_line_erase");
            // One in stock, so the tap chooses the booster rather than opening the shop.
            User.m3UserData.AddBoosterCount("pre_line_erase", 1);
            Tap("ZMainDialog.OnMatch3");
            Tap("ZM3PregameDialog.OnBooster pre_line_erase");
            PlayFromStartDialog();

            // The chosen pre-game booster starts on the board as a line piece.
            Assert.Contains(Names(), n => n == ZElementName.LINE_H || n == ZElementName.LINE_V);
        }

        [Fact]
        public void TheChosenPreGameBoosterIsRememberedForTheNextStartWhileInStock()
        {
            EnterMain();
            User.m3UserData.UnlockBooster("pre_line_erase");
            User.m3UserData.AddBoosterCount("pre_line_erase", 1);
            Tap("ZMainDialog.OnMatch3");
            Tap("ZM3PregameDialog.OnBooster pre_line_erase");
            // Closing the start dialog spends nothing: energy stays at 5.
            Assert.Equal("", Player.Commands.Run("press CloseButton"));
            Frames(30);
            Assert.True(Top() is ZMainDialog);
            Assert.Equal(5, User.energyData.curValue);
            Tap("ZMainDialog.OnMatch3");
            // The choice is kept for the next start while the booster is in stock.
            Assert.True(Top().GetComponentsInChildren<ZM3BoosterItem>(false)[0].selected);

            // Played, it is spent; with none left the next start has it unchosen.
            PlayFromStartDialog();
            // Starting the level used the only one in stock.
            Assert.Equal(0, User.m3UserData.GetBoosterCount("pre_line_erase"));
            // Settings, Home and the confirm leave the level back to the main screen.
            Tap("TaldaVel.ZEraseGameDialog.OnSetting");
            Tap("ZM3GameSettingsDialog.OnHome");
            Tap("ZM3EndGameDialog.OnEnd");
            Tap("ZMainDialog.OnMatch3");
            Assert.False(Top().GetComponentsInChildren<ZM3BoosterItem>(false)[0].selected);
        }

        [Fact]
        public void AVerticalRocketLaunchedAfterAWaitStaysOutUntilItArrives()
        {
            EnterLevel();
            // The controller's animation helper is private, so it is read by reflection.
            var anim = (ZPredefinedAnim)typeof(ZEraseMapController).GetField("_predefinedAnim", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Board);
            int height = Board.eraseMap.height;
            float delay = 2f;
            // Seconds a rocket takes to cross the board's height: rows times the gap segments per
            // row times seconds per segment.
            float timeUp = height * ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG * ZEraseConfig.segConfig.SecPerSeg;
            anim.RocketLineV(new ZCoordinate(0, 0), new ZCoordinate(0, height), new ZCoordinate(0, -1), delay).Play();
            // Halfway up after the wait, both rockets are still flying.
            Frames((int)((delay + timeUp / 2) * 30));
            var effects = GameObject.Find("effectRoot").transform;
            // Counts the active children of effectRoot whose names start with fx_rocket.
            Assert.Equal(2, Enumerable.Range(0, effects.childCount).Count(i => effects.GetChild(i).name.StartsWith("fx_rocket") && effects.GetChild(i).gameObject.activeSelf));
        }

        [Fact]
        public void AnInGameBoosterTappedOnACellErasesThereAndIsSpent()
        {
            EnterMain();
            foreach (var booster in new[] { "in_one_erase", "in_line_erase" })
            {
                User.m3UserData.UnlockBooster(booster);
                User.m3UserData.AddBoosterCount(booster, 1);
            }
            Tap("ZMainDialog.OnMatch3");
            PlayFromStartDialog();
            int before = IdAt(3, 3);

            Tap("ZM3BoosterBtn[boosterId=in_one_erase].OnClick");
            // The dialog holding the booster's id shows the booster is armed and waits for a cell.
            Assert.Equal("in_one_erase", ((ZEraseGameDialog)Top()).boosterId);
            // The touch goes to cell (3, 3) in board coordinates.
            Player.Commands.Run("touch 3 3");
            Settle();
            Assert.NotEqual(before, IdAt(3, 3));
            Assert.Equal(0, User.m3UserData.GetBoosterCount("in_one_erase"));
            // Using a booster costs no move.
            Assert.Equal(20, Board.eraseRuntime.moveLeft);

            // The line booster clears the tapped cell's whole row, the tapped cell with it.
            var row = Enumerable.Range(0, Board.eraseMap.width).Select(x => IdAt(x, 3)).ToArray();
            Tap("ZM3BoosterBtn[boosterId=in_line_erase].OnClick");
            Player.Commands.Run("touch 3 3");
            Settle();
            // Every cell of row 3 must now hold a different piece id.
            Assert.All(Enumerable.Range(0, row.Length), x => Assert.NotEqual(row[x], IdAt(x, 3)));
            Assert.Equal(0, User.m3UserData.GetBoosterCount("in_line_erase"));

            // None left: the button opens the booster shop instead.
            Tap("ZM3BoosterBtn[boosterId=in_one_erase].OnClick");
            // With the stock at zero, the same button opens the shop.
            Assert.True(Top() is ZM3BuyBoosterDialog);
        }

        [Fact]
        public void InGameSettingsSwitchMusicAndSoundAndHomeLeavesTheLevelAfterConfirming()
        {
            EnterLevel();
            Tap("TaldaVel.ZEraseGameDialog.OnSetting");
            var settings = Top() as ZM3GameSettingsDialog;
            Assert.NotNull(settings);
            Tap("ZM3GameSettingsDialog.OnMusicOff");
            Tap("ZM3GameSettingsDialog.OnSoundOff");
            // Both switches reach the shared game settings.
            Assert.False(ZGameSettings.Instance.musicEnabled);
            Assert.False(ZGameSettings.Instance.soundEnabled);
            // The off marker shows after switching music off.
            Assert.True(settings.musicOff.activeSelf);
            Tap("ZM3GameSettingsDialog.OnMusicON");
            Assert.True(ZGameSettings.Instance.musicEnabled);
            // The back key closes settings and play goes on.
            Player.Commands.Run("back");
            Frames(10);
            Assert.True(Top() is ZEraseGameDialog);

            // The back key on the quit confirmation plays on.
            System.Action quit = () =>
            {
                Tap("TaldaVel.ZEraseGameDialog.OnSetting");
                Tap("ZM3GameSettingsDialog.OnHome");
                Frames(10);
                Assert.True(Top() is ZM3EndGameDialog);
            };
            quit();
            Player.Commands.Run("back");
            Frames(10);
            Assert.True(Top() is ZEraseGameDialog);
            quit();
            Assert.NotNull(Board);
            Tap("ZM3EndGameDialog.OnEnd");
            Frames(30);
            Assert.True(Top() is ZMainDialog);
            // Ending the level removes the board.
            Assert.Null(Board);
            // The heart spent on Play is not returned on quitting: 4.
            Assert.Equal(4, User.energyData.curValue);
        }

        [Fact]
        public void TheRestartDialogLeavesTheLostLevelOnceAndRetriesItFromHome()
        {
            EnterMain();
            int plays = 0, homes = 0;
            var ec = ZGameRuntime.Instance.GetEventComp();
            ec.Listen<GameEvents.ErasePlayLevel>(e => plays++);
            ec.Listen<GameEvents.GameToHome>(e => homes++);
            // Pushed straight onto the stack without losing a level, then set up for level 1.
            var dialog = ZUIManager.Instance.PushDialog("Game_Lose_Restart_Dialog") as ZM3GameRestartDialog;
            dialog.Init(1);
            Tap("ZM3GameRestartDialog.Play");
            // A second Play tap on the same dialog must not start another play or another trip
            // home.
            Tap("ZM3GameRestartDialog.Play");
            Assert.Equal(1, plays);
            Assert.Equal(1, homes);
        }

        [Fact]
        public void TheTargetDisplayShowsTheGoalsAndClosesByItself()
        {
            EnterMain();
            Tap("ZMainDialog.OnMatch3");
            Tap("ZM3PregameDialog.Play");
            Frames(70);
            Tap("ADSManager.CloseBigBanner");
            // Only 3 frames after the banner, so the target display is still on top.
            Frames(3);
            var display = Top() as ZM3GameTargetDisplayDialog;
            Assert.NotNull(display);
            Assert.True(display.targets[1].root.activeInHierarchy);
            // Only the level's goals are shown: the second slot on, the third off.
            Assert.False(display.targets[2].root.activeSelf);
            // 100 frames later the display has closed itself without a tap.
            Frames(100);
            Assert.True(Top() is ZEraseGameDialog);
        }
    }
}
