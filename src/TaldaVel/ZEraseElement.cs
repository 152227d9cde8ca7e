/*
 * Holds one board element's runtime state: a unique id, its element name and the table row looked
 * up for that name, the cells it occupies, its energy, its drop info, and a small array of integer
 * slots indexed by CommonIntKey. Most read-only properties forward to the table row, so swapping
 * the row in ReplaceElement changes all of them at once. SetCoordinate must run before
 * GetCoordinates returns anything but null. HandleMsg keeps a short memory of message group ids
 * and returns false when a remembered group id arrives again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseElement
    {
        /// <summary>
        /// Each key's integer value is its index into the slot array, so the values must stay
        /// contiguous from 0 for an array sized by the key count to cover them all.
        /// </summary>
        public enum CommonIntKey
        {
            OPERATED               = 0,
            PARTTEN_CHECK_TURN     = 1,
            MATCHING               = 2,
            PASS_MSG               = 3,
            FALLING                = 4,
            GENERATED_THIS_TURN    = 5,
            FALL_ENDED             = 6,
            LEVEL                  = 7,
            FALLING_SPEED          = 8,
            FALLING_LEN            = 9
        }

        /// <summary>
        /// Two elements are equal when their ids match, and the hash is the id itself. Since every
        /// constructor takes a fresh id, this compares element instances, not names or positions.
        /// </summary>
        public class ZEraseElementEqualComparer : IEqualityComparer<ZEraseElement>
        {
            public ZEraseElementEqualComparer()
            {
            }

            public bool Equals(ZEraseElement a, ZEraseElement b)
            {
                return a.id == b.id;
            }

            public int GetHashCode(ZEraseElement e)
            {
                return e.id;
            }
        }

        /// <summary>
        /// Shared instance for hash-based collections of elements; the comparer holds no state.
        /// </summary>
        public static readonly ZEraseElementEqualComparer EqualityComparer = new ZEraseElementEqualComparer();

        public ZEraseElementView view;

        /// <summary>
        /// Counter shared by every element; each constructor takes the current value and then
        /// increments it, so ids start at 0 and grow by one per element created.
        /// </summary>
        private static int _Id = 0;

        private int _id;

        public ZEraseElement(ZElementName name, ZCellShape shape = ZCellShape.CENTER)
        {
            this._id = _Id++;
            // Starting energy is read from the config row with id 1 at construction time.
            this._energy = ZTableManager.Instance.GetGameConfigByID(1).M3EnergyBombCapacity;
            this._elementName = name;
            this._shape = shape;
            this._data = ZTableManager.Instance.GetM3ElementByID(name);
            // One int slot per CommonIntKey value (10 here), all starting at 0.
            this._commonInValues = new int[Enum.GetValues(typeof(ZEraseElement.CommonIntKey)).Length];
            this._msgGroupIdBuffer = new uint[ZEraseElement.MSG_BUFFER_COUNT];
            // This must follow the _data assignment because level reads from the table row. view
            // is still null here, so the FALLING branch in SetCommonValue does not run.
            this.SetCommonValue(CommonIntKey.LEVEL, this.level);
            this._dropInfo = new ZDropInfo();
        }

        public bool isInCell
        {
            get
            {
                return this._isInCell;
            }
            set
            {
                this._isInCell = value;
            }
        }

        /// <summary>
        /// Rebuilds the occupied cells from the given corner and the table width and height,
        /// storing cell (i, j) at index i * height + j. Example: width 2, height 3 and co (4,5)
        /// give 6 cells, and index 5 (i=1, j=2) holds (5,7).
        /// </summary>
        public void SetCoordinate(ZCoordinate co)
        {
            this._coordinate = co;
            this._coordinates = new ZCoordinate[width * height];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    this._coordinates[i * height + j] = new ZCoordinate(this.coordinate.x + i, this.coordinate.y + j);
                }
            }
        }

        /// <summary>
        /// Returns the internal array itself, or null until SetCoordinate has been called.
        /// </summary>
        public ZCoordinate[] GetCoordinates()
        {
            return this._coordinates;
        }

        #region data value getter
        public int id
        {
            get
            {
                return this._id;
            }
        }

        public ZElementName name
        {
            get
            {
                return this._elementName;
            }
        }

        public ZCoordinate coordinate
        {
            get
            {
                return this._coordinate;
            }
        }

        public int color
        {
            get
            {
                return this._data.EraseColor;
            }
        }

        public ZElementGroup group
        {
            get
            {
                return this._data.Group;
            }
        }

        public string GetGroupString()
        {
            return ZEraseDefine.GetGroupString(_data.Group);
        }

        public ZElementLayer layer
        {
            get
            {
                return this._data.Layer;
            }
        }

        public int level
        {
            get
            {
                return this._data.Level;
            }
        }

        public int width
        {
            get
            {
                return this._data.Width;
            }
        }

        public int height
        {
            get
            {
                return this._data.Height;
            }
        }

        /// <summary>
        /// These table flags count as true only when the stored value is exactly 1; any other value
        /// reads as false.
        /// </summary>
        public bool canDrop
        {
            get
            {
                return this._data.CanDrop == 1;
            }
        }

        public bool canSwap
        {
            get
            {
                return this._data.CanSwap == 1;
            }
        }

        public bool canShuffle
        {
            get
            {
                return this._data.CanShuffle == 1;
            }
        }

        public bool canBlock
        {
            get
            {
                return this._data.CanBlock == 1;
            }
        }

        public bool forzen
        {
            get
            {
                return this._data.Frozen == 1;
            }
        }

        public string resource
        {
            get
            {
                return this._data.Resource;
            }
        }

        public ZCellShape shape
        {
            get
            {
                return this._shape;
            }
        }

        public bool hide_object
        {
            get
            {
                return this._data.HideObject == 1;
            }
        }

        public int energy
        {
            get
            {
                return this._energy;
            }
            set
            {
                this._energy = value;
            }
        }

        /// <summary>
        /// Reads the slot at the key's integer value.
        /// </summary>
        public int GetCommonValue(CommonIntKey key)
        {
            return this._commonInValues[(int)key];
        }

        public string prefab
        {
            get
            {
                return this._data.Prefab;
            }
        }

        public string groundLayer
        {
            get
            {
                return this._data.GroundLayer;
            }
        }

        public void SetCommonValue(CommonIntKey key, int value)
        {
            this._commonInValues[(int)key] = value;
            // DEBUG 下落标记
            if (key == ZEraseElement.CommonIntKey.FALLING)
            {
                // Unity's object truth test is false both for null and for a destroyed view. A
                // positive FALLING value tints the view black; zero or a negative value tints it
                // white.
                if (view)
                {
                    if (value > 0)
                    {
                        view.DebugColor(Color.black);
                    }
                    else
                    {
                        view.DebugColor(Color.white);
                    }
                }
            }
        }

        public ZDropInfo dropInfo
        {
            get
            {
                return _dropInfo;
            }
        }
        #endregion

        /// <summary>
        /// Swapping the name also swaps the table row, so color, group, layer, size, flags and
        /// prefab all follow the new element. Id, shape, energy, coordinates and common values stay
        /// as they were. The view reference is dropped, so a new one has to be attached. Passing
        /// the current name changes nothing, and the view is kept.
        /// </summary>
        public void ReplaceElement(ZElementName newNm)
        {
            if (newNm == name)
            {
                return;
            }
            this._elementName = newNm;
            this._data = ZTableManager.Instance.GetM3ElementByID(newNm);
            this.view = null;
        }

        /// <summary>
        /// Remembers the last MSG_BUFFER_COUNT non-zero group ids. Returns false only when
        /// msg.group_id is already in the buffer; otherwise it records the id and returns true. A
        /// group id of 0 or less is accepted without being recorded, since 0 marks an empty slot.
        /// </summary>
        public bool HandleMsg(ZEraseMsg msg)
        {
            if (msg.group_id <= 0)
                return true;

            // Slots fill from the front and are never cleared, so the first empty slot ends the
            // scan because no later slot can hold the id.
            for (int i = 0; i < MSG_BUFFER_COUNT; ++i)
            {
                if (_msgGroupIdBuffer[i] == 0)
                {
                    _msgGroupIdBuffer[i] = msg.group_id;
                    return true;
                }
                else if (_msgGroupIdBuffer[i] == msg.group_id)
                {
                    return false;
                }
            }

            // The buffer is full and the id was not found, so every entry shifts one slot left,
            // the oldest is dropped, and the new id goes last. Example: with ids 1..10 stored, id
            // 11 leaves 2..11, and id 1 would then be accepted again.
            for (int i = 1; i < MSG_BUFFER_COUNT; ++i)
                _msgGroupIdBuffer[i-1] = _msgGroupIdBuffer[i];

            _msgGroupIdBuffer[MSG_BUFFER_COUNT - 1] = msg.group_id;

            return true; ;
        }

        #region private fields
        /// <summary>
        /// Number of message group ids that HandleMsg remembers per element.
        /// </summary>
        private const int MSG_BUFFER_COUNT = 10;
        private uint[] _msgGroupIdBuffer;
        private int _energy;
        // 元素类型
        private ZElementName _elementName;
        // 表格数据
        private ZTableM3Element.Entry _data;
        // 中心坐标
        private ZCoordinate _coordinate;
        // 左下起按x-y排序的占用格子的坐标
        private ZCoordinate[] _coordinates;
        // 占格形状
        private ZCellShape _shape;

        private ZDropInfo _dropInfo;

        // 是否在表格里
        private bool _isInCell;
        private int[] _commonInValues;
        #endregion
    }
}
