// Stand-in for Unity's engine services: Time, Debug, PlayerPrefs, Application, Screen, Input,
// Resources and SceneManager, answered from the host's settings and the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed step every frame advances the clock by.</summary>
        public const float Step = 1f / 30f;
        public static float time { get; private set; }
        /// <summary>
        /// The clock advances a fixed Step (1/30 s) times timeScale per frame, where Unity measures
        /// each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Step;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get { return PlayerLoop.frameCount; } }
        /// <summary>
        /// realtimeSinceStartup also grows by the fixed Step each frame, not by wall-clock time as
        /// in Unity.
        /// </summary>
        internal static void Advance() { time += deltaTime; realtimeSinceStartup += Step; }
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; timeScale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        static void Emit(LogType type, string text)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) { Emit(LogType.Log, message?.ToString() ?? "Null"); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Emit(LogType.Warning, message?.ToString()); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Emit(LogType.Error, message?.ToString()); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Emit(LogType.Exception, e?.ToString()); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Tells each listener of a message; one that throws is reported on the console and the
        /// others still hear it, as Unity keeps logging when a log callback fails.
        /// </summary>
        internal static void Raise(string text, LogType type)
        {
            if (logMessageReceived == null) return;
            foreach (LogCallback listener in logMessageReceived.GetInvocationList())
            {
                // Listeners always get an empty stack trace, where Unity passes the message's
                // stack trace.
                try { listener(text, "", type); }
                catch (Exception e) { Console.WriteLine("Exception in a log callback: " + e.Message); }
            }
        }

        static string Setting(string env, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(v) ? Path.Combine(AppContext.BaseDirectory, fallback) : v;
        }
        /// <summary>GAME_DATA_PATH, or PersistentData beside the program.</summary>
        public static string persistentDataPath
        {
            // Unlike Unity, where persistentDataPath is read-only, this property can be set, and
            // reading it creates the directory.
            get { var p = _dataPath ?? Setting("GAME_DATA_PATH", "PersistentData"); Directory.CreateDirectory(p); return p; }
            set { _dataPath = value; }
        }
        static string _dataPath;
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
        /// <summary>
        /// Platform and editor flags are fixed values here, where Unity reports the running
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Version, identifier and product name are constants here, not taken from player settings
        /// as in Unity.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.game.home"; } }
        public static string productName { get { return "Game"; } }
        public static int targetFrameRate { get; set; } = 30;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// The device's network as GAME_NETWORK names it: "wifi" (reachable over a local area
        /// network), "carrier" (over mobile data), anything else or unset not reachable.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkSetting();
        static NetworkReachability NetworkSetting()
        {
            switch ((Environment.GetEnvironmentVariable("GAME_NETWORK") ?? "").Trim().ToLowerInvariant())
            {
                case "wifi": return NetworkReachability.ReachableViaLocalAreaNetwork;
                case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
                default: return NetworkReachability.NotReachable;
            }
        }
        /// <summary>Set by Quit; the host ends its loop when it sees it.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Quit only sets quitRequested and logs, while the host ends its loop; Unity's editor
        /// ignores Quit.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>
        /// The URL is recorded and logged, not opened as in Unity.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        internal static void Reset() { quitRequested = false; openedUrls.Clear(); logMessageReceived = null; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || path != file)
                {
                    file = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        /// <summary>
        /// Every set writes the whole JSON file at once, where Unity writes PlayerPrefs to disk
        /// only on Save or quit.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
        }
        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values)); }
        /// <summary>Drops the cached values, so the next read comes from the file.</summary>
        public static void Reload() { values = null; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 160f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        /// <summary>
        /// The safe area is always the full screen here, where Unity reports the device's actual
        /// safe area.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }


    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        internal static TextAsset FromBytes(byte[] data)
        {
            return new TextAsset { bytes = data, text = System.Text.Encoding.UTF8.GetString(data) };
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Loads from the Resources folder: GAME_RESOURCES, or Resources beside the program.</summary>
    public static class Resources
    {
        public static string root
        {
            get { return _root ?? (Environment.GetEnvironmentVariable("GAME_RESOURCES") is string s && s.Length > 0 ? s : Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { _root = value; }
        }
        static string _root;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Makes a prefab's object tree from a .prefab file; set by the UI part of the stand-in.</summary>
        public static Func<string, GameObject> prefabReader;

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            var obj = Read(path, type);
            if (obj != null) { obj.name = Path.GetFileName(path); cache[key] = obj; }
            return obj;
        }
        public static void ClearCache() { cache.Clear(); }

        static Object Read(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            var name = Path.GetFileName(path);
            var blank = Placeholder(type, path);
            if (blank != null || !Directory.Exists(dir)) return blank;
            var files = Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta")).ToArray();
            var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
            if ((type == typeof(GameObject) || type == typeof(Object)) && prefab != null && prefabReader != null)
                return prefabReader(prefab);
            if (typeof(Component).IsAssignableFrom(type) && prefab != null && prefabReader != null)
                return prefabReader(prefab).GetComponent(type);
            var text = files.FirstOrDefault(f => f.EndsWith(".json") || f.EndsWith(".txt") || f.EndsWith(".bytes") || f.EndsWith(".xml") || f.EndsWith(".csv"));
            if ((type == typeof(TextAsset) || type == typeof(Object)) && text != null) return TextAsset.FromBytes(File.ReadAllBytes(text));
            return null;
        }

        /// <summary>Art is a blank placeholder object of the asked type.</summary>
        static Object Placeholder(Type type, string path)
        {
            if (type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)) return null;
            // Types other than text, GameObject, components and Object get Wiring.Blank without
            // any file lookup, where Unity returns null when no asset exists at the path.
            return Wiring.Blank(type);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            // The request is finished before it is returned, where Unity completes the load over
            // later frames.
            r.Finish();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
        public static Object GetBuiltinResource(Type type, string path) { return Wiring.Blank(type); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get { return SceneManager.activeName; } }
        /// <summary>
        /// Every Scene value is valid and bears the active scene's name, unlike Unity's per-scene
        /// handles.
        /// </summary>
        public bool IsValid() { return true; }
    }

    public static class SceneManager
    {
        /// <summary>The host's scene builder: makes the named scene's root objects.</summary>
        public static Action<string> sceneBuilder;
        internal static string activeName = "";
        static readonly List<(string, LoadSceneMode, AsyncOperation)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((name, mode, op));
            return op;
        }

        internal static void RunPending()
        {
            var list = pending.ToList();
            pending.Clear();
            foreach (var (name, mode, op) in list)
            {
                if (mode == LoadSceneMode.Single) PlayerLoop.UnloadScene();
                activeName = name;
                sceneBuilder?.Invoke(name);
                op.Finish();
            }
        }
    }
}
