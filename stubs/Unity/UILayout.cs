// Stand-in for UnityEngine.UI's auto layout: layout groups, ContentSizeFitter, LayoutElement and
// LayoutRebuilder. A rebuild does the plain arithmetic of Unity's layout: each active child's
// preferred size (a LayoutElement's, a Text's estimate, a nested group's, or its own size when the
// group does not control it), stacked with padding and spacing, aligned by childAlignment, spare
// room shared by the flexible children, and sizes fitted by ContentSizeFitter. A rebuild runs when
// the game asks for one (ForceRebuildLayoutImmediate, MarkLayoutForRebuild), not by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Sizes for the layout; -1 leaves one unset.</summary>
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        RectOffset _padding = new RectOffset();
        public RectOffset padding { get { return _padding; } set { _padding = value ?? new RectOffset(); } }
        public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;
        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        internal override Object CloneShallow()
        {
            var g = (LayoutGroup)base.CloneShallow();
            g._padding = new RectOffset(_padding.left, _padding.right, _padding.top, _padding.bottom);
            return g;
        }

        /// <summary>The active children that take part in the layout.</summary>
        internal List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform rt) || !t.gameObject.activeInHierarchy) continue;
                var e = t.GetComponent<LayoutElement>();
                if (e != null && e.isActiveAndEnabled && e.ignoreLayout) continue;
                list.Add(rt);
            }
            return list;
        }

        internal float Pad(int axis) { return axis == 0 ? padding.horizontal : padding.vertical; }
        internal abstract float Preferred(int axis);
        internal virtual float Min(int axis) { return Preferred(axis); }
        internal abstract void Arrange(int axis);

        // The share of spare room that goes before the children on an axis: 0, 0.5 or 1.
        internal float Alignment(int axis)
        {
            int a = (int)childAlignment;
            return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
        }

        /// <summary>Places a child pos from the parent's top-left corner on one axis, with that size.</summary>
        internal void Place(RectTransform child, int axis, float pos, float size)
        {
            var parent = rectTransform.rect;
            var sd = child.sizeDelta; sd[axis] = size; child.sizeDelta = sd;
            var lp = child.localPosition;
            float scale = child.localScale[axis];
            if (axis == 0) lp.x = parent.xMin + pos + size * child.pivot.x * scale;
            else lp.y = parent.yMax - pos - size * (1f - child.pivot.y) * scale;
            child.localPosition = lp;
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        internal abstract int MainAxis { get; }

        bool Control(int axis) { return axis == 0 ? childControlWidth : childControlHeight; }

        void Sizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
        {
            if (!Control(axis)) { min = preferred = child.sizeDelta[axis]; flexible = 0; }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            if (axis == 0 ? childForceExpandWidth : childForceExpandHeight) flexible = Math.Max(flexible, 1);
        }

        internal override float Preferred(int axis) { return Total(axis, false); }
        internal override float Min(int axis) { return Total(axis, true); }

        float Total(int axis, bool min)
        {
            var children = Children();
            float total = 0;
            for (int i = 0; i < children.Count; i++)
            {
                Sizes(children[i], axis, out float mn, out float pr, out float _);
                // Child scale always counts here, where Unity applies localScale only when
                // childScaleWidth or childScaleHeight is on; both are off by default.
                float s = (min ? mn : Math.Max(mn, pr)) * children[i].localScale[axis];
                if (axis == MainAxis) total += s + (i > 0 ? spacing : 0); else total = Math.Max(total, s);
            }
            return total + Pad(axis);
        }

        internal override void Arrange(int axis)
        {
            var children = Children();
            float inner = rectTransform.rect.size[axis] - Pad(axis);
            float start = axis == 0 ? padding.left : padding.top;
            if (axis != MainAxis)
            {
                foreach (var child in children)
                {
                    Sizes(child, axis, out float mn, out float pr, out float fl);
                    float size = Control(axis) ? Mathf.Clamp(inner, mn, fl > 0 ? inner : pr) : child.sizeDelta[axis];
                    Place(child, axis, start + (inner - size * child.localScale[axis]) * Alignment(axis), size);
                }
                return;
            }
            float totalMin = Total(axis, true) - Pad(axis), totalPref = Total(axis, false) - Pad(axis), totalFlex = 0;
            foreach (var child in children) { Sizes(child, axis, out float _, out float _, out float f); totalFlex += f; }
            float pos = start;
            if (totalFlex == 0 && totalPref < inner) pos += (inner - totalPref) * Alignment(axis);
            float minToPref = totalPref > totalMin ? Mathf.Clamp01((inner - totalMin) / (totalPref - totalMin)) : 0;
            float extra = inner > totalPref && totalFlex > 0 ? (inner - totalPref) / totalFlex : 0;
            foreach (var child in children)
            {
                Sizes(child, axis, out float mn, out float pr, out float fl);
                float size = Control(axis) ? Mathf.Lerp(mn, pr, minToPref) + fl * extra : child.sizeDelta[axis];
                Place(child, axis, pos, size);
                pos += size * child.localScale[axis] + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override int MainAxis { get { return 0; } } }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override int MainAxis { get { return 1; } } }

    /// <summary>Cells of cellSize, filled row by row from the upper left.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        /// <summary>
        /// The constraint count is fixed at 2 with no setter, where Unity's constraintCount
        /// defaults to 2 but can be set.
        /// </summary>
        int _count = 2;

        int Columns(int n)
        {
            if (constraint == Constraint.FixedColumnCount) return _count;
            if (constraint == Constraint.FixedRowCount) return Math.Max(1, (n + _count - 1) / _count);
            return Math.Max(1, Mathf.FloorToInt((rectTransform.rect.width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        internal override float Preferred(int axis)
        {
            int n = Children().Count;
            int cols = Math.Max(1, axis == 0 && constraint == Constraint.Flexible ? Mathf.CeilToInt((float)Math.Sqrt(n)) : Columns(n));
            int count = axis == 0 ? (constraint == Constraint.FixedColumnCount ? cols : Math.Min(cols, n)) : (n + cols - 1) / cols;
            return Pad(axis) + count * (cellSize[axis] + spacing[axis]) - (count > 0 ? spacing[axis] : 0);
        }

        internal override void Arrange(int axis)
        {
            var children = Children();
            int n = children.Count;
            if (n == 0) return;
            int cols = Columns(n);
            int count = axis == 0 ? Math.Min(cols, n) : (n + cols - 1) / cols;
            float required = count * cellSize[axis] + (count - 1) * spacing[axis];
            float start = (axis == 0 ? padding.left : padding.top) + (rectTransform.rect.size[axis] - Pad(axis) - required) * Alignment(axis);
            for (int i = 0; i < n; i++)
                Place(children[i], axis, start + (axis == 0 ? i % cols : i / cols) * (cellSize[axis] + spacing[axis]), cellSize[axis]);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        internal void Fit(int axis)
        {
            var mode = axis == 0 ? horizontalFit : verticalFit;
            if (mode == FitMode.Unconstrained || !isActiveAndEnabled) return;
            var rt = (RectTransform)transform;
            var sd = rt.sizeDelta;
            sd[axis] = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            rt.sizeDelta = sd;
        }
    }

    /// <summary>The layout sizes of a rect, as the layout groups read them.</summary>
    static class LayoutUtility
    {
        static LayoutElement Element(RectTransform rect) { return rect.GetComponents<LayoutElement>().FirstOrDefault(e => e.isActiveAndEnabled); }
        static LayoutGroup Group(RectTransform rect) { return rect.GetComponents<LayoutGroup>().FirstOrDefault(g => g.isActiveAndEnabled); }

        public static float GetMinSize(RectTransform rect, int axis)
        {
            var e = Element(rect);
            float v = e == null ? -1 : (axis == 0 ? e.minWidth : e.minHeight);
            if (v >= 0) return v;
            var g = Group(rect);
            return g != null ? g.Min(axis) : 0f;
        }
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            float min = GetMinSize(rect, axis);
            var e = Element(rect);
            float v = e == null ? -1 : (axis == 0 ? e.preferredWidth : e.preferredHeight);
            if (v >= 0) return Math.Max(v, min);
            var g = Group(rect);
            if (g != null) return Math.Max(g.Preferred(axis), min);
            var t = rect.GetComponents<Text>().FirstOrDefault(x => x.isActiveAndEnabled);
            if (t != null) return Math.Max(axis == 0 ? t.preferredWidth : t.preferredHeight, min);
            return min;
        }
        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            var e = Element(rect);
            float v = e == null ? -1 : (axis == 0 ? e.flexibleWidth : e.flexibleHeight);
            return v >= 0 ? v : 0f;
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Lays out the rect and everything under it now, top down: fitters, then groups; widths, then heights.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            for (int axis = 0; axis < 2; axis++) Rebuild(layoutRoot, axis);
        }

        static void Rebuild(RectTransform rect, int axis)
        {
            if (!rect.gameObject.activeInHierarchy) return;
            foreach (var f in rect.GetComponents<ContentSizeFitter>()) f.Fit(axis);
            foreach (var g in rect.GetComponents<LayoutGroup>()) if (g.isActiveAndEnabled) g.Arrange(axis);
            foreach (Transform child in rect) if (child is RectTransform rt) Rebuild(rt, axis);
        }

        /// <summary>Rebuilds, now, the layout rect belongs to: from the topmost parent in an unbroken chain of layout groups.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var root = rect;
            for (var t = rect.parent as RectTransform; t != null && t.GetComponent<LayoutGroup>() != null; t = t.parent as RectTransform) root = t;
            ForceRebuildLayoutImmediate(root);
        }
    }
}
