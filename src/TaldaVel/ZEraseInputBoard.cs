/*
 * Turns single-finger touches on a rectangular grid board into erase actions. Touches go through
 * the registered gesture recognizers, which call back into OnGesture. OnGesture maps each
 * gesture's screen position to a grid cell and sends an EraseAction event through the event
 * component. Setup order matters: Awake caches the collider, RegisterGesture builds the
 * recognizers, and Init sets the grid size and turns on per-frame touch polling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TaldaVel
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ZEraseInputBoard : ZComponentBase
    {
        /// <summary>
        /// Its size is set by Init to 128 world units per grid cell on each axis.
        /// </summary>
        private BoxCollider2D _collider;
        private int _width;
        private int _height;

        /// <summary>
        /// One recognizer per type passed to RegisterGesture; every touch phase is forwarded to all
        /// of them in order.
        /// </summary>
        private ZGestureRecognizer2d[] _gestures;

        private GraphicRaycaster _uiRaycaster;

        /// <summary>
        /// Stays false until Init runs, so Update does no input polling before the board has
        /// dimensions.
        /// </summary>
        private bool canOperation
        {
            get;
            set;
        }

        void Awake()
        {
            _collider = GetComponent<BoxCollider2D>();
        }

        public void RegisterGesture(params ZGestureRecognizer2d.GestureType[] tps)
        {
            // Replaces any earlier set of recognizers rather than appending to it.
            _gestures = new ZGestureRecognizer2d[tps.Length];
            for(int i = 0; i < tps.Length; ++i)
            {
                _gestures[i] = ZGestureRecognizer2d.CreateGesture(tps[i], OnGesture);
            }
        }

        /// <summary>
        /// Each branch drops the gesture when its start point falls outside the grid. Only DRAG
        /// uses p2, to derive a direction. Other actions carry ZDirection.NONE, and gesture types
        /// not listed here are ignored.
        /// </summary>
        void OnGesture(ZGestureRecognizer2d.GestureType type, Vector2 p1, Vector2 p2)
        {
            switch (type)
            {
                case ZGestureRecognizer2d.GestureType.TAP:
                    {
                        ZCoordinate c = GetTouchCoordinate(p1);
                        if (c.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.TAP, c, ZDirection.NONE));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.DOUBLE_TAP:
                    {
                        ZCoordinate c = GetTouchCoordinate(p1);
                        if (c.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.DOUBLE_TAP, c, ZDirection.NONE));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.DRAG:
                    {
                        ZCoordinate c = GetTouchCoordinate(p1);
                        if (c.IsInBox(_width, _height))
                        {
                            ZDirection d = ZEraseDefine.MakeDirection(p1, p2);
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, c, d));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.SLIDE:
                    {
                        ZCoordinate c = GetTouchCoordinate(p1);
                        if (c.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.SLIDE, c, ZDirection.NONE));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts through the UI camera to world space, then does a zero-length raycast, which
        /// acts as a point query for a 2D collider. The hit point is made local to this transform
        /// and shifted by half the board size, so that cell (0,0) is the bottom-left corner.
        /// Example with _width 8: local x −450 gives (−450 + 512) / 128 ≈ 0.48, which floors to
        /// column 0; local x 300 gives 812 / 128 ≈ 6.3, which floors to column 6.
        /// </summary>
        public ZCoordinate GetTouchCoordinate(Vector2 position)
        {
            Vector2 pos = Singleton<ZUICamera>.Instance.UICamera.ScreenToWorldPoint(position);
            RaycastHit2D information = Physics2D.Raycast(pos, Vector2.zero);
            if (information.collider != null)
            {
                Vector3 local_coordinate = transform.InverseTransformPoint(information.point);
                return new ZCoordinate(Mathf.FloorToInt((local_coordinate.x + _width * 128 * 0.5f) / 128f),
                    Mathf.FloorToInt((local_coordinate.y + _height * 128 * 0.5f) / 128f));
            }

            // Returned when nothing is hit; callers screen it out with IsInBox.
            return new ZCoordinate(-1, -1);
        }

        /// <summary>
        /// Must run after Awake, because it writes to the cached collider. The collider is resized
        /// to match the 128-unit cell math used in GetTouchCoordinate.
        /// </summary>
        public void Init(int w, int h)
        {
            _width = w;
            _height = h;
            _collider.size = new Vector2(_width * 128, _height * 128);

            canOperation = true;
        }

        /// <summary>
        /// Moves only the collider's hit area. GetTouchCoordinate still measures cells from the
        /// transform's origin.
        /// </summary>
        public void Offset(Vector2 offset)
        {
            this._collider.offset = offset;
        }

        void Update()
        {
            if (canOperation)
            {
                MobileTouchCheck();
            }
        }

        void BeginTap(Vector2 position)
        {
            foreach (ZGestureRecognizer2d gesture in _gestures)
            {
                gesture.OnTouchBegin(position);
            }
        }

        void Move(Vector2 position)
        {
            foreach (ZGestureRecognizer2d gesture in _gestures)
            {
                gesture.OnTouchMoved(position);
            }
        }

        void EndTap(Vector2 position)
        {
            foreach (ZGestureRecognizer2d gesture in _gestures)
            {
                gesture.OnTouchEnd(position);
            }
        }

        void MouseCheck()
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    BeginTap(Input.mousePosition);
                }
                else if (Input.GetMouseButton(0))
                {
                    Move(Input.mousePosition);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    EndTap(Input.mousePosition);
                }
            }
        }

        void MobileTouchCheck()
        {
            // Multi-touch is ignored entirely, as is any touch that starts over a UI element.
            if (Input.touchCount == 1 && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                Vector2 pos = Input.GetTouch(0).position;
                // Stationary and Canceled phases are not forwarded to the recognizers.
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        BeginTap(pos);
                        break;
                    case TouchPhase.Moved:
                        Move(pos);
                        break;
                    case TouchPhase.Ended:
                        EndTap(pos);
                        break;
                }
            }
        }
    }
}
