// Stand-in for Unity's inspector attributes, Input, RectTransform, assets and small engine types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323 }

    /// <summary>Input as the host feeds it: touches, the mouse and keys held for the current frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Every mouse button query returns false in this stub, whatever the host feeds; Unity
        /// reports the real button state.
        /// </summary>
        public static bool GetMouseButtonDown(int b) { return false; }
        public static bool GetMouseButton(int b) { return false; }
        public static bool GetMouseButtonUp(int b) { return false; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static void AddTouch(Touch t) { touches.Add(t); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void EndFrame() { touches.Clear(); keysDown.Clear(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This reads and writes the plain local position, ignoring anchors and pivot; in Unity the
        /// anchored position is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The offsets are only stored values here, so setting them changes neither sizeDelta nor
        /// position; in Unity they are derived from the anchors and sizeDelta and setting them
        /// changes both.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Built from sizeDelta and pivot alone, leaving out the anchors' span of the parent that
        /// Unity adds: size (100, 100) with pivot (0.5, 0.5) gives (-50, -50, 100, 100).
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        internal void CopyRect(RectTransform o)
        {
            sizeDelta = o.sizeDelta; anchorMin = o.anchorMin; anchorMax = o.anchorMax; pivot = o.pivot;
            offsetMin = o.offsetMin; offsetMax = o.offsetMax;
        }
        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) CopyRect(r);
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Texture2D texture { get; set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; set; } = new Vector2(50, 50);
        public float pixelsPerUnit { get; set; } = 100f;
        /// <summary>
        /// Centred on the origin whatever the pivot; in Unity the bounds sit relative to the pivot,
        /// so only a centred pivot matches.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Returns an empty array here instead of encoded image bytes.
        /// </summary>
        public byte[] EncodeToJPG() { return new byte[0]; }
        /// <summary>
        /// Accepts any non-null bytes without decoding them, so width and height stay as they were;
        /// Unity returns false on data that is not an image and resizes the texture to the image it
        /// loads.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null; }
        /// <summary>
        /// Apply, ReadPixels and SetPixel do nothing in this stub, so the texture never holds
        /// pixels.
        /// </summary>
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void SetPixel(int x, int y, Color color) { }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { }
        /// <summary>
        /// The source is ignored, so the copy keeps the default white colour; Unity's copy takes
        /// over the source's shader and properties.
        /// </summary>
        public Material(Material source) { }
        public void SetFloat(string name, float value) { }
    }
    /// <summary>
    /// Returns a new shader for any name; Unity returns null when no shader of that name is found.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { name = fontname }; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent calls are the ones a prefab wires (a target object and a method with no arguments, or one int argument).</summary>
    public abstract class UnityEventBase
    {
        readonly List<(Object target, string method, int? arg)> persistent = new List<(Object, string, int?)>();
        internal void AddPersistentCall(Object target, string method, int? arg) { persistent.Add((target, method, arg)); }
        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
            {
                if (call.target == null) continue;
                var m = call.target.GetType().GetMethod(call.method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null,
                    call.arg == null ? Type.EmptyTypes : new[] { typeof(int) }, null);
                if (m != null) m.Invoke(call.target, call.arg == null ? null : new object[] { call.arg.Value });
            }
        }
        /// <summary>A copy for an instantiated object: its persistent targets mapped into the copy.</summary>
        internal UnityEventBase CloneEvent(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in persistent) copy.persistent.Add((map(call.target), call.method, call.arg));
            return copy;
        }
    }

    /// <summary>Listeners run in the order they were added.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { InvokePersistent(); foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg) { InvokePersistent(); foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    /// <summary>Holds named clips; Play records the clip as playing until its length has passed.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly System.Collections.Generic.List<AnimationState> states = new System.Collections.Generic.List<AnimationState>();
        public AnimationClip clip { get; set; }
        string playing;
        float endsAt;

        public void AddClip(AnimationClip c, string newName)
        {
            var copy = new AnimationClip { name = newName, length = c.length };
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = copy });
        }
        public AnimationClip GetClip(string n) { return states.Find(s => s.name == n)?.clip; }
        public int GetClipCount() { return states.Count; }
        public AnimationState this[string n] { get { return states.Find(s => s.name == n); } }
        public bool Play() { return clip != null ? Play(clip.name) : states.Count > 0 && Play(states[0].name); }
        public bool Play(string n)
        {
            var c = GetClip(n) ?? (clip != null && clip.name == n ? clip : null);
            if (c == null) return false;
            // The end time ignores the state's speed, so a clip at any speed counts as playing for
            // exactly its length, unlike Unity.
            playing = n; endsAt = Time.time + c.length;
            return true;
        }
        public bool Play(string n, PlayMode mode) { return Play(n); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool IsPlaying(string n) { return playing == n && Time.time < endsAt; }
        public bool isPlaying { get { return playing != null && Time.time < endsAt; } }
        public System.Collections.IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}

namespace UnityEngine
{
    public partial class WWW
    {
        /// <summary>URL-encodes the text as Unity does: spaces become '+'.</summary>
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing aloud: it holds its clip and reports playing until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        float endsAt;
        bool paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get { return clip != null && !paused && (loop || Time.time < endsAt); } }
        public void Play() { paused = false; endsAt = Time.time + (clip != null ? clip.length : 0f); }
        public void Stop() { endsAt = Time.time; paused = false; loop = false; }
        /// <summary>
        /// Pausing does not hold back the end time, so time spent paused still counts toward the
        /// clip's length; Unity resumes from where it paused.
        /// </summary>
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }
}
