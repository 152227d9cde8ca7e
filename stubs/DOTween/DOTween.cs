// Stand-in for the DOTween tweening library: the DOTween entry point and the hidden runner that advances tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and keeps the live top-level ones. They are advanced by a hidden runner
    /// object's Update with Time.deltaTime, starting on the frame after the one they were made in.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        /// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new ValueTweener<float>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);
            Register(t);
            return t;
        }

        /// <summary>An empty Sequence, playing as soon as it is advanced.</summary>
        public static Sequence Sequence()
        {
            var s = new Sequence();
            Register(s);
            return s;
        }

        /// <summary>Kills every live tween whose id or target is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))
                {
                    t.KillNow(complete);
                    n++;
                }
            }
            return n;
        }

        /// <summary>Kills every live tween; returns how many.</summary>
        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                t.KillNow(complete);
                n++;
            }
            return n;
        }

        internal static IEnumerable<Tween> Live() { return tweens.ToArray(); }

        internal static void Register(Tween t)
        {
            EnsureRunner();
            t.createdFrame = PlayerLoop.frameCount;
            tweens.Add(t);
        }

        internal static void Forget(Tween t) { tweens.Remove(t); }

        static void EnsureRunner()
        {
            if (runner != null) return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenRunner>();
        }

        /// <summary>One frame's step for every live, playing top-level tween.</summary>
        internal static void Step(float dt)
        {
            int frame = PlayerLoop.frameCount;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone) { t.KillNow(false); continue; }
                if (!t.playing || t.complete || t.createdFrame == frame) continue;
                try
                {
                    t.Goto(t.position + dt, true, true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.KillNow(false);
                    continue;
                }
                if (t.complete) t.KillNow(false);
            }
        }

        /// <summary>The runner went away (the player was reset): its tweens go quietly with it.</summary>
        internal static void RunnerGone(DOTweenRunner r)
        {
            if (runner != r) return;
            runner = null;
            foreach (var t in tweens.ToArray()) { t.active = false; t.playing = false; }
            tweens.Clear();
        }
    }

    /// <summary>The hidden object that advances the tweens from the frame loop.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
        void OnDestroy() { DOTween.RunnerGone(this); }
    }
}
