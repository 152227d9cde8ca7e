/*
 * Picks element names for a match-3 map from its configuration. Each map creator becomes a
 * CreatorNormal with weighted element choices and optional jelly chances. Generation positions
 * point cells at one of those creators by index, and any cell not listed falls back to creator 0.
 * Drops first consume the per-column pre-placed elements, keeping only those ZEraseDefine treats
 * as fixed, and otherwise roll the cell's creator. A single CreatorCollection rolls among
 * collection elements with equal chance and counts drops against the target total.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseElementCreator
    {
        /// <summary>
        /// Common surface for a source of element names: a regular roll, a jelly roll, and whether
        /// jelly can come out at all.
        /// </summary>
        public abstract class CreatorItem
        {
            public abstract ZElementName RollName();
            public abstract ZElementName RollJelly();
            public abstract bool hasJelly { get; }
        }

        public class CreatorNormal : CreatorItem
        {
            /// <summary>
            /// Builds parallel arrays from the creator's key/value list, with the parsed element
            /// name and its weight at the same index.
            /// </summary>
            public CreatorNormal(ZEraseMapData.CreatorData data, ZEraseMapExtraData extraMapData=null)
            {
                int len = data.elements.Count;
                _elements = new ZElementName[len];
                _weights = new int[len];
                _jellyProbability = new int[2] { 0, 0 };

                // 1. 计算每个元素的总权重
                for (int i = 0; i < data.elements.Count; ++i)
                {
                    var kv = data.elements[i];
                    _elements[i] = GameUtils.ParseEnum<ZElementName>(kv.k, false);
                    // JELLY_L1 and JELLY_L2 entries keep their name in _elements but leave their
                    // weight slot at 0; their value is stored as a jelly chance instead. If a
                    // jelly name appears twice, the later value wins.
                    if (_elements[i] == ZElementName.JELLY_L1)
                    {
                        _jellyProbability[0] = kv.v;
                        _hasJelly = true;
                    }
                    else if (_elements[i] == ZElementName.JELLY_L2)
                    {
                        _jellyProbability[1] = kv.v;
                        _hasJelly = true;
                    }
                    else
                    {
                        _weights[i] = kv.v;
                        // Only non-jelly weights can be overridden, and the override replaces the
                        // configured weight rather than adding to it.
                        if (extraMapData!=null)
                        {
                            int v;
                            if (extraMapData.defaultDropWeightModify.TryGetValue(_elements[i], out v))
                            {
                                Debug.LogFormat("Modify drop {0} {1}->{2}", _elements[i].ToString(), _weights[i], v);
                                _weights[i] = v;
                            }
                        }
                    }
                }
            }

            public override ZElementName RollName()
            {
                return ZEraseRandom.RandomElementByWeight<ZElementName>(_elements, _weights);
            }

            /// <summary>
            /// L1 is tried first, and L2 gets its own separate roll only when L1 did not hit. Each
            /// hit needs a positive chance and a roll from ZEraseRandom.Range(0, 100) no greater
            /// than that chance, so with a chance of 30, rolls up to 30 succeed. Returns NULL when
            /// neither hits or when the creator has no jelly entries.
            /// </summary>
            public override ZElementName RollJelly()
            {
                if (_hasJelly)
                {
                    if (_jellyProbability[0] > 0 && ZEraseRandom.Range(0, 100) <= _jellyProbability[0])
                    {
                        return ZElementName.JELLY_L1;
                    }
                    if (_jellyProbability[1] > 0 && ZEraseRandom.Range(0, 100) <= _jellyProbability[1])
                    {
                        return ZElementName.JELLY_L2;
                    }
                }
                return ZElementName.NULL;
            }

            public override bool hasJelly
            {
                get
                {
                    return _hasJelly;
                }
            }

            private ZElementName[] _elements;
            private int[] _weights;
            private bool _hasJelly;
            private int[] _jellyProbability;
        }

        /// <summary>
        /// Tracks drops for the map's collection target and rolls one of its configured elements
        /// with equal chance.
        /// </summary>
        public class CreatorCollection : CreatorItem
        {
            public CreatorCollection(ZEraseMapData.CollectionTarget data)
            {
                _elements = new ZElementName[data.elements.Length];
                for (int i = 0; i < data.elements.Length; ++i)
                {
                    _elements[i] = GameUtils.ParseEnum<ZElementName>(data.elements[i], false);
                }
                _min = data.min;
                _total = data.total;
                _isEnable = data.isTarget;
            }

            public int min { get { return _min; } }
            public int total { get { return _total; } }
            public int droped { get { return _droped; } }
            public bool isEnable { get { return _isEnable; } }
            /// <summary>
            /// True while the target is enabled and fewer than total elements have been counted;
            /// with a total of 0 it is false from the start.
            /// </summary>
            public bool needDrop { get { return _isEnable && _droped < _total; } }

            /// <summary>
            /// Only adds to the counter; nothing here caps it at total or checks needDrop.
            /// </summary>
            public void AddDrops(int count)
            {
                _droped += count;
            }

            public override ZElementName RollName()
            {
                return ZEraseRandom.RandomElement<ZElementName>(_elements);
            }

            public override ZElementName RollJelly()
            {
                return ZElementName.NULL;
            }

            public override bool hasJelly
            {
                get
                {
                    return false;
                }
            }

            private int _min;
            private int _total;
            private int _droped;
            private bool _isEnable;
            private ZElementName[] _elements;
        }

        /// <summary>
        /// Creator indices follow the order of mapData.creators. Only creator 0 receives the extra
        /// map data, so drop weight overrides apply to it alone.
        /// </summary>
        public ZEraseElementCreator(ZEraseMapData mapData, ZEraseMapExtraData extraData)
        {
            _creators = new List<CreatorItem>();
            for (int i=0; i<mapData.creators.Count; ++i)
            {
                if (i == 0)
                {
                    _creators.Add(new CreatorNormal(mapData.creators[i], extraData));
                }
                else
                {
                    _creators.Add(new CreatorNormal(mapData.creators[i]));
                }
            }

            _collectionCreator = new CreatorCollection(mapData.collectionTarget);

            // Maps each generation cell to a creator index; a coordinate listed twice makes
            // Dictionary.Add throw.
            _genPositions = new Dictionary<ZCoordinate, int>();
            foreach (var e in mapData.genPositions)
            {
                _genPositions.Add(new ZCoordinate(e.x, e.y), e.creator);
            }

            // One list per column across the map width; columns with no pre-placed entry get an
            // empty list.
            _prePlacedElements = new List<ZElementName>[mapData.width];
            for (int x=0; x < mapData.width; ++x)
            {
                List<ZElementName> elements = new List<ZElementName>();
                if (mapData.prePlacedElement!=null && x < mapData.prePlacedElement.Count)
                {
                    foreach(var e in mapData.prePlacedElement[x].GetElements())
                    {
                        elements.Add(e);
                    }
                }
                _prePlacedElements[x] = elements;
            }

            _collectionGenPositions = new List<ZCoordinate>();
            foreach(var e in mapData.collectionTarget.genPos)
            {
                _collectionGenPositions.Add(e);
            }
        }

        public bool IsGenPosition(ZCoordinate co)
        {
            return _genPositions.ContainsKey(co);
        }

        public bool IsCollectionGenPosition(ZCoordinate co)
        {
            return _collectionGenPositions.Contains(co);
        }

        /// <summary>
        /// TryGetValue leaves creatorId at 0 for cells that are not generation positions, so those
        /// cells roll from the first creator. A map with no creators fails on the list index.
        /// </summary>
        public ZElementName InitElement(ZCoordinate co)
        {
            int creatorId=0;
            _genPositions.TryGetValue(co, out creatorId);

            var creator = _creators[creatorId];
            return creator.RollName();
        }

        /// <summary>
        /// co.x must be a column index in [0, map width). Each call removes the front pre-placed
        /// entry of that column. A fixed element is returned; any other entry is discarded and the
        /// cell's creator is rolled instead. Example: a column holding [fixed A, B] returns A on
        /// the first call, drops B and rolls on the second, and only rolls after that.
        /// </summary>
        public ZElementName DropElement(ZCoordinate co)
        {
            var elements = _prePlacedElements[co.x];
            ZElementName e;
            if (elements.Count > 0)
            {
                e = elements[0];
                elements.RemoveAt(0);
                if (ZEraseDefine.IsFixedElement(e))
                {
                    return e;
                }
            }
            int creatorId = 0;
            _genPositions.TryGetValue(co, out creatorId);
            var creator = _creators[creatorId];
            return creator.RollName();
        }

        /// <summary>
        /// Uses the same creator choice as InitElement and DropElement, which is creator 0 outside
        /// generation positions.
        /// </summary>
        public ZElementName RollJelly(ZCoordinate co)
        {
            int creatorId = 0;
            _genPositions.TryGetValue(co, out creatorId);
            var creator = _creators[creatorId];
            return creator.RollJelly();
        }

        /// <summary>
        /// True when any creator was configured with a JELLY_L1 or JELLY_L2 entry.
        /// </summary>
        public bool HasJelly()
        {
            foreach(var creator in _creators)
            {
                if (creator.hasJelly)
                    return true;
            }
            return false;
        }

        private List<CreatorItem> _creators;
        private CreatorCollection _collectionCreator;
        private Dictionary<ZCoordinate, int> _genPositions;
        private List<ZCoordinate> _collectionGenPositions;
        private List<ZElementName>[] _prePlacedElements;

        public CreatorCollection collectionCreator
        {
            get
            {
                return this._collectionCreator;
            }
        }
    }
}
