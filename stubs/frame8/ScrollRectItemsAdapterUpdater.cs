// Stand-in for frame8's scroll-rect items adapter: the component that gives adapters (plain objects) their frames.
using System;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.MonoBehaviours
{
    /// <summary>Put on the ScrollRect's object by the adapters working on it; each frame it lets them follow the scrolling.</summary>
    internal class ScrollRectItemsAdapterUpdater : MonoBehaviour
    {
        Action updated;
        int ownerId;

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
            if (ownerId != id) { ownerId = id; updated = null; }
        }
    }
}
