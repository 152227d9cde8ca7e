// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) RotateGestureRecognizer: two fingers turning.
using System;
using System.Collections.Generic;

namespace DigitalRubyShared
{
    /// <summary>
    /// Follows exactly two fingers. It begins once the line between them has turned 3 degrees
    /// since they came down; from then on each turn is an Executing update whose
    /// RotationRadiansDelta is the angle turned since the update before (counter-clockwise
    /// positive). It ends when the fingers are no longer exactly two.
    /// </summary>
    public class RotateGestureRecognizer : GestureRecognizer
    {
        const float Threshold = (float)(Math.PI / 60);
        bool tracking;
        float startAngle, previousAngle;

        /// <summary>The angle the fingers turned in the last update, in radians.</summary>
        public float RotationRadiansDelta { get; private set; }

        internal override void ProcessTouches(List<GestureTouch> touches)
        {
            if (touches.Count != 2)
            {
                if (IsRunning) { RotationRadiansDelta = 0f; SetState(GestureRecognizerState.Ended, touches); }
                ResetTracking();
                return;
            }
            GestureTouch a = touches[0], b = touches[1];
            float angle = (float)Math.Atan2(b.Y - a.Y, b.X - a.X);
            FocusX = (a.X + b.X) / 2f;
            FocusY = (a.Y + b.Y) / 2f;
            if (!tracking)
            {
                tracking = true;
                startAngle = previousAngle = angle;
                return;
            }
            if (!IsRunning)
            {
                if (Math.Abs(Turn(startAngle, angle)) < Threshold) return;
                RotationRadiansDelta = 0f;
                if (!SetState(GestureRecognizerState.Began, touches)) return;
                previousAngle = startAngle;
            }
            float delta = Turn(previousAngle, angle);
            if (Math.Abs(delta) < 0.00001f) return;
            RotationRadiansDelta = delta;
            previousAngle = angle;
            SetState(GestureRecognizerState.Executing, touches);
        }

        protected override void ResetTracking()
        {
            tracking = false;
            RotationRadiansDelta = 0f;
        }

        /// <summary>The turn from one angle to another, within half a turn either way.</summary>
        static float Turn(float from, float to)
        {
            double d = to - from;
            while (d > Math.PI) d -= 2 * Math.PI;
            while (d <= -Math.PI) d += 2 * Math.PI;
            return (float)d;
        }
    }
}
