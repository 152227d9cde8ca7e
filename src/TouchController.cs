/*
 * Turns a single touch, or failing that the left mouse button, into begin, move and end events.
 * Update samples the input each frame and passes Handle the position with began and ended flags.
 * Handle keeps _down and _last between frames, so it can work out each movement delta and start a
 * touch it never saw begin.
 */
using System;
using UnityEngine;

/// <summary>
/// Reports one finger (or the mouse) on the screen: where it went down, how it moved, where it
/// went up.
/// </summary>
public class TouchController : MonoBehaviour
{
    public event Action<Vector2> OnSingleTouchBegan;
    public event Action<Vector2, float, float> OnSingleTouchMoved;
    public event Action<Vector2> OnSingleTouchEnd;

    private Vector2 _last;
    /// <summary>
    /// True from a begin until an end. While false, any sample counts as a new touch.
    /// </summary>
    private bool _down;

    private void Update()
    {
        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);
            // A cancelled touch ends the same way as a lifted one.
            Handle(touch.position, touch.phase == TouchPhase.Began, touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
        }
        else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Handle(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
        }
    }

    private void Handle(Vector2 pos, bool began, bool ended)
    {
        // A sample arriving while nothing is down begins a touch even without a Began phase.
        if (began || !_down)
        {
            _down = true;
            _last = pos;
            if (OnSingleTouchBegan != null) OnSingleTouchBegan(pos);
        }
        else if (pos != _last)
        {
            // For example, last (100,200) and now (110,195) give a delta of (10,-5).
            var delta = pos - _last;
            _last = pos;
            if (OnSingleTouchMoved != null) OnSingleTouchMoved(pos, delta.x, delta.y);
        }
        // This is checked after the begin step, so a touch that begins and ends in one frame
        // raises both events.
        if (ended)
        {
            _down = false;
            if (OnSingleTouchEnd != null) OnSingleTouchEnd(pos);
        }
    }
}
