using System.Collections.Generic;

namespace TaldaVel
{
    /// <summary>
    /// The board of one level page, built from its map data: cells, layers, spawn rules and
    /// portals. It moves pieces (swap, drop, shuffle, booster placement) and builds the erase
    /// messages ZPatternHelper makes for it.
    /// </summary>
    public class ZEraseMap : ZEraseMapBase
    {
        /// <summary>
        /// Bottom first, the order views are built in.
        /// </summary>
        private static readonly ZElementLayer[] Map_Layers =
        {
            ZElementLayer.SAND,
            ZElementLayer.OBJECT,
            ZElementLayer.ICE,
            ZElementLayer.WOOD,
            ZElementLayer.JELLY,
            ZElementLayer.CIRRUS,
        };

        /// <summary>
        /// Tries per random cell before an initial piece that makes a match is kept anyway.
        /// </summary>
        private const int Init_Roll_Times = 30;
        private const int Shuffle_Times = 100;

        private ZEraseMapData _mapData;
        private ZEraseElementCreator _creator;
        private Dictionary<ZCoordinate, ZCoordinate> _wormHoleConnect;
        private List<ZCoordinate> _collectPoints;

        public ZEraseMap(ZEraseMapData mapData, ZEraseMapExtraData extraData)
        {
            _mapData = mapData;
            InitMap(mapData.width, mapData.height);
            _creator = new ZEraseElementCreator(mapData, extraData);

            _wormHoleConnect = new Dictionary<ZCoordinate, ZCoordinate>();
            if (mapData.wormHole != null)
            {
                foreach (var pair in mapData.wormHole)
                {
                    _wormHoleConnect[pair.to] = pair.from;
                }
            }
            _collectPoints = new List<ZCoordinate>();
            if (mapData.collectionTarget != null && mapData.collectionTarget.collectPos != null)
            {
                _collectPoints.AddRange(mapData.collectionTarget.collectPos);
            }

            LoadLayers();
        }

        public ZEraseMapData mapData
        {
            get { return _mapData; }
        }

        public ZEraseElementCreator creator
        {
            get { return _creator; }
        }

        public ZElementLayer[] mapLayers
        {
            get { return Map_Layers; }
        }

        public bool hasWormHole
        {
            get { return _wormHoleConnect.Count > 0; }
        }

        /// <summary>
        /// Portal exit to portal entrance.
        /// </summary>
        public Dictionary<ZCoordinate, ZCoordinate> wormHoleConnect
        {
            get { return _wormHoleConnect; }
        }

        public List<ZCoordinate> collectPoints
        {
            get { return _collectPoints; }
        }

        #region load
        /// <summary>
        /// The object layer decides the cells: NULL and EMPTY are holes, AIR an empty cell, RANDOM a
        /// piece rolled by the cell's creator so that no match is on the board at the start. A map
        /// without an object layer is all RANDOM.
        /// </summary>
        private void LoadLayers()
        {
            bool hasObjectLayer = false;
            foreach (var layerData in _mapData.layers)
            {
                if (layerData.layer == ZElementLayer.OBJECT.ToString())
                {
                    hasObjectLayer = true;
                }
            }

            var randoms = new List<ZCoordinate>();
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    ZElementName name = hasObjectLayer ? _mapData.GetElement(co, ZElementLayer.OBJECT) : ZElementName.RANDOM;
                    if (!ZEraseDefine.HasCell(name))
                    {
                        RemoveCell(co);
                    }
                    else if (name == ZElementName.RANDOM)
                    {
                        randoms.Add(co);
                    }
                }
            }

            foreach (var layer in Map_Layers)
            {
                for (int i = 0; i < _width; i++)
                {
                    for (int j = 0; j < _height; j++)
                    {
                        var co = new ZCoordinate(i, j);
                        ZElementName name = _mapData.GetElement(co, layer);
                        if (IsInside(co) && ZEraseDefine.IsFixedElement(name) && GetElement(co, layer) == null)
                        {
                            PlaceNew(co, name);
                        }
                    }
                }
            }

            foreach (var co in randoms)
            {
                ZElementName name = _creator.InitElement(co);
                for (int t = 1; t < Init_Roll_Times && MakesMatch(co, name); t++)
                {
                    name = _creator.InitElement(co);
                }
                PlaceNew(co, name);
            }
        }

        /// <summary>
        /// A new element at co, in every cell it covers that is free on its layer.
        /// </summary>
        private ZEraseElement PlaceNew(ZCoordinate co, ZElementName name)
        {
            var e = new ZEraseElement(name, ZCellShape.CENTER);
            e.SetCoordinate(co);
            ZCoordinate[] cos = e.GetCoordinates();
            for (int i = 0; i < cos.Length; i++)
            {
                if (i == 0 || GetElement(cos[i], e.layer, e.shape) == null)
                {
                    SetElement(cos[i], e, i == 0);
                }
            }
            return e;
        }

        /// <summary>
        /// Whether a normal piece of this kind at co would stand in a line of three or a square
        /// with the pieces already placed.
        /// </summary>
        private bool MakesMatch(ZCoordinate co, ZElementName name)
        {
            var table = ZTableManager.Instance.GetM3ElementByID(name);
            if (table == null || table.Group != ZElementGroup.NORMAL)
            {
                return false;
            }
            int color = table.EraseColor;
            if (ZPatternUtil.Count(this, co, ZDirection.LEFT, color) + ZPatternUtil.Count(this, co, ZDirection.RIGHT, color) >= 2)
            {
                return true;
            }
            if (ZPatternUtil.Count(this, co, ZDirection.TOP, color) + ZPatternUtil.Count(this, co, ZDirection.BOTTOM, color) >= 2)
            {
                return true;
            }
            ZDirection[,] squares =
            {
                { ZDirection.LEFT, ZDirection.TOP, ZDirection.LEFT_TOP },
                { ZDirection.RIGHT, ZDirection.TOP, ZDirection.RIGHT_TOP },
                { ZDirection.LEFT, ZDirection.BOTTOM, ZDirection.LEFT_BOTTOM },
                { ZDirection.RIGHT, ZDirection.BOTTOM, ZDirection.RIGHT_BOTTOM },
            };
            for (int s = 0; s < squares.GetLength(0); s++)
            {
                if (ZPatternUtil.MatchColor(this, co + squares[s, 0]) == color &&
                    ZPatternUtil.MatchColor(this, co + squares[s, 1]) == color &&
                    ZPatternUtil.MatchColor(this, co + squares[s, 2]) == color)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public ZEraseElement GetElementOrEmpty(ZCoordinate co, ZElementLayer layer = ZElementLayer.OBJECT, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell = GetCell(co);
            if (cell == null)
            {
                return null;
            }
            return cell.GetOrEmpty(layer, shape);
        }

        /// <summary>
        /// How much a cell is worth to effects that pick their own targets; 0 never picks it.
        /// </summary>
        public int GetAutoSelectWeight(int x, int y)
        {
            var co = new ZCoordinate(x, y);
            if (!IsInside(co))
            {
                return 0;
            }
            return _mapData.cellWeightConfig.GetWeight(co);
        }

        #region swap
        /// <summary>
        /// A piece may be moved when it is its cell's swappable centre object, nothing frozen or
        /// swap-proof covers it and neither the cell nor the piece is busy.
        /// </summary>
        private bool IsSwappable(ZEraseCell cell)
        {
            if (cell == null || cell.IsBlocked || cell.isFrozen)
            {
                return false;
            }
            ZEraseElement e = cell.Get(ZElementLayer.OBJECT);
            if (e == null || !e.canSwap)
            {
                return false;
            }
            if (e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0 ||
                e.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) != 0)
            {
                return false;
            }
            for (int l = (int)ZElementLayer.NULL + 1; l < (int)ZElementLayer.OBJECT; l++)
            {
                ZEraseElement cover = cell.Get((ZElementLayer)l);
                if (cover != null && !cover.canSwap)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two neighbouring cells whose pieces can both move.
        /// </summary>
        public bool CanSwap(ZCoordinate a, ZCoordinate b)
        {
            if (!a.IsConnect(b))
            {
                return false;
            }
            return IsSwappable(GetCell(a)) && IsSwappable(GetCell(b));
        }

        /// <summary>
        /// Exchanges the centre objects of the two cells; the pieces take their new coordinates.
        /// </summary>
        public void SwapElement(ZCoordinate a, ZCoordinate b)
        {
            ZEraseElement ea = RemoveElement(a, ZElementLayer.OBJECT, ZCellShape.CENTER);
            ZEraseElement eb = RemoveElement(b, ZElementLayer.OBJECT, ZCellShape.CENTER);
            if (ea != null)
            {
                SetElement(b, ea, true);
            }
            if (eb != null)
            {
                SetElement(a, eb, true);
            }
        }

        /// <summary>
        /// Some move does something: a special piece answers a double tap, a pair's swap action is
        /// not the plain one (a special is in it), or a plain swap makes a pattern.
        /// </summary>
        public bool HasPossibleMove()
        {
            ZDirection[] dirs = { ZDirection.RIGHT, ZDirection.TOP };
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    ZEraseCell cell = GetCell(co);
                    if (cell == null)
                    {
                        continue;
                    }
                    if (!cell.IsBlocked && !cell.isFrozen && cell.MsgResponseTarget("double_tap", ZCellShape.CENTER) != null)
                    {
                        return true;
                    }
                    foreach (var dir in dirs)
                    {
                        var co2 = co + dir;
                        if (!CanSwap(co, co2))
                        {
                            continue;
                        }
                        ZEraseElement ea = GetElement(co, ZElementLayer.OBJECT);
                        ZEraseElement eb = GetElement(co2, ZElementLayer.OBJECT);
                        string action = ZSwapOverUtil.GetActionName(ea.GetGroupString(), eb.GetGroupString());
                        if (action != ZSwapOverUtil.DEFAULT_ACTION)
                        {
                            return true;
                        }
                        SwapElement(co, co2);
                        bool matched = ZPatternUtil.FindErasePatterns(this, ea, eb).Count > 0;
                        SwapElement(co, co2);
                        if (matched)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rearranges the shuffleable pieces when no move is left, or always when forced, until no
        /// match stands and a move exists. Returns whether the board was shuffled.
        /// </summary>
        public bool CheckAndShuffle(bool force)
        {
            if (!force && HasPossibleMove())
            {
                return false;
            }

            var cos = new List<ZCoordinate>();
            var elements = new List<ZEraseElement>();
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    var cell = GetCell(i, j);
                    if (cell != null && cell.canShuffle)
                    {
                        ZEraseElement e = cell.Get(ZElementLayer.OBJECT);
                        if (e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0)
                        {
                            cos.Add(cell.coordinate);
                            elements.Add(e);
                        }
                    }
                }
            }
            if (cos.Count < 2)
            {
                return false;
            }

            ZEraseElement[] order = elements.ToArray();
            ZEraseElement[] usable = null;
            for (int t = 0; t < Shuffle_Times; t++)
            {
                ZEraseRandom.ArrayShuffle(order);
                Place(cos, order);
                bool hasMove = HasPossibleMove();
                if (hasMove && ZPatternUtil.FindErasePatterns(this).Count == 0)
                {
                    return true;
                }
                if (hasMove && usable == null)
                {
                    usable = (ZEraseElement[])order.Clone();
                }
            }
            if (usable != null)
            {
                Place(cos, usable);
                return true;
            }
            Place(cos, elements.ToArray());
            return false;
        }

        private void Place(List<ZCoordinate> cos, ZEraseElement[] elements)
        {
            for (int i = 0; i < cos.Count; i++)
            {
                RemoveElement(cos[i], ZElementLayer.OBJECT, ZCellShape.CENTER);
            }
            for (int i = 0; i < cos.Count; i++)
            {
                SetElement(cos[i], elements[i], true);
            }
        }
        #endregion

        #region drop
        /// <summary>
        /// The cell can take a falling piece now.
        /// </summary>
        private bool CanReceive(ZEraseCell cell)
        {
            return cell != null && !cell.IsBlocked && !cell.isFrozen && cell.Get(ZElementLayer.OBJECT) == null;
        }

        /// <summary>
        /// The piece of this cell may fall out of it now.
        /// </summary>
        private bool CanLeave(ZEraseCell cell)
        {
            if (cell == null || cell.IsBlocked || cell.isFrozen)
            {
                return false;
            }
            ZEraseElement e = cell.Get(ZElementLayer.OBJECT);
            return e != null && e.canDrop && e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0;
        }

        /// <summary>
        /// Nothing will ever fall out of this cell: it is frozen, stops effects, or holds a piece
        /// that does not drop.
        /// </summary>
        private bool IsStuck(ZEraseCell cell)
        {
            if (cell.isFrozen || cell.canBlock)
            {
                return true;
            }
            ZEraseElement e = cell.Get(ZElementLayer.OBJECT);
            return e != null && !e.canDrop;
        }

        /// <summary>
        /// The cell that feeds co from above: a portal exit is fed by its entrance, other cells by
        /// the next cell up, passing over holes. Null when the column is open to the top.
        /// </summary>
        private ZEraseCell FeedCell(ZCoordinate co)
        {
            ZCoordinate from;
            ZCoordinate c = _wormHoleConnect.TryGetValue(co, out from) ? from : co + ZDirection.TOP;
            while (c.IsInBox(_width, _height))
            {
                ZEraseCell cell = GetCell(c);
                if (cell != null)
                {
                    return cell;
                }
                c = c + ZDirection.TOP;
            }
            return null;
        }

        private void MoveDown(ZEraseCell from, ZCoordinate to, HashSet<ZEraseElement> moved)
        {
            ZEraseElement e = RemoveElement(from.coordinate, ZElementLayer.OBJECT, ZCellShape.CENTER);
            SetElement(to, e, true);
            e.SetCommonValue(ZEraseElement.CommonIntKey.FALLING, 1);
            moved.Add(e);
        }

        /// <summary>
        /// A new piece at a spawn cell: a collectible while the level still needs one on the board,
        /// otherwise the column's pre-placed kind or the creator's roll.
        /// </summary>
        private void Generate(ZCoordinate co, HashSet<ZEraseElement> moved)
        {
            ZElementName name;
            var collection = _creator.collectionCreator;
            if (_creator.IsCollectionGenPosition(co) && collection.needDrop && CountGroup(ZElementGroup.COLLECTION) < System.Math.Max(1, collection.min))
            {
                name = collection.RollName();
                collection.AddDrops(1);
            }
            else
            {
                name = _creator.DropElement(co);
            }
            var e = new ZEraseElement(name, ZCellShape.CENTER);
            SetElement(co, e, true);
            e.dropInfo.isGen = true;
            e.SetCommonValue(ZEraseElement.CommonIntKey.FALLING, 1);
            moved.Add(e);
        }

        private int CountGroup(ZElementGroup group)
        {
            int count = 0;
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    ZEraseElement e = GetElement(new ZCoordinate(i, j), ZElementLayer.OBJECT);
                    if (e != null && e.group == group)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// One step of falling: every empty cell takes the piece of its feed cell, a spawn cell
        /// with nothing above makes a new one, and a cell whose column is stuck takes a resting
        /// piece from the upper left or right. Each piece moves at most one step; the pieces moved
        /// are returned and stay marked FALLING until the next step.
        /// </summary>
        public HashSet<ZEraseElement> DropOneSeg()
        {
            var moved = new HashSet<ZEraseElement>(ZEraseElement.EqualityComparer);
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    ZEraseElement e = GetElement(new ZCoordinate(i, j), ZElementLayer.OBJECT);
                    if (e != null && e.isInCell)
                    {
                        e.SetCommonValue(ZEraseElement.CommonIntKey.FALLING, 0);
                        e.dropInfo.isGen = false;
                    }
                }
            }

            var starving = new List<ZCoordinate>();
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    if (!CanReceive(GetCell(co)))
                    {
                        continue;
                    }
                    ZEraseCell feed = FeedCell(co);
                    if (feed != null && !IsStuck(feed))
                    {
                        ZEraseElement fe = feed.Get(ZElementLayer.OBJECT);
                        if (CanLeave(feed) && !moved.Contains(fe))
                        {
                            MoveDown(feed, co, moved);
                        }
                    }
                    else if (_creator.IsGenPosition(co))
                    {
                        Generate(co, moved);
                    }
                    else
                    {
                        starving.Add(co);
                    }
                }
            }

            ZDirection[] sides = { ZDirection.LEFT_TOP, ZDirection.RIGHT_TOP };
            foreach (var co in starving)
            {
                if (!CanReceive(GetCell(co)))
                {
                    continue;
                }
                foreach (var side in sides)
                {
                    ZEraseCell from = GetCell(co + side);
                    if (!CanLeave(from) || moved.Contains(from.Get(ZElementLayer.OBJECT)))
                    {
                        continue;
                    }
                    // A piece that can still fall straight down keeps to its column.
                    if (CanReceive(GetCell(from.coordinate + ZDirection.BOTTOM)))
                    {
                        continue;
                    }
                    MoveDown(from, co, moved);
                    break;
                }
            }
            return moved;
        }
        #endregion

        /// <summary>
        /// Up to count free normal pieces to turn into booster pieces, picked at random by the
        /// level's booster weights, or evenly when isRandom. Fewer come back when fewer qualify.
        /// </summary>
        public List<ZCoordinate> FindItemReplace(int count, bool isRandom)
        {
            var cos = new List<ZCoordinate>();
            var weights = new List<int>();
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    var cell = GetCell(i, j);
                    if (cell == null || cell.IsBlocked || cell.isFrozen)
                    {
                        continue;
                    }
                    ZEraseElement e = cell.Get(ZElementLayer.OBJECT);
                    if (e == null || e.group != ZElementGroup.NORMAL || cell.GetTopElement(ZElementLayer.OBJECT) != e ||
                        e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
                    {
                        continue;
                    }
                    int w = isRandom ? 1 : _mapData.itemBoosterConfig.GetWeight(cell.coordinate);
                    if (w > 0)
                    {
                        cos.Add(cell.coordinate);
                        weights.Add(w);
                    }
                }
            }

            var ret = new List<ZCoordinate>();
            while (ret.Count < count && cos.Count > 0)
            {
                int[] index = new int[cos.Count];
                for (int k = 0; k < index.Length; k++)
                {
                    index[k] = k;
                }
                int pick = ZEraseRandom.RandomElementByWeight(index, weights.ToArray());
                ret.Add(cos[pick]);
                cos.RemoveAt(pick);
                weights.RemoveAt(pick);
            }
            return ret;
        }

        #region patterns
        public List<ZEraseMsg> PatternMsgs(List<ZErasePattern> patterns)
        {
            return ZPatternHelper.PatternMsgs(this, patterns);
        }

        public ZEraseMsg SwapPattern(ZEraseElement from, ZEraseElement to)
        {
            return ZPatternHelper.SwapPattern(this, from, to);
        }

        public bool HasJamsInElements(params ZEraseElement[] elements)
        {
            return ZPatternHelper.HasJamsInElements(this, elements);
        }

        public ZEraseMsg[] EraseH(ZCoordinate co, out ZCoordinate left, out ZCoordinate right, bool hasJam, bool ignoreCenter = true)
        {
            return ZPatternHelper.EraseH(this, co, out left, out right, hasJam, ignoreCenter);
        }

        public ZEraseMsg[] EraseV(ZCoordinate co, out ZCoordinate up, out ZCoordinate down, bool hasJam, bool ignoreCenter = true)
        {
            return ZPatternHelper.EraseV(this, co, out up, out down, hasJam, ignoreCenter);
        }

        public ZEraseMsg[] EraseThreeLine(ZCoordinate co, out List<ZCoordinate> coordinates)
        {
            return ZPatternHelper.EraseThreeLine(this, co, out coordinates);
        }

        public ZEraseMsg[] EraseSuperBomb(ZCoordinate co, bool hasJam)
        {
            return ZPatternHelper.EraseSuperBomb(this, co, hasJam);
        }

        public ZEraseMsg[] EraseColor(ZEraseElement e, ZEraseElement target, bool hasJam, out ZCoordinate[] targets,
            out uint[] delays, out uint[] flyTimes, out uint rayFinishTime)
        {
            return ZPatternHelper.EraseColor(this, e, target, hasJam, out targets, out delays, out flyTimes, out rayFinishTime);
        }

        public ZEraseMsg EraseSquare(ZEraseElement e, out List<ZCoordinate> cos, uint baseDelay = 0, ZEraseElement from = null)
        {
            return ZPatternHelper.EraseSquare(this, e, out cos, baseDelay, from);
        }

        public ZEraseMsg EraseSquareSquare(ZEraseElement e, out List<ZCoordinate> cos)
        {
            return ZPatternHelper.EraseSquareSquare(this, e, out cos, 0);
        }
        #endregion
    }
}
