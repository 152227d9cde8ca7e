/*
 * Drives the home screen the way a player does, through Player.Commands text commands such as
 * press, tap and frames, then reads the outcome from the game singletons and from which children
 * of Main_Dialog are active. Run fails on any command that answers with text, and Shown lists the
 * names of active children under a path. The tests cover buying furniture groups and choosing
 * variants, the beauty meter, unlocking and entering the next room, photo mode, the last-room
 * reward and downloading and caching a room's asset bundle. WithNetwork switches the reported
 * reachability around a single action.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home: furniture groups bought and chosen, beauty, the next room, photo mode, room bundles.</summary>
    public class HomeTests
    {
        static ZUIManager UI { get { return Singleton<ZUIManager>.Instance; } }
        static ZOwnedHousesData Houses { get { return Singleton<ZGameRuntime>.Instance.userData.ownedHouses; } }

        static void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                // An empty answer means the command ran; any other text fails here and is shown in
                // the assert message.
                Assert.Equal("", Player.Commands.Run(command));
            }
        }

        static string[] Shown(string under)
        {
            var main = UI.FindDialogByName("Main_Dialog").transform;
            // An empty path lists Main_Dialog's own children; otherwise it lists the children of
            // the node at that path. Only active ones are named.
            return (under.Length == 0 ? main : main.Find(under)).Cast<Transform>()
                .Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        }

        /// <summary>Buys the sofa and the coffee table with their second variants: beauty 15 + 15 reaches room 1's 30.</summary>
        static void DecorateTillRoom2Unlocks()
        {
            foreach (var group in new[] { "group_101", "group_102" })
            {
                // For each group: open its buy panel, buy, pick the second variant and confirm.
                Run("press " + group + "/icon_button", "tap ZDecorationBuyPanel.onBuy",
                    "press SelectPanel/furnitureGroup/2", "tap ZDecorationSelectPanel.onConfirm");
            }
        }

        static ZGameHomeLogic.NewRoomHint Hint()
        {
            ZGameHomeLogic.NewRoomHint hint = null;
            // The event carries a callback that stores the hint; null comes back if no handler
            // calls it.
            Singleton<ZEventManager>.Instance.Send(GameEvents.ZGH_CheckNewRoomHint.Create(h => hint = h));
            return hint;
        }

        static void WithNetwork(NetworkReachability network, Action action)
        {
            var was = Application.internetReachability;
            Application.internetReachability = network;
            // The previous reachability is restored even if the action throws, so later steps see
            // the original value.
            try { action(); }
            finally { Application.internetReachability = was; }
        }

        [Fact]
        public void BuyingAGroupSpendsItsPriceAndTheConfirmedVariantShowsInTheRoom()
        {
            GameHost.EnterMain();
            // At entry, group_101 is the only group the room shows.
            Assert.Equal(new[] { "group_101" }, Shown("roomParentNode/RoomDialog(Clone)").Where(n => n.StartsWith("group")));

            Run("press group_101/icon_button");
            Assert.Contains("costText: 300", Player.Commands.Dump());
            Run("tap ZDecorationBuyPanel.onBuy");
            // The panel's price of 300 is taken from the coins, leaving 700.
            Assert.Equal(700, Singleton<ZGameRuntime>.Instance.userData.GetCoins());
            Assert.Equal(new[] { "SelectPanel" }, Shown("uiDecorationParent"));
            // Buying a group also shows the next one, group_102, in the room.
            Assert.Contains("group_102", Shown("roomParentNode/RoomDialog(Clone)"));

            Run("press SelectPanel/furnitureGroup/3", "tap ZDecorationSelectPanel.onConfirm");
            Player.Scenes.Frames(30);
            var group = Houses.currentHouse.currentRoom.getFurnitureGroup(101);
            Assert.Equal(3, group.selectShowId);
            Assert.Equal(25, Singleton<ZGameRuntime>.Instance.userData.GetGems());
            // The third variant gives 20 beauty against the room's 30. The second gives 15 and the
            // first 10, as shown below.
            Assert.Equal(20, Houses.currentHouse.currentRoom.beautyValue);
            Assert.Equal(new[] { "furniture_1013(Clone)" }, Shown("roomParentNode/RoomDialog(Clone)/group_101/furniture"));
            Assert.Empty(Shown("uiDecorationParent"));
            Assert.Contains("BeautyLabel: 20 / 30", Player.Commands.Dump());
            Assert.DoesNotContain("uiBackgroundPanelAll", Shown(""));

            // Choosing the plainer first variant lowers the beauty, and the meter follows it down.
            Run("press furniture_1013(Clone)/image", "press SelectPanel/furnitureGroup/1", "tap ZDecorationSelectPanel.onConfirm");
            Player.Scenes.Frames(60);
            Assert.Equal(10, Houses.currentHouse.currentRoom.beautyValue);
            Assert.Contains("BeautyLabel: 10 / 30", Player.Commands.Dump());
        }

        [Fact]
        public void EachGroupsPanelOffersItsOwnVariants()
        {
            GameHost.EnterMain();
            // For group 101, variant 4 and then variant 2 are pressed before confirming. Group
            // 102's panel then takes variant 4, which must apply to group 102 alone.
            Run("press group_101/icon_button", "tap ZDecorationBuyPanel.onBuy", "press SelectPanel/furnitureGroup/4",
                "press SelectPanel/furnitureGroup/2", "tap ZDecorationSelectPanel.onConfirm",
                "press group_102/icon_button", "tap ZDecorationBuyPanel.onBuy", "press SelectPanel/furnitureGroup/4", "tap ZDecorationSelectPanel.onConfirm");
            Assert.Equal(4, Houses.currentHouse.currentRoom.getFurnitureGroup(102).selectShowId);
            Assert.Equal(20, Singleton<ZGameRuntime>.Instance.userData.GetGems());
            Assert.Equal(new[] { "furniture_1024(Clone)" }, Shown("roomParentNode/RoomDialog(Clone)/group_102/furniture"));
        }

        [Fact]
        public void WithTooFewCoinsNothingIsBoughtAndTheCoinShopOpens()
        {
            GameHost.EnterMain();
            // 299 is one coin short of the 300 price.
            Singleton<ZGameRuntime>.Instance.userData.SetCoins(299);
            Run("press group_101/icon_button", "tap ZDecorationBuyPanel.onBuy");
            Player.Scenes.Frames(30);
            Assert.Equal(299, Singleton<ZGameRuntime>.Instance.userData.GetCoins());
            // The coins are unchanged and the group only stays unlocked; the coin shop dialog
            // opens instead of the select panel.
            Assert.True(Houses.currentHouse.currentRoom.getFurnitureGroup(101).unlocked);
            Assert.Equal("Main_Get_Coin_Dialog", UI.GetTop().dialogName);
            Assert.Empty(Shown("uiDecorationParent"));
        }

        [Fact]
        public void EnoughBeautyUnlocksTheNextRoomWhichTheRoomListEnters()
        {
            GameHost.EnterMain();
            DecorateTillRoom2Unlocks();
            // The story can't be skipped: a skip leaves it and its line as they are.
            Run("tap ZStoryDialogBase.OnSkip");
            Assert.Equal("Main_Story_Type_0_Dialog", UI.GetTop().dialogName);
            Run("tap ZStoryDialogBase.OnNext");
            var dump = Player.Commands.Dump();
            // After the story, the new-room dialog names the next room.
            Assert.Contains("> Main_New_Room_Dialog", dump);
            Assert.Contains("title: 卧室", dump);
            // Until the room list is opened, the main dialog shows the new-room hint.
            Assert.True(Hint().shouldShowHintInMainDialog());

            Run("tap ZMainNewRoomDialog.onGoRoomList");
            var list = UI.GetTop();
            Assert.Equal("Main_Room_Chapter_Dialog", list.dialogName);
            // Exactly one room in the list still shows a locked marker.
            Assert.Single(list.GetComponentsInChildren<Transform>(), t => t.name == "locked");
            Assert.False(Hint().shouldShowHintInMainDialog());
            // Opening the list moves the hint from the main dialog to the list, pointing at room
            // 2.
            Assert.Equal(2, Hint().getNewRoomIdInRoomListDialog());

            // Entering the room runs with a LAN connection reported.
            WithNetwork(NetworkReachability.ReachableViaLocalAreaNetwork, () => Run("press roomListRoot/buttons"));
            Assert.Equal(2, Houses.currentHouse.currentRoom.id);
            Assert.False(Hint().shouldShowHintInRoomListDialog());
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
            Assert.Equal(new[] { "group_201" }, Shown("roomParentNode/RoomDialog(Clone)").Where(n => n.StartsWith("group")));
        }

        [Fact]
        public void EnteringTheHomeWithTheFurniturePanelSelectsTheFirstGroupWaitingForThePlayer()
        {
            GameHost.EnterMain();
            // Group 101 is bought but the select panel is cancelled, and settings is opened so the
            // home is not the top dialog.
            Run("press group_101/icon_button", "tap ZDecorationBuyPanel.onBuy", "tap ZDecorationSelectPanel.onCancel", "tap ZMainDialog.OnSetting");
            Singleton<ZEventManager>.Instance.Send(GameEvents.ZGH_EnterHomeAndOpenFurniturePanel.Create(1));
            Player.Scenes.Frames(5);
            // After a few frames the event has brought back Main_Dialog with the select panel
            // open.
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
            Assert.Equal(new[] { "SelectPanel" }, Shown("uiDecorationParent"));
        }

        [Fact]
        public void TheBeautyDetailShowsTheProgressToTheNextRoom()
        {
            GameHost.EnterMain();
            Run("press group_101/icon_button", "tap ZDecorationBuyPanel.onBuy",
                "press SelectPanel/furnitureGroup/2", "tap ZDecorationSelectPanel.onConfirm", "tap ZBeautyValueComp.OnClicked");
            var detail = (ZMainBeautyDetailDialog)UI.GetTop();
            // One group gives 15 of the 30 beauty; the locked part shows the progress bar and the
            // unlocked part stays hidden.
            Assert.Contains("beautyDesc: 15 / 30", Player.Commands.Dump());
            Assert.Equal(200f, detail.locked.progressBar.sizeDelta.x);
            Assert.False(detail.unlocked.root.activeSelf);
        }

        [Fact]
        public void EachPhotoSavedGoesToTheGalleryWithATipAndClosingGoesBackToTheRoom()
        {
            // A fresh data folder, so the gallery holds exactly the two photos saved here.
            var data = GameHost.NewDataPath();
            GameHost.EnterMain(data);
            Run("tap ZMainDialog.OnPhotoClose", "tap ZCommonMessageDialog.OnButton 0");
            // Closing photo mode and confirming the message shows the background elements panel,
            // which closing the photo dialog hides again at the end.
            Assert.Contains("uiBackgroundPanelElements", Shown(""));
            Run("tap ZMainDialog.OnPhotoOpen", "frames 30", "tap ZMainRoomPhotoDialog.onSave", "frames 5", "tap ZMainRoomPhotoDialog.onSave", "frames 5");
            var saved = ZLocalizationManager.Instance.Translate("TID_CODE_SUCCESSFUL_SAVED");
            // Each save shows one tip with the translated saved text.
            Assert.Equal(new[] { saved, saved }, UnityEngine.Object.FindObjectOfType<ZCommonPromptLayer>().units.Select(u => u.text));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(data, "Gallery"), "p_*.jpg", SearchOption.AllDirectories).Length);
            Run("tap ZMainRoomPhotoDialog.OnClose", "frames 30");
            // The photos end up in the Gallery subfolder and none at the data root.
            Assert.Empty(Directory.GetFiles(data, "p_*.jpg"));
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
            Assert.DoesNotContain("uiBackgroundPanelElements", Shown(""));
        }

        [Fact]
        public void DecoratingTheLastRoomFullyGrantsTheRewardOnce()
        {
            GameHost.EnterMain();
            DecorateTillRoom2Unlocks();
            Run("tap ZStoryDialogBase.OnNext", "tap ZMainNewRoomDialog.onGoRoomList");
            WithNetwork(NetworkReachability.ReachableViaLocalAreaNetwork, () => Run("press roomListRoot/buttons"));
            Run("press Debug", "press 加金币");
            foreach (var group in new[] { "group_201", "group_202" })
            {
                Run("press " + group + "/icon_button", "tap ZDecorationBuyPanel.onBuy", "tap ZDecorationSelectPanel.onConfirm");
            }
            // The reward dialog sits on top of Main_Dialog and shows 1000.
            Assert.Equal("Main_GetMoney Main_Dialog", UI.DumpUIStack().Replace("\n", " ").Trim());
            Assert.Contains("Text: You have got 1000", Player.Commands.Dump());
            var coins = Singleton<ZGameRuntime>.Instance.userData.GetCoins();
            Run("tap GetMoney.OnClose", "frames 60");
            // The 1000 coins are added when the reward closes, not when it opens.
            Assert.Equal(coins + 1000, Singleton<ZGameRuntime>.Instance.userData.GetCoins());
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
        }

        [Fact]
        public void ARoomBundleNotCachedIsDownloadedThenShownAndKeptForTheNextStart()
        {
            var data = GameHost.NewDataPath();
            GameHost.EnterMain(data);
            DecorateTillRoom2Unlocks();
            // This path enters the room list without WithNetwork, so the room's bundle can't be
            // downloaded.
            Run("tap ZStoryDialogBase.OnNext", "tap ZMainNewRoomDialog.onGoBackToRoom", "tap ZMainDialog.OnHome", "press roomListRoot/buttons");

            // Offline the room can't come: the old one stays.
            Assert.Equal(2, Houses.currentHouse.currentRoom.id);
            Assert.Contains("group_101", Shown("roomParentNode/RoomDialog(Clone)"));

            // With a network, going home downloads room 2 and stores it under Cache/AssetBundles.
            WithNetwork(NetworkReachability.ReachableViaLocalAreaNetwork, () => Run("tap ZMainDialog.OnGoHome"));
            Assert.Contains("group_201", Shown("roomParentNode/RoomDialog(Clone)"));
            Assert.True(Directory.Exists(Path.Combine(data, "Cache", "AssetBundles", "room2")));

            // Leaving the room lets its bundle go; the cached copy is opened again, without a network.
            var downloaded = Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName("room2");
            // Switching to room 1 and going home releases the downloaded bundle, while a new
            // lookup for room2 is ready from the cache.
            Houses.setCurrentRoom(ZTableManager.Instance.GetRoomByID(1));
            Run("tap ZMainDialog.OnGoHome", "frames 5");
            Assert.Null(downloaded.AssetBundle);
            Assert.True(Singleton<ZAssetBundleManager>.Instance.GetBaseBundleByName("room2").IsReady());
            // Room 2 is made current again so that the restart below loads it.
            Houses.setCurrentRoom(ZTableManager.Instance.GetRoomByID(2));

            // A restart on the same data folder with no network still shows room 2 from the cached
            // bundle.
            GameHost.EnterMain(data);
            Assert.Equal(2, Houses.currentHouse.currentRoom.id);
            Assert.Contains("group_201", Shown("roomParentNode/RoomDialog(Clone)"));
        }
    }
}
