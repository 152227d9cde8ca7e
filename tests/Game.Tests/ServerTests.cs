/*
 * Runs the login, save-conflict, mailbox and friends-dialog flows against a server folder found
 * through the GAME_SERVER_PATH environment variable. UseServer points that variable at a fresh
 * folder. Dispose clears it after each test, so every test starts with no server set. ServerCopy
 * reads the save held on the server through ZHttp and has ZAccountManager parse it.
 * PutCopyFromAnotherDevice writes a rival save so that the next entry on the same data path meets
 * a conflict. Run sends one player command and then advances 30 frames so the UI can react before
 * the checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Login against the server stand-in, the mailbox and the friends dialog.</summary>
    public class ServerTests : IDisposable
    {
        static ZUIManager UI { get { return Singleton<ZUIManager>.Instance; } }
        static ZUserData UserData { get { return ZGameRuntime.Instance.userData; } }

        static void Run(string command) { Player.Commands.Run(command); Player.Scenes.Frames(30); }

        /// <summary>A server folder of its own for the test (none made when exists is false).</summary>
        static string UseServer(bool exists = true)
        {
            var path = Path.Combine(GameHost.NewDataPath(), "Server");
            // With exists false the variable still names the path, but no folder exists behind it;
            // the first login test uses this for its offline case.
            if (exists) Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("GAME_SERVER_PATH", path);
            return path;
        }

        public void Dispose() { Environment.SetEnvironmentVariable("GAME_SERVER_PATH", null); }

        /// <summary>The server's copy of the save, as ZAccountManager reads it.</summary>
        static ZUserData ServerCopy()
        {
            JSONObject file;
            // Both the read and the parse must succeed; the parsed save is then found in
            // userDataServer.
            Assert.True(ZHttp.Instance.GetUserFile(ZUserData.UUID, out file));
            Assert.True(Singleton<ZAccountManager>.Instance.ParseServerFile(file));
            return Singleton<ZAccountManager>.Instance.userDataServer;
        }

        /// <summary>
        /// Puts on the server the running game's save with other coins, as another device left it:
        /// that device's count in the version map is ahead.
        /// </summary>
        static void PutCopyFromAnotherDevice(long coins)
        {
            // The save is rebuilt from its JSON text, so the edits below change a separate object,
            // not the running save.
            var data = JSONObject.Create(UserData.ToJson().ToString());
            // Coins are stored as text under _coins, the value the conflict tests later read back
            // through GetCoins.
            data.SetField("_coins", coins.ToString());
            var verMap = new JSONObject(JSONObject.Type.OBJECT);
            // The version map holds only this one entry, so the uploaded copy names a device the
            // local save doesn't know.
            verMap.SetField("other-device", 50);
            Assert.True(ZHttp.Instance.PutUserFile(ZUserData.UUID, data, verMap));
        }

        [Fact]
        public void WithNoServerCopyTheLoginEndsOfflineOrFreshAndTheMainScreenOpens()
        {
            // With no folder, the game still reaches the main screen, but offline and not logged
            // in.
            UseServer(exists: false);
            GameHost.EnterMain();
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.True(ZGameRuntime.Instance.isOffline);
            Assert.False(ZGameRuntime.Instance.hasLoggedIn);

            // With an empty folder, login succeeds, and the server copy afterwards carries the
            // same coins as the local save.
            UseServer();
            GameHost.EnterMain();
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.False(ZGameRuntime.Instance.isOffline);
            Assert.True(ZGameRuntime.Instance.hasLoggedIn);
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, ZGameRuntime.Instance.GetLogic<ZLoginLogic>().loginState);
            Assert.Equal(UserData.GetCoins(), ServerCopy().GetCoins());
        }

        [Fact]
        public void AConflictingServerCopyIsOfferedAndChoosingItLoadsItsCoins()
        {
            // Both entries use the same data path, so the second starts from the local save the
            // first one made.
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            UseServer();
            PutCopyFromAnotherDevice(4321);

            GameHost.EnterMain(path);
            Assert.IsType<ZMainDataChangeDialog>(UI.GetTop());
            Run("press ChooseServer");
            Assert.IsType<ZMainDataConfirmDialog>(UI.GetTop());
            // After confirming, the extra frames let the dialogs close. The chosen coins must then
            // show in the save, in the coin label and on the server.
            Run("press Confirm");
            Player.Scenes.Frames(30);
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.Equal(4321, UserData.GetCoins());
            Assert.Equal("4321", Object.FindObjectOfType<ZUserCoinLabel>().GetComponent<Text>().text);
            Assert.Equal(4321, ServerCopy().GetCoins());
        }

        [Fact]
        public void ChoosingTheLocalSaveKeepsItsCoinsAndTheServerCopyFollows()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            var coins = UserData.GetCoins();
            UseServer();
            PutCopyFromAnotherDevice(4321);

            GameHost.EnterMain(path);
            Run("press ChooseLocal");
            Run("press Confirm");
            Player.Scenes.Frames(30);
            Assert.IsType<ZMainDialog>(UI.GetTop());
            // Choosing local keeps the local coins and overwrites the rival server copy with them.
            Assert.Equal(coins, UserData.GetCoins());
            Assert.Equal(coins, ServerCopy().GetCoins());

            // A later change of 25 coins must reach the server within 60 frames, so saves keep
            // uploading after the conflict is settled.
            UserData.ModifyCoins(25);
            Player.Scenes.Frames(60);
            Assert.Equal(coins + 25, ServerCopy().GetCoins());
        }

        [Fact]
        public void TheSameDataOnBothSidesOpensNoDialog()
        {
            var path = GameHost.NewDataPath();
            // The server folder is set before the first entry. That login writes the save and,
            // after 60 frames, the server holds a version map equal to the local one.
            UseServer();
            GameHost.EnterMain(path);
            Player.Scenes.Frames(60);
            Assert.Equal(UserData.versionMap.ToJson().ToString(), ServerCopy().versionMap.ToJson().ToString());

            // A second entry with matching maps must open no change dialog and still log in.
            GameHost.EnterMain(path);
            Assert.Null(Object.FindObjectOfType<ZMainDataChangeDialog>());
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.True(ZGameRuntime.Instance.hasLoggedIn);
        }

        [Fact]
        public void MailsAreCountedShownAndCollectedWithinTheFriendEnergyLimit()
        {
            UseServer();
            // Two system mails give item 1 (coins) of 500 and 300, and a third gives 1 energy as
            // item 3, so the count label starts at 3.
            foreach (int coin in new[] { 500, 300 })
            {
                var system = new ZJson.MailContent { type = "system", title = "Gift", data = new ZJson.MailData() };
                system.data.rewards = new List<ZJson.MailDataReward> { new ZJson.MailDataReward { itemId = 1, itemCount = coin } };
                Assert.True(ZHttp.Instance.SendMail(ZUserData.UUID, system));
            }
            Assert.True(ZHttp.Instance.SendMail(ZUserData.UUID, EnergyMail(1)));
            GameHost.EnterMain();
            var count = Object.FindObjectOfType<ZMailCountLabel>();
            Assert.Equal("3", count.numLabel.text);

            // Energy is lowered by 4 first, so that collecting the energy mail can raise it.
            UserData.energyData.DecreaseEnergy(4);
            var coins = UserData.GetCoins();
            var energy = UserData.energyData.curValue;
            Run("press MailButton");
            Assert.IsType<ZMainInboxDialog>(UI.GetTop());
            // Each mail has its row, collected by the row's own button.
            Run("press item1(Clone)/Button[1]");
            Run("press item1(Clone)/Button[0]");
            // The two rows pressed are the coin mails: coins rise by 500 + 300 = 800 and one mail
            // is left.
            Assert.Equal(coins + 800, UserData.GetCoins());
            Assert.Equal("1", count.numLabel.text);

            Run("press Unselect");
            Run("press CollectAll");
            // CollectAll takes the energy mail: energy rises by 1 and today's received energy is
            // 1. The count badge hides and the server holds no mails.
            Assert.Equal(energy + 1, UserData.energyData.curValue);
            Assert.Equal(1, UserData.userMailData.todayReceivedEnergy);
            Assert.False(count.numRoot.activeSelf);
            List<ZJson.Mail> left;
            Assert.True(ZHttp.Instance.GetMails(ZUserData.UUID, out left));
            Assert.Empty(left);

            // A mail worth the whole daily limit, on top of the 1 already received, would pass the
            // limit. CollectAll must leave energy at energy + 1 and the mail uncollected, so the
            // count shows 1.
            var limit = ZTableManager.Instance.GetGameConfigByID(1).FriendEverydayEnergyLimit;
            Assert.True(ZHttp.Instance.SendMail(ZUserData.UUID, EnergyMail(limit)));
            Run("tap ZMainInboxDialog.OnClose");
            Run("press MailButton");
            Run("press CollectAll");
            Assert.Equal(energy + 1, UserData.energyData.curValue);
            Assert.Equal("1", count.numLabel.text);
        }

        static ZJson.MailContent EnergyMail(int energy)
        {
            // Builds a friend_energy mail from a friend entry whose only reward is item 3 with the
            // given count.
            return new ZJson.MailContent
            {
                type = "friend_energy",
                from = new ZJson.MailFromData { id = "friend", name = "Ann", img = "" },
                data = new ZJson.MailData { rewards = new List<ZJson.MailDataReward> { new ZJson.MailDataReward { itemId = 3, itemCount = energy } } },
            };
        }

        [Fact]
        public void TheFriendsButtonShowsThePlayersOwnRowWhenNobodyIsLoggedIn()
        {
            GameHost.EnterMain();
            Run("press FriendsButton");
            // Without a social login, the friends root stays hidden and the non-friends root shows
            // only the player's own row, with the current level and no status.
            var dialog = Assert.IsType<ZMainFriendDialog>(UI.GetTop());
            Assert.False(Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
            Assert.False(dialog.uiFriendsRoot.activeSelf);
            Assert.True(dialog.uiNonFriendsRoot.activeSelf);
            var row = dialog.uiNonFriendsRoot.transform.Find("user_info/root");
            Assert.Equal(UserData.GetLevel().ToString(), row.Find("level/desc").GetComponent<Text>().text);
            Assert.False(row.Find("status_root").gameObject.activeSelf);
        }
    }
}
