// Stand-in for frame8's scroll-rect items adapter: where a ScrollRect's content lies in its viewport.
using System;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI
{
    /// <summary>The scroll position is how far the content's start edge (top, or left in a horizontal list) is past the viewport's.</summary>
    internal static class ScrollRectGeometry
    {
        public static float Size(RectTransform rt, bool horizontal)
        {
            return rt == null ? 0f : horizontal ? rt.rect.width : rt.rect.height;
        }

        public static float ScrollPos(RectTransform viewport, RectTransform content, bool horizontal)
        {
            if (viewport == null || content == null || viewport == content) return 0f;
            Rect c = content.rect, v = viewport.rect;
            if (horizontal) return v.xMin - viewport.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMin, 0))).x;
            return viewport.InverseTransformPoint(content.TransformPoint(new Vector3(0, c.yMax))).y - v.yMax;
        }

        public static void SetScrollPos(RectTransform viewport, RectTransform content, bool horizontal, float pos)
        {
            if (viewport == null || content == null || viewport == content) return;
            float delta = pos - ScrollPos(viewport, content, horizontal);
            if (Math.Abs(delta) < 0.0001f) return;
            var viewDelta = horizontal ? new Vector3(-delta, 0) : new Vector3(0, delta);
            content.position = content.position + viewport.TransformVector(viewDelta);
        }

        /// <summary>Sets the content's length along the axis, keeping the scroll position.</summary>
        public static void SetLength(RectTransform viewport, RectTransform content, bool horizontal, float length)
        {
            if (content == null || content == viewport) return;
            var size = content.sizeDelta;
            if (Math.Abs((horizontal ? size.x : size.y) - length) < 0.01f) return;
            float pos = ScrollPos(viewport, content, horizontal);
            content.sizeDelta = horizontal ? new Vector2(length, size.y) : new Vector2(size.x, length);
            SetScrollPos(viewport, content, horizontal, pos);
        }

        /// <summary>Puts an item whose start lies start units along the content.</summary>
        public static void Place(RectTransform content, RectTransform item, bool horizontal, float start)
        {
            Rect c = content.rect, r = item.rect;
            var p = item.localPosition;
            if (horizontal) p.x = c.xMin + start - r.xMin;
            else p.y = c.yMax - start - r.yMax;
            item.localPosition = p;
        }
    }
}
