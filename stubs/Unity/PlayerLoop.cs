// Stand-in for Unity's player loop: calls MonoBehaviour messages in Unity's order, runs
// coroutines and Invoke, and advances Time by a fixed step a frame. The host (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<TimedCall> timed = new List<TimedCall>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static int frameCount { get; private set; }

        class TimedCall
        {
            public MonoBehaviour owner; public string name; public float at, repeat; public Action action;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed && !o.isAsset).ToList(); }
        public static IEnumerable<GameObject> Roots() { return AllObjects().Where(o => o.transform.parent == null); }

        /// <summary>Forgets every object, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            foreach (var go in Roots().ToList()) DestroyNow(go);
            toDestroy.Clear();
            objects.Clear(); behaviours.Clear(); timed.Clear();
            frameCount = 0; Time.Reset(); Input.EndFrame();
            Application.Reset();
        }

        static MethodInfo Message(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var bt = t; bt != null && bt != typeof(MonoBehaviour) && m == null; bt = bt.BaseType)
                    m = bt.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, name)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            var m = Message(b.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        static void CallStartable(MonoBehaviour b, string name)
        {
            var r = Call(b, name);
            if (r is IEnumerator e) b.StartCoroutine(e);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (active) Wake(b);
                    else if (b.enabled && b.awoken) { b.StopAllCoroutines(); Call(b, "OnDisable"); }
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour m)
            {
                if (enabled) Wake(m);
                else Call(m, "OnDisable");
            }
        }

        static readonly List<Object> toDestroy = new List<Object>();

        /// <summary>Destroy takes effect at the end of the frame, as in Unity.</summary>
        internal static void DestroyLater(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

        public static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray().Reverse()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParentSilently(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                b.StopAllCoroutines();
                CancelInvoke(b, null);
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static void After(float t, Action a) { timed.Add(new TimedCall { at = Time.time + t, repeat = -1, action = a }); }
        internal static void AddInvoke(MonoBehaviour owner, string name, float t, float repeat, Action a)
        {
            timed.Add(new TimedCall { owner = owner, name = name, at = Time.time + t, repeat = repeat, action = a });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            timed.RemoveAll(c => c.owner == (object)owner && (name == null || c.name == name));
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            SceneManagement.SceneManager.RunPending();
            foreach (var b in Live()) if (!b.started) { b.started = true; CallStartable(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, after Start and before Update, while
            // Unity calls it zero or more times per frame depending on how much time has passed
            // against the fixed timestep.
            foreach (var b in Live()) Call(b, "FixedUpdate");
            foreach (var b in Live()) Call(b, "Update");
            foreach (var call in timed.Where(c => c.at <= Time.time).ToList())
            {
                if (call.owner != null && (call.owner.destroyed || !call.owner.isActiveAndEnabled)) { if (call.owner.destroyed) timed.Remove(call); continue; }
                if (call.repeat > 0) call.at += call.repeat; else timed.Remove(call);
                try { call.action(); }
                catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            }
            foreach (var b in behaviours.ToList())
                foreach (var co in b.coroutines.ToList())
                    if (!b.destroyed && b.isActiveAndEnabled) co.Step();
            foreach (var b in Live()) Call(b, "LateUpdate");
            GUIHost.BeginFrame();
            // Each behaviour gets OnGUI once per frame in this stub, while Unity calls OnGUI
            // several times per frame, once for each GUI event such as layout, repaint and input.
            foreach (var b in Live()) { GUIHost.BeginOnGUI(); Call(b, "OnGUI"); }
            GUIHost.EndFrame();
            FlushDestroys();
            Input.EndFrame();
        }

        /// <summary>
        /// Sends OnApplicationPause(paused) to every active behaviour, as Unity does when the app goes
        /// to the background (true) and comes back (false).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in Live())
            {
                MethodInfo m = null;
                for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(bool) }, null);
                if (m == null) continue;
                try { m.Invoke(b, new object[] { paused }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(b => !b.destroyed && b.awoken && b.isActiveAndEnabled).ToList();
        }

        /// <summary>Destroys the loaded scene's roots but those kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in Roots().Where(r => !r.dontDestroyOnLoad).ToList()) DestroyNow(go);
        }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting { get { return false; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps straight from 0 to 1 on Finish in this stub, while Unity reports
        /// intermediate values as the operation loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>
        /// The priority is stored but never read here, while Unity uses it to order pending async
        /// operations.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    /// <summary>A running coroutine: a stack of nested enumerators.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        bool Blocked()
        {
            switch (waiting)
            {
                case null: return false;
                case WaitForSeconds _: return Time.time < waitUntil;
                case AsyncOperation op: return !op.isDone;
                case Coroutine co: return !co.done;
                default: return false;
            }
        }

        internal void Step()
        {
            if (done || Blocked()) return;
            waiting = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (cur is CustomYieldInstruction cy) { if (cy.keepWaiting) { stack.Push(new WaitLoop(cy)); } return; }
                if (cur is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
                waiting = cur;
                return;
            }
            Finish();
        }

        void Finish() { done = true; owner.coroutines.Remove(this); }

        class WaitLoop : IEnumerator
        {
            readonly CustomYieldInstruction y;
            public WaitLoop(CustomYieldInstruction y) { this.y = y; }
            public object Current { get { return null; } }
            public bool MoveNext() { return y.keepWaiting; }
            public void Reset() { }
        }
    }

    /// <summary>Copies an object tree as Instantiate does; references inside the tree point to the copies.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map, true);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            copy.transform.localPosition = original.transform.localPosition;
            bool activeWanted = original.activeSelf;
            copy.transform.SetParentSilently(parent);
            copy.name = original.name + "(Clone)";
            Wiring.Wire(copy);
            copy.SetActive(activeWanted);
            return copy;
        }

        static GameObject CopyTree(GameObject o, Dictionary<Object, Object> map, bool root)
        {
            var go = new GameObject(o.name);
            // Inactive while copying, so no component wakes before the whole tree (and its wiring)
            // exists; the root's SetActive in Clone wakes them all, parents first.
            go.SetActiveSilently(false);
            go.layer = o.layer; go.tag = o.tag;
            map[o] = go;
            if (o.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            var t = go.transform;
            t.localPosition = o.transform.localPosition; t.localRotation = o.transform.localRotation; t.localScale = o.transform.localScale;
            if (t is RectTransform rt && o.transform is RectTransform ort) rt.CopyRect(ort);
            map[o.transform] = t;
            foreach (var c in o.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)c.CloneShallow();
                Unserialized(cc);
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
                PlayerLoop.ComponentAdded(cc);
            }
            foreach (var child in o.transform.children)
            {
                var cg = CopyTree(child.gameObject, map, false);
                cg.transform.SetParentSilently(t);
            }
            if (!root) go.SetActiveSilently(o.activeSelf);
            return go;
        }

        /// <summary>
        /// The game's fields that Unity does not serialize (private ones without [SerializeField],
        /// [NonSerialized] or readonly ones, dictionaries, sets, delegates) start in the copy as a new
        /// instance has them: Instantiate constructs the copy and copies only serialized fields.
        /// </summary>
        static void Unserialized(Component copy)
        {
            object fresh = null;
            for (var type = copy.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f)) continue;
                    fresh = fresh ?? Activator.CreateInstance(copy.GetType(), true);
                    f.SetValue(copy, f.GetValue(fresh));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            var t = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return !t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v == null) continue;
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                    else if (v is Events.UnityEventBase ev) f.SetValue(c, ev.CloneEvent(o => o != null && map.TryGetValue(o, out var n) ? n : o));
                    else if (v is Array || v is IList && v.GetType().IsGenericType || Nested(v.GetType())) f.SetValue(c, Copy(v, map, 0));
                }
            }
        }

        /// <summary>
        /// A serialized value as the copy holds it: engine objects inside the tree point to the copies,
        /// and arrays, lists and the game's [Serializable] classes and structs are copied, as Unity
        /// copies serialized data rather than sharing it.
        /// </summary>
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (depth > 10) return v;
            var type = v.GetType();
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Copy(na.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in list) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (!Nested(type)) return v;
            // A boxed struct read from a field is already a copy; a class is copied member by member.
            var copy = type.IsValueType ? v : memberwiseClone.Invoke(v, null);
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(copy, Copy(f.GetValue(copy), map, depth + 1));
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A [Serializable] class or struct of the game's own (not the engine's or the runtime's).</summary>
        static bool Nested(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum && !typeof(Delegate).IsAssignableFrom(type)
                && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(object).Assembly;
        }
    }
}
