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
            Console.WriteLine("Ready. Commands: tap <Component>.<Method> [args], press <button name>, drag x y dir, touch x y, gui <label>, text <label> <value>, back, dump, frames N, quit");
            string line;
            while (!Application.quitRequested && (line = Commands.In.ReadLine()) != null)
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
        public static System.IO.TextReader In = Console.In;

        static Commands() { UnityEditor.EditorUtility.filePanel = AnswerFilePanel; }

        /// <summary>
        /// A file panel: says what it asks, and takes the next typed line as the path (empty cancels).
        /// As a panel does, it hands back a full path: a bare name is taken in the folder it opened on.
        /// </summary>
        static string AnswerFilePanel(string title, string folder, string name, string extension)
        {
            Console.WriteLine("File panel \"" + title + "\" (folder " + folder + ", ." + extension + "): type a path, or an empty line to cancel");
            var line = In.ReadLine()?.Trim() ?? "";
            return line == "" ? "" : System.IO.Path.GetFullPath(System.IO.Path.Combine(folder ?? "", line));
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
                case "pause":
                    PlayerLoop.ApplicationPause(true);
                    Scenes.Frames(1);
                    return "";
                case "resume":
                    PlayerLoop.ApplicationPause(false);
                    Scenes.Frames(1);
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
                    int nth = Nth(ref words[1]);
                    var input = nth >= 0
                        ? PlayerLoop.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.InputField>())
                            .Where(f => PathEndsWith(f.transform, words[1])).ElementAtOrDefault(nth)
                        : UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField>().LastOrDefault(f => PathEndsWith(f.transform, words[1]));
                    if (input == null)
                    {
                        GUIHost.Type(words[1], words.Length > 2 ? words[2] : "");
                        return GuiFrames();
                    }
                    input.EnterText(words.Length > 2 ? words[2] : "");
                    Scenes.Frames(1);
                    return "";
                case "back":
                    UnityEngine.Input.PressKey(KeyCode.Escape);
                    Scenes.Frames(FramesAfterInput);
                    return "";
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

        /// <summary>
        /// What a wired button does: calls the public method on the newest active instance; on the
        /// newest whose field has the given value when the component is written Component[field=value]
        /// (one of several alike buttons, e.g. ZM3BoosterBtn[boosterId=in_one_erase]).
        /// </summary>
        public static string Tap(string target, string[] args)
        {
            string field = null, value = null;
            int open = target.IndexOf('['), close = target.IndexOf(']');
            if (open > 0 && close > open && target.IndexOf('=', open) is int eq && eq > open && eq < close)
            {
                field = target.Substring(open + 1, eq - open - 1);
                value = target.Substring(eq + 1, close - eq - 1);
                target = target.Substring(0, open) + target.Substring(close + 1);
            }
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // "Component[i]" picks the i-th active instance in the order dump lists them (a row of a list).
            int index = Nth(ref typeName);
            var type = game.GetTypes().Concat(typeof(UnityEngine.Object).Assembly.GetTypes())
                .FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (type == null) return "no component " + typeName + "\n";
            Component instance;
            if (index >= 0)
                instance = PlayerLoop.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Component>()).Where(c => type.IsInstanceOfType(c))
                    .Where(c => !(c is Behaviour b) || b.enabled).ElementAtOrDefault(index);
            else
                instance = UnityEngine.Object.FindObjectsOfType<Component>()
                    .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    .Where(c => field == null || ValueOf(c, field) == value).LastOrDefault();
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
        /// ("Parent/Child", names may hold spaces), or showing that label: it is selected and its
        /// onClick runs. "name[i]" taps the i-th of them in the order dump lists them.
        /// </summary>
        public static string Press(string name)
        {
            string label = name;
            int nth = Nth(ref name);
            Func<UnityEngine.UI.Button, bool> named = b => PathEndsWith(b.transform, name) || b.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == name);
            var button = nth >= 0
                ? PlayerLoop.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.Button>()).Where(named).ElementAtOrDefault(nth)
                : UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().LastOrDefault(named);
            if (button == null) return "no active button " + label + "\n";
            button.Press();
            return "";
        }

        /// <summary>"name[i]" picks the i-th active one of that name in the order dump lists them: i, and the name left.</summary>
        static int Nth(ref string name)
        {
            int at = name.IndexOf('[');
            if (at <= 0 || !name.EndsWith("]")) return -1;
            int nth = int.Parse(name.Substring(at + 1, name.Length - at - 2), CultureInfo.InvariantCulture);
            name = name.Substring(0, at);
            return nth;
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

        static string ValueOf(Component c, string name)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public;
            var f = c.GetType().GetField(name, flags);
            var p = f == null ? c.GetType().GetProperty(name, flags) : null;
            var v = f != null ? f.GetValue(c) : p != null ? p.GetValue(c) : null;
            return v == null ? null : System.Convert.ToString(v, CultureInfo.InvariantCulture);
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
            if (ZPlatformUtils.Instance is ZPlatformUtilsEditor platform)
            {
                if (platform.scheduledNotifications.Count > 0) sb.Append("Notifications scheduled:\n");
                foreach (var n in platform.scheduledNotifications)
                    sb.Append("  ").Append(ZTimeUtils.localStart.AddSeconds(n.endTime).ToString("yyyy-MM-dd HH:mm"))
                        .Append(" (in ").Append(n.seconds).Append(" s) ").Append(n.title).Append(": ").Append(n.text).Append('\n');
                foreach (var s in platform.shares)
                    sb.Append("Shared: ").Append(s.content).Append(' ').Append(s.url).Append(' ').Append(s.image).Append('\n');
            }
            var editor = UnityEngine.Object.FindObjectOfType<TaldaVelEditor.ZEditorEraseDialog>();
            var editBoard = UnityEngine.Object.FindObjectOfType<TaldaVelEditor.ZEditorEraseMapBoard>();
            if (editor != null && editBoard != null)
            {
                // The editor's own map, as its controller keeps it: what is painted and saved.
                var controller = (TaldaVelEditor.ZEditorEraseMapController)typeof(TaldaVelEditor.ZEditorEraseDialog)
                    .GetField("_mapController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                sb.Append("Editor board:\n");
                DumpCells(controller.GetMap(), sb);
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
            DumpCells(map, sb);
        }

        static void DumpCells(TaldaVel.ZEraseMapBase map, StringBuilder sb)
        {
            var layers = map is TaldaVel.ZEraseMap game ? game.mapLayers
                : Enum.GetValues<TaldaVel.ZElementLayer>().Where(l => l != TaldaVel.ZElementLayer.NULL && l != TaldaVel.ZElementLayer.COUNT).ToArray();
            var rows = new List<string[]>();
            for (int y = map.height - 1; y >= 0; y--)
            {
                var row = new string[map.width];
                for (int x = 0; x < map.width; x++)
                {
                    var co = new TaldaVel.ZCoordinate(x, y);
                    string cell = "#";
                    if (map.GetCell(co) != null)
                    {
                        var names = layers.Select(layer => map.GetElement(co, layer)).Where(e => e != null)
                            .OrderBy(e => e.layer == TaldaVel.ZElementLayer.OBJECT ? 0 : 1).Select(e => e.name.ToString()).ToList();
                        cell = names.Count == 0 ? "." : string.Join("+", names);
                    }
                    row[x] = cell;
                }
                rows.Add(row);
            }
            int width = Math.Max(15, rows.SelectMany(r => r).Max(c => c.Length) + 2);
            sb.Append("     ");
            for (int x = 0; x < map.width; x++) sb.Append(x.ToString().PadRight(width));
            sb.Append('\n');
            for (int i = 0; i < rows.Count; i++)
                sb.Append((map.height - 1 - i).ToString().PadLeft(3)).Append("  ").Append(string.Concat(rows[i].Select(c => c.PadRight(width)))).Append('\n');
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
