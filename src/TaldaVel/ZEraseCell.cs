namespace TaldaVel
{
    /// <summary>
    /// One board cell: an element slot per layer and shape, and a block count held by running
    /// segments. Layers are ordered top first, as in ZElementLayer: CIRRUS covers everything and
    /// SAND lies under the piece.
    /// </summary>
    public class ZEraseCell
    {
        private ZCoordinate _coordinate;
        private ZEraseElement[,] _elements;

        public ZEraseCell(ZCoordinate co)
        {
            _coordinate = co;
            _elements = new ZEraseElement[(int)ZElementLayer.COUNT, (int)ZCellShape.COUNT];
        }

        public ZCoordinate coordinate
        {
            get { return _coordinate; }
        }

        /// <summary>
        /// Raised and lowered in pairs by segments; while above zero nothing drops into or out of
        /// the cell and its pieces take no part in new matches or swaps.
        /// </summary>
        public int BlockCount { get; set; }

        public bool IsBlocked
        {
            get { return BlockCount > 0; }
        }

        public ZEraseElement Get(ZElementLayer layer, ZCellShape shape = ZCellShape.CENTER)
        {
            return _elements[(int)layer, (int)shape];
        }

        /// <summary>
        /// An empty slot gives a fresh EMPTY element placed at this cell, so callers always have an
        /// element to mark or send messages to.
        /// </summary>
        public ZEraseElement GetOrEmpty(ZElementLayer layer, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseElement e = Get(layer, shape);
            if (e == null)
            {
                e = new ZEraseElement(ZElementName.EMPTY, shape);
                e.SetCoordinate(_coordinate);
            }
            return e;
        }

        public void Set(ZElementLayer layer, ZCellShape shape, ZEraseElement e)
        {
            _elements[(int)layer, (int)shape] = e;
        }

        /// <summary>
        /// The first element from the top layer down to lowest (included), centre shape only.
        /// GetTopElement(OBJECT) is the piece unless a cover lies on it.
        /// </summary>
        public ZEraseElement GetTopElement(ZElementLayer lowest)
        {
            for (int l = (int)ZElementLayer.NULL + 1; l <= (int)lowest && l < (int)ZElementLayer.COUNT; l++)
            {
                ZEraseElement e = _elements[l, (int)ZCellShape.CENTER];
                if (e != null)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The element a message lands on: the topmost one whose group has any action for it in
        /// the msg table, "ignore" included, so an ignoring cover swallows the message.
        /// </summary>
        public ZEraseElement MsgTarget(string msg, ZCellShape shape)
        {
            for (int l = (int)ZElementLayer.NULL + 1; l < (int)ZElementLayer.COUNT; l++)
            {
                ZEraseElement e = _elements[l, (int)shape];
                if (e != null && ZMsgUtil.CanHandleMsg(e, msg))
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The message target, but only when it really acts on the message.
        /// </summary>
        public ZEraseElement MsgResponseTarget(string msg, ZCellShape shape)
        {
            ZEraseElement e = MsgTarget(msg, shape);
            if (e != null && ZMsgUtil.CanResponseMsg(e, msg))
            {
                return e;
            }
            return null;
        }

        /// <summary>
        /// A frozen element (such as an ice cover) holds the whole cell: nothing swaps, drops or
        /// shuffles out of it.
        /// </summary>
        public bool isFrozen
        {
            get { return Any(e => e.forzen); }
        }

        /// <summary>
        /// Something here stops line and blast effects passing through.
        /// </summary>
        public bool canBlock
        {
            get { return Any(e => e.canBlock); }
        }

        /// <summary>
        /// Something here hides the piece's colour from colour effects.
        /// </summary>
        public bool hideObject
        {
            get { return Any(e => e.hide_object); }
        }

        public bool canShuffle
        {
            get
            {
                ZEraseElement e = Get(ZElementLayer.OBJECT);
                return e != null && e.canShuffle && !isFrozen && !IsBlocked;
            }
        }

        public bool hasJam
        {
            get
            {
                ZEraseElement sand = Get(ZElementLayer.SAND);
                return sand != null && sand.name == ZElementName.JAM;
            }
        }

        /// <summary>
        /// Jam can spread here: the ground is free of sand and nothing blocks the cell.
        /// </summary>
        public bool canGenJam
        {
            get
            {
                ZEraseElement sand = Get(ZElementLayer.SAND);
                return (sand == null || sand.name == ZElementName.JAM) && !canBlock;
            }
        }

        private bool Any(System.Func<ZEraseElement, bool> test)
        {
            for (int l = 0; l < _elements.GetLength(0); l++)
            {
                for (int s = 0; s < _elements.GetLength(1); s++)
                {
                    ZEraseElement e = _elements[l, s];
                    if (e != null && test(e))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
