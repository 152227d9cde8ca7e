using System;
using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Recognizes one kind of single-finger gesture from the touch points the input board passes
    /// on, in screen pixels, and reports it with two points: where it began and where it is.
    /// TAP: down and up again soon, without moving off the spot. DOUBLE_TAP: a second tap soon
    /// after and near the first. DRAG: once per touch, as soon as the finger has moved far enough
    /// for a direction. SLIDE: every move of the finger, with the point it moved from.
    /// </summary>
    public class ZGestureRecognizer2d
    {
        public enum GestureType
        {
            TAP,
            DOUBLE_TAP,
            DRAG,
            SLIDE,
        }

        // Distances are in inches of screen, turned into pixels with the screen's dpi.
        private const float TAP_SLOP_INCH = 0.12f;
        private const float DRAG_MIN_INCH = 0.15f;
        private const float DOUBLE_TAP_SLOP_INCH = 0.25f;
        private const float TAP_MAX_TIME = 0.5f;
        private const float DOUBLE_TAP_INTERVAL = 0.3f;

        private GestureType _type;
        private Action<GestureType, Vector2, Vector2> _callback;

        private bool _touching;
        private bool _moved;
        private bool _dragged;
        private float _beginTime;
        private Vector2 _beginPos;
        private Vector2 _lastPos;

        private bool _hasTap;
        private float _tapTime;
        private Vector2 _tapPos;

        public static ZGestureRecognizer2d CreateGesture(GestureType type, Action<GestureType, Vector2, Vector2> callback)
        {
            ZGestureRecognizer2d gesture = new ZGestureRecognizer2d();
            gesture._type = type;
            gesture._callback = callback;
            return gesture;
        }

        private static float InchToPixel(float inch)
        {
            float dpi = Screen.dpi > 0 ? Screen.dpi : 160f;
            return inch * dpi;
        }

        public void OnTouchBegin(Vector2 position)
        {
            _touching = true;
            _moved = false;
            _dragged = false;
            _beginTime = Time.realtimeSinceStartup;
            _beginPos = position;
            _lastPos = position;
        }

        public void OnTouchMoved(Vector2 position)
        {
            if (!_touching)
            {
                return;
            }
            if (Vector2.Distance(position, _beginPos) > InchToPixel(TAP_SLOP_INCH))
            {
                _moved = true;
            }

            switch (_type)
            {
                case GestureType.DRAG:
                    TryDrag(position);
                    break;
                case GestureType.SLIDE:
                    if (position != _lastPos)
                    {
                        Fire(position, _lastPos);
                    }
                    break;
            }
            _lastPos = position;
        }

        public void OnTouchEnd(Vector2 position)
        {
            if (!_touching)
            {
                return;
            }
            _touching = false;
            if (Vector2.Distance(position, _beginPos) > InchToPixel(TAP_SLOP_INCH))
            {
                _moved = true;
            }
            float now = Time.realtimeSinceStartup;
            bool isTap = !_moved && now - _beginTime <= TAP_MAX_TIME;

            switch (_type)
            {
                case GestureType.TAP:
                    if (isTap)
                    {
                        Fire(_beginPos, position);
                    }
                    break;
                case GestureType.DOUBLE_TAP:
                    if (!isTap)
                    {
                        _hasTap = false;
                    }
                    else if (_hasTap && _beginTime - _tapTime <= DOUBLE_TAP_INTERVAL
                        && Vector2.Distance(_beginPos, _tapPos) <= InchToPixel(DOUBLE_TAP_SLOP_INCH))
                    {
                        // A third tap starts a new pair rather than making a second double tap.
                        _hasTap = false;
                        Fire(_tapPos, _beginPos);
                    }
                    else
                    {
                        _hasTap = true;
                        _tapTime = now;
                        _tapPos = _beginPos;
                    }
                    break;
                case GestureType.DRAG:
                    // A touch that jumped from its start to a far end with no move in between
                    // still drags.
                    TryDrag(position);
                    break;
                case GestureType.SLIDE:
                    if (position != _lastPos)
                    {
                        Fire(position, _lastPos);
                    }
                    break;
            }
            _lastPos = position;
        }

        private void TryDrag(Vector2 position)
        {
            if (!_dragged && Vector2.Distance(position, _beginPos) >= InchToPixel(DRAG_MIN_INCH))
            {
                _dragged = true;
                Fire(_beginPos, position);
            }
        }

        private void Fire(Vector2 p1, Vector2 p2)
        {
            if (_callback != null)
            {
                _callback(_type, p1, p2);
            }
        }
    }
}
