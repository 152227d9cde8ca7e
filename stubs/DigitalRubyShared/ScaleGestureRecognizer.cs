// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) ScaleGestureRecognizer: a two-finger pinch.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Follows exactly two fingers. It begins once their distance has changed by a tenth of an
    /// inch (Screen.dpi) since they came down; from then on each change of the distance is an
    /// Executing update whose ScaleMultiplier is the new distance over the one before (above 1
    /// spreading, below 1 pinching). It ends when the fingers are no longer exactly two.
    /// </summary>
    public class ScaleGestureRecognizer : GestureRecognizer
    {
        bool tracking;
        float startDistance, previousDistance;

        /// <summary>How much the distance between the fingers grew in the last update.</summary>
        public float ScaleMultiplier { get; private set; } = 1f;

        float Threshold { get { return Screen.dpi > 0 ? Screen.dpi * 0.1f : 16f; } }

        internal override void ProcessTouches(List<GestureTouch> touches)
        {
            if (touches.Count != 2)
            {
                if (IsRunning) { ScaleMultiplier = 1f; SetState(GestureRecognizerState.Ended, touches); }
                ResetTracking();
                return;
            }
            GestureTouch a = touches[0], b = touches[1];
            float distance = (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            FocusX = (a.X + b.X) / 2f;
            FocusY = (a.Y + b.Y) / 2f;
            if (!tracking)
            {
                tracking = true;
                startDistance = previousDistance = distance;
                return;
            }
            if (!IsRunning)
            {
                if (Math.Abs(distance - startDistance) < Threshold || startDistance <= 0f) return;
                ScaleMultiplier = 1f;
                if (!SetState(GestureRecognizerState.Began, touches)) return;
                previousDistance = startDistance;
            }
            if (Math.Abs(distance - previousDistance) < 0.0001f || previousDistance <= 0f) return;
            ScaleMultiplier = distance / previousDistance;
            previousDistance = distance;
            SetState(GestureRecognizerState.Executing, touches);
        }

        protected override void ResetTracking()
        {
            tracking = false;
            ScaleMultiplier = 1f;
        }
    }
}
