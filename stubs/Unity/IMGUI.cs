// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility, GUIStyle, GUISkin,
// GUIContent), drawn by OnGUI each frame. Nothing is drawn and layout holds no pixels: each control
// is recorded as the frame draws it (GUIHost.Screen shows the last frame's), and answers the host's
// input, as a click or typing would: a control labelled as the host pressed is clicked on the next
// frame it is drawn, and a text field takes the text typed for the name of the label drawn before it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public Font font;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            font = other.font;
            normal.textColor = other.normal.textColor;
        }
        public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
        /// <summary>A style named by a string is the skin's style of that name.</summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = "box", button = "button", label = "label", textField = "textfield", textArea = "textarea",
            toggle = "toggle", window = "window", horizontalSlider = "horizontalslider", horizontalSliderThumb = "horizontalsliderthumb",
            verticalScrollbar = "verticalscrollbar", horizontalScrollbar = "horizontalscrollbar", scrollView = "scrollview";
        public Font font;
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(string text, string tooltip) : this(text) { this.tooltip = tooltip ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) : this(text) { this.image = image; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    /// <summary>
    /// The host's side of the GUI: the input it gives (a press of a labelled control, text typed
    /// into a named field) and the controls the last frame drew.
    /// </summary>
    public static class GUIHost
    {
        class Request { public string name; public bool text; public string value; public bool done; }

        static readonly List<Request> pending = new List<Request>();
        static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
        static readonly List<string> lines = new List<string>();
        static readonly Stack<int> groups = new Stack<int>();
        static readonly Stack<bool> horizontal = new Stack<bool>();
        static string lastScreen = "";
        static int groupSerial, lineGroup = -1, controlCount;
        static string lastLabel = "";

        /// <summary>Presses the control labelled name (a button, toggle or toolbar item) on the next frame.</summary>
        public static void Press(string name) { pending.Add(new Request { name = name }); }

        /// <summary>Types value into the text field named name (the label drawn before it) on the next frame.</summary>
        public static void Type(string name, string value) { pending.Add(new Request { name = name, text = true, value = value ?? "" }); }

        /// <summary>The input given since the last frame that no drawn control took; it is dropped.</summary>
        public static List<string> TakeUnused()
        {
            var unused = pending.Where(r => !r.done).Select(r => r.name).ToList();
            pending.Clear();
            return unused;
        }

        /// <summary>The controls the last frame drew, one line per row: [button], [x] toggle, (a|*b*|c) toolbar, name=[text].</summary>
        public static string Screen { get { return lastScreen; } }

        /// <summary>Called by the frame loop before the frame's OnGUI calls.</summary>
        internal static void BeginFrame()
        {
            seen.Clear(); lines.Clear(); groups.Clear(); horizontal.Clear();
            lineGroup = -1; controlCount = 0; lastLabel = "";
            GUI.ResetState();
        }

        /// <summary>Called by the frame loop after the frame's OnGUI calls.</summary>
        internal static void EndFrame()
        {
            lastScreen = lines.Count == 0 ? "" : string.Join("\n", lines) + "\n";
            pending.RemoveAll(r => r.done);
        }

        /// <summary>Called before each OnGUI call: its layout starts afresh, as Unity's does.</summary>
        internal static void BeginOnGUI()
        {
            groups.Clear(); horizontal.Clear(); lineGroup = -1; lastLabel = "";
            GUI.ResetState();
        }

        internal static void Begin(bool isHorizontal)
        {
            groups.Push(++groupSerial);
            horizontal.Push(isHorizontal);
        }

        internal static void End()
        {
            if (groups.Count == 0) throw new InvalidOperationException("EndLayoutGroup: BeginLayoutGroup must be called first.");
            groups.Pop(); horizontal.Pop();
        }

        internal static Rect lastRect { get; private set; }

        static void Show(string text)
        {
            int group = horizontal.Count > 0 && horizontal.Peek() ? groups.Peek() : -1;
            if (group != -1 && group == lineGroup && lines.Count > 0) lines[lines.Count - 1] += "  " + text;
            else lines.Add(new string(' ', 2 * groups.Count) + text);
            lineGroup = group;
            lastRect = new Rect(0, 20 * controlCount++, 100, 20);
        }

        /// <summary>The name's count this frame among controls of one kind: the second "OK" is "OK#2".</summary>
        static int Count(string kind, string name)
        {
            var key = kind + "\n" + name;
            seen.TryGetValue(key, out var n);
            seen[key] = ++n;
            return n;
        }

        static Request Take(bool text, string name, int count)
        {
            foreach (var r in pending)
            {
                if (r.done || r.text != text) continue;
                if (r.name == name && count == 1 || r.name == name + "#" + count)
                {
                    r.done = true;
                    return r;
                }
            }
            return null;
        }

        internal static void Label(string text)
        {
            lastLabel = text ?? "";
            Show(lastLabel);
        }

        internal static bool Button(string text)
        {
            text = text ?? "";
            lastLabel = text;
            Show("[" + text + "]");
            return Take(false, text, Count("press", text)) != null;
        }

        internal static bool Toggle(bool value, string text)
        {
            text = text ?? "";
            lastLabel = text;
            bool pressed = Take(false, text, Count("press", text)) != null;
            if (pressed) { value = !value; GUI.changed = true; }
            Show((value ? "[x] " : "[ ] ") + text);
            return value;
        }

        internal static int Toolbar(int selected, string[] texts)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
                if (Take(false, texts[i], Count("press", texts[i])) != null && result == selected) { result = i; GUI.changed = true; }
            if (selected >= 0 && selected < texts.Length) lastLabel = texts[selected];
            Show("(" + string.Join("|", texts.Select((t, i) => i == result ? "*" + t + "*" : t)) + ")");
            return result;
        }

        internal static string TextField(string value)
        {
            int n = Count("text", lastLabel);
            var typed = Take(true, lastLabel, n);
            if (typed != null) { value = typed.value; GUI.changed = true; }
            value = value ?? "";
            Show((n == 1 ? lastLabel : lastLabel + "#" + n) + "=[" + value + "]");
            return value;
        }

        internal static float Slider(float value)
        {
            Show("<" + value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + ">");
            return value;
        }
    }

    public static class GUI
    {
        static GUISkin defaultSkin, current;
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static GUISkin skin
        {
            get { return current ?? (defaultSkin ?? (defaultSkin = new GUISkin { name = "default" })); }
            set { current = value; }
        }

        internal static void ResetState()
        {
            current = null; color = Color.white; backgroundColor = Color.white; contentColor = Color.white;
            enabled = true; changed = false;
        }

        public static bool Button(Rect position, string text) { return GUIHost.Button(text); }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUIHost.Label(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIHost.Label(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUIHost.Label(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUIHost.Button(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUIHost.Toggle(value, text); }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUIHost.Toolbar(selected, texts); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUIHost.TextField(text); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUIHost.Slider(value); }

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { GUIHost.Begin(true); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUIHost.Begin(true); }
        public static void EndHorizontal() { GUIHost.End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { GUIHost.Begin(false); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUIHost.Begin(false); }
        public static void EndVertical() { GUIHost.End(); }
        public static void BeginArea(Rect screenRect) { GUIHost.Begin(false); }
        public static void EndArea() { GUIHost.End(); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { GUIHost.Begin(false); return scrollPosition; }
        public static void EndScrollView() { GUIHost.End(); }
    }

    public static class GUILayoutUtility
    {
        /// <summary>The last control's place: a nominal row, since layout holds no pixels.</summary>
        public static Rect GetLastRect() { return GUIHost.lastRect; }
    }
}
