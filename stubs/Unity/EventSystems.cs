// Stand-in for UnityEngine.EventSystems: the event system holds the current selection; no pointer
// is over the UI. No input module runs: the host sends the events it means.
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
    }

    /// <summary>
    /// Holds the selected object. Each scene of the game has one;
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

        public GameObject currentSelectedGameObject { get { return selected != null ? selected : null; } }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); if (_current == null) _current = this; }
        void OnDisable() { systems.Remove(this); if (_current == (object)this) _current = null; }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        /// <summary>The host puts no pointer (-1 the mouse, else a finger id) over the UI.</summary>
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return false; }

    }
}
