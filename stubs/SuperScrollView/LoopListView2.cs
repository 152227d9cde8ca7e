// Stand-in for SuperScrollView's LoopListView2: a list on a ScrollRect that asks the game for the items in view, makes them from named templates and reuses them; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>
    /// Sits on the ScrollRect's object. Items are laid one after another inside the ScrollRect's
    /// content (found as "Viewport/Content" when the ScrollRect names none): top to bottom, or
    /// left to right when the ScrollRect scrolls only horizontally. The content is kept as long as
    /// all the items together (items not made yet are guessed at the mean size of those made).
    /// Each frame the list asks its callback for the items that come into the viewport and takes
    /// back, inactive, those that leave it; NewListViewItem hands those out again before making
    /// new ones. An item is made from the template of its name: a child of the content (hidden
    /// when the list starts), another object under the list, or a prefab from Resources.
    /// </summary>
    public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>Called when a snap set by SetSnapTargetItemIndex reaches its item.</summary>
        public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;

        const float SnapSpeed = 10f;     // share of the distance covered per second
        const float SnapMinSpeed = 300f; // units per second at the end of a snap
        const float DefaultItemSize = 100f;

        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        bool listInited, updating, dragging;
        int itemTotalCount;
        internal bool isHorizontal;
        ScrollRect scrollRect;
        RectTransform viewport, content;
        List<LoopListViewItem2> shownItems;
        Dictionary<int, float> itemSizes;
        Dictionary<string, GameObject> templates;
        Dictionary<string, Queue<LoopListViewItem2>> pools;
        List<LoopListViewItem2> handedOut;
        int snapTargetIndex = -1;

        void Awake()
        {
            // A copy of a list that was already in use starts afresh.
            listInited = false;
            shownItems = null; itemSizes = null; templates = null; pools = null; handedOut = null;
            snapTargetIndex = -1;
            dragging = false;
        }

        /// <summary>
        /// Starts the list with itemTotalCount items; onGetItemByIndex is asked for the item at an
        /// index (and returns null for an index it has none for). The list starts at its first item.
        /// </summary>
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            Resolve();
            if (shownItems != null) RecycleAllShown();
            shownItems = new List<LoopListViewItem2>();
            itemSizes = new Dictionary<int, float>();
            templates = templates ?? new Dictionary<string, GameObject>();
            pools = pools ?? new Dictionary<string, Queue<LoopListViewItem2>>();
            handedOut = new List<LoopListViewItem2>();
            this.onGetItemByIndex = onGetItemByIndex;
            this.itemTotalCount = Math.Max(0, itemTotalCount);
            snapTargetIndex = -1;
            listInited = true;
            // The content's children are the item templates; they are hidden, and items are copies of them.
            if (content != transform)
            {
                foreach (Transform child in content)
                {
                    if (IsMadeItem(child)) continue;
                    if (!templates.ContainsKey(child.name)) templates[child.name] = child.gameObject;
                    child.gameObject.SetActive(false);
                }
            }
            ApplyContentLength(Starts()[this.itemTotalCount]);
            SetScrollPos(0f);
            UpdateShown();
        }

        /// <summary>Changes the item count; resetPos brings the list back to its first item, else it stays where it is.</summary>
        public void SetListItemCount(int itemCount, bool resetPos)
        {
            if (!listInited) return;
            itemTotalCount = Math.Max(0, itemCount);
            var gone = new List<int>();
            foreach (var k in itemSizes.Keys) if (k >= itemTotalCount) gone.Add(k);
            foreach (var k in gone) itemSizes.Remove(k);
            foreach (var item in shownItems.ToArray())
                if (item.itemIndex >= itemTotalCount) { shownItems.Remove(item); Recycle(item); }
            ApplyContentLength(Starts()[itemTotalCount]);
            SetScrollPos(resetPos ? 0f : Mathf.Clamp(ScrollPos(), 0f, MaxScrollPos()));
            UpdateShown();
        }

        /// <summary>
        /// An item made from the template of that name: a free one of that template if there is
        /// one, else a new copy. Called from the list's callback, which returns it.
        /// </summary>
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            Resolve();
            pools = pools ?? new Dictionary<string, Queue<LoopListViewItem2>>();
            LoopListViewItem2 item = null;
            if (pools.TryGetValue(itemPrefabName, out var pool))
            {
                while (pool.Count > 0 && item == null) item = pool.Dequeue();
            }
            if (item == null)
            {
                var template = FindTemplate(itemPrefabName);
                if (template == null)
                {
                    Debug.LogError("LoopListView2 " + name + ": no item prefab " + itemPrefabName);
                    return null;
                }
                var go = (GameObject)Instantiate(template, content);
                go.SetActive(true);
                item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
                item.IsInitHandlerCalled = false;
            }
            else item.gameObject.SetActive(true);
            item.itemPrefabName = itemPrefabName;
            item.itemIndex = -1;
            item.ParentListView = this;
            handedOut?.Add(item);
            return item;
        }

        /// <summary>Asks the callback again for every shown item.</summary>
        public void RefreshAllShownItem()
        {
            if (!listInited) return;
            RecycleAllShown();
            UpdateShown();
        }

        /// <summary>Moves the list so that the item starts offset units into the viewport (as far as the list reaches).</summary>
        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            if (!listInited || itemTotalCount == 0) return;
            itemIndex = Mathf.Clamp(itemIndex, 0, itemTotalCount - 1);
            if (scrollRect != null) scrollRect.StopMovement();
            for (int pass = 0; pass < 4; pass++)
            {
                var starts = Starts();
                ApplyContentLength(starts[itemTotalCount]);
                float pos = Mathf.Clamp(starts[itemIndex] - offset, 0f, MaxScrollPos());
                if (pass > 0 && Mathf.Abs(pos - ScrollPos()) < 0.01f) break;
                SetScrollPos(pos);
                UpdateShown();
            }
        }

        /// <summary>How many items are shown.</summary>
        public int ShownItemCount { get { return shownItems == null ? 0 : shownItems.Count; } }

        /// <summary>The index-th shown item (the first in view is 0), or null.</summary>
        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            if (shownItems == null || index < 0 || index >= shownItems.Count) return null;
            return shownItems[index];
        }

        /// <summary>The shown item for the list's item index, or null when that item is not shown.</summary>
        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
        {
            if (shownItems == null) return null;
            foreach (var item in shownItems) if (item.itemIndex == itemIndex) return item;
            return null;
        }

        /// <summary>The viewport's size along the list's axis.</summary>
        public float ViewPortSize
        {
            get
            {
                Resolve();
                return isHorizontal ? viewport.rect.width : viewport.rect.height;
            }
        }

        /// <summary>Starts moving the list, over the next frames, until the item's middle is at the viewport's middle.</summary>
        public void SetSnapTargetItemIndex(int itemIndex)
        {
            if (!listInited || itemIndex < 0 || itemIndex >= itemTotalCount) return;
            snapTargetIndex = itemIndex;
            if (scrollRect != null) scrollRect.StopMovement();
        }

        /// <summary>Ends a snap under way at once, at its item.</summary>
        public void FinishSnapImmediately()
        {
            if (!listInited || snapTargetIndex < 0) return;
            for (int pass = 0; pass < 3; pass++)
            {
                SetScrollPos(SnapPos(snapTargetIndex));
                UpdateShown();
            }
            FinishSnap();
        }

        void Update()
        {
            if (!listInited) return;
            if (snapTargetIndex >= 0)
            {
                if (dragging) snapTargetIndex = -1;
                else
                {
                    float cur = ScrollPos(), target = SnapPos(snapTargetIndex), diff = target - cur;
                    float dt = Time.deltaTime;
                    float step = Math.Max(Math.Abs(diff) * Math.Min(1f, dt * SnapSpeed), SnapMinSpeed * dt);
                    if (Math.Abs(diff) <= step || Math.Abs(diff) < 0.5f)
                    {
                        SetScrollPos(target);
                        UpdateShown();
                        SetScrollPos(SnapPos(snapTargetIndex));
                        UpdateShown();
                        FinishSnap();
                        return;
                    }
                    SetScrollPos(cur + Math.Sign(diff) * step);
                    if (scrollRect != null) scrollRect.StopMovement();
                }
            }
            UpdateShown();
        }

        /// <summary>A drag of the ScrollRect (sent to this object too) stops a snap under way.</summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            dragging = true;
            snapTargetIndex = -1;
        }

        public void OnEndDrag(PointerEventData eventData) { dragging = false; }

        void FinishSnap()
        {
            int index = snapTargetIndex;
            snapTargetIndex = -1;
            mOnSnapItemFinished?.Invoke(this, GetShownItemByItemIndex(index));
        }

        // ---- items ----

        /// <summary>Asks for the items now in view, takes back those out of it and lays them out.</summary>
        void UpdateShown()
        {
            if (!listInited || updating || content == null) return;
            updating = true;
            try
            {
                for (int pass = 0; pass < 4; pass++)
                {
                    var starts = Starts();
                    ApplyContentLength(starts[itemTotalCount]);
                    float pos = ScrollPos(), end = pos + ViewPortSize;
                    int first = 0, last = -1;
                    if (itemTotalCount > 0)
                    {
                        first = itemTotalCount - 1;
                        for (int i = 0; i < itemTotalCount; i++) if (starts[i + 1] > pos) { first = i; break; }
                        last = first;
                        for (int i = first + 1; i < itemTotalCount && starts[i] < end; i++) last = i;
                    }
                    var kept = new Dictionary<int, LoopListViewItem2>();
                    foreach (var item in shownItems)
                    {
                        if (item != null && item.itemIndex >= first && item.itemIndex <= last && !kept.ContainsKey(item.itemIndex)) kept[item.itemIndex] = item;
                        else if (item != null) Recycle(item);
                    }
                    shownItems.Clear();
                    bool resized = false;
                    for (int i = first; i <= last; i++)
                    {
                        if (!kept.TryGetValue(i, out var item))
                        {
                            item = Request(i);
                            if (item == null) continue;
                        }
                        shownItems.Add(item);
                        float size = Measure(item);
                        if (!itemSizes.TryGetValue(i, out var known) || Math.Abs(known - size) > 0.01f) { itemSizes[i] = size; resized = true; }
                    }
                    Layout();
                    if (!resized) break;
                }
            }
            finally { updating = false; }
        }

        LoopListViewItem2 Request(int index)
        {
            handedOut.Clear();
            LoopListViewItem2 item = null;
            try { item = onGetItemByIndex == null ? null : onGetItemByIndex(this, index); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (var h in handedOut) if (h != item) Recycle(h);
            handedOut.Clear();
            if (item == null) return null;
            item.itemIndex = index;
            item.ParentListView = this;
            if (item.transform.parent != content) item.transform.SetParent(content, false);
            if (!item.gameObject.activeSelf) item.gameObject.SetActive(true);
            return item;
        }

        void Recycle(LoopListViewItem2 item)
        {
            if (item == null) return;
            item.itemIndex = -1;
            item.gameObject.SetActive(false);
            string key = item.itemPrefabName ?? "";
            if (!pools.TryGetValue(key, out var pool)) pools[key] = pool = new Queue<LoopListViewItem2>();
            if (!pool.Contains(item)) pool.Enqueue(item);
        }

        void RecycleAllShown()
        {
            foreach (var item in shownItems) Recycle(item);
            shownItems.Clear();
        }

        GameObject FindTemplate(string itemPrefabName)
        {
            templates = templates ?? new Dictionary<string, GameObject>();
            if (templates.TryGetValue(itemPrefabName, out var found) && found != null) return found;
            Transform t = null;
            if (content != null)
                foreach (Transform child in content)
                    if (child.name == itemPrefabName && !IsMadeItem(child)) { t = child; child.gameObject.SetActive(false); break; }
            if (t == null) t = FindUnder(transform, itemPrefabName);
            found = t != null ? t.gameObject : Resources.Load<GameObject>(itemPrefabName);
            if (found != null) templates[itemPrefabName] = found;
            return found;
        }

        Transform FindUnder(Transform parent, string itemPrefabName)
        {
            foreach (Transform child in parent)
            {
                if (IsMadeItem(child)) continue;
                if (child.name == itemPrefabName) return child;
                var t = FindUnder(child, itemPrefabName);
                if (t != null) return t;
            }
            return null;
        }

        bool IsMadeItem(Transform t)
        {
            var made = t.GetComponent<LoopListViewItem2>();
            return made != null && made.ParentListView == this;
        }

        // ---- geometry ----

        void Resolve()
        {
            if (content != null && viewport != null) return;
            scrollRect = GetComponent<ScrollRect>();
            content = scrollRect != null ? scrollRect.content : null;
            if (content == null) content = transform.Find("Viewport/Content") as RectTransform;
            if (content == null) content = transform.Find("Content") as RectTransform;
            if (content == null) content = transform as RectTransform;
            viewport = scrollRect != null ? scrollRect.viewport : null;
            if (viewport == null && content != null && content != transform) viewport = content.parent as RectTransform;
            if (viewport == null) viewport = transform as RectTransform;
            if (scrollRect != null)
            {
                if (scrollRect.content == null && content != transform) scrollRect.content = content;
                if (scrollRect.viewport == null && viewport != transform) scrollRect.viewport = viewport;
            }
            isHorizontal = scrollRect != null && scrollRect.horizontal && !scrollRect.vertical;
        }

        float Measure(LoopListViewItem2 item)
        {
            var rt = item.transform as RectTransform;
            if (rt == null) return EstimatedSize();
            return isHorizontal ? rt.rect.width : rt.rect.height;
        }

        float EstimatedSize()
        {
            if (itemSizes != null && itemSizes.Count > 0)
            {
                float sum = 0;
                foreach (var s in itemSizes.Values) sum += s;
                return sum / itemSizes.Count;
            }
            if (templates != null)
                foreach (var t in templates.Values)
                    if (t != null && t.transform is RectTransform rt) return isHorizontal ? rt.rect.width : rt.rect.height;
            return DefaultItemSize;
        }

        /// <summary>Where each item starts along the content, and (last) the content's length.</summary>
        float[] Starts()
        {
            var starts = new float[itemTotalCount + 1];
            float guess = EstimatedSize();
            for (int i = 0; i < itemTotalCount; i++)
                starts[i + 1] = starts[i] + (itemSizes.TryGetValue(i, out var s) ? s : guess);
            return starts;
        }

        float MaxScrollPos() { return Math.Max(0f, Starts()[itemTotalCount] - ViewPortSize); }

        /// <summary>How far the content's start edge is past the viewport's start edge.</summary>
        float ScrollPos()
        {
            if (content == null || viewport == null || content == viewport) return 0f;
            Rect c = content.rect, v = viewport.rect;
            if (isHorizontal) return v.xMin - viewport.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMin, 0))).x;
            return viewport.InverseTransformPoint(content.TransformPoint(new Vector3(0, c.yMax))).y - v.yMax;
        }

        void SetScrollPos(float pos)
        {
            if (content == null || viewport == null || content == viewport) return;
            float delta = pos - ScrollPos();
            if (Math.Abs(delta) < 0.0001f) return;
            var viewDelta = isHorizontal ? new Vector3(-delta, 0) : new Vector3(0, delta);
            content.position = content.position + viewport.TransformVector(viewDelta);
        }

        /// <summary>Sets the content's length along the axis, keeping the list where it is.</summary>
        void ApplyContentLength(float length)
        {
            if (content == null || content == viewport) return;
            var size = content.sizeDelta;
            if (Math.Abs((isHorizontal ? size.x : size.y) - length) < 0.01f) return;
            float pos = ScrollPos();
            content.sizeDelta = isHorizontal ? new Vector2(length, size.y) : new Vector2(size.x, length);
            SetScrollPos(pos);
        }

        float SnapPos(int itemIndex)
        {
            var starts = Starts();
            float middle = (starts[itemIndex] + starts[itemIndex + 1]) / 2f;
            return Mathf.Clamp(middle - ViewPortSize / 2f, 0f, MaxScrollPos());
        }

        void Layout()
        {
            var starts = Starts();
            Rect c = content.rect;
            foreach (var item in shownItems)
            {
                var rt = item.transform as RectTransform;
                if (rt == null) continue;
                Rect r = rt.rect;
                var p = rt.localPosition;
                if (isHorizontal) p.x = c.xMin + starts[item.itemIndex] - r.xMin;
                else p.y = c.yMax - starts[item.itemIndex] - r.yMax;
                rt.localPosition = p;
            }
        }
    }
}
