// The host program: plays Unity's part for the game. It builds the scenes, runs the frame loop
// and takes typed commands from stdin, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const int FramesPerCommand = 30;

        public static int Main(string[] args)
        {
            Scenes.Boot();
            Scenes.Frames(FramesPerCommand);
            Console.WriteLine("Ready. Commands: tap <Component>.<Method> [args], press <button name>, dump, frames N, quit");
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try { Console.Write(Commands.Run(line)); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
            }
            Scenes.Frames(FramesPerCommand);
            return 0;
        }
    }

    public static class Commands
    {
        static readonly Assembly game = typeof(ZGameRuntime).Assembly;

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public static string Run(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "tap":
                    var result = Tap(parts[1], parts.Skip(2).ToArray());
                    PlayerLoop.FlushDestroys();
                    Scenes.Frames(1);
                    return result;
                case "press":
                    var pressed = Press(parts[1]);
                    PlayerLoop.FlushDestroys();
                    Scenes.Frames(1);
                    return pressed;
                case "frames":
                    Scenes.Frames(int.Parse(parts[1]));
                    return "";
                case "pause":
                    PlayerLoop.ApplicationPause(true);
                    Scenes.Frames(1);
                    return "";
                case "resume":
                    PlayerLoop.ApplicationPause(false);
                    Scenes.Frames(1);
                    return "";
                case "dump":
                    return Dump();
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        /// <summary>What a wired button does: calls the public method on the newest active instance.</summary>
        public static string Tap(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            var type = game.GetTypes().Concat(typeof(UnityEngine.Object).Assembly.GetTypes())
                .FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (type == null) return "no component " + typeName + "\n";
            var instance = UnityEngine.Object.FindObjectsOfType<Component>()
                .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).LastOrDefault();
            if (instance == null) return "no active " + typeName + "\n";
            var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) return "no method " + methodName + " taking " + args.Length + " arguments on " + typeName + "\n";
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            method.Invoke(instance, values);
            return "";
        }

        /// <summary>A tap on the newest active button of that name: it is selected and its onClick runs.</summary>
        public static string Press(string name)
        {
            var button = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().LastOrDefault(b => b.name == name);
            if (button == null) return "no active button " + name + "\n";
            button.Press();
            return "";
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(string)) return s;
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>The active objects with the game's components and the texts they show.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            var ui = UnityEngine.Object.FindObjectOfType<ZUIManager>();
            if (ui != null)
            {
                var stack = ui.DumpUIStack().Split('\n', StringSplitOptions.RemoveEmptyEntries).Reverse();
                sb.Append("Dialogs (top last): ").Append(string.Join(" > ", stack)).Append('\n');
                var top = ui.GetTop();
                if (top != null)
                {
                    foreach (var text in top.GetComponentsInChildren<UnityEngine.UI.Text>())
                        if (!string.IsNullOrEmpty(text.text)) sb.Append("  ").Append(text.name).Append(": ").Append(text.text).Append('\n');
                }
            }
            foreach (var root in PlayerLoop.Roots()) DumpTree(root.transform, 0, sb);
            if (ZPlatformUtils.Instance is ZPlatformUtilsEditor platform)
            {
                if (platform.scheduledNotifications.Count > 0) sb.Append("Notifications scheduled:\n");
                foreach (var n in platform.scheduledNotifications)
                    sb.Append("  ").Append(ZTimeUtils.localStart.AddSeconds(n.endTime).ToString("yyyy-MM-dd HH:mm"))
                        .Append(" (in ").Append(n.seconds).Append(" s) ").Append(n.title).Append(": ").Append(n.text).Append('\n');
                foreach (var s in platform.shares)
                    sb.Append("Shared: ").Append(s.content).Append(' ').Append(s.url).Append(' ').Append(s.image).Append('\n');
            }
            return sb.ToString();
        }

        static void DumpTree(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var names = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe).ToList();
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            if (names.Count > 0) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            sb.Append('\n');
            foreach (Transform child in t) DumpTree(child, depth + 1, sb);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case UnityEngine.UI.Text text: return "Text \"" + text.text + "\"";
                default: return c.GetType().Name;
            }
        }
    }
}
