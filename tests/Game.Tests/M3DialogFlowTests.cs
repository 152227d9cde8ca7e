using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TaldaVel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The match-3 dialogs from their prefabs, pushed as the game pushes them, with the tables and
    /// a fresh player's data (wait on the core and the model joining the build).
    /// </summary>
    public class M3DialogFlowTests
    {
        static readonly string[] Tables = { "m3_element", "m3_msg", "m3_swap", "m3_score", "m3_level", "booster", "game_config", "m3_goal", "string", "audio", "m3_times_price", "item", "daily_quest" };

        static ZM3UserData Setup()
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = GameHost.NewDataPath();
            foreach (var key in Tables)
            {
                var text = Resources.Load<TextAsset>("Tables/0/" + key);
                if (text != null)
                    ZTableManager.Instance.LoadOneTable(key, text.text);
            }
            ZGameRuntime.Instance.userData = new ZUserData();
            var m3 = ZGameRuntime.Instance.userData.m3UserData;
            // What ZUserDataLogic does with the player's booster changes.
            m3.BoosterChangeEvent += (id, n) => ZEventManager.Instance.Send(GameEvents.BoosterChange.Create(id, n));
            new GameObject("ADSManager").AddComponent<ADSManager>();
            var ui = ZUIManager.Instance;
            PlayerLoop.Frame();
            return m3;
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.Frame();
        }

        static ZEraseRuntimeData Runtime(int level)
        {
            var map = Match3Play.LoadLevel(level);
            return new ZEraseRuntimeData(level, new[] { map }, new string[0], new ZEraseMapExtraData(map));
        }

        [Fact]
        public void TheStartDialogShowsTheGoalsAndLetsThePlayerChooseAndBuyPreGameBoosters()
        {
            var m3 = Setup();
            m3.UnlockBooster("pre_line_erase");
            m3.AddBoosterCount("pre_line_erase", 2);
            m3.UnlockBooster("pre_double_bomb");
            var dialog = ZUIManager.Instance.PushDialog("Game_Start_Dialog") as ZM3PregameDialog;
            dialog.Init(5);
            Frames(2);

            Assert.True(dialog.targets[2].root.activeInHierarchy);
            Assert.Equal("30", dialog.targets[2].num.text);
            Assert.False(dialog.targets[3].root.activeSelf);
            Assert.False(dialog.gold.activeSelf);
            var items = dialog.GetComponentsInChildren<ZM3BoosterItem>(false);
            Assert.Equal(new[] { "pre_line_erase", "pre_double_bomb", "pre_color_erase" }, items.Select(i => i.boosterId).ToArray());
            Assert.Equal("x2", items[0].num.text);

            dialog.OnBooster("pre_line_erase");
            Assert.True(items[0].selected);
            Assert.True(items[0].choose.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("m3.booster.pre_line_erase", 0));
            dialog.OnBooster("pre_color_erase");
            Assert.Same(dialog, ZUIManager.Instance.GetTop());
            items[1].button.onClick.Invoke();
            var buy = ZUIManager.Instance.GetTop() as ZM3BuyBoosterDialog;
            Assert.NotNull(buy);
            Assert.Equal("x3", buy.boosterNum.text);

            var used = (string[])typeof(ZM3StartBaseDialog).GetMethod("GetUsedBoosters", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            Assert.Equal(new[] { "pre_line_erase" }, used);

            ZUIManager.Instance.ClearDialogs();
            Frames(2);
            var again = ZUIManager.Instance.PushDialog("Game_Start_Dialog") as ZM3PregameDialog;
            again.Init(1);
            Frames(2);
            Assert.True(again.GetComponentsInChildren<ZM3BoosterItem>(false)[0].selected);
        }

        [Fact]
        public void TheRestartDialogLeavesTheLostLevelOnceAndRetriesItFromHome()
        {
            Setup();
            var log = new List<string>();
            var ec = new GameObject("listener").AddComponent<ZLogicBase>().GetEventComp();
            ec.Listen<GameEvents.EraseEndGame>(e => log.Add("end"));
            ec.Listen<GameEvents.GameToHome>(e => log.Add("home"));
            ec.Listen<GameEvents.ErasePlayLevel>(e => log.Add("play " + e.levelId + " " + e.eraseMapDatas.Length + " " + e.usedItems.Length));

            var dialog = ZUIManager.Instance.PushDialog("Game_Lose_Restart_Dialog") as ZM3GameRestartDialog;
            dialog.Init(3);
            Frames(2);
            dialog.Play();
            dialog.Play();
            Assert.Equal(new[] { "end", "home", "play 3 1 0" }, log);

            log.Clear();
            var other = ZUIManager.Instance.PushDialog("Game_Lose_Restart_Dialog") as ZM3GameRestartDialog;
            other.Init(3);
            other.OnClose();
            other.OnClose();
            Frames(3);
            Assert.Equal(new[] { "end", "home" }, log);
        }

        [Fact]
        public void TheTargetDisplayShowsTheGoalsAndClosesByItself()
        {
            Setup();
            var dialog = ZUIManager.Instance.PushDialog("Game_Target_Display_Dialog") as ZM3GameTargetDisplayDialog;
            dialog.Init(Runtime(5), false);
            bool closed = false;
            dialog.ClosedEvent += () => closed = true;
            Frames(2);
            Assert.True(dialog.targets[2].root.activeInHierarchy);
            Assert.False(dialog.targets[3].root.activeSelf);
            Assert.False(dialog.coinTarget.activeSelf);
            Frames(30);
            Assert.False(closed);
            Frames(40);
            Assert.True(closed);
        }

        [Fact]
        public void InGameBoosterButtonsPickTheBoosterForTheNextTapOrOpenTheShop()
        {
            var m3 = Setup();
            var camObj = new GameObject("UICamera");
            var cam = camObj.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = Screen.height * 0.5f;
            camObj.transform.position = new Vector3(0, 0, -100);
            camObj.AddComponent<ZUICamera>();
            m3.UnlockBooster("in_one_erase");
            m3.AddBoosterCount("in_one_erase", 1);
            m3.UnlockBooster("in_line_erase");
            new GameObject("ZEraseLogic").AddComponent<ZEraseLogic>();
            new GameObject("ZEraseGameLogic").AddComponent<ZEraseGameLogic>();
            Frames(1);
            var map = Match3Play.LoadLevel(1);
            ZEventManager.Instance.Send(GameEvents.EraseStartGame.Create(1, new[] { map }, new ZEraseMapExtraData(map), new string[0]));
            Frames(3);
            var game = Object.FindObjectOfType<ZEraseGameDialog>();
            Assert.True(ZUIManager.Instance.GetTop() is ZM3GameTargetDisplayDialog);
            Frames(80);
            Assert.Same(game, ZUIManager.Instance.GetTop());

            var buttons = game.GetComponentsInChildren<ZM3BoosterBtn>(false);
            Assert.Equal(new[] { "in_one_erase", "in_line_erase", "in_bomb_set", "in_shuffle" }, buttons.Select(b => b.boosterId).ToArray());
            Assert.Equal("x1", buttons[0].num.text);
            Assert.True(buttons[1].buy.activeSelf);
            Assert.True(buttons[2].locked.activeSelf);

            buttons[0].OnClick();
            Assert.Equal("in_one_erase", game.boosterId);
            Assert.True(game.mask.gameObject.activeSelf);
            Assert.True(game.guidPage.gameObject.activeSelf);
            Assert.True(buttons[1].mask.activeSelf);
            Assert.False(buttons[1].button.interactable);
            game.OnMask();
            Assert.True(string.IsNullOrEmpty(game.boosterId));
            Assert.False(game.mask.gameObject.activeSelf);
            Assert.False(buttons[1].mask.activeSelf);

            buttons[0].OnClick();
            Frames(60);
            ZEventManager.Instance.Send(GameEvents.EraseAction.Create(ZEraseActionType.TAP, new ZCoordinate(2, 2), ZDirection.NONE));
            Frames(2);
            Assert.True(string.IsNullOrEmpty(game.boosterId));
            Assert.Equal(0, m3.GetBoosterCount("in_one_erase"));
            Assert.True(buttons[0].buy.activeSelf);

            buttons[1].OnClick();
            Assert.True(ZUIManager.Instance.GetTop() is ZM3BuyBoosterDialog);
        }

        [Fact]
        public void TheOtherMatch3DialogsFindTheirPartsInTheirPrefabs()
        {
            Setup();
            var runtime = Runtime(5);
            var cont = ZUIManager.Instance.PushDialog("Game_Continue_Dialog") as ZM3GameContinueDialog;
            cont.Init(runtime, ok => { });
            Frames(2);
            Assert.True(cont.targets[2].root.activeInHierarchy);
            Assert.False(cont.targets[3].root.activeSelf);
            Assert.Same(cont.transform.Find("Extra").gameObject, cont.extra.extra);
            var end = ZUIManager.Instance.PushDialog("Game_End_Confirm_Dialog") as ZM3EndGameDialog;
            end.Init(runtime);
            Frames(2);
            Assert.Equal("0/30", end.targets[0].num.text);
            var settings = ZUIManager.Instance.PushDialog("Game_Settings_Dialog") as ZM3GameSettingsDialog;
            settings.Init(runtime);
            var complete = ZUIManager.Instance.PushDialog("Game_Level_Complete_Dialog") as ZM3GameLevelCompleteDialog;
            Assert.NotNull(complete.GetComponentInChildren<ZUserCoinLabel>());
            Assert.NotNull(ZUIManager.Instance.PushDialog("Game_Success_Dialog") as ZM3GameSuccessDialog);
            Frames(2);
        }
    }
}
