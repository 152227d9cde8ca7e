// Stand-in for frame8's scroll-rect items adapter: BaseParams, the settings a ScrollRectItemsAdapter8 is started with.
using System;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    /// <summary>
    /// The game derives its own params from this (adding its prefab). The adapter lays the items
    /// out in content, and scrolls with the ScrollRect content belongs to.
    /// </summary>
    [Serializable]
    public class BaseParams
    {
        /// <summary>The ScrollRect's content, the parent of the items.</summary>
        public RectTransform content;
    }
}
