/*
 * Drives the shop, purchases, coin and gem shortfalls, the rating prompt, sharing, notifications
 * and two coin or settings widgets through player commands and game events. EnterOnline sets
 * reachability to a local network and, unless told not to, a fresh GAME_SERVER_PATH. It then runs
 * the test body and restores reachability and clears the variable even if an assertion throws.
 * Buys go through BillingService, whose VerifyNextPurchase marks the next buy as verified. Shares
 * and notifications are read from the editor platform object behind Platform.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        static ZUserData User { get { return ZGameRuntime.Instance.userData; } }

        static ZUIManager UI { get { return Singleton<ZUIManager>.Instance; } }

        static void Send(ZGameEvent evt) { Singleton<ZEventManager>.Instance.Send(evt); }

        static void Run(string command) { Player.Commands.Run(command); Player.Scenes.Frames(30); }

        static string Translate(string tid) { return Singleton<ZLocalizationManager>.Instance.Translate(tid); }

        /// <summary>Enters the game with a network, logged in to a server folder of its own or not.</summary>
        static void EnterOnline(Action play, bool server = true)
        {
            var network = Application.internetReachability;
            // The old reachability is kept and restored in finally.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            if (server)
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_PATH", GameHost.NewDataPath());
            }
            try
            {
                GameHost.EnterMain();
                play();
            }
            finally
            {
                Application.internetReachability = network;
                // The variable is cleared, not restored, in both the server and no-server cases.
                Environment.SetEnvironmentVariable("GAME_SERVER_PATH", null);
            }
        }

        [Fact]
        public void TheShopListsPacksThenGemsAndAnUnpaidPurchaseEndsInTheFailureMessage()
        {
            EnterOnline(() =>
            {
                Run("press uiGem");
                var shop = Assert.IsType<ZMainShopDialog>(UI.GetTop());
                // Pack and gem rows are read in the order they appear in the dialog: packs first
                // (100, 200), then gems (60, 330, 700).
                var listed = shop.GetComponentsInChildren<ZComponentBase>()
                    .Where(c => c is ZShopPackItem || c is ZShopGemItem)
                    .Select(c => c.transform.Find("txtGem").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal(new[] { "100", "200", "60", "330", "700" }, listed);

                Run("press BuyGemButton");
                var message = Assert.IsType<ZCommonMessageDialog>(UI.GetTop());
                // Without verification the buy fails and gems stay at the starting 30.
                Assert.Equal(Translate("TID_UI_PURCHASE_FAILED"), message.titleLabel.text);
                Assert.Equal(30, User.GetGems());
            });
        }

        [Fact]
        public void AVerifiedPurchaseGrantsTheGemsDoubledOnlyTheFirstTimeAndShowsTheSuccessDialog()
        {
            EnterOnline(() =>
            {
                Run("press uiGem");
                BillingService.VerifyNextPurchase();
                Run("press BuyGemButton");
                // The first verified buy of 700 gems is doubled: 30 + 1400 = 1430. The success
                // dialog replaces the shop.
                Assert.Equal(30 + 2 * 700, User.GetGems());
                Assert.Equal("Main_Purchase_Success_2_Dialog", UI.GetTop().dialogName);
                Assert.Null(UI.FindDialogByName("Main_Shop_Dialog"));

                Run("press CloseButton");
                Run("press uiGem");
                BillingService.VerifyNextPurchase();
                Run("press BuyGemButton");
                // The second buy adds 700 once: 1430 + 700 = 2130, which is 30 + 3 * 700.
                Assert.Equal(30 + 3 * 700, User.GetGems());
            });
        }

        [Fact]
        public void NotLoggedInABuyEndsInTheFailureMessageWithoutReachingTheStore()
        {
            EnterOnline(() =>
            {
                // With no server, and so not logged in, the store's purchase list must not grow.
                int asked = BillingService.purchases.Count;
                Run("press uiGem");
                Run("press BuyGemButton");
                Assert.IsType<ZCommonMessageDialog>(UI.GetTop());
                Assert.Equal(asked, BillingService.purchases.Count);
            }, false);
        }

        [Fact]
        public void TooFewGemsOpensTheShop()
        {
            GameHost.EnterMain();
            // Asking for 500 gems with only 30 opens the shop; the callback result isn't used.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, 500, ok => { }));
            Player.Scenes.Frames(30);
            Assert.IsType<ZMainShopDialog>(UI.GetTop());
        }

        [Fact]
        public void WatchingAVideoFromTheGetCoinDialogGrantsCoinsAndGems()
        {
            GameHost.EnterMain();
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, 5000, ok => { }));
            Player.Scenes.Frames(30);
            Assert.IsType<ZMainGetCoinDialog>(UI.GetTop());
            Run("press WatchVideoButton");
            // Watching the video takes gems from 30 to 130 and sets coins to 2000.
            Assert.Equal(2000, User.GetCoins());
            Assert.Equal(130, User.GetGems());
        }

        [Fact]
        public void AtTheFirstRateLevelAWinAsksForARatingAndLovingItOpensTheStorePage()
        {
            WinUpToTheFirstRateLevel();
            Assert.IsType<ZMainRateADialog>(UI.GetTop());
            Run("press LoveItButton");
            Assert.IsType<ZMainRateBDialog>(UI.GetTop());
            Run("press RateButton");
            // Rating opens a URL equal to the application identifier and returns to the main
            // dialog.
            Assert.Contains(Application.identifier, Application.openedUrls);
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
        }

        [Fact]
        public void NoThanksStoresTheCoolDownSoTheNextWinDoesNotAsk()
        {
            WinUpToTheFirstRateLevel();
            Run("press NotReallyButton");
            // NotReally stores a timestamp under this PlayerPrefs key.
            Assert.True(PlayerPrefs.HasKey("zrl.dont.rate.it.timestamp"));

            // The last level's first win says every level is done; the next win would ask but for the cool-down.
            GameHost.WinLevel();
            // The message dialog is closed with its first button before the next win.
            Run("tap ZCommonMessageDialog.OnButton 0");
            GameHost.WinLevel();
            Assert.Equal("Main_Dialog", UI.GetTop().dialogName);
        }

        /// <summary>
        /// Wins level after level up to the first rate level; the new features the wins bring, and
        /// their dialogs, are closed with the back key.
        /// </summary>
        static void WinUpToTheFirstRateLevel()
        {
            GameHost.EnterMain();
            // The loop runs until the player's level reaches the configured first rate level.
            while (User.GetLevel() < ZTableManager.Instance.GetGameConfigByID(1).FirstRateLevel)
            {
                GameHost.WinLevel();
                // At most nine back presses per win; the loop stops early once the main or rate
                // dialog is on top.
                for (int i = 0; i < 9 && !(UI.GetTop() is ZMainDialog || UI.GetTop() is ZMainRateADialog); i++)
                    Run("back");
            }
        }

        /// <summary>
        /// The cast throws if the platform instance isn't the editor one, so the share and
        /// notification tests need that object.
        /// </summary>
        static ZPlatformUtilsEditor Platform { get { return (ZPlatformUtilsEditor)ZPlatformUtils.Instance; } }

        [Fact]
        public void SharingFromTheSettingsSavesThePictureAndSendsTheLink()
        {
            GameHost.EnterMain();
            Run("tap ZMainDialog.OnSetting");
            Run("tap ZMainSettingDialog.OnShare");
            var dialog = Assert.IsType<ZMainShareDialog>(UI.GetTop());
            Assert.Equal(Translate("TID_SHARE_SETTINGS"), dialog.message.text);
            Run("press ShareButton");
            var share = Platform.shares.Last();
            // Separators are changed to the platform's before the image path is compared with the
            // one under persistentDataPath.
            Assert.Equal(Path.Combine(Application.persistentDataPath, "share_settings.jpg"), share.image.Replace('/', Path.DirectorySeparatorChar));
            Assert.True(File.Exists(share.image));
            // The link ends with the share version, the app id and the current language in lower
            // case.
            Assert.EndsWith("/" + ZTableGameShareConfig.VERSION + "/" + ZTableGameShareConfig.APP_ID + "/"
                + Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower(), share.url);
        }

        [Fact]
        public void AWinAfterManyTriesOffersToShareIt()
        {
            GameHost.EnterMain();
            User.SetLevel(5);
            // A share request with 5 tries fills 5 into the challenge text and adds ?key=5 to the
            // link.
            Send(GameEvents.ShareTryM3Win.Create(null, 5));
            var dialog = Assert.IsType<ZMainShareDialog>(UI.GetTop());
            Assert.Equal(string.Format(Translate("TID_SHARE_M3_WIN_CHALLENGE_TIMES"), 5), dialog.message.text);
            Run("press ShareButton");
            Assert.EndsWith("?key=5", Platform.shares.Last().url);
            Assert.True(File.Exists(Platform.shares.Last().image));
        }

        [Fact]
        public void PausingSchedulesTheComeBackNotificationsAndDumpPrintsThem()
        {
            GameHost.EnterMain();
            Run("pause");
            // Pausing schedules 30 come-back notifications. The first is due at 20:20 local time
            // three days from today.
            var comeBack = Platform.scheduledNotifications.Where(n => n.title == Translate("TID_NOTIFICATION_AWAKE_TITLE_ANDROID")).ToList();
            Assert.Equal(30, comeBack.Count);
            var first = ZTimeUtils.localStart.AddSeconds(comeBack[0].endTime);
            Assert.Equal(DateTime.Now.Date.AddDays(3).AddHours(20).AddMinutes(20), first);
            // Ids run 0, 1, 2 … over all scheduled notifications, and the dump command prints the
            // first come-back text.
            Assert.Equal(Enumerable.Range(0, Platform.scheduledNotifications.Count), Platform.scheduledNotifications.Select(n => n.id));
            Assert.Contains(comeBack[0].text, Player.Commands.Run("dump"));

            Run("pause");
            // A second pause still leaves 30 with that title, so the schedule is replaced, not
            // added to.
            Assert.Equal(30, Platform.scheduledNotifications.Count(n => n.title == comeBack[0].title));
        }

        [Fact]
        public void TheSettingPanelSlidesOutAndBackAndTurnsTheMusicOff()
        {
            GameHost.EnterMain();
            var panel = UnityEngine.Object.FindObjectOfType<SettingUI>().target.transform;
            var start = panel.localPosition;
            Run("press SettingButton");
            // The panel slides 300 units left, compared to three decimal places, and comes back to
            // its start on the second press.
            Assert.Equal(start.x - 300, panel.localPosition.x, 3);
            Run("press Music");
            Assert.False(Singleton<ZGameSettings>.Instance.musicEnabled);
            Assert.True(panel.Find("Music/Off").gameObject.activeSelf);
            Run("press SettingButton");
            Assert.Equal(start.x, panel.localPosition.x, 3);
        }

        [Fact]
        public void TheCoinsGrantedAreGivenWhenTheDialogIsClosed()
        {
            GameHost.EnterMain();
            var dialog = (GetMoney)UI.PushDialog("Main_GetMoney", null);
            dialog.Open(1000);
            Player.Scenes.Frames(30);
            // While the dialog is open the coins stay at 1000. They reach 2000 only after closing,
            // so the 1000 given to Open is added on close.
            Assert.Equal(1000, User.GetCoins());
            Run("press CloseButton");
            Assert.Equal(2000, User.GetCoins());
        }
    }
}
