// Stand-in for the DOTween tweening library: the DO... shortcut tweens on Unity components, and path tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens on a Transform, and completing the tweens of a component.</summary>
    public static class ShortcutExtensions
    {
        internal static Tweener Make<T>(Component target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp);
            t.target = target;
            DOTween.Register(t);
            return t;
        }

        internal static readonly Func<Vector3, Vector3, float, Vector3> LerpV3 = (a, b, e) => a + (b - a) * e;
        static readonly Func<float, float, float, float> LerpF = (a, b, e) => a + (b - a) * e;

        /// <summary>Moves the world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, LerpV3);
        }

        /// <summary>Moves the local position to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, LerpV3);
        }

        /// <summary>Moves only the local y; x and z stay as they are at each step.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, LerpF);
        }

        /// <summary>Scales the local scale to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpV3);
        }

        /// <summary>Scales every axis of the local scale to endValue.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Turns the local rotation to the Euler angles endValue, each axis the short way round
        /// (never more than 180 degrees).
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            var t = new ValueTweener<float>(() => 0f, e =>
            {
                target.localRotation = Quaternion.Euler(from + change * e);
            }, 1f, duration, LerpF);
            t.target = target;
            t.startup = () =>
            {
                from = target.localEulerAngles;
                change = new Vector3(ShortAngle(from.x, endValue.x), ShortAngle(from.y, endValue.y), ShortAngle(from.z, endValue.z));
            };
            DOTween.Register(t);
            return t;
        }

        static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }

        /// <summary>Moves the local position along the waypoints, from where it is when the tween starts.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var t = new PathTweener(() => target.localPosition, v => target.localPosition = v, path, pathType, duration);
            t.target = target;
            DOTween.Register(t);
            return t;
        }

        /// <summary>Moves the world position along the waypoints (straight lines), from where it is when the tween starts.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration)
        {
            var t = new PathTweener(() => target.position, v => target.position = v, path, PathType.Linear, duration);
            t.target = target;
            DOTween.Register(t);
            return t;
        }

        /// <summary>
        /// Jumps every live tween whose target is this component to its end, running OnComplete;
        /// with withCallbacks, the callbacks inside Sequences run too. Returns how many.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in DOTween.Live())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                t.CompleteNow(withCallbacks);
                t.KillNow(false);
                n++;
            }
            return n;
        }
    }

    /// <summary>Shortcut tweens on UI components.</summary>
    public static class DOTweenModuleUI
    {
        /// <summary>Fades the image's alpha to endValue; its red, green and blue are left as they are.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, (x, y, e) => x + (y - x) * e);
        }

        /// <summary>Fades the group's alpha to endValue.</summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => target.alpha, a => target.alpha = a, endValue, duration, (x, y, e) => x + (y - x) * e);
        }
    }

    /// <summary>Shortcut tweens on sprites.</summary>
    public static class DOTweenModuleSprite
    {
        /// <summary>Blends the sprite's colour to endValue.</summary>
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e));
        }
    }

    /// <summary>
    /// Moves a position through waypoints, starting from the position it has when the tween starts.
    /// The eased fraction is a fraction of the path's length, so the speed along it is even.
    /// CatmullRom bends smoothly through the points; Linear goes straight from point to point.
    /// </summary>
    internal sealed class PathTweener : Tweener
    {
        const int SamplesPerSegment = 10;
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3[] waypoints;
        readonly PathType type;
        readonly List<Vector3> samples = new List<Vector3>();
        readonly List<float> lengths = new List<float>();

        internal PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, PathType type, float duration)
        {
            this.getter = getter; this.setter = setter; this.type = type;
            this.waypoints = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
            dur = Math.Max(0f, duration);
        }

        internal override void Startup()
        {
            var pts = new List<Vector3> { getter() };
            pts.AddRange(waypoints);
            samples.Clear(); lengths.Clear();
            samples.Add(pts[0]); lengths.Add(0f);
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                int steps = type == PathType.CatmullRom ? SamplesPerSegment : 1;
                Vector3 p0 = i > 0 ? pts[i - 1] : pts[0] * 2f - pts[1];
                Vector3 p3 = i + 2 < pts.Count ? pts[i + 2] : pts[i + 1] * 2f - pts[i];
                for (int s = 1; s <= steps; s++)
                {
                    float u = (float)s / steps;
                    var p = type == PathType.CatmullRom ? CatmullRom(p0, pts[i], pts[i + 1], p3, u) : pts[i] + (pts[i + 1] - pts[i]) * u;
                    lengths.Add(lengths[lengths.Count - 1] + (p - samples[samples.Count - 1]).magnitude);
                    samples.Add(p);
                }
            }
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        internal override void Apply(float e, bool atEnd)
        {
            if (samples.Count == 0) return;
            if (atEnd) { setter(samples[samples.Count - 1]); return; }
            float total = lengths[lengths.Count - 1];
            if (samples.Count == 1 || total <= 0f) { setter(samples[0]); return; }
            float d = Mathf.Clamp(e, 0f, 1f) * total;
            int i = 1;
            while (i < lengths.Count - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            float f = seg <= 0f ? 0f : (d - lengths[i - 1]) / seg;
            setter(samples[i - 1] + (samples[i] - samples[i - 1]) * f);
        }
    }
}
