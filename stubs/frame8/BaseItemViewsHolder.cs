// Stand-in for frame8's scroll-rect items adapter: BaseItemViewsHolder, one item's object and the item index it shows.
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    /// <summary>
    /// Holds the root of one item's views. The adapter moves a holder that leaves the view to the
    /// item coming into it, changing itemIndex, and asks the game to fill it again.
    /// </summary>
    public abstract class BaseItemViewsHolder
    {
        /// <summary>The item's object, a copy of the prefab.</summary>
        public RectTransform root;

        /// <summary>The index of the item shown.</summary>
        public int itemIndex;

        /// <summary>Makes root as a copy of the prefab, for the item at itemIndex; then CollectViews, if asked.</summary>
        public virtual void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject, bool callCollectViews)
        {
            root = (RectTransform)Object.Instantiate(rootPrefab.gameObject).transform;
            if (activateRootGameObject) root.gameObject.SetActive(true);
            this.itemIndex = itemIndex;
            if (callCollectViews) CollectViews();
        }

        /// <summary>Finds the item's views under root; a holder with views of its own overrides it.</summary>
        public virtual void CollectViews() { }
    }
}
