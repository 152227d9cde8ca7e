// Stand-in for the DOTween tweening library: the settings, Sequence-building and control calls on tweens.
namespace DG.Tweening
{
    /// <summary>Settings and Sequence building, chained on the tween they change.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the ease, with the default overshoot for the Back eases. A Sequence's own timeline stays linear.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.easeType = ease; t.overshoot = EaseCurves.DefaultOvershoot; }
            return t;
        }

        /// <summary>Sets the ease and how far the Back eases overshoot.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null) { t.easeType = ease; t.overshoot = overshoot; }
            return t;
        }

        /// <summary>An id that DOTween.Kill can find the tween by.</summary>
        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null) t.id = objectId;
            return t;
        }

        /// <summary>Waits this long before starting; no effect once the tween has started.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started && t.position <= 0f) t.delay = System.Math.Max(0f, delay);
            return t;
        }

        /// <summary>Runs when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Runs each time the tween's value is set, after its delay.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the Sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t) { return s?.Add(t, false); }

        /// <summary>Adds the tween at the start of the item added last.</summary>
        public static Sequence Join(this Sequence s, Tween t) { return s?.Add(t, true); }

        /// <summary>Moves the Sequence's end on by interval seconds.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval) { return s?.AddInterval(interval); }

        /// <summary>Calls callback when the timeline reaches the current end.</summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s?.AddCallback(callback); }
    }

    /// <summary>Playing, pausing, killing and asking about a tween. Tweens nested in a Sequence are controlled by it.</summary>
    public static class TweenExtensions
    {
        static bool Controllable(Tween t) { return t != null && t.active && t.parent == null; }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t) && !t.complete) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t)) t.playing = false;
            return t;
        }

        /// <summary>Plays the tween forward (the only direction these tweens run).</summary>
        public static void PlayForward(this Tween t)
        {
            if (Controllable(t) && !t.complete) t.playing = true;
        }

        /// <summary>Rewinds to the start (start values set again, delay waited again) and plays.</summary>
        public static void Restart(this Tween t)
        {
            if (!Controllable(t)) return;
            t.Rewind();
            t.playing = true;
        }

        /// <summary>Stops the tween for good; with complete, it first jumps to its end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (Controllable(t)) t.KillNow(complete);
        }

        public static bool IsComplete(this Tween t) { return t != null && t.complete; }

        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing && !t.complete; }

        /// <summary>The delay set with SetDelay.</summary>
        public static float Delay(this Tween t) { return t == null ? 0f : t.delay; }

        /// <summary>The length after the delay: a Sequence's is its whole timeline.</summary>
        public static float Duration(this Tween t) { return t == null ? 0f : t.duration; }
    }
}
