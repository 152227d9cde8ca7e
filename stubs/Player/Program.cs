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

        /// <summary>`--editor` starts the level editor's scene instead of the game.</summary>
        public static int Main(string[] args)
        {
            Scenes.Boot(args.Contains("--editor") ? "Editor" : "Splash");
            Scenes.Frames(FramesPerCommand);
            Console.WriteLine("Ready. Commands: tap <Component>.<Method> [args], press <button name>, drag x y dir, touch x y, gui <label>, text <label> <value>, dump, frames N, quit");
            string line;
            while (!Application.quitRequested && (line = Commands.Input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try { Console.Write(Commands.Run(line)); }
                catch (Exception e) { Console.WriteLine("error: " + (Environment.GetEnvironmentVariable("PLAYER_TRACE") != null ? (e.InnerException ?? e).ToString() : (e.InnerException ?? e).Message)); }
            }
            Scenes.Frames(FramesPerCommand);
            return 0;
        }
    }

    public static class Commands
    {
        static readonly Assembly game = typeof(ZGameRuntime).Assembly;

        /// <summary>Where typed lines come from; a file panel the game opens reads its path from here too.</summary>
        public static System.IO.TextReader Input = Console.In;

        static Commands() { UnityEditor.EditorUtility.filePanel = AnswerFilePanel; }

        /// <summary>A file panel: says what it asks, and takes the next typed line as the path (empty cancels).</summary>
        static string AnswerFilePanel(string title, string folder, string name, string extension)
        {
            Console.WriteLine("File panel \"" + title + "\" (folder " + folder + ", ." + extension + "): type a path, or an empty line to cancel");
            return Input.ReadLine()?.Trim() ?? "";
        }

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
                    var pressed = Press(line.Substring(line.IndexOf(' ') + 1).Trim());
                    PlayerLoop.FlushDestroys();
                    Scenes.Frames(1);
                    return pressed;
                case "frames":
                    Scenes.Frames(int.Parse(parts[1]));
                    return "";
                case "drag":
                    return Drag(int.Parse(parts[1]), int.Parse(parts[2]), parts[3]);
                case "touch":
                    return Touch(int.Parse(parts[1]), int.Parse(parts[2]));
                case "gui":
                    GUIHost.Press(Rest(line, 1));
                    return GuiFrames();
                case "text":
                    var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    GUIHost.Type(words[1], words.Length > 2 ? words[2] : "");
                    return GuiFrames();
                case "dump":
                    return Dump();
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        static string Rest(string line, int words)
        {
            return line.Split(' ', words + 1, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(words) ?? "";
        }

        /// <summary>The frame that hands the GUI its input, and one more that draws what followed.</summary>
        static string GuiFrames()
        {
            Scenes.Frames(1);
            var unused = GUIHost.TakeUnused();
            Scenes.Frames(1);
            return unused.Count == 0 ? "" : "no control named " + string.Join(", ", unused) + " on screen\n";
        }

        /// <summary>What a wired button does: calls the public method on the newest active instance.</summary>
        public static string Tap(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // "Component[i]" picks the i-th active instance in the order dump lists them (a row of a list).
            int index = -1, bracket = typeName.IndexOf('[');
            if (bracket > 0 && typeName.EndsWith("]"))
            {
                index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2), CultureInfo.InvariantCulture);
                typeName = typeName.Substring(0, bracket);
            }
            var type = game.GetTypes().Concat(typeof(UnityEngine.Object).Assembly.GetTypes())
                .FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (type == null) return "no component " + typeName + "\n";
            Component instance;
            if (index >= 0)
                instance = PlayerLoop.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Component>()).Where(c => type.IsInstanceOfType(c))
                    .Where(c => !(c is Behaviour b) || b.enabled).ElementAtOrDefault(index);
            else
                instance = UnityEngine.Object.FindObjectsOfType<Component>()
                    .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).LastOrDefault();
            if (instance == null) return "no active " + typeName + (index >= 0 ? "[" + index + "]" : "") + "\n";
            var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) return "no method " + methodName + " taking " + args.Length + " arguments on " + typeName + "\n";
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            method.Invoke(instance, values);
            return "";
        }

        /// <summary>
        /// A tap on the newest active button of that name, or whose path ends with the given one
        /// ("Parent/Child", names may hold spaces): it is selected and its onClick runs.
        /// </summary>
        public static string Press(string name)
        {
            var button = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().LastOrDefault(b => PathEndsWith(b.transform, name));
            if (button == null) return "no active button " + name + "\n";
            button.Press();
            return "";
        }

        static bool PathEndsWith(Transform t, string path)
        {
            var names = path.Split('/');
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != names[i]) return false;
            return true;
        }

        /// <summary>A finger on board cell (x, y) swiping one cell towards dir (up, down, left, right).</summary>
        public static string Drag(int x, int y, string dir)
        {
            var board = UnityEngine.Object.FindObjectOfType<TaldaVel.ZEraseMapBoard>();
            if (board == null) return "no board\n";
            int dx = 0, dy = 0;
            switch (dir.ToLowerInvariant())
            {
                case "up": case "top": dy = 1; break;
                case "down": case "bottom": dy = -1; break;
                case "left": dx = -1; break;
                case "right": dx = 1; break;
                default: return "no direction " + dir + " (up, down, left, right)\n";
            }
            Vector2 from = CellOnScreen(board, x, y), to = CellOnScreen(board, x + dx, y + dy);
            Finger(from, TouchPhase.Began);
            Finger(Vector2.Lerp(from, to, 0.5f), TouchPhase.Moved);
            Finger(to, TouchPhase.Moved);
            Finger(to, TouchPhase.Ended);
            Scenes.Frames(FramesAfterInput);
            return "";
        }

        /// <summary>A finger tapping board cell (x, y).</summary>
        public static string Touch(int x, int y)
        {
            var board = UnityEngine.Object.FindObjectOfType<TaldaVel.ZEraseMapBoard>();
            if (board == null) return "no board\n";
            Vector2 at = CellOnScreen(board, x, y);
            Finger(at, TouchPhase.Began);
            Finger(at, TouchPhase.Ended);
            Scenes.Frames(FramesAfterInput);
            return "";
        }

        const int FramesAfterInput = 30;

        static Vector2 CellOnScreen(TaldaVel.ZEraseMapBoard board, int x, int y)
        {
            return Singleton<ZUICamera>.Instance.UICamera.WorldToScreenPoint(board.Coordinate2WordPos(new TaldaVel.ZCoordinate(x, y)));
        }

        /// <summary>One frame with the first finger at position in the given phase.</summary>
        static void Finger(Vector2 position, TouchPhase phase)
        {
            UnityEngine.Input.AddTouch(new Touch { fingerId = 0, position = position, phase = phase });
            Scenes.Frames(1);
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
                    if (top is TaldaVel.ZEraseGameDialog) DumpBoard(sb);
                }
            }
            foreach (var root in PlayerLoop.Roots()) DumpTree(root.transform, 0, sb);
            foreach (var board in UnityEngine.Object.FindObjectsOfType<TaldaVel.ZEraseMapBoard>())
            {
                var cam = ZUICamera.Instance.UICamera;
                var grid = board.currentMapGrid;
                Vector2 first = cam.WorldToScreenPoint(board.Coordinate2WordPos(new TaldaVel.ZCoordinate(0, 0)));
                Vector2 next = cam.WorldToScreenPoint(board.Coordinate2WordPos(new TaldaVel.ZCoordinate(1, 0)));
                sb.Append("Board ").Append(grid.width).Append('x').Append(grid.height).Append(": cell (0,0) at screen (")
                    .Append(Mathf.RoundToInt(first.x)).Append(", ").Append(Mathf.RoundToInt(first.y)).Append("), cells ")
                    .Append(Mathf.RoundToInt(next.x - first.x)).Append(" px apart (x right, y up)\n");
            }
            if (GUIHost.Screen.Length > 0) sb.Append("GUI:\n").Append(GUIHost.Screen);
            return sb.ToString();
        }

        /// <summary>
        /// The running board, top row first: each cell's piece, with the layers over or under it
        /// after a '+'; '#' is no cell, '.' a cell with nothing in it. Rows and columns are
        /// numbered as drag and touch take them.
        /// </summary>
        static void DumpBoard(StringBuilder sb)
        {
            var controller = Singleton<TaldaVel.ZEraseManager>.Instance.eraseController;
            var map = controller == null ? null : controller.eraseMap;
            if (map == null) return;
            var runtime = controller.eraseRuntime;
            sb.Append("Board (").Append(runtime.mode == TaldaVel.ZMapMode.TIME ? "time" : "moves").Append(" left ")
                .Append(runtime.mode == TaldaVel.ZMapMode.TIME ? (int)runtime.timeLeft : runtime.moveLeft)
                .Append(controller.isWaitingForInput ? ", waiting for input" : "").Append("):\n");
            const int width = 15;
            sb.Append("     ");
            for (int x = 0; x < map.width; x++) sb.Append(x.ToString().PadRight(width));
            sb.Append('\n');
            for (int y = map.height - 1; y >= 0; y--)
            {
                sb.Append(y.ToString().PadLeft(3)).Append("  ");
                for (int x = 0; x < map.width; x++)
                {
                    var co = new TaldaVel.ZCoordinate(x, y);
                    string cell = "#";
                    if (map.GetCell(co) != null)
                    {
                        var names = map.mapLayers.Select(layer => map.GetElement(co, layer)).Where(e => e != null)
                            .OrderBy(e => e.layer == TaldaVel.ZElementLayer.OBJECT ? 0 : 1).Select(e => e.name.ToString()).ToList();
                        cell = names.Count == 0 ? "." : string.Join("+", names);
                    }
                    sb.Append(cell.PadRight(width));
                }
                sb.Append('\n');
            }
        }

        static void DumpTree(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var names = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe).ToList();
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            if (names.Count > 0) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            sb.Append('\n');
            // The board's pieces and ground are shown as rows of names with the game dialog.
            if (go.GetComponent<TaldaVel.ZEraseMapBoard>() != null) return;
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
