// Stand-in for SuperScrollView's LoopListViewItem2: the component every item of a LoopListView2 carries.
using UnityEngine;

namespace SuperScrollView
{
    /// <summary>
    /// Put on each item the list makes (or found on its template); it tells the list which item
    /// index and template it stands for while it is shown.
    /// </summary>
    public class LoopListViewItem2 : MonoBehaviour
    {
        internal int itemIndex = -1;
        internal string itemPrefabName;

        /// <summary>The list that made this item.</summary>
        public LoopListView2 ParentListView { get; internal set; }

        /// <summary>False on a new item; the game sets it once it has set the item up, and a reused item keeps it.</summary>
        public bool IsInitHandlerCalled { get; set; }

        /// <summary>The item's size along the list's axis: its height, or its width in a horizontal list.</summary>
        public float ItemSize
        {
            get
            {
                var rt = transform as RectTransform;
                if (rt == null) return 0f;
                return ParentListView != null && ParentListView.isHorizontal ? rt.rect.width : rt.rect.height;
            }
        }
    }
}
