/*
 * Drives the level editor and the game's debug panel through the Player's text commands, then
 * checks three things: the text each Run returns, what GUIHost.Screen shows, and the saved level
 * files read back as ZEraseMapData. Each test starts from GameHost.EnterEditor or
 * GameHost.EnterMain. A file panel is answered by putting the typed line in In before the Run that
 * opens it. Exceptions are caught by listening to Application.logMessageReceived. Round trips
 * either compare files byte for byte or compare the board section of "dump" before saving and
 * after loading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaldaVel;
using UnityEngine;
using Xunit;
using static Player.Commands;

namespace Game.Tests
{
    /// <summary>The level editor driven as the Player drives it: gui, text and touch commands, file panels answered by typed paths.</summary>
    public class EditorTests
    {
        /// <summary>
        /// Directory.CreateDirectory returns the folder even when it already exists, so repeated
        /// calls under the same data path give the same "levels" folder.
        /// </summary>
        static string Folder() { return Directory.CreateDirectory(Path.Combine(GameHost.NewDataPath(), "levels")).FullName; }

        /// <summary>Runs a command whose file panel is answered by the given line.</summary>
        static string RunWithPanel(string command, string answer)
        {
            // The trailing newline makes the answer one whole line for the panel to read; an empty
            // answer yields an empty line, which ACancelledPanelLoadsAndSavesNothing relies on.
            In = new StringReader(answer + "\n");
            return Run(command);
        }

        static ZEraseMapData Read(string path) { return JsonUtility.FromJson<ZEraseMapData>(File.ReadAllText(path)); }

        /// <summary>
        /// Layer elements are stored row by row, so cell (x, y) is at y * width + x; on a width-9
        /// board, (2, 3) is element 29.
        /// </summary>
        static string Layer(ZEraseMapData map, string layer, int x, int y)
        {
            // First throws when no layer has the given name, failing the test instead of returning
            // null.
            return map.layers.First(l => l.layer == layer).elements[y * map.width + x];
        }

        [Fact]
        public void APaintedLevelSavedAndLoadedBackIsTheSameBoardGoalsAndLimit()
        {
            GameHost.EnterEditor();
            var dir = Folder();
            // Every editor step must answer with an empty string; a name not on screen answers
            // with an error line instead.
            foreach (var line in new[] { "gui 新建", "gui 普通元素", "gui 红色E", "touch 2 3", "touch 3 3", "gui 冰块", "gui 冰块1", "touch 2 3",
                "gui 步数", "gui 步数", "text 步数 20", "gui 蓝色", "gui 红色", "text 红色 15" })
                Assert.Equal("", Run(line));
            // The full path typed into the save panel decides where the file goes.
            Assert.Equal("", RunWithPanel("gui 保存", dir + "/level.json"));

            var saved = Read(dir + "/level.json");
            Assert.Equal(ZMapMode.MOVE, saved.mode);
            // The moves mode and limit 20 come from the "text 步数 20" step; red's 15 comes from
            // "text 红色 15", while blue keeps the count shown as 10.
            Assert.Equal(20, saved.limit);
            Assert.Equal(new[] { "NORMAL_B 10", "NORMAL_E 15" }, saved.targets.Select(t => t.name + " " + t.count));
            Assert.Equal("NORMAL_E", Layer(saved, "OBJECT", 2, 3));
            Assert.Equal("NORMAL_E", Layer(saved, "OBJECT", 3, 3));
            Assert.Equal("JELLY_L1", Layer(saved, "JELLY", 2, 3));

            Run("gui 新建");
            // Starting a new file first makes sure the load below really restores the board
            // instead of leaving it in place.
            Assert.Contains("#新文件", GUIHost.Screen);
            // A bare name is taken in the folder the load panel opens on, the one saved to.
            RunWithPanel("gui 加载", "level.json");
            Assert.Contains("level.json  [试玩]", GUIHost.Screen);
            Assert.Contains("[x] 红色  红色=[15]", GUIHost.Screen);
            // Saving the loaded level under a new name must reproduce the first file exactly.
            RunWithPanel("gui 另存为", dir + "/again.json");
            Assert.Equal(File.ReadAllText(dir + "/level.json"), File.ReadAllText(dir + "/again.json"));
        }

        /// <summary>
        /// The handler keeps collecting for as long as the process runs, so each test creates its
        /// list before the steps it checks.
        /// </summary>
        static List<string> Exceptions()
        {
            var logged = new List<string>();
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) logged.Add(text); };
            return logged;
        }

        /// <summary>
        /// Takes the dump from "Editor board:" up to "GUI:", which works only while the board
        /// section comes before the GUI section.
        /// </summary>
        static string Board() { var dump = Run("dump"); int at = dump.IndexOf("Editor board:"); return dump.Substring(at, dump.IndexOf("GUI:") - at); }

        [Fact]
        public void EveryShippedLevelLoadsInTheEditor()
        {
            GameHost.EnterEditor();
            var logged = Exceptions();
            // Every level_*.json under Resources.root/Levels is loaded by full path; the screen
            // must then show its file name followed by "  [试玩]".
            foreach (var path in Directory.GetFiles(Path.Combine(Resources.root, "Levels"), "level_*.json"))
            {
                RunWithPanel("gui 加载", path);
                Assert.Contains(Path.GetFileName(path) + "  [试玩]", GUIHost.Screen);
            }
            Assert.Empty(logged);
        }

        [Fact]
        public void EveryMenuElementPaintsAndTheLevelComesBackFromSaveAndLoad()
        {
            GameHost.EnterEditor();
            var dir = Folder();
            var logged = Exceptions();
            var objects = new Dictionary<string, string[]> {
                { "格子", new[] { "挖空", "穿透", "没元素", "随机" } },
                { "普通元素", new[] { "蓝色A", "黄色B", "白色C", "绿色D", "红色E", "紫色F" } },
                { "合成元素", new[] { "横消", "纵消", "炸弹", "同色消", "田字消" } },
                { "能量炸弹", new[] { "蓝色炸弹", "黄色炸弹", "白色炸弹", "绿色炸弹", "红色炸弹", "紫色炸弹" } },
                { "收集品", new[] { "收集品1", "收集品2", "收集品3", "生成1-1", "生成1-2", "生成2-1", "生成2-2", "生成3-1", "生成3-2" } },
                { "石头", new[] { "石头1", "石头2" } }, { "灯泡", new[] { "灯泡1", "灯泡2" } }, { "汉诺塔", new[] { "汉诺塔1", "汉诺塔2", "汉诺塔3" } },
                { "其他", new[] { "勺子", "轮胎", "气球", "金币", "面包机", "蛋糕盘" } } };
            var layers = new Dictionary<string, string[]> {
                { "沙地", new[] { "沙地1", "沙地2", "沙地3", "果酱" } }, { "藤蔓", new[] { "藤蔓1", "藤蔓2", "藤蔓3" } },
                { "冰块", new[] { "冰块1", "冰块2" } }, { "蜂蜜", new[] { "蜂蜜1层", "蜂蜜2层" } }, { "木板", new[] { "木板1层", "木板2层", "木板3层" } } };
            // Object items are painted row by row across nine columns: x is cell % 9, and the
            // cell++ in the y term moves on afterwards, so cell 10 paints "1 1" and leaves cell at
            // 11.
            int cell = 0;
            foreach (var menu in objects)
                foreach (var item in menu.Value)
                {
                    // The 2x2 dish goes to the top right corner.
                    var at = item == "蛋糕盘" ? "7 7" : cell % 9 + " " + cell++ / 9;
                    foreach (var line in new[] { "gui 元素", "gui " + menu.Key, "gui " + item, "touch " + at })
                        Assert.Equal("", Run(line));
                }
            // Layer items restart the count at row 3, so cell 0 paints "0 3" and cell 9 paints "0
            // 4".
            cell = 0;
            foreach (var menu in layers)
                foreach (var item in menu.Value)
                    foreach (var line in new[] { "gui " + menu.Key, "gui " + item, "touch " + cell % 9 + " " + (3 + cell++ / 9) })
                        Assert.Equal("", Run(line));
            // The portal's start is at (1, 6) and its end at (1, 7); these replies are not
            // checked.
            foreach (var line in new[] { "gui 传送门", "touch 1 6", "gui 终点", "touch 1 7" })
                Run(line);
            // The removed cell (没元素) is saved as a hole and comes back as the dug-out one (挖空).
            var board = Board().Replace("#   ", "NULL");
            RunWithPanel("gui 保存", dir + "/all.json");

            // Entering the editor again clears the board, so the comparison below can only pass if
            // the load rebuilt it.
            GameHost.EnterEditor();
            RunWithPanel("gui 加载", dir + "/all.json");
            Assert.Equal(board, Board());
            RunWithPanel("gui 另存为", dir + "/again.json");
            var again = Read(dir + "/again.json");
            // Only the OBJECT layer is compared between the first save and the re-save; the whole
            // board was already compared through the dump.
            Assert.Equal(Read(dir + "/all.json").layers.First(l => l.layer == "OBJECT").elements, again.layers.First(l => l.layer == "OBJECT").elements);
            Assert.Equal(new ZCoordinate(1, 7), Assert.Single(again.wormHole).to);
            Assert.Empty(logged);
        }

        [Fact]
        public void DeletingOnePortalKeepsTheOtherInTheSavedLevel()
        {
            GameHost.EnterEditor();
            var dir = Folder();
            // Portal 1 runs from (1, 6) to (1, 7) and portal 2 from (4, 6) to (4, 7); with 2
            // selected, "删除" on (4, 7) removes it.
            foreach (var line in new[] { "gui 传送门", "touch 1 6", "gui 终点", "touch 1 7", "gui 1", "gui 2", "gui 起点", "touch 4 6", "gui 终点", "touch 4 7",
                "gui 2", "gui 删除", "touch 4 7" })
                Assert.Equal("", Run(line));
            RunWithPanel("gui 保存", dir + "/portals.json");
            Assert.Equal(new ZCoordinate(1, 7), Assert.Single(Read(dir + "/portals.json").wormHole).to);
        }

        [Fact]
        public void ASquarePieceSwappedWithALineInThePlayTestFiresBoth()
        {
            GameHost.EnterEditor();
            var logged = Exceptions();
            // The square piece at (2, 2) is dragged right onto the line at (3, 2) once the play
            // test has run 60 frames; 90 more frames let the move settle.
            foreach (var line in new[] { "gui 合成元素", "gui 田字消", "touch 2 2", "gui 横消", "touch 3 2", "gui 试玩", "frames 60", "drag 2 2 right", "frames 90" })
                Run(line);
            // After the swap no SQUARE_ERASE may be left anywhere in the dump.
            Assert.DoesNotContain("SQUARE_ERASE", Run("dump"));
            Assert.Empty(logged);
        }

        [Fact]
        public void ACancelledPanelLoadsAndSavesNothing()
        {
            GameHost.EnterEditor();
            // The two empty answers cancel the panels, so the screen must still show the untouched
            // new file.
            RunWithPanel("gui 加载", "");
            RunWithPanel("gui 保存", "");
            Assert.Contains("#新文件", GUIHost.Screen);
            Assert.Equal("no control named 不存在 on screen\n", Run("gui 不存在"));
        }

        [Fact]
        public void TheSecondControlOfALabelIsReachedByItsNumber()
        {
            GameHost.EnterEditor();
            var dir = Folder();
            // "普通元素" is first the element group's tab, then the normal goals' switch.
            Run("gui 普通元素#2");
            Assert.Contains("[ ] 普通元素", GUIHost.Screen);
            RunWithPanel("gui 另存为", dir + "/none.json");
            // After the second "普通元素" is switched off, the saved targets must hold no NORMAL goal.
            Assert.DoesNotContain(Read(dir + "/none.json").targets, t => t.name.StartsWith("NORMAL"));
        }

        [Fact]
        public void TheBotPlaysTheLevelToItsEndAndTheWinRateRunPrintsItsRate()
        {
            GameHost.EnterEditor();
            var ends = new List<bool>();
            // Each finish event adds its success flag, so ends.Count counts the games that ended.
            ZEventManager.Instance.Listen<GameEvents.EraseGameFinish>(e => ends.Add(e.success));
            Run("gui 试玩");
            Run("frames 30");
            Assert.NotNull(ZEraseManager.Instance.eraseController);
            Run("gui 手动");
            // The bot gets at most 200 steps of 30 frames, 6000 frames in all, to finish the
            // level.
            for (int i = 0; i < 200 && ends.Count == 0; i++) Run("frames 30");
            Assert.Single(ends);
            Run("frames 30");
            // After the end the play controller is gone and the editor screen is back.
            Assert.Null(ZEraseManager.Instance.eraseController);
            Assert.Contains("[试玩]", GUIHost.Screen);

            Run("gui AI测试");
            Run("text 计算次数 4");
            Run("gui GO");
            Run("frames 10");
            // With 4 runs the rate can only be a multiple of 25%.
            Assert.Matches(@"胜率:(0|25|50|75|100)\.00%", GUIHost.Screen);
            Assert.Contains("[GO]", GUIHost.Screen);
        }

        [Fact]
        public void ANumberFieldThatDoesNotParseIsLoggedAndTheEditorGoesOn()
        {
            GameHost.EnterEditor();
            var logged = new List<string>();
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) logged.Add(text); };
            // The non-numeric "abc" and the empty width each log one FormatException on confirm,
            // and the editor keeps running.
            Run("text 宽 abc");
            Run("gui 确认");
            Run("text 宽");
            Run("gui 确认");
            Assert.Equal(2, logged.Count);
            Assert.All(logged, text => Assert.StartsWith("System.FormatException", text));

            Run("text 宽 9");
            Run("gui 确认");
            Assert.Equal(2, logged.Count);
            Assert.Contains("宽=[9]", GUIHost.Screen);
            // After a valid width of 9, row 3 of the dump holds nine RANDOM cells.
            Assert.Contains("  3  RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         .", Run("dump"));
        }
    }

    /// <summary>The debug build's cheat panel in the game, its buttons pressed by their labels.</summary>
    public class EditorDebugPanelTests
    {
        [Fact]
        public void ACheatWithAnEmptyFieldLogsItsErrorAndThePanelGoesOn()
        {
            GameHost.EnterMain();
            var user = ZGameRuntime.Instance.userData;
            long coins = user.GetCoins();
            var logged = new List<string>();
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) logged.Add(text); };
            Run("press Debug");
            // An empty level field still answers "" and logs exactly one FormatException, after
            // which the panel keeps working.
            Assert.Equal("", Run("press 设置当前等级"));
            Assert.StartsWith("System.FormatException", Assert.Single(logged));
            Assert.Equal("", Run("press 加金币"));
            // "加金币" adds 100000 coins to whatever the player had.
            Assert.Equal(coins + 100000, user.GetCoins());
        }

        [Fact]
        public void TheCheatsClearAndAddCoinsAddADayAndWinTheRunningLevel()
        {
            GameHost.EnterMain();
            var user = ZGameRuntime.Instance.userData;
            var day = ZTimeUtils.GetNormalRefreshTime();
            Assert.Equal("", Run("press Debug"));
            // With more gems than coins, the clear zeroes both.
            Assert.Equal("", Run("press 加钻石"));
            Assert.Equal("", Run("press 金币钻石清0"));
            Assert.Equal(0, user.GetCoins());
            Assert.Equal(0, user.GetGems());
            Assert.Equal("", Run("press 加金币"));
            Assert.Equal(100000, user.GetCoins());
            Assert.Equal("", Run("press 加一天normal"));
            // "加一天normal" moves the refresh time on by a day; 0.1 h either side allows for time
            // passing while the test runs.
            Assert.InRange((ZTimeUtils.GetNormalRefreshTime() - day).TotalHours, 23.9, 24.1);

            int level = user.GetLevel();
            // Starting a match-3 level: open the pregame dialog, play, close the ad and wait until
            // the controller exists.
            Run("tap ZMainDialog.OnMatch3");
            Run("tap ZM3PregameDialog.Play");
            Run("frames 70");
            Run("press ADSManager/CloseButton");
            Run("frames 60");
            Assert.NotNull(ZEraseManager.Instance.eraseController);
            Assert.Equal("", Run("press 一键过关"));
            Run("frames 30");
            // "一键过关" wins the running level, raising the level by one and bringing the completion
            // dialog to the top.
            Assert.Equal(level + 1, user.GetLevel());
            Assert.Equal("Game_Level_Complete_Dialog", ZUIManager.Instance.GetTop().dialogName);
        }
    }
}
