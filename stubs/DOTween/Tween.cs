// Stand-in for the DOTween tweening library: the tween types (Tween, Tweener, Sequence) and their timelines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The shape of a path through its waypoints.</summary>
    public enum PathType { Linear, CatmullRom }

    /// <summary>
    /// A tween: waits its delay, then runs for its duration. A top-level tween is advanced by the
    /// runner each frame; one appended to a Sequence is moved only by that Sequence's timeline.
    /// All movement is forward: Restart rewinds to the start and plays again.
    /// </summary>
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal Ease easeType;
        internal float overshoot = EaseCurves.DefaultOvershoot;
        internal TweenCallback onUpdate, onComplete;

        internal bool active = true;      // false once killed
        internal bool playing = true;     // tweens play on their own unless paused
        internal bool complete;
        internal bool started;            // the delay has passed at least once (start values taken)
        internal Sequence parent;         // set when nested in a Sequence
        internal float position;          // time into this tween, delay included
        internal int createdFrame;

        /// <summary>Time slack (seconds) for summed frame steps to count as reaching a delay or an end.</summary>
        internal const float Eps = 1e-5f;

        /// <summary>Clamps t to the tween's span, snapping a hair short of the end to the end.</summary>
        internal float Clamp(float t)
        {
            float len = fullLength;
            return t >= len - Eps ? len : Math.Max(0f, t);
        }

        /// <summary>Length of the tween after its delay.</summary>
        internal abstract float duration { get; }
        /// <summary>Delay plus duration: the span a parent Sequence gives it.</summary>
        internal float fullLength { get { return delay + duration; } }

        /// <summary>Moves the tween forward to time t (clamped to its full length).</summary>
        /// <param name="ownCallbacks">Whether this tween's own OnUpdate/OnComplete run.</param>
        /// <param name="innerCallbacks">For a Sequence, whether its nested callbacks and tweens' callbacks run.</param>
        internal abstract void Goto(float t, bool ownCallbacks, bool innerCallbacks);

        /// <summary>Puts the tween back at its start: values to their start, callbacks re-armed.</summary>
        internal abstract void Rewind();

        /// <summary>A tween whose target engine object was destroyed.</summary>
        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Jumps to the end and runs OnComplete; inner Sequence callbacks run only when asked.</summary>
        internal void CompleteNow(bool withCallbacks)
        {
            if (!active || complete) return;
            Goto(fullLength, true, withCallbacks);
        }

        internal void KillNow(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && !TargetGone) CompleteNow(false);
            active = false;
            playing = false;
            DOTween.Forget(this);
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
    }

    /// <summary>A tween that drives one value from its start (read when the delay ends) to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal float dur;
        internal override float duration { get { return dur; } }

        internal Tweener() { easeType = Ease.OutQuad; }

        /// <summary>Reads the start value.</summary>
        internal abstract void Startup();
        /// <summary>Sets the value at eased fraction e; atEnd sets the exact end value.</summary>
        internal abstract void Apply(float e, bool atEnd);

        internal override void Goto(float t, bool ownCallbacks, bool innerCallbacks)
        {
            if (!active && parent == null) return;
            t = Clamp(t);
            position = t;
            if (t < delay - Eps) return;
            if (TargetGone) return;
            float local = t - delay;
            bool atEnd = t >= fullLength;
            float frac = dur <= 0f ? 1f : Math.Min(1f, local / dur);
            try
            {
                if (!started) { started = true; Startup(); }
                Apply(atEnd ? 1f : EaseCurves.Evaluate(easeType, frac, overshoot), atEnd);
            }
            catch (Exception e)
            {
                // A getter or setter that throws is logged and ends this tween, without
                // OnComplete; a Sequence holding it goes on.
                UnityEngine.Debug.LogException(e);
                if (parent == null) KillNow(false); else complete = true;
                return;
            }
            if (ownCallbacks) Call(onUpdate);
            if (atEnd && !complete)
            {
                complete = true;
                if (ownCallbacks) Call(onComplete);
            }
        }

        internal override void Rewind()
        {
            position = 0f;
            complete = false;
            if (!started || TargetGone) return;
            try { Apply(0f, false); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
    }

    /// <summary>A Tweener over a value read and written through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;
        /// <summary>Runs just before the start value is read, for shortcuts that take more than one start value.</summary>
        internal Action startup;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.lerp = lerp;
            dur = Math.Max(0f, duration);
        }

        internal override void Startup() { startup?.Invoke(); startValue = getter(); }
        internal override void Apply(float e, bool atEnd) { setter(atEnd ? endValue : lerp(startValue, endValue, e)); }
    }

    /// <summary>
    /// A timeline of tweens, intervals and callbacks. Append places an item at the current end,
    /// Join at the start of the last item added, AppendInterval moves the end on. The Sequence's own
    /// delay (SetDelay) comes before the timeline; its timeline runs at a steady rate.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
            public int order;
        }

        readonly List<Item> items = new List<Item>();
        List<Item> ordered;
        float end;
        float lastStart;

        internal Sequence() { easeType = Ease.Linear; }

        internal override float duration { get { return end; } }

        internal Sequence Add(Tween t, bool join)
        {
            if (t == null) return this;
            if (!t.active || t.parent != null || t == this)
            {
                UnityEngine.Debug.LogWarning("DOTween: a killed or already nested tween can't be added to a Sequence");
                return this;
            }
            DOTween.Forget(t);
            t.parent = this;
            t.playing = false;
            float at = join ? lastStart : end;
            items.Add(new Item { start = at, tween = t, order = items.Count });
            lastStart = at;
            end = Math.Max(end, at + t.fullLength);
            ordered = null;
            return this;
        }

        internal Sequence AddInterval(float interval)
        {
            lastStart = end;
            end += Math.Max(0f, interval);
            return this;
        }

        internal Sequence AddCallback(TweenCallback callback)
        {
            items.Add(new Item { start = end, callback = callback, order = items.Count });
            lastStart = end;
            ordered = null;
            return this;
        }

        List<Item> Ordered()
        {
            return ordered ?? (ordered = items.OrderBy(i => i.start).ThenBy(i => i.order).ToList());
        }

        internal override void Goto(float t, bool ownCallbacks, bool innerCallbacks)
        {
            if (!active && parent == null) return;
            t = Clamp(t);
            position = t;
            if (t < delay - Eps) return;
            started = true;
            bool atEnd = t >= fullLength;
            float p = atEnd ? end : Math.Max(0f, t - delay);
            foreach (var item in Ordered())
            {
                if (p < item.start - Eps && !atEnd) break;
                if (item.tween != null)
                {
                    if (!item.tween.complete)
                        item.tween.Goto(atEnd ? item.tween.fullLength : p - item.start, innerCallbacks, innerCallbacks);
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    if (innerCallbacks) Call(item.callback);
                    if (!active) return;   // the callback killed this Sequence
                }
            }
            if (ownCallbacks) Call(onUpdate);
            if (atEnd && !complete)
            {
                complete = true;
                if (ownCallbacks) Call(onComplete);
            }
        }

        internal override void Rewind()
        {
            position = 0f;
            complete = false;
            var list = Ordered();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].fired = false;
                if (list[i].tween != null) list[i].tween.Rewind();
            }
        }
    }
}
