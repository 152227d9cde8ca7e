// Stand-in for the Unity editor's file panels (UnityEditor.EditorUtility): the host answers a
// panel with a typed path; with no host, or an empty answer, the panel is cancelled ("").
using System;

namespace UnityEditor
{
    public static class EditorUtility
    {
        /// <summary>The host's answer to a panel: (title, folder, default name, extension) to a path, "" for cancel.</summary>
        public static Func<string, string, string, string, string> filePanel;

        public static string OpenFilePanel(string title, string directory, string extension)
        {
            return filePanel?.Invoke(title, directory, "", extension) ?? "";
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return filePanel?.Invoke(title, directory, defaultName, extension) ?? "";
        }
    }
}
