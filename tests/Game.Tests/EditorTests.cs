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
        static string Folder() { return Directory.CreateDirectory(Path.Combine(GameHost.NewDataPath(), "levels")).FullName; }

        /// <summary>Runs a command whose file panel is answered by the given line.</summary>
        static string RunWithPanel(string command, string answer)
        {
            In = new StringReader(answer + "\n");
            return Run(command);
        }

        static ZEraseMapData Read(string path) { return JsonUtility.FromJson<ZEraseMapData>(File.ReadAllText(path)); }

        static string Layer(ZEraseMapData map, string layer, int x, int y)
        {
            return map.layers.First(l => l.layer == layer).elements[y * map.width + x];
        }

        [Fact]
        public void APaintedLevelSavedAndLoadedBackIsTheSameBoardGoalsAndLimit()
        {
            GameHost.EnterEditor();
            var dir = Folder();
            foreach (var line in new[] { "gui 新建", "gui 普通元素", "gui 红色E", "touch 2 3", "touch 3 3", "gui 冰块", "gui 冰块1", "touch 2 3",
                "gui 步数", "gui 步数", "text 步数 20", "gui 蓝色", "gui 红色", "text 红色 15" })
                Assert.Equal("", Run(line));
            Assert.Equal("", RunWithPanel("gui 保存", dir + "/level.json"));

            var saved = Read(dir + "/level.json");
            Assert.Equal(ZMapMode.MOVE, saved.mode);
            Assert.Equal(20, saved.limit);
            Assert.Equal(new[] { "NORMAL_B 10", "NORMAL_E 15" }, saved.targets.Select(t => t.name + " " + t.count));
            Assert.Equal("NORMAL_E", Layer(saved, "OBJECT", 2, 3));
            Assert.Equal("NORMAL_E", Layer(saved, "OBJECT", 3, 3));
            Assert.Equal("JELLY_L1", Layer(saved, "JELLY", 2, 3));

            Run("gui 新建");
            Assert.Contains("#新文件", GUIHost.Screen);
            RunWithPanel("gui 加载", dir + "/level.json");
            Assert.Contains("level.json  [试玩]", GUIHost.Screen);
            Assert.Contains("[x] 红色  红色=[15]", GUIHost.Screen);
            RunWithPanel("gui 另存为", dir + "/again.json");
            Assert.Equal(File.ReadAllText(dir + "/level.json"), File.ReadAllText(dir + "/again.json"));
        }

        [Fact]
        public void ACancelledPanelLoadsAndSavesNothing()
        {
            GameHost.EnterEditor();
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
            Assert.DoesNotContain(Read(dir + "/none.json").targets, t => t.name.StartsWith("NORMAL"));
        }

        [Fact]
        public void TheBotPlaysTheLevelToItsEndAndTheWinRateRunPrintsItsRate()
        {
            GameHost.EnterEditor();
            var ends = new List<bool>();
            ZEventManager.Instance.Listen<GameEvents.EraseGameFinish>(e => ends.Add(e.success));
            Run("gui 试玩");
            Run("frames 30");
            Assert.NotNull(ZEraseManager.Instance.eraseController);
            Run("gui 手动");
            for (int i = 0; i < 200 && ends.Count == 0; i++) Run("frames 30");
            Assert.Single(ends);
            Run("frames 30");
            Assert.Null(ZEraseManager.Instance.eraseController);
            Assert.Contains("[试玩]", GUIHost.Screen);

            Run("gui AI测试");
            Run("text 计算次数 4");
            Run("gui GO");
            Run("frames 10");
            Assert.Matches(@"胜率:(0|25|50|75|100)\.00%", GUIHost.Screen);
            Assert.Contains("[GO]", GUIHost.Screen);
        }

        [Fact]
        public void ANumberFieldThatDoesNotParseIsLoggedAndTheEditorGoesOn()
        {
            GameHost.EnterEditor();
            var logged = new List<string>();
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) logged.Add(text); };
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
            Assert.Contains("  3  RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         RANDOM         .", Run("dump"));
        }
    }

    /// <summary>The debug build's cheat panel in the game, its buttons pressed by their labels.</summary>
    public class EditorDebugPanelTests
    {
        [Fact]
        public void TheCheatsAddCoinsAddADayAndWinTheRunningLevel()
        {
            GameHost.EnterMain();
            var user = ZGameRuntime.Instance.userData;
            long coins = user.GetCoins();
            var day = ZTimeUtils.GetNormalRefreshTime();
            Assert.Equal("", Run("press Debug"));
            Assert.Equal("", Run("press 加金币"));
            Assert.Equal(coins + 100000, user.GetCoins());
            Assert.Equal("", Run("press 加一天normal"));
            Assert.InRange((ZTimeUtils.GetNormalRefreshTime() - day).TotalHours, 23.9, 24.1);

            int level = user.GetLevel();
            Run("tap ZMainDialog.OnMatch3");
            Run("tap ZM3PregameDialog.Play");
            Run("frames 70");
            Run("press CloseButton");
            Run("frames 60");
            Assert.NotNull(ZEraseManager.Instance.eraseController);
            Assert.Equal("", Run("press 一键过关"));
            Run("frames 30");
            Assert.Equal(level + 1, user.GetLevel());
            Assert.Equal("Game_Level_Complete_Dialog", ZUIManager.Instance.GetTop().dialogName);
        }
    }
}
