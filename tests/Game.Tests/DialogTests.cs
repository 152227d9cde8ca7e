/*
 * Starts the game through GameHost and the Player's text commands, then checks the dialog stack
 * that ZUIManager reports. Each test begins with EnterMain, so it runs on a fresh save folder with
 * the first-time stories and the tutorial ended.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DialogTests
    {
        static ZUIManager UI { get { return Singleton<ZUIManager>.Instance; } }

        [Fact]
        public void TheStartReachesTheMainScreenShowingTheSavedValues()
        {
            GameHost.EnterMain();
            Assert.IsType<ZMainDialog>(UI.GetTop());
            Assert.Null(UI.FindDialogByName("Main_Loading_Dialog"));
            var dump = Player.Commands.Dump();
            Assert.Contains("Dialogs (top last): Main_Dialog", dump);
            Assert.Contains("CoinLabel: 1000", dump);
            Assert.Contains("GemLabel: 30", dump);
            Assert.Contains("EnergyLabel: 5", dump);
            Assert.Contains("LevelLabel: 1", dump);
        }

        [Fact]
        public void DialogsStackAndTheBackKeyClosesTheTopOneKeepingTheMaskUnderIt()
        {
            GameHost.EnterMain();
            var main = UI.GetTop();
            var settings = UI.PushDialog("Main_Setting_Dialog");
            Assert.Null(UI.PushDialogIfNotExist("Main_Setting_Dialog"));
            var content = settings.transform.parent;
            // The mask layer is expected to be the sibling just before the top dialog, so that it
            // lies under that dialog alone.
            Assert.Equal(settings.transform.GetSiblingIndex() - 1, content.Find("MaskLayer").GetSiblingIndex());
            Assert.True(content.Find("MaskLayer").gameObject.activeSelf);

            Player.Commands.Run("tap ZMainSettingDialog.OnLanguage");
            Assert.IsType<ZMainLanguageDialog>(UI.GetTop());
            Player.Commands.Run("back");
            Assert.Same(settings, UI.GetTop());

            Player.Commands.Run("back");
            Assert.Same(main, UI.GetTop());
            // With only the main dialog left, the mask is expected to be hidden.
            Assert.False(content.Find("MaskLayer").gameObject.activeSelf);
            // An unknown name gives null and leaves the stack as it was.
            Assert.Null(UI.PushDialog("No_Such_Dialog"));
            Assert.Same(main, UI.GetTop());
        }
    }
}
