using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// The board added to a copy of the "Dialogs/Game_Map_Board" prefab: it finds the prefab's map
    /// grid and input board, turns coordinates into positions on the grid's 128-unit cells, makes
    /// element views and fits the board into the game dialog's map area.
    /// </summary>
    public class ZEraseMapBoard : MonoBehaviour
    {
        protected ZEraseMapGrid _currentMapGrid;
        protected ZEraseInputBoard _input;

        public ZEraseMapGrid currentMapGrid
        {
            get { return _currentMapGrid; }
        }

        /// <summary>
        /// The board's scale in world space, which FixBoardIntoRect sets; a 128-unit cell is
        /// 128 * contentScale world units across.
        /// </summary>
        public float contentScale
        {
            get { return transform.lossyScale.x; }
        }

        /// <summary>
        /// The grid and input board are children of the prefab and have woken before this
        /// component is added. The game's gestures are registered here; the editor board
        /// registers its own set in InitMap.
        /// </summary>
        public virtual void Awake()
        {
            _currentMapGrid = GetComponentInChildren<ZEraseMapGrid>(true);
            _input = GetComponentInChildren<ZEraseInputBoard>(true);
            if (_input != null)
            {
                _input.RegisterGesture(ZGestureRecognizer2d.GestureType.TAP, ZGestureRecognizer2d.GestureType.DOUBLE_TAP, ZGestureRecognizer2d.GestureType.DRAG);
            }
        }

        /// <summary>
        /// Centre of the cell in the space of the grid's element and effect roots, where element
        /// views and effects are placed. Example: <2,0> gives (320, 64).
        /// </summary>
        public Vector2 Coordinate2Pos(ZCoordinate co)
        {
            return co.ToMapPosition();
        }

        public Vector3 Coordinate2WordPos(ZCoordinate co)
        {
            return _currentMapGrid.elementRoot.TransformPoint(Coordinate2Pos(co));
        }

        /// <summary>
        /// A world position in the space Coordinate2Pos answers in.
        /// </summary>
        public Vector3 World2Local(Vector3 worldPos)
        {
            return _currentMapGrid.elementRoot.InverseTransformPoint(worldPos);
        }

        /// <summary>
        /// The middle of the board in the space of the element and effect roots. Example: a 9x9
        /// board gives (576, 576, 0).
        /// </summary>
        public Vector3 GetMapBoardCenter()
        {
            return new Vector3(_currentMapGrid.width * 128 * 0.5f, _currentMapGrid.height * 128 * 0.5f, 0);
        }

        /// <summary>
        /// The board's world corners in the order of RectTransform.GetWorldCorners: lower-left,
        /// upper-left, upper-right, lower-right.
        /// </summary>
        public Vector3[] GetMapBoardRect()
        {
            float w = _currentMapGrid.width * 128f;
            float h = _currentMapGrid.height * 128f;
            Transform root = _currentMapGrid.elementRoot;
            return new Vector3[]
            {
                root.TransformPoint(new Vector3(0, 0, 0)),
                root.TransformPoint(new Vector3(0, h, 0)),
                root.TransformPoint(new Vector3(w, h, 0)),
                root.TransformPoint(new Vector3(w, 0, 0)),
            };
        }

        public bool IsWorldPosOnBoard(Vector3 worldPos)
        {
            Vector3 local = World2Local(worldPos);
            return local.x >= 0 && local.x <= _currentMapGrid.width * 128f
                && local.y >= 0 && local.y <= _currentMapGrid.height * 128f;
        }

        /// <summary>
        /// The element's view, made by the grid when it has none.
        /// </summary>
        public ZEraseElementView CreateElement(ZEraseElement element)
        {
            return _currentMapGrid.CreateElement(element);
        }

        /// <summary>
        /// Scales the board, as large as it fits, into the rect and centres it there, then sizes
        /// the input board to the grid. The grid must have been given its size first. Example: a
        /// 9x9 board (1152 units) in a 576x800 rect gets a scale of 0.5.
        /// </summary>
        public void FixBoardIntoRect(RectTransform rect)
        {
            float boardWidth = _currentMapGrid.width * 128f;
            float boardHeight = _currentMapGrid.height * 128f;
            if (rect != null && boardWidth > 0 && boardHeight > 0)
            {
                Vector3[] corners = new Vector3[4];
                rect.GetWorldCorners(corners);
                float scale = Mathf.Min((corners[2].x - corners[0].x) / boardWidth, (corners[2].y - corners[0].y) / boardHeight);
                if (transform.parent != null && transform.parent.lossyScale.x != 0)
                {
                    scale = scale / transform.parent.lossyScale.x;
                }
                transform.localScale = new Vector3(scale, scale, scale);
                transform.position = (corners[0] + corners[2]) * 0.5f;
            }

            if (_input != null)
            {
                _input.Init(_currentMapGrid.width, _currentMapGrid.height);
            }
        }
    }
}
