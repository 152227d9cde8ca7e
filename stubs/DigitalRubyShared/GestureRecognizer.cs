// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) GestureRecognizer: a gesture's state machine and its Updated callback.
using System.Collections.Generic;

namespace DigitalRubyShared
{
    /// <summary>Called on each state a gesture takes (Began, Executing, Ended, Failed) with the touches it follows.</summary>
    public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, ICollection<GestureTouch> touches);

    /// <summary>
    /// A gesture FingersScript feeds, each frame, the fingers down (sorted by id). It begins only
    /// while no other running gesture of the same FingersScript excludes it: two gestures run
    /// together only when one was allowed with the other (AllowSimultaneousExecution).
    /// </summary>
    public abstract class GestureRecognizer
    {
        readonly HashSet<GestureRecognizer> simultaneous = new HashSet<GestureRecognizer>();
        internal FingersScript owner;

        public GestureRecognizerState State { get; private set; } = GestureRecognizerState.Possible;

        public event GestureRecognizerUpdated Updated;

        /// <summary>The middle of the gesture's touches, in screen pixels.</summary>
        public float FocusX { get; protected set; }
        public float FocusY { get; protected set; }

        /// <summary>Lets this gesture and the other run during the same touches.</summary>
        public void AllowSimultaneousExecution(GestureRecognizer other)
        {
            if (other == null || other == this) return;
            simultaneous.Add(other);
            other.simultaneous.Add(this);
        }

        internal bool IsRunning
        {
            get { return State == GestureRecognizerState.Began || State == GestureRecognizerState.Executing; }
        }

        /// <summary>This frame's fingers down, sorted by id.</summary>
        internal abstract void ProcessTouches(List<GestureTouch> touches);

        /// <summary>Ends a running gesture and forgets its touches (FingersScript disabled).</summary>
        internal void Reset()
        {
            if (IsRunning) SetState(GestureRecognizerState.Ended, new List<GestureTouch>());
            ResetTracking();
        }

        protected abstract void ResetTracking();

        /// <summary>Takes the state and calls Updated; false when another running gesture keeps this one from beginning.</summary>
        protected bool SetState(GestureRecognizerState state, ICollection<GestureTouch> touches)
        {
            if (state == GestureRecognizerState.Began && !CanBegin()) return false;
            State = state;
            Updated?.Invoke(this, touches);
            if (state == GestureRecognizerState.Ended || state == GestureRecognizerState.Failed) State = GestureRecognizerState.Possible;
            return true;
        }

        bool CanBegin()
        {
            if (owner == null) return true;
            foreach (var other in owner.gestures)
                if (other != this && other.IsRunning && !simultaneous.Contains(other)) return false;
            return true;
        }
    }
}
