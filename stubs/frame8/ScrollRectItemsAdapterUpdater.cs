// Stand-in for frame8's scroll-rect items adapter: the component that gives adapters (plain objects) their frames.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace frame8.Logic.Misc.Visual.UI.MonoBehaviours
{
    /// <summary>
    /// Put on the ScrollRect's object by the adapters working on it; each frame it lets them
    /// follow the scrolling, and it tells them whether the ScrollRect is being dragged.
    /// </summary>
    internal class ScrollRectItemsAdapterUpdater : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        Action updated;
        int ownerId;

        internal bool dragging { get; private set; }

        public void OnBeginDrag(PointerEventData eventData) { dragging = true; }

        public void OnEndDrag(PointerEventData eventData) { dragging = false; }

        internal void Add(Action onUpdate) { Own(); updated += onUpdate; }

        internal void Remove(Action onUpdate) { Own(); updated -= onUpdate; }

        void Update()
        {
            Own();
            updated?.Invoke();
        }

        // A copy of the object (Instantiate) gets a copy of this component, not its adapters.
        void Own()
        {
            int id = gameObject.GetInstanceID();
            if (ownerId != id) { ownerId = id; updated = null; dragging = false; }
        }
    }
}
