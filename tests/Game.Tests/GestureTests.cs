/*
 * Checks the tap, double-tap, drag and slide recognizers by calling their touch handlers directly
 * and recording each callback as text. Make resets the player loop and fixes the dpi before
 * creating a recognizer, and Wait advances frames so time passes between touches. Each test
 * compares the whole list of callbacks, including the cases that must fire nothing.
 */
using System.Collections.Generic;
using TaldaVel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The board's gesture recognizers, fed touch points as ZEraseInputBoard feeds them (screen
    /// pixels, 160 dpi), with the frame loop's clock between touches.
    /// </summary>
    public class GestureTests
    {
        readonly List<string> seen = new List<string>();

        ZGestureRecognizer2d Make(ZGestureRecognizer2d.GestureType type)
        {
            PlayerLoop.Reset();
            Screen.dpi = 160f;
            // Each callback becomes "TYPE x1,y1 x2,y2", so an assert on seen checks order, count
            // and both points. A tap passes its begin point then its end point; a slide passes its
            // new point then the previous one.
            return ZGestureRecognizer2d.CreateGesture(type, (t, p1, p2) => seen.Add(t + " " + p1.x + "," + p1.y + " " + p2.x + "," + p2.y));
        }

        static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++) PlayerLoop.Frame();
        }

        [Fact]
        public void TapIsAQuickTouchThatStaysOnTheSpot()
        {
            var g = Make(ZGestureRecognizer2d.GestureType.TAP);
            g.OnTouchBegin(new Vector2(100, 100));
            Wait(2);
            g.OnTouchMoved(new Vector2(105, 100));
            // Two frames and a small move of (5, 2) stay within the tap's limits, so it fires
            // once.
            g.OnTouchEnd(new Vector2(105, 102));
            Assert.Equal(new[] { "TAP 100,100 105,102" }, seen);

            // Moved off the spot: no tap.
            seen.Clear();
            g.OnTouchBegin(new Vector2(100, 100));
            g.OnTouchMoved(new Vector2(160, 100));
            g.OnTouchEnd(new Vector2(100, 100));
            // Held too long: no tap.
            g.OnTouchBegin(new Vector2(100, 100));
            Wait(30);
            g.OnTouchEnd(new Vector2(100, 100));
            // An end without a begin: nothing.
            g.OnTouchEnd(new Vector2(100, 100));
            Assert.Empty(seen);
        }

        [Fact]
        public void DoubleTapIsTwoTapsSoonAndNearEachOther()
        {
            var g = Make(ZGestureRecognizer2d.GestureType.DOUBLE_TAP);
            g.OnTouchBegin(new Vector2(200, 300));
            g.OnTouchEnd(new Vector2(200, 300));
            // The second tap is three frames later and (10, 5) away, and the callback carries the
            // first tap's point, then the second's.
            Wait(3);
            g.OnTouchBegin(new Vector2(210, 305));
            g.OnTouchEnd(new Vector2(210, 305));
            Assert.Equal(new[] { "DOUBLE_TAP 200,300 210,305" }, seen);

            // A third tap starts a new pair.
            Wait(3);
            g.OnTouchBegin(new Vector2(210, 305));
            g.OnTouchEnd(new Vector2(210, 305));
            Assert.Single(seen);

            // Too late after the first, or too far from it: no double tap.
            seen.Clear();
            Wait(30);
            g.OnTouchBegin(new Vector2(200, 300));
            g.OnTouchEnd(new Vector2(200, 300));
            Wait(30);
            g.OnTouchBegin(new Vector2(200, 300));
            g.OnTouchEnd(new Vector2(200, 300));
            Wait(2);
            // This tap is only two frames after the one above but 200 px from it, so this pairing
            // fails on distance, as the previous one failed on time.
            g.OnTouchBegin(new Vector2(400, 300));
            g.OnTouchEnd(new Vector2(400, 300));
            Assert.Empty(seen);
        }

        [Fact]
        public void DragFiresOnceWhenTheFingerHasMovedFarEnough()
        {
            var g = Make(ZGestureRecognizer2d.GestureType.DRAG);
            g.OnTouchBegin(new Vector2(100, 100));
            g.OnTouchMoved(new Vector2(110, 100));
            Assert.Empty(seen);
            g.OnTouchMoved(new Vector2(130, 95));
            g.OnTouchMoved(new Vector2(200, 90));
            g.OnTouchEnd(new Vector2(250, 90));
            // The drag fires at the first move far enough out, (30, -5) from the start, and
            // reports that point; later moves and the end add nothing.
            Assert.Equal(new[] { "DRAG 100,100 130,95" }, seen);
            // A (30, -5) displacement is expected to count as RIGHT.
            Assert.Equal(ZDirection.RIGHT, ZEraseDefine.MakeDirection(new Vector2(100, 100), new Vector2(130, 95)));

            // Begin and a far end with no move between still drag; a short touch does not.
            seen.Clear();
            g.OnTouchBegin(new Vector2(100, 100));
            g.OnTouchEnd(new Vector2(100, 40));
            g.OnTouchBegin(new Vector2(100, 100));
            g.OnTouchEnd(new Vector2(100, 90));
            // Only the touch ending 60 px away drags, reporting its end point; the 10 px touch
            // gives nothing.
            Assert.Equal(new[] { "DRAG 100,100 100,40" }, seen);
        }

        [Fact]
        public void SlideReportsEveryMoveWithThePointItCameFrom()
        {
            var g = Make(ZGestureRecognizer2d.GestureType.SLIDE);
            g.OnTouchBegin(new Vector2(0, 0));
            g.OnTouchMoved(new Vector2(50, 0));
            g.OnTouchMoved(new Vector2(50, 0));
            g.OnTouchMoved(new Vector2(100, 20));
            g.OnTouchEnd(new Vector2(120, 20));
            g.OnTouchMoved(new Vector2(300, 20));
            // A repeated point adds no event, the end reports like a move, and a move after the
            // end is ignored.
            Assert.Equal(new[] { "SLIDE 50,0 0,0", "SLIDE 100,20 50,0", "SLIDE 120,20 100,20" }, seen);
        }
    }
}
