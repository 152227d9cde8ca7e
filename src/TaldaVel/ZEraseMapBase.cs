namespace TaldaVel
{
    /// <summary>
    /// A width x height grid of cells, some of which may be missing (holes), and the elements
    /// placed in them by layer and shape. A piece wider than one cell sits in every cell it covers.
    /// </summary>
    public class ZEraseMapBase
    {
        protected int _width;
        protected int _height;
        protected ZEraseCell[,] _cells;

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }

        /// <summary>
        /// Every cell of the box is created; holes are made afterwards with RemoveCell.
        /// </summary>
        public virtual void InitMap(int w, int h)
        {
            _width = w;
            _height = h;
            _cells = new ZEraseCell[w, h];
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    _cells[i, j] = new ZEraseCell(new ZCoordinate(i, j));
                }
            }
        }

        /// <summary>
        /// True for a coordinate in the box whose cell exists.
        /// </summary>
        public bool IsInside(ZCoordinate co)
        {
            return co.IsInBox(_width, _height) && _cells[co.x, co.y] != null;
        }

        public bool IsInside(ZCoordinate co, out ZEraseCell cell)
        {
            cell = GetCell(co);
            return cell != null;
        }

        /// <summary>
        /// Null outside the box and for holes.
        /// </summary>
        public ZEraseCell GetCell(ZCoordinate co)
        {
            if (!co.IsInBox(_width, _height))
            {
                return null;
            }
            return _cells[co.x, co.y];
        }

        public ZEraseCell GetCell(int x, int y)
        {
            return GetCell(new ZCoordinate(x, y));
        }

        public void AddCell(ZCoordinate co)
        {
            if (co.IsInBox(_width, _height) && _cells[co.x, co.y] == null)
            {
                _cells[co.x, co.y] = new ZEraseCell(co);
            }
        }

        /// <summary>
        /// The cell goes with whatever it holds.
        /// </summary>
        public void RemoveCell(ZCoordinate co)
        {
            if (co.IsInBox(_width, _height))
            {
                _cells[co.x, co.y] = null;
            }
        }

        public ZEraseElement GetElement(ZCoordinate co, ZElementLayer layer, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell = GetCell(co);
            if (cell == null)
            {
                return null;
            }
            return cell.Get(layer, shape);
        }

        /// <summary>
        /// Puts e into the cell at co on its own layer. The first (or only) cell of a piece is
        /// passed isOrigin, which moves the piece's coordinate there; the other cells a wide
        /// piece covers are set with false. Nothing happens at a hole.
        /// </summary>
        public void SetElement(ZCoordinate co, ZEraseElement e, bool isOrigin)
        {
            ZEraseCell cell = GetCell(co);
            if (cell == null || e == null)
            {
                return;
            }
            if (isOrigin)
            {
                e.SetCoordinate(co);
                e.isInCell = true;
            }
            cell.Set(e.layer, e.shape, e);
        }

        /// <summary>
        /// Takes the element off every cell it covers and returns it; null when the slot at co is
        /// empty.
        /// </summary>
        public ZEraseElement RemoveElement(ZCoordinate co, ZElementLayer layer, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseElement e = GetElement(co, layer, shape);
            if (e == null)
            {
                return null;
            }
            ZCoordinate[] cos = e.GetCoordinates();
            if (cos != null)
            {
                foreach (ZCoordinate c in cos)
                {
                    ZEraseCell cell = GetCell(c);
                    if (cell != null && cell.Get(layer, shape) == e)
                    {
                        cell.Set(layer, shape, null);
                    }
                }
            }
            ZEraseCell own = GetCell(co);
            if (own.Get(layer, shape) == e)
            {
                own.Set(layer, shape, null);
            }
            e.isInCell = false;
            return e;
        }
    }
}
