/*
 * Draws a connected layer of board elements from corner pieces, in the manner of marching squares.
 * A boolean grid records which cells hold an element. A second grid, one larger each way, holds
 * one sprite per cell corner, chosen from elementPieceCfg by which of the four surrounding cells
 * are filled. Init must run first. UpdateCoordinate flips a cell and redraws its four corners,
 * while AddElement only marks cells and draws nothing. ClearMap destroys the pieces and drops both
 * grids.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseSpliceElementLayer : MonoBehaviour
    {
        [System.Serializable]
        public struct ElementPiece
        {
            public Sprite sprite;
            public bool filpX;
            public int rotate;
        }
        /// <summary>
        /// Indexed by the 4-bit corner key from UpdatePiece, so all 16 combinations need an entry;
        /// entry 0 is never drawn.
        /// </summary>
        public ElementPiece[] elementPieceCfg = new ElementPiece[16];

        int _width;
        int _height;
        int _orderInLayer;
        ZMapUtil<SpriteRenderer> _pieces;
        ZMapUtil<bool> _layerRecord;

        public ZEraseSpliceElementLayer()
        {
        }

        public void Init(int width, int height, ZElementLayer layer)
        {
            _width = width;
            _height = height;
            _layerRecord = new ZMapUtil<bool>(width, height, false);
            // Corners run from 0 to width and from 0 to height inclusive, hence the extra row and
            // column.
            _pieces = new ZMapUtil<SpriteRenderer>(width + 1, height + 1, null);
            _orderInLayer = ZEraseDefine.ElementLayerToOrder(layer, true);
        }

        public void AddElement(ZCoordinate co)
        {
            if (!co.IsInBox(_width, _height))
            {
                return;
            }
            _layerRecord.Set(co.x, co.y, true);
        }

        public void UpdateCoordinate(ZCoordinate co, bool hasElement)
        {
            if (!co.IsInBox(_width, _height))
            {
                return;
            }
            // An unchanged cell returns early, so no corners are rebuilt.
            if (_layerRecord.Get(co.x, co.y) == hasElement)
            {
                return;
            }
            _layerRecord.Set(co.x, co.y, hasElement);
            UpdatePiece(co);
            // The changed cell touches the corners at its own coordinate and at its right, top and
            // right-top neighbours, so only those pieces can change key.
            UpdatePiece(co + ZDirection.RIGHT);
            UpdatePiece(co + ZDirection.TOP);
            UpdatePiece(co + ZDirection.RIGHT_TOP);
        }

        void UpdatePiece(ZCoordinate co)
        {
            // Bit 1 is cell (x-1, y-1), bit 2 is (x, y-1), bit 4 is (x-1, y) and bit 8 is (x, y).
            // For example, only (x, y) and (x-1, y) filled gives 4 + 8 = 12.
            int key = (_layerRecord.Get(co.x - 1, co.y - 1) ? 1 : 0) + (_layerRecord.Get(co.x, co.y - 1) ? 2 : 0) + (_layerRecord.Get(co.x - 1, co.y) ? 4 : 0) + (_layerRecord.Get(co.x, co.y) ? 8 : 0);
            var piece = _pieces.Get(co.x, co.y);
            if (piece == null)
            {
                piece = MakePiece(co);
                _pieces.Set(co.x, co.y, piece);
            }
            if (key == 0)
            {
                piece.gameObject.SetActive(false);
                return;
            }

            piece.gameObject.SetActive(true);
            piece.sprite = elementPieceCfg[key].sprite;
            Vector3 scale = Vector3.one;
            if (elementPieceCfg[key].filpX)
            {
                scale.x = -1;
            }
            piece.transform.localScale = scale;

            Quaternion quaternion = Quaternion.Euler(0, 0, elementPieceCfg[key].rotate);
            piece.transform.localRotation = quaternion;
        }

        SpriteRenderer MakePiece(ZCoordinate co)
        {
            SpriteRenderer piece;
            var go = new GameObject(string.Format("<{0}, {1}>", co.x, co.y), typeof(SpriteRenderer));
            go.transform.parent = this.transform;
            // Starts at zero scale; UpdatePiece sets the real scale only when the piece is shown.
            go.transform.localScale = Vector3.zero;
            go.transform.localPosition = new Vector3(co.x * ZEraseDefine.Element_Size, co.y * ZEraseDefine.Element_Size);
            go.layer = ZEraseDefine.M3_Layer;
            piece = go.GetComponent<SpriteRenderer>();
            piece.sortingLayerName = "Element";
            piece.sortingOrder = _orderInLayer;
            return piece;
        }

        public void ClearMap()
        {
            if (_pieces == null)
            {
                return;
            }
            for (int i = 0; i < _pieces.width; i++)
            {
                for (int j = 0; j < _pieces.height; j++)
                {
                    var pieces = _pieces.Get(i, j);
                    if (pieces != null)
                    {
                        DestroyImmediate(pieces.gameObject);
                    }
                }
            }
            // Both grids are dropped, so Init must be called again before AddElement or
            // UpdateCoordinate.
            _pieces = null;
            _layerRecord = null;
        }
    }
}
