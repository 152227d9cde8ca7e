// Stand-in for UnityEngine.EventSystems: the event system holds the current selection and which
// pointers the host says are over the UI; ExecuteEvents delivers pointer events to the handlers a
// GameObject's components implement. No input module runs: the host sends the events it means.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI's components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        /// <summary>-1 the mouse, else a finger id.</summary>
        public int pointerId { get; set; } = -1;
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    /// <summary>
    /// Holds the selected object and which pointers are over the UI. Each scene of the game has one;
    /// when none is enabled as the game asks for <see cref="current"/>, one is made on a kept root
    /// object named "EventSystem".
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem _current;

        public static EventSystem current
        {
            get
            {
                if (_current == null) _current = systems.Find(s => s != null && s.isActiveAndEnabled);
                if (_current == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    _current = go.AddComponent<EventSystem>();
                }
                return _current;
            }
            set { _current = value; }
        }

        GameObject selected;
        readonly Dictionary<int, GameObject> over = new Dictionary<int, GameObject>();

        public GameObject currentSelectedGameObject { get { return selected != null ? selected : null; } }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); if (_current == null) _current = this; }
        void OnDisable() { systems.Remove(this); if (_current == (object)this) _current = null; }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        /// <summary>Whether the host has put that pointer (-1 the mouse, else a finger id) over an active UI object.</summary>
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return over.TryGetValue(pointerId, out var go) && go != null && go.activeInHierarchy; }

        /// <summary>The host's part: the UI object a pointer is over now, or null when it is over none.</summary>
        public void SetPointerOver(int pointerId, GameObject go) { if (go == null) over.Remove(pointerId); else over[pointerId] = go; }
    }

    /// <summary>Calls a handler interface on the components of an object, as the input module does.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(d as PointerEventData);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(d as PointerEventData);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(d as PointerEventData);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(d as PointerEventData);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(d as PointerEventData);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(d as PointerEventData);

        /// <summary>Calls the handler on every enabled component of an active target that implements T; true if one did.
        /// An exception in a handler is logged, as in Unity.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>())
            {
                if (!(c is T h) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                any = true;
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        /// <summary>Sends the event to the nearest object, from root up through its parents, that handles it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
    }
}
