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

        /// <summary>Boots and taps through the splash into the Main scene.</summary>
        public static void EnterMain(string dataPath = null)
        {
            Boot(dataPath);
            Player.Commands.Run("tap ZMainSplashDialog.OnClickPlay");
            Player.Scenes.Frames(60);
        }
    }
}
