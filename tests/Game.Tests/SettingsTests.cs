/*
 * Drives the settings screens through player commands and reads the result back from
 * ZGameSettings, the audio and localization managers, and Application. Tests that reuse one data
 * path enter the game twice to check what survives a restart. Run advances 30 frames after each
 * command so dialogs can open or close before the checks.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        static ZUIManager UI { get { return Singleton<ZUIManager>.Instance; } }

        static void Run(string command) { Player.Commands.Run(command); Player.Scenes.Frames(30); }

        [Fact]
        public void SwitchingMusicAndSoundOffReachesTheAudioAndIsKeptAfterARestart()
        {
            // The path is kept so the second EnterMain restarts on the same save.
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            Run("tap ZMainDialog.OnSetting");
            Assert.IsType<ZMainSettingDialog>(UI.GetTop());
            Run("press MusicSwitch");
            Run("press SoundSwitch");
            Assert.False(Singleton<ZGameSettings>.Instance.musicEnabled);
            Assert.False(ZAudioManager.Instance.musicOn);
            Assert.False(ZAudioManager.Instance.soundOn);
            // Both switches turn their audio off, and the music switch's on marker is hidden.
            Assert.False(UI.GetTop().transform.Find("MusicSwitch/on").gameObject.activeSelf);

            // After the restart, music is still off in both the settings and the audio, and one
            // more press turns it back on, so the switch toggles.
            GameHost.EnterMain(path);
            Assert.False(Singleton<ZGameSettings>.Instance.musicEnabled);
            Assert.False(ZAudioManager.Instance.musicOn);
            Run("tap ZMainDialog.OnSetting");
            Run("press MusicSwitch");
            Assert.True(ZAudioManager.Instance.musicOn);
        }

        [Fact]
        public void PickingALanguageRelabelsTheScreenAndIsSaved()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            // The energy countdown label is read before the change. The check below shows it holds
            // the energy-full text, so after switching it must equal that key's EN translation.
            var label = Object.FindObjectOfType<ZUserEnergyComp>().cdValue;
            var before = label.text;
            Run("tap ZMainDialog.OnSetting");
            Run("tap ZMainSettingDialog.OnLanguage");
            Run("press EN");
            Assert.Equal("EN", ZLocalizationManager.Instance.CurrentLang);
            Assert.NotEqual(before, label.text);
            Assert.Equal(ZLocalizationManager.Instance.Translate("TID_UI_ENERGY_FULL_RES"), label.text);

            GameHost.EnterMain(path);
            // The language is read back from the saved settings after a restart on the same path.
            Assert.Equal("EN", ZGameSettings.GetSavedLanguage());
        }

        [Fact]
        public void ContactUsHandsTheFeedbackMailToThePlatformAndTheCommunityOpensEachPage()
        {
            GameHost.EnterMain();
            Run("press SettingsButton");
            Run("press ContactUsButton");
            // The subject is built from the app version. The opened URL must start with mailto,
            // the support address and ?subject=, and its unescaped form must contain that subject.
            var subject = ZLocalizationManager.Instance.Translate<string>("TID_CODE_EMAIL_TITLE", Application.version);
            Assert.Contains(Application.openedUrls, url => url.StartsWith("mailto:" + ZGameConfig.SupportEmail + "?subject=")
                && System.Uri.UnescapeDataString(url).Contains(subject) && subject.Contains(Application.version));

            Run("press CommunityButton");
            Assert.Equal(3, UI.GetTop().GetComponentsInChildren<DebugEvents.community.ZCommunityItem>().Length);
            // Each of the three go buttons must return an empty result from Run and open exactly
            // one URL, three in all.
            int opened = Application.openedUrls.Count;
            for (int i = 0; i < 3; i++)
                Assert.Equal("", Player.Commands.Run("press GoButton[" + i + "]"));
            Assert.Equal(opened + 3, Application.openedUrls.Count);
            // Back from the community page returns to the settings dialog.
            Run("back");
            Assert.IsType<ZMainSettingDialog>(UI.GetTop());
        }

        [Fact]
        public void TheBackKeyOnTheMainScreenAsksToQuitAndYesEndsTheProgram()
        {
            GameHost.EnterMain();
            Run("back");
            Assert.IsType<ZMainAndroidQuitDialog>(UI.GetTop());
            // No closes the quit dialog without asking to quit. Yes, reached from the settings,
            // sets quitRequested.
            Run("tap ZMainAndroidQuitDialog.OnNo");
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.False(Application.quitRequested);

            Run("tap ZMainDialog.OnSetting");
            Run("tap ZMainSettingDialog.OnQuit");
            Run("tap ZMainAndroidQuitDialog.OnYes");
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void TheSettingsShowTheFacebookRewardWhileNotBoundAndNoQuitButtonOffAndroid()
        {
            GameHost.EnterMain();
            Run("tap ZMainDialog.OnSetting");
            var settings = Assert.IsType<ZMainSettingDialog>(UI.GetTop());
            // While not bound, the login reward text is shown with 20 filled in. The quit button
            // is hidden in this run.
            Assert.Equal(string.Format(ZLocalizationManager.Instance.Translate("TID_CODE_LOGIN_TO_GET_GEM"), 20), settings.txtFirstLoginReward.text);
            Assert.True(settings.goFbCoinReward.activeSelf);
            Assert.False(settings.goFacebookNotFirst.activeSelf);
            Assert.False(settings.quitButton.activeSelf);
        }

        [Fact]
        public void OnlineTheFacebookSignInIsRefusedClosingTheWaitingDialogAndASecondTryDoesTheSame()
        {
            // The old server path is kept and put back in finally, so later tests see the setting
            // they had.
            var server = System.Environment.GetEnvironmentVariable("GAME_SERVER_PATH");
            System.Environment.SetEnvironmentVariable("GAME_SERVER_PATH", GameHost.NewDataPath());
            try
            {
                GameHost.EnterMain();
                Run("tap ZMainDialog.OnSetting");
                var prompt = GameObject.Find("PromptLabel").GetComponent<UnityEngine.UI.Text>();
                // The loop runs twice: each press must leave no waiting dialog and show the
                // network error. That prompt must be empty again after 90 frames, so the second
                // try starts the same way as the first.
                for (int i = 0; i < 2; i++)
                {
                    Run("press LogIn");
                    Assert.Null(Object.FindObjectOfType<ZMainWaitingDialog>());
                    Assert.Equal(ZLocalizationManager.Instance.Translate("TID_CODE_FB_NET_ERROR"), prompt.text);
                    Player.Scenes.Frames(90);
                    Assert.Equal("", prompt.text);
                }
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GAME_SERVER_PATH", server);
            }
        }

        [Fact]
        public void TheConsentShowsUntilAcceptedAndRefusingQuits()
        {
            var path = GameHost.NewDataPath();
            // On a fresh data path the consent dialog shows. Accepting it hides the dialog and
            // stores 1 under the YinSi key.
            GameHost.Boot(path);
            var protocol = Object.FindObjectOfType<ProtocolController>();
            Assert.True(protocol.Dialog.activeSelf);
            Run("press AcceptButton");
            Assert.False(protocol.Dialog.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("YinSi"));

            // Booting again on the same path skips the dialog. A boot on a new path and a refusal
            // then asks to quit within 60 frames.
            GameHost.Boot(path);
            Assert.False(Object.FindObjectOfType<ProtocolController>().Dialog.activeSelf);

            GameHost.Boot();
            Run("press RefuseButton");
            Player.Scenes.Frames(60);
            Assert.True(Application.quitRequested);
        }
    }
}
