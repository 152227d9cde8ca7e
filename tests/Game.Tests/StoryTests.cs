/*
 * These tests drive the game through its runtime singletons, replaying a new player's first start:
 * the story steps, the name dialog, the tutorial, new-feature dialogs and the pop-up chain after
 * login. The helpers read the UI stack, user data and localized text, and they run player
 * commands, where an empty reply means the command worked. Each test enters the main scene through
 * GameHost. Some reuse one data path, so a second EnterMain reloads the same save and can show
 * what persisted. Every assertion depends on the dialog left on top by the step before it, so the
 * order of taps matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The first-time story, the name dialog, the tutorial, new features and the pop-up chain, as a
    /// new player meets them from the first start.
    /// </summary>
    public class StoryTests
    {
        /// <summary>
        /// User is read from the runtime on every access, so after EnterMain reloads a save it
        /// gives the new data rather than a held reference.
        /// </summary>
        static ZUserData User { get { return ZGameRuntime.Instance.userData; } }

        static void Send(ZGameEvent evt) { Singleton<ZEventManager>.Instance.Send(evt); }

        static void Tap(string target)
        {
            // The command runner replies with an empty string on success. Any other text fails
            // here, and Assert.Equal shows that text.
            Assert.Equal("", Player.Commands.Run("tap " + target));
        }

        static string Top { get { return ZUIManager.Instance.GetTop().dialogName; } }

        /// <summary>
        /// The dump is flattened into one line; as the asserts read it, the top dialog comes first,
        /// as in "Main_Story_Type_0_Dialog Main_Dialog".
        /// </summary>
        static string Stack { get { return ZUIManager.Instance.DumpUIStack().Replace("\n", " ").Trim(); } }

        /// <summary>
        /// Comparing against the translated text keeps the asserts independent of the current
        /// language.
        /// </summary>
        static string Shown(string tid) { return ZLocalizationManager.Instance.Translate(tid); }

        static string StepText()
        {
            // This only works while the top dialog has a contentLabel child holding a Text, so
            // call it when a story dialog is on top.
            return ZUIManager.Instance.GetTop().transform.Find("contentLabel").GetComponent<Text>().text;
        }

        static void GiveName(string name)
        {
            // Both the typing and the confirm tap must succeed; the name is taken only on confirm.
            Assert.Equal("", Player.Commands.Run("text nameInput " + name));
            Tap("ZMainNameChangeDialog.OnConfirm");
        }

        [Fact]
        public void TheFirstStoryRunsItsStepsNamesThePlayerGivesItsItemAndDoesNotComeBack()
        {
            // A fresh data path starts the story at its first step; the same path is reused
            // further down to check what was saved.
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path, withStory: true);
            Assert.Equal("Main_Story_Type_0_Dialog Main_Dialog", Stack);
            Assert.Equal(Shown("TID_STORY_CONTENT_1"), StepText());
            Tap("ZStoryDialogBase.OnNext");
            Assert.Equal("Main_Story_Type_0_Dialog Main_Dialog", Stack);
            Assert.Equal(Shown("TID_STORY_CONTENT_2"), StepText());
            Tap("ZStoryDialogBase.OnNext");
            Assert.Equal("Main_Name_Change_Dialog", Top);
            // new_player_1 counts as passed once its last step is left, even before the name is
            // given.
            Assert.True(User.IsStoryPassed("new_player_1"));

            GiveName("Anna Lee");
            Assert.Equal("Anna Lee", User.GetUserName());
            Assert.Equal(Shown("TID_STORY_CONTENT_3"), StepText());
            // The booster count is read before the step that gives the item, so the +1 below
            // measures only the story's gift.
            int boosters = User.m3UserData.GetBoosterCount("pre_double_bomb");
            Tap("ZStoryDialogBase.OnNext");
            Assert.Equal("Main_Story_Item_Dialog", Top);
            Assert.Equal(Shown("TID_BOOSTER_PRE_DOUBLE_BOMB"), ZUIManager.Instance.GetTop().GetComponent<ZStoryItemDialog>().titleLabel.text);
            Assert.Equal(boosters + 1, User.m3UserData.GetBoosterCount("pre_double_bomb"));
            Assert.True(User.IsStoryPassed("new_player_2"));
            Assert.False(ZGameRuntime.Instance.GetLogic<ZStoryLogic>().HasStoryRunning);

            // Reloading the same save shows no story, and the booster count stays at boosters + 1,
            // so the gift is not given twice.
            GameHost.EnterMain(path, withStory: true);
            Assert.Equal("Main_Dialog", Stack);
            Assert.Equal(boosters + 1, User.m3UserData.GetBoosterCount("pre_double_bomb"));
        }

        [Fact]
        public void JumpToLastStepShowsTheLastStepAloneAndSkipEndsTheStoryAsPassedWithoutItsNextEvents()
        {
            GameHost.EnterMain(withStory: true);
            Send(GameEvents.StoryJumpToLastStep.Create());
            // The jump takes effect only after frames run, so two frames are stepped before the
            // stack is read.
            Player.Scenes.Frames(2);
            Assert.Equal("Main_Story_Type_0_Dialog Main_Dialog", Stack);
            Assert.Equal(Shown("TID_STORY_CONTENT_2"), StepText());

            Tap("ZStoryDialogBase.OnSkip");
            Assert.Equal("Main_Dialog", Stack);
            // The skip is stored as the passed option, read back as 10.
            Assert.Equal(10, User.GetPassedStoryOptionId("new_player_1"));
            Assert.False(ZGameRuntime.Instance.GetLogic<ZStoryLogic>().HasStoryRunning);
            Assert.Equal("", User.currentRunningStory);

            // The name, which the skipped story's end would have asked, is asked on coming home.
            ZUIManager.Instance.PopDialog("Main_Dialog");
            // Popping and pushing Main_Dialog stands in for returning to the main screen.
            ZUIManager.Instance.PushDialog("Main_Dialog");
            Assert.Equal("Main_Name_Change_Dialog", Top);
        }

        [Fact]
        public void ANameWithABadWordIsRefusedAndACleanOneIsSavedAndShownOnTheMainScreen()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path, withStory: true);
            Tap("ZStoryDialogBase.OnNext");
            Tap("ZStoryDialogBase.OnNext");

            // An empty name is refused, and the prompt shows the illegal-name text.
            GiveName("");
            Assert.Equal(Shown("TID_CODE_NAME_ILLEGAL"), GameObject.Find("PromptLabel").GetComponent<Text>().text);
            // A name containing a bad word is also refused: the dialog stays on top and the stored
            // name stays empty.
            GiveName("Bullshit");
            Assert.Equal("Main_Name_Change_Dialog", Top);
            Assert.Equal("", User.GetUserName());
            // The first name can't be left: its dialog has no close button for the back key.
            Player.Commands.Run("back");
            Assert.Equal("Main_Name_Change_Dialog", Top);

            GiveName("Lucky");
            // A valid name closes the name dialog and puts the story back on top.
            Assert.Equal("Main_Story_Type_0_Dialog", Top);
            var label = Object.FindObjectOfType<ZUserNameLabel>().GetComponent<Text>();
            Assert.Equal("Lucky", label.text);
            // The story's name is given, so the one rename of the settings is still there.
            Assert.Equal(0, User.nameChangedTimes);

            // Reloading the same save shows the name was stored, not just displayed.
            GameHost.EnterMain(path, withStory: true);
            Assert.Equal("Lucky", Object.FindObjectOfType<ZUserNameLabel>().GetComponent<Text>().text);
        }

        [Fact]
        public void TheRenameFromTheSettingsIsCountedAndARandomNameComesFromTheNameTable()
        {
            GameHost.EnterMain();
            // The settings dialog is opened by its event, without any story.
            Send(ZGameEventBase<GameEvents.ShowSettingDialog>.Create());
            Tap("ZMainSettingDialog.OnChangeName");
            var dialog = ZUIManager.Instance.GetTop() as ZMainNameChangeDialog;
            // Unlike the name dialog the story asks for, this one shows a close button.
            Assert.True(dialog.closeButton.activeSelf);
            Tap("ZMainNameChangeDialog.OnRandomName");
            var names = new List<string>();
            // Names from every entry's strCol are gathered, because the random pick can come from
            // any entry.
            foreach (var entry in ZTableManager.Instance.GetPlayerName().entries)
                names.AddRange(entry.strCol);
            Assert.Contains(dialog.nameInput.text, names);

            Tap("ZMainNameChangeDialog.OnConfirm");
            Assert.Equal(dialog.nameInput.text, User.GetUserName());
            // A rename from the settings raises the counter from 0 to 1.
            Assert.Equal(1, User.nameChangedTimes);
        }

        [Fact]
        public void TheStoryOptionStartsTheTutorialWhoseStepsEndOnTheirTriggersAndWhichIsThenPassed()
        {
            GameHost.EnterMain(withStory: true);
            Tap("ZStoryDialogBase.OnNext");
            Tap("ZStoryDialogBase.OnNext");
            GiveName("Anna");
            // The option is pressed by its translated label.
            Assert.Equal("", Player.Commands.Run("press " + Shown("TID_STORY_OPTION_PLAY")));
            Assert.Equal("Main_Story_Item_Dialog", Top);
            Assert.True(ZGameRuntime.Instance.IsIntroRunning());
            Assert.Equal("FirstLevel", ZGameRuntime.Instance.GetIntroRunningGroup());
            Assert.Equal("tap_play", ZGameRuntime.Instance.GetIntroRunningStepName());
            // While the tap_play step runs, the mask is active.
            Assert.True(ZGameRuntime.Instance.IsIntroMaskActive());
            Tap("ZStoryItemDialog.OnClose");
            // Closing the item dialog and tapping the match-3 button moves the tutorial to
            // start_level, and the mask goes away.
            Tap("ZMainDialog.OnMatch3");
            Assert.Equal("start_level", ZGameRuntime.Instance.GetIntroRunningStepName());
            Assert.False(ZGameRuntime.Instance.IsIntroMaskActive());
            // A trigger for the Game_Dialog push ends the last step, and the FirstLevel group is
            // then recorded as passed.
            Send(GameEvents.IntroTrigger.DialogPush("Game_Dialog"));
            Assert.False(ZGameRuntime.Instance.IsIntroRunning());
            Assert.True(User.IsFTEPassed(ZIntroManager.Group.FirstLevel));

            // Once passed, the group does not start again on its trigger.
            Send(GameEvents.FteTriggerNextOne.Create("FirstLevel"));
            Assert.False(ZGameRuntime.Instance.IsIntroRunning());
        }

        [Fact]
        public void SwapsAreFreeOutsideTheTutorialAndAForcedFinishEndsItAsPassed()
        {
            GameHost.EnterMain(withStory: true);
            // valid stays null until the callback runs. Assert.True fails on null, so this also
            // checks that the callback ran before Send returned.
            bool? valid = null;
            var coords = new List<TaldaVel.ZCoordinate> { new TaldaVel.ZCoordinate(0, 0), new TaldaVel.ZCoordinate(0, 1) };
            Send(GameEvents.IsCoordsValidInFTE.Create(coords, ok => valid = ok));
            Assert.True(valid);

            // On a fresh save FirstLevel is not yet passed, so its trigger starts it.
            Send(GameEvents.FteTriggerNextOne.Create("FirstLevel"));
            Assert.True(ZGameRuntime.Instance.IsIntroRunning());
            Send(GameEvents.FteForceFinishAll.Create());
            Assert.False(ZGameRuntime.Instance.IsIntroRunning());
            Assert.False(ZGameRuntime.Instance.IsIntroMaskActive());
            Assert.True(User.IsFTEPassed(ZIntroManager.Group.FirstLevel));
        }

        [Fact]
        public void AReachedFeatureShowsItsDialogOnceAndClosingItMarksTheMenuBadge()
        {
            GameHost.EnterMain();
            // The badge is cleared first, so a true value later can only come from closing the
            // dialog.
            ZMenuButtonManager.Instance.SetNewFeature(ZMenuButtonManager.MenuButtonId.DAILYTASK, false);
            // At the starting level no feature is due, so nothing pops.
            Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
            Assert.Equal("Main_Dialog", Top);

            // Finishing level 3 makes features due at the next m3_pass condition.
            Send(GameEvents.FinishM3Level.Create(3));
            Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
            Assert.Equal("Main_New_Feature_Dialog", Top);
            Assert.Equal("seven_days_login", ZTableManager.Instance.GetNewFeature().entries[0].Id);
            // This dialog is popped directly, not through its close tap.
            ZUIManager.Instance.PopDialog("Main_New_Feature_Dialog");

            Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
            var dialog = ZUIManager.Instance.GetTop() as ZMainNewFeatureDialog;
            Assert.Equal(Shown("TID_NEW_FEATURE_DAILY_QUEST"), dialog.titleLabel.text);
            Tap("ZMainNewFeatureDialog.OnClose");
            // Closing through OnClose sets the menu state and adds a NewFeature clone under the
            // daily task button.
            Assert.True(ZMenuButtonManager.Instance.GetState(ZMenuButtonManager.MenuButtonId.DAILYTASK).newFeature);
            Assert.NotNull(ZMainDialog.instance.transform.Find("DailyTaskButton/NewFeature(Clone)"));

            // With the daily quest shown once, the next m3_pass condition opens nothing.
            Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
            Assert.Equal("Main_Dialog", Top);
        }

        [Fact]
        public void AfterLoginThePopUpsShowOneAfterAnotherInTheTablesOrderEachOnceADay()
        {
            var path = GameHost.NewDataPath();
            GameHost.EnterMain(path);
            // Finishing level 4 raises the player to level 5, which the pop-up chain on the next
            // entry depends on.
            Send(GameEvents.FinishM3Level.Create(4));
            Assert.Equal(5, User.GetLevel());

            GameHost.EnterMain(path, withStory: true);
            Assert.Equal("Main_Beginner_Pack_Detail_Dialog", Top);
            Tap("ZMainBeginnerPackDetailDialog.OnClose");
            // Thirty frames let the next pop-up in the chain open after the previous one closes.
            Player.Scenes.Frames(30);
            Assert.Equal("Main_New_Feature_Dialog", Top);
            Tap("ZMainNewFeatureDialog.OnClose");
            Player.Scenes.Frames(30);
            // The seven-day dialog opens third and is popped directly.
            ZUIManager.Instance.PopDialog("Main_7days_Dialog");
            Assert.Equal("Main_Dialog", Stack);

            GameHost.EnterMain(path, withStory: true);
            // On the next entry only the new feature dialog opens again; the beginner pack and
            // seven-day dialogs do not come back.
            Assert.Equal("Main_New_Feature_Dialog", Top);
            Tap("ZMainNewFeatureDialog.OnClose");
            Player.Scenes.Frames(30);
            Assert.Equal("Main_Dialog", Stack);
        }

        [Fact]
        public void AFurnitureStoryWaitingForAGroupStartsWithThatGroupsFirstFurnitureOnly()
        {
            GameHost.EnterMain();
            // A story after the first one waits for group 102, named by its item; its count of groups is that id, never met.
            ZTableManager.Instance.LoadOneTable("item", Resources.Load<TextAsset>("Tables/0/item").text.TrimEnd().TrimEnd(']')
                + ", {\"id\": 10102, \"type\": \"furniture_group\", \"type_param\": \"102\", \"title\": \"TID_FURNITURE_GROUP_102\", \"icon\": \"blank\"}]");
            // Each table's text is trimmed and its final ']' removed, so one more object can be
            // appended and the array closed again. The added story follows new_player_1, and its
            // trigger_para names the item added above.
            ZTableManager.Instance.LoadOneTable("story", Resources.Load<TextAsset>("Tables/0/story").text.TrimEnd().TrimEnd(']')
                + ", {\"id\": \"group_102\", \"name\": \"group_102\", \"order\": 3, \"trigger\": 6, \"trigger_para\": \"10102\", \"trigger_2para\": \"\","
                + " \"pre_story_id\": \"new_player_1\", \"pre_story_option\": 0, \"skip_type\": 1, \"dialog_1\": 1}]");
            foreach (var group in new[] { "group_101", "group_102" })
            {
                // Each group's first furniture is bought and confirmed, and sixty frames let any
                // story start.
                foreach (var command in new[] { "press " + group + "/icon_button", "tap ZDecorationBuyPanel.onBuy", "press SelectPanel/furnitureGroup/1", "tap ZDecorationSelectPanel.onConfirm", "frames 60" })
                    Assert.Equal("", Player.Commands.Run(command));
                // Only the first furniture of group 102 brings up the story dialog; group 101
                // leaves Main_Dialog on top.
                Assert.Equal(group == "group_102" ? "Main_Story_Type_0_Dialog" : "Main_Dialog", Top);
            }
            // The waiting story is recorded as running under its id.
            Assert.Equal("group_102", User.currentRunningStory);
        }
    }
}
