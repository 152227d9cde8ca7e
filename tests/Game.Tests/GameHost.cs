using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game as the Player does, with a fresh save folder per test.</summary>
    public static class GameHost
    {
        public static string NewDataPath()
        {
            var path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Boot(string dataPath = null)
        {
            Application.persistentDataPath = dataPath ?? NewDataPath();
            Player.Scenes.Boot();
            Player.Scenes.Frames(5);
        }

        /// <summary>Starts the Player on the level editor's scene, as `--editor` does.</summary>
        public static void EnterEditor(string dataPath = null)
        {
            Application.persistentDataPath = dataPath ?? NewDataPath();
            Player.Scenes.Boot("Editor");
            Player.Scenes.Frames(5);
        }

        /// <summary>
        /// Boots and taps through the splash into the Main scene. The first-time stories (those the
        /// main screen and the first name start) and the tutorial are then marked passed and ended,
        /// as the debug panel's switch for them does, so the main screen is on top; withStory leaves
        /// them as a player meets them.
        /// </summary>
        public static void EnterMain(string dataPath = null, bool withStory = false)
        {
            Boot(dataPath);
            Player.Commands.Run("tap ZMainSplashDialog.OnClickPlay");
            Player.Scenes.Frames(60);
            var runtime = UnityEngine.Object.FindObjectOfType<ZGameRuntime>();
            if (withStory || runtime == null || runtime.userData == null)
                return;
            runtime.userData.DebugSetAllFTEData();
            foreach (var story in ZTableManager.Instance.GetStory().entries)
                if (story.Trigger == (int)ZStoryTriggerType.GameToHome || story.Trigger == (int)ZStoryTriggerType.RenameFteDone)
                    runtime.userData.SetStoryPassed(story.Id, 0);
            Singleton<ZEventManager>.Instance.Send(GameEvents.FteForceFinishAll.Create());
            Singleton<ZEventManager>.Instance.Send(GameEvents.StoryForceFinishAll.Create());
            Player.Scenes.Frames(1);
        }

        /// <summary>
        /// From the main screen, plays the player's level and wins it with the debug panel's instant
        /// win, then continues home, where what the win pops up is left open.
        /// </summary>
        public static void WinLevel()
        {
            Player.Commands.Run("press uiMatch3");
            Player.Commands.Run("press PlayButton");
            Player.Scenes.Frames(70);
            Player.Commands.Run("press ADSManager/CloseButton");
            Player.Scenes.Frames(60);
            if (Player.Commands.Run("press 一键过关") != "")
            {
                Player.Commands.Run("press Debug");
                Player.Commands.Run("press 一键过关");
            }
            Player.Scenes.Frames(30);
            Player.Commands.Run("press ContinueButton");
            Player.Scenes.Frames(60);
        }
    }
}
