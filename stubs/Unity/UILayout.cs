// Stand-in for UnityEngine.UI's auto layout: layout groups, ContentSizeFitter, LayoutElement,
// LayoutUtility and LayoutRebuilder. A rebuild does the plain arithmetic of Unity's layout: each
// active child's preferred size (a LayoutElement's, a Text's estimate, a nested group's, or its
// own size when the group does not control it), stacked with padding and spacing, aligned by
// childAlignment, and fitted sizes set by ContentSizeFitter. A rebuild runs when asked for
// (ForceRebuildLayoutImmediate, MarkLayoutForRebuild, SetLayoutHorizontal/Vertical), not by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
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
        public Rect Add(Rect rect) { return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical); }
        public Rect Remove(Rect rect) { return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical); }
        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public class LayoutElement : UIBehaviour, ILayoutIgnorer
    {
        public virtual bool ignoreLayout { get; set; }
        public virtual float minWidth { get; set; } = -1;
        public virtual float minHeight { get; set; } = -1;
        public virtual float preferredWidth { get; set; } = -1;
        public virtual float preferredHeight { get; set; } = -1;
        public virtual float flexibleWidth { get; set; } = -1;
        public virtual float flexibleHeight { get; set; } = -1;
        public virtual int layoutPriority { get; set; } = 1;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutGroup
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
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                foreach (Transform t in transform)
                {
                    if (!(t is RectTransform rt) || !t.gameObject.activeInHierarchy) continue;
                    var ig = t.GetComponents<Component>().OfType<ILayoutIgnorer>().FirstOrDefault(i => !(i is Behaviour b) || b.isActiveAndEnabled);
                    if (ig != null && ig.ignoreLayout) continue;
                    list.Add(rt);
                }
                return list;
            }
        }

        internal abstract float Preferred(int axis);
        internal virtual float Min(int axis) { return Preferred(axis); }
        internal abstract void Arrange(int axis);

        public virtual float preferredWidth { get { return Preferred(0); } }
        public virtual float preferredHeight { get { return Preferred(1); } }
        public virtual float minWidth { get { return Min(0); } }
        public virtual float minHeight { get { return Min(1); } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { Arrange(0); }
        public virtual void SetLayoutVertical() { Arrange(1); }

        // The fraction of spare space that goes before the children on an axis: 0, 0.5 or 1.
        protected float GetAlignmentOnAxis(int axis)
        {
            int a = (int)childAlignment;
            return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
        }

        /// <summary>Places a child with its top-left corner pos from the parent's top-left, on one axis.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            var parent = rectTransform.rect;
            var sd = rect.sizeDelta; sd[axis] = size; rect.sizeDelta = sd;
            var lp = rect.localPosition;
            float scale = rect.localScale[axis];
            if (axis == 0) lp.x = parent.xMin + pos + size * rect.pivot.x * scale;
            else lp.y = parent.yMax - pos - size * (1f - rect.pivot.y) * scale;
            rect.localPosition = lp;
        }
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos) { SetChildAlongAxis(rect, axis, pos, rect.sizeDelta[axis]); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
        public bool reverseArrangement { get; set; }
        internal abstract bool IsVertical { get; }

        bool Control(int axis) { return axis == 0 ? childControlWidth : childControlHeight; }
        bool Expand(int axis) { return axis == 0 ? childForceExpandWidth : childForceExpandHeight; }
        bool UseScale(int axis) { return axis == 0 ? childScaleWidth : childScaleHeight; }

        void ChildSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
        {
            if (!Control(axis)) { min = preferred = child.sizeDelta[axis]; flexible = 0; }
            else
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            if (Expand(axis)) flexible = Math.Max(flexible, 1);
        }

        float Scale(RectTransform child, int axis) { return UseScale(axis) ? child.localScale[axis] : 1f; }
        float Pad(int axis) { return axis == 0 ? padding.horizontal : padding.vertical; }

        internal override float Preferred(int axis) { return Total(axis, false); }
        internal override float Min(int axis) { return Total(axis, true); }

        float Total(int axis, bool min)
        {
            var children = rectChildren;
            bool along = (axis == 1) == IsVertical;
            float total = 0;
            for (int i = 0; i < children.Count; i++)
            {
                ChildSizes(children[i], axis, out float mn, out float pr, out float _);
                float s = (min ? mn : Math.Max(mn, pr)) * Scale(children[i], axis);
                if (along) total += s + (i > 0 ? spacing : 0); else total = Math.Max(total, s);
            }
            return total + Pad(axis);
        }

        internal override void Arrange(int axis)
        {
            var children = rectChildren;
            if (reverseArrangement) children.Reverse();
            float size = rectTransform.rect.size[axis];
            bool along = (axis == 1) == IsVertical;
            float start = axis == 0 ? padding.left : padding.top;
            float inner = size - Pad(axis);
            float align = GetAlignmentOnAxis(axis);
            if (!along)
            {
                foreach (var child in children)
                {
                    ChildSizes(child, axis, out float mn, out float pr, out float fl);
                    float sc = Scale(child, axis);
                    float req = Control(axis) ? Mathf.Clamp(inner, mn, fl > 0 ? inner : pr) : child.sizeDelta[axis];
                    float pos = start + (inner - req * sc) * align;
                    if (Control(axis)) SetChildAlongAxis(child, axis, pos, req); else SetChildAlongAxis(child, axis, pos);
                }
                return;
            }
            float totalMin = Total(axis, true) - Pad(axis), totalPref = Total(axis, false) - Pad(axis);
            float totalFlex = 0;
            foreach (var child in children) { ChildSizes(child, axis, out float _, out float _, out float f); totalFlex += f; }
            float posAlong = start;
            if (totalFlex == 0 && totalPref < inner) posAlong += (inner - totalPref) * align;
            float minToPref = totalPref > totalMin ? Mathf.Clamp01((inner - totalMin) / (totalPref - totalMin)) : 0;
            float extra = inner > totalPref && totalFlex > 0 ? (inner - totalPref) / totalFlex : 0;
            foreach (var child in children)
            {
                ChildSizes(child, axis, out float mn, out float pr, out float fl);
                float sc = Scale(child, axis);
                float s = Mathf.Lerp(mn, pr, minToPref) + fl * extra;
                if (Control(axis)) SetChildAlongAxis(child, axis, posAlong, s);
                else { s = child.sizeDelta[axis]; SetChildAlongAxis(child, axis, posAlong); }
                posAlong += s * sc + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool IsVertical { get { return false; } } }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool IsVertical { get { return true; } } }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        int _count = 2;
        public int constraintCount { get { return _count; } set { _count = Math.Max(1, value); } }

        int Columns(int n)
        {
            if (constraint == Constraint.FixedColumnCount) return _count;
            if (constraint == Constraint.FixedRowCount) return Math.Max(1, (n + _count - 1) / _count);
            float width = rectTransform.rect.width;
            return Math.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        internal override float Preferred(int axis)
        {
            int n = rectChildren.Count;
            int cols = axis == 0 && constraint == Constraint.Flexible ? Mathf.CeilToInt((float)Math.Sqrt(n)) : Columns(n);
            int rows = n == 0 ? 0 : (n + cols - 1) / cols;
            int count = axis == 0 ? Math.Min(cols, Math.Max(n, 1)) : rows;
            if (axis == 0 && constraint == Constraint.FixedColumnCount) count = cols;
            if (axis == 1 && constraint == Constraint.FixedRowCount) count = _count;
            return (axis == 0 ? padding.horizontal : padding.vertical) + count * (cellSize[axis] + spacing[axis]) - (count > 0 ? spacing[axis] : 0);
        }
        internal override float Min(int axis) { return axis == 0 ? padding.horizontal + cellSize.x : Preferred(1); }

        internal override void Arrange(int axis)
        {
            var children = rectChildren;
            int n = children.Count;
            if (n == 0) return;
            int cols = Columns(n), rows = (n + cols - 1) / cols;
            if (constraint == Constraint.FixedRowCount) rows = _count;
            int along = startAxis == Axis.Horizontal ? cols : rows;
            int count = axis == 0 ? Math.Min(cols, n) : Math.Min(rows, (n + cols - 1) / cols);
            float required = count * cellSize[axis] + (count - 1) * spacing[axis];
            float inner = rectTransform.rect.size[axis] - (axis == 0 ? padding.horizontal : padding.vertical);
            float start = (axis == 0 ? padding.left : padding.top) + (inner - required) * GetAlignmentOnAxis(axis);
            bool flip = axis == 0 ? ((int)startCorner % 2 == 1) : ((int)startCorner / 2 == 1);
            for (int i = 0; i < n; i++)
            {
                int a = i % along, b = i / along;
                int col = startAxis == Axis.Horizontal ? a : b, row = startAxis == Axis.Horizontal ? b : a;
                int idx = axis == 0 ? col : row;
                if (flip) idx = count - 1 - idx;
                SetChildAlongAxis(children[i], axis, start + idx * (cellSize[axis] + spacing[axis]), cellSize[axis]);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        public virtual void SetLayoutHorizontal() { Fit(0); }
        public virtual void SetLayoutVertical() { Fit(1); }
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
    public static class LayoutUtility
    {
        static LayoutElement Element(RectTransform rect)
        {
            return rect.GetComponents<LayoutElement>().Where(e => e.isActiveAndEnabled).OrderByDescending(e => e.layoutPriority).FirstOrDefault();
        }
        static LayoutGroup Group(RectTransform rect) { return rect.GetComponents<LayoutGroup>().FirstOrDefault(g => g.isActiveAndEnabled); }
        static Text Label(RectTransform rect) { return rect.GetComponents<Text>().FirstOrDefault(g => g.isActiveAndEnabled); }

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
            var e = Element(rect);
            float v = e == null ? -1 : (axis == 0 ? e.preferredWidth : e.preferredHeight);
            float min = GetMinSize(rect, axis);
            if (v >= 0) return Math.Max(v, min);
            var g = Group(rect);
            if (g != null) return Math.Max(g.Preferred(axis), min);
            var t = Label(rect);
            if (t != null) return Math.Max(axis == 0 ? t.preferredWidth : t.preferredHeight, min);
            return min;
        }
        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            var e = Element(rect);
            float v = e == null ? -1 : (axis == 0 ? e.flexibleWidth : e.flexibleHeight);
            return v >= 0 ? v : 0f;
        }
        public static float GetMinWidth(RectTransform rect) { return GetMinSize(rect, 0); }
        public static float GetMinHeight(RectTransform rect) { return GetMinSize(rect, 1); }
        public static float GetPreferredWidth(RectTransform rect) { return GetPreferredSize(rect, 0); }
        public static float GetPreferredHeight(RectTransform rect) { return GetPreferredSize(rect, 1); }
        public static float GetFlexibleWidth(RectTransform rect) { return GetFlexibleSize(rect, 0); }
        public static float GetFlexibleHeight(RectTransform rect) { return GetFlexibleSize(rect, 1); }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Lays out the rect and everything under it now: fitters first, then groups, top down.</summary>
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

        /// <summary>Rebuilds the layout that rect belongs to: from the topmost parent in an unbroken chain of layout groups.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var root = rect;
            for (var t = rect.parent as RectTransform; t != null && t.GetComponent<LayoutGroup>() != null; t = t.parent as RectTransform) root = t;
            ForceRebuildLayoutImmediate(root);
        }
    }
}
