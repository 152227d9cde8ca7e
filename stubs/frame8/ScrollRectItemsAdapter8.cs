// Stand-in for frame8's scroll-rect items adapter: ScrollRectItemsAdapter8, a list on a ScrollRect that makes views only for the items in view and reuses them.
using System;
using System.Collections.Generic;
using frame8.Logic.Misc.Visual.UI.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    /// <summary>
    /// The game subclasses it with its params and views holder type and gives the items' sizes,
    /// the making of a views holder and its filling. The items are laid one after another in the
    /// params' content: top to bottom, or left to right when the ScrollRect scrolls only
    /// horizontally; the content is made as long as all of them. Only items in the viewport have
    /// views: a holder leaving the view is hidden and kept, and the next item coming into view
    /// gets it (UpdateViewsHolder fills it again); new holders are made only when none is free.
    /// </summary>
    public abstract class ScrollRectItemsAdapter8<TParams, TItemViewsHolder> : IDisposable
        where TParams : BaseParams
        where TItemViewsHolder : BaseItemViewsHolder
    {
        protected TParams _Params;

        ScrollRect scrollRect;
        RectTransform viewport, content;
        bool horizontal;
        float[] starts = new float[1];
        readonly List<TItemViewsHolder> visible = new List<TItemViewsHolder>();
        readonly List<TItemViewsHolder> free = new List<TItemViewsHolder>();
        ScrollRectItemsAdapterUpdater updater;
        bool updating, smoothing;
        float smoothFrom, smoothTo, smoothTime, smoothDuration;

        /// <summary>The item's height (a vertical list) or width (a horizontal one).</summary>
        protected abstract float GetItemHeight(int index);
        protected abstract float GetItemWidth(int index);

        /// <summary>Makes a views holder, with its root, for the item; the adapter puts the root in the content.</summary>
        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

        /// <summary>Fills a holder (new or reused) with the item its itemIndex names.</summary>
        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

        /// <summary>Starts the adapter on the params' content, with no items yet.</summary>
        public virtual void Init(TParams parameters)
        {
            if (updater != null) Dispose();
            _Params = parameters;
            content = parameters == null ? null : parameters.content;
            if (content == null)
            {
                Debug.LogError(GetType().Name + ": the params have no content");
                return;
            }
            scrollRect = content.GetComponentInParent<ScrollRect>();
            viewport = scrollRect != null ? scrollRect.viewport : null;
            if (viewport == null) viewport = content.parent as RectTransform;
            if (viewport == null && scrollRect != null) viewport = scrollRect.transform as RectTransform;
            if (scrollRect != null && scrollRect.content == null) scrollRect.content = content;
            horizontal = scrollRect != null && scrollRect.horizontal && !scrollRect.vertical;
            var host = scrollRect != null ? scrollRect.gameObject : content.gameObject;
            updater = host.GetComponent<ScrollRectItemsAdapterUpdater>() ?? host.AddComponent<ScrollRectItemsAdapterUpdater>();
            updater.Add(OnUpdate);
            starts = new float[1];
            ScrollRectGeometry.SetLength(viewport, content, horizontal, 0f);
            ScrollRectGeometry.SetScrollPos(viewport, content, horizontal, 0f);
        }

        /// <summary>Sets the number of items, asking again for their sizes and filling every holder in view anew.</summary>
        public virtual void ChangeItemCountTo(int itemsCount)
        {
            if (content == null) return;
            itemsCount = Math.Max(0, itemsCount);
            starts = new float[itemsCount + 1];
            for (int i = 0; i < itemsCount; i++) starts[i + 1] = starts[i] + ItemSize(i);
            ScrollRectGeometry.SetLength(viewport, content, horizontal, starts[itemsCount]);
            float pos = ScrollRectGeometry.ScrollPos(viewport, content, horizontal);
            ScrollRectGeometry.SetScrollPos(viewport, content, horizontal, Mathf.Clamp(pos, 0f, MaxScrollPos()));
            foreach (var holder in visible) Free(holder);
            visible.Clear();
            UpdateVisible();
        }

        /// <summary>The holder showing the item, or null when it is not in view.</summary>
        public TItemViewsHolder GetItemViewsHolderIfVisible(int itemIndex)
        {
            foreach (var holder in visible) if (holder.itemIndex == itemIndex) return holder;
            return null;
        }

        /// <summary>
        /// Scrolls at once so that the item's point at normalizedPositionOfItemPivotToUse (0 its
        /// start, 1 its end) lies at normalizedOffsetFromViewportStart of the viewport.
        /// </summary>
        public void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart, float normalizedPositionOfItemPivotToUse)
        {
            if (content == null || ItemCount == 0) return;
            smoothing = false;
            if (scrollRect != null) scrollRect.StopMovement();
            ScrollRectGeometry.SetScrollPos(viewport, content, horizontal, TargetPos(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse));
            UpdateVisible();
        }

        /// <summary>As ScrollTo, moving there over duration seconds of the following frames.</summary>
        public void SmoothScrollTo(int itemIndex, float duration, float normalizedOffsetFromViewportStart, float normalizedPositionOfItemPivotToUse)
        {
            if (content == null || ItemCount == 0) return;
            if (duration <= 0f) { ScrollTo(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse); return; }
            if (scrollRect != null) scrollRect.StopMovement();
            smoothFrom = ScrollRectGeometry.ScrollPos(viewport, content, horizontal);
            smoothTo = TargetPos(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse);
            smoothTime = 0f;
            smoothDuration = duration;
            smoothing = true;
        }

        /// <summary>Stops following the ScrollRect and destroys every views holder's root.</summary>
        public virtual void Dispose()
        {
            if (updater != null) updater.Remove(OnUpdate);
            updater = null;
            smoothing = false;
            foreach (var holder in visible) if (holder.root != null) UnityEngine.Object.Destroy(holder.root.gameObject);
            foreach (var holder in free) if (holder.root != null) UnityEngine.Object.Destroy(holder.root.gameObject);
            visible.Clear();
            free.Clear();
        }

        int ItemCount { get { return starts.Length - 1; } }

        float ItemSize(int index) { return Math.Max(0f, horizontal ? GetItemWidth(index) : GetItemHeight(index)); }

        float MaxScrollPos() { return Math.Max(0f, starts[ItemCount] - ScrollRectGeometry.Size(viewport, horizontal)); }

        float TargetPos(int itemIndex, float viewportPoint, float itemPoint)
        {
            itemIndex = Mathf.Clamp(itemIndex, 0, ItemCount - 1);
            float size = starts[itemIndex + 1] - starts[itemIndex];
            float pos = starts[itemIndex] + size * itemPoint - ScrollRectGeometry.Size(viewport, horizontal) * viewportPoint;
            return Mathf.Clamp(pos, 0f, MaxScrollPos());
        }

        void OnUpdate()
        {
            if (content == null) return;
            if (smoothing)
            {
                if (updater.dragging) smoothing = false;
                else
                {
                    smoothTime += Time.deltaTime;
                    float f = Mathf.Clamp01(smoothTime / smoothDuration);
                    float eased = f * f * (3f - 2f * f);
                    ScrollRectGeometry.SetScrollPos(viewport, content, horizontal, smoothFrom + (smoothTo - smoothFrom) * eased);
                    if (scrollRect != null) scrollRect.StopMovement();
                    if (f >= 1f) smoothing = false;
                }
            }
            UpdateVisible();
        }

        /// <summary>Gives views to the items now in view, frees those of items out of it and lays them out.</summary>
        void UpdateVisible()
        {
            if (updating || content == null) return;
            updating = true;
            try
            {
                int count = ItemCount;
                float pos = ScrollRectGeometry.ScrollPos(viewport, content, horizontal);
                float end = pos + ScrollRectGeometry.Size(viewport, horizontal);
                int first = 0, last = -1;
                if (count > 0)
                {
                    first = count - 1;
                    for (int i = 0; i < count; i++) if (starts[i + 1] > pos) { first = i; break; }
                    last = first;
                    for (int i = first + 1; i < count && starts[i] < end; i++) last = i;
                }
                var kept = new Dictionary<int, TItemViewsHolder>();
                foreach (var holder in visible)
                {
                    if (holder.itemIndex >= first && holder.itemIndex <= last && !kept.ContainsKey(holder.itemIndex)) kept[holder.itemIndex] = holder;
                    else Free(holder);
                }
                visible.Clear();
                for (int i = first; i <= last; i++)
                {
                    if (!kept.TryGetValue(i, out var holder))
                    {
                        holder = Take(i);
                        if (holder == null) continue;
                        UpdateViewsHolder(holder);
                    }
                    visible.Add(holder);
                    Place(holder);
                }
            }
            finally { updating = false; }
        }

        TItemViewsHolder Take(int itemIndex)
        {
            TItemViewsHolder holder = null;
            while (free.Count > 0 && holder == null)
            {
                holder = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                if (holder.root == null) holder = null;
            }
            if (holder == null)
            {
                holder = CreateViewsHolder(itemIndex);
                if (holder == null || holder.root == null) return null;
            }
            holder.itemIndex = itemIndex;
            if (holder.root.parent != content) holder.root.SetParent(content, false);
            if (!holder.root.gameObject.activeSelf) holder.root.gameObject.SetActive(true);
            return holder;
        }

        void Free(TItemViewsHolder holder)
        {
            if (holder.root != null) holder.root.gameObject.SetActive(false);
            free.Add(holder);
        }

        void Place(TItemViewsHolder holder)
        {
            int i = holder.itemIndex;
            float size = starts[i + 1] - starts[i];
            var s = holder.root.sizeDelta;
            holder.root.sizeDelta = horizontal ? new Vector2(size, s.y) : new Vector2(s.x, size);
            ScrollRectGeometry.Place(content, holder.root, horizontal, starts[i]);
        }
    }
}
