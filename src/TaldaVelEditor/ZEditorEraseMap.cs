/*
 * Adds a per-cell grid of editor markers (drop index, collection-drop flag, collect-point flag)
 * next to the base map's cells, and converts both the markers and the element layers to and from
 * ZEraseMapData. InitMap allocates the marker grid at the given size. The real width and height
 * bound every save and load loop, and SetRealSize can narrow that bound without reallocating
 * anything. Save appends marker positions and then per-layer element names to mapData's lists,
 * keeping any entries already there. Load first takes the size from mapData, then sets markers and
 * rebuilds elements; markers already set on this map stay set.
 */
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;

namespace TaldaVelEditor
{
    /// <summary>
    /// ZEraseMap 的本地功能扩充（编辑器相关数据等等）
    /// </summary>
    public class ZEditorEraseMap : ZEraseMapBase
    {
        /// <summary>
        /// Editor-only markers for one cell. A dropIndex of -1 means no drop, and that is the value
        /// SaveGen tests before writing a GenPos.
        /// </summary>
        public class ZEditorCellExtraInfo
        {
            public int dropIndex = -1;
            public bool collectionDrop = false;
            public bool collectPoint = false;

            public ZEditorCellExtraInfo()
            {
                // Sets the same defaults as the field initializers, so a new instance and a
                // cleaned one hold identical values.
                Clean();
            }

            public void Clean()
            {
                dropIndex = -1;
                collectionDrop = false;
                collectPoint = false;
            }
        }

		private ZEditorCellExtraInfo[,] _extraInfos;
		/// <summary>
		/// This is the editable size used by Save and Load. InitMap sets it to the allocated size,
		/// while SetRealSize and Load can change it without resizing _extraInfos or the base cells.
		/// </summary>
		private int _realWidth;
		private int _realHeight;

		public int realWidth
		{
			get { return _realWidth; }
		}

    	public int realHeight
    	{
    		get { return _realHeight; }
    	}

        public override void InitMap(int w, int h)
        {
            base.InitMap(w, h);

            _realWidth = w;
            _realHeight = h;

            // One marker object is created per cell up front, so the setters never find a null
            // entry inside these bounds.
            _extraInfos = new ZEditorCellExtraInfo[w, h];
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    _extraInfos[i, j] = new ZEditorCellExtraInfo();
                }
            }
        }

        /// <summary>
        /// Indexes the grid directly without IsInside, so a coordinate outside the size passed to
        /// InitMap throws IndexOutOfRangeException instead of being ignored. LoadGen calls this for
        /// every stored position.
        /// </summary>
        public void SetDrop(ZCoordinate co, int index)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.dropIndex = index;
        }

        public void SetCollectionDrop(ZCoordinate co, bool value)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.collectionDrop = value;
        }

        public void SetCollectPoint(ZCoordinate co, bool value)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.collectPoint = value;
        }

        /// <summary>
        /// Unlike the setters, this returns null for any coordinate the base IsInside rejects, so
        /// callers must handle null.
        /// </summary>
        public ZEditorCellExtraInfo GetExtraInfo(ZCoordinate co)
        {
            if (!IsInside(co))
            {
                return null;
            }
            return _extraInfos[co.x, co.y];
        }

        /// <summary>
        /// Cells that fail IsInside are skipped even if their markers are set. Example: drop index
        /// 2 at (3,8) is written as GenPos(3, 8, 2), and a cell still holding the default -1 writes
        /// nothing.
        /// </summary>
        private void SaveGen(ZEraseMapData mapData)
        {
            for (int i = 0; i < _realWidth; i++)
            {
                for (int j = 0; j < _realHeight; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    if (IsInside(co))
                    {
                        ZEditorCellExtraInfo info = _extraInfos[i, j];
                        if (info.dropIndex != -1)
                        {
                            mapData.genPositions.Add(new ZEraseMapData.GenPos(i, j, info.dropIndex));
                        }
                        if (info.collectionDrop)
                        {
                            mapData.collectionTarget.genPos.Add(co);
                        }
                        if (info.collectPoint)
                        {
                            mapData.collectionTarget.collectPos.Add(co);
                        }   
                    }
                }
            }
        }

        /// <summary>
        /// Only writes the markers listed in mapData, setting flags to true or the drop to the
        /// stored index. Markers already set elsewhere in this map are left as they are.
        /// </summary>
        private void LoadGen(ZEraseMapData mapData)
        {
            List<ZEraseMapData.GenPos> genPositions = mapData.genPositions;
            for (int i = 0; i < genPositions.Count; i++)
            {
                ZEraseMapData.GenPos pos = genPositions[i];
                ZCoordinate co = new ZCoordinate(pos.x, pos.y);
                SetDrop(co, pos.creator);
            }

            List<ZCoordinate> collectionDropPos = mapData.collectionTarget.genPos;
            for (int i = 0; i < collectionDropPos.Count; i++)
            {
                SetCollectionDrop(collectionDropPos[i], true);
            }

            List<ZCoordinate> collectionPointPos = mapData.collectionTarget.collectPos;
            for (int i = 0; i < collectionPointPos.Count; i++)
            {
                SetCollectPoint(collectionPointPos[i], true);
            }
        }

        private void SaveLayers(ZEraseMapData mapData)
        {
            // Layer values 1 to 6 are written; layer 0 is never saved.
            for (int iLayer = 1; iLayer < 7; iLayer++)
            {
                ZElementLayer layer = (ZElementLayer)iLayer;
                // Three slots per cell, one per shape value 0 to 2, ordered row by row with x
                // varying fastest.
                string[] elementDatas = new string[_realWidth * _realHeight * 3];
                bool anyData = false;
                for (int i = 0; i < _realWidth; i++)
                {
                    for (int j = 0; j < _realHeight; j++)
                    {
                        ZEraseCell cell = _cells[i, j];
                        // Example: with a real width of 11, cell (2,1) uses slots (1*11+2)*3 = 39,
                        // 40 and 41.
                        int dataIndex = (j * _realWidth + i) * 3;
                        if (cell != null)
                        {
                            for (int iShape = 0; iShape < 3; iShape++)
                            {
                                ZCellShape shape = (ZCellShape)iShape;
                                ZEraseElement element = cell.Get(layer, shape);
                                if (element != null)
                                {
                                    // An element in any of the three slots marks the layer as
                                    // worth saving, even if it is not the slot copied out below.
                                    elementDatas[dataIndex + iShape] = element.name.ToString();
                                    anyData = true;
                                }
                                else
                                {
                                    elementDatas[dataIndex + iShape] = ZElementName.EMPTY.ToString();
                                }
                            }
                        }
                        else
                        {
                            // A missing cell is written as NULL in all three slots. This differs
                            // from EMPTY, which marks an existing cell with no element on this
                            // layer.
                            elementDatas[dataIndex] =
                                elementDatas[dataIndex + 1] =
                                    elementDatas[dataIndex + 2] = ZElementName.NULL.ToString();
                        }
                    }
                }

                // Layers without a single element are left out of mapData.layers.
                if (anyData)
                {
                    ZEraseMapData.LayerData layerData = new ZEraseMapData.LayerData();
                    layerData.layer = layer.ToString();
                    string[] layerDatas = new string[_realWidth * _realHeight];

                    for (int i = 0; i < _realWidth; i++)
                    {
                        for (int j = 0; j < _realHeight; j++)
                        {
                            // Only the slot for shape value 0 of each cell is kept, giving one
                            // name per cell at index j*width+i. For cell (2,1) with width 11 that
                            // is index 13, taken from slot 39.
                            layerDatas[j * _realWidth + i] = elementDatas[(j * _realWidth + i) * 3];
                        }
                    }

                    layerData.elements = layerDatas;
                    mapData.layers.Add(layerData);
                }
            }
        }

        private void LoadLayers(ZEraseMapData mapData)
        {
            List<ZEraseMapData.LayerData> layers = mapData.layers;
            for (int iLayerData = 0; iLayerData < layers.Count; iLayerData++)
            {
                ZEraseMapData.LayerData layerData = layers[iLayerData];
                // Layer and element names are parsed back from the strings SaveLayers wrote. The
                // element array must hold at least realWidth*realHeight entries, because it is
                // indexed by the current real size.
                ZElementLayer layer = GameUtils.ParseEnum<ZElementLayer>(layerData.layer, false);
                string[] elementDatas = layerData.elements;
                for (int i = 0; i < _realWidth; i++)
                {
                    for (int j = 0; j < _realHeight; j++)
                    {
                        ZElementName name = GameUtils.ParseEnum<ZElementName>(elementDatas[j * _realWidth + i], false);
                        ZCoordinate co = new ZCoordinate(i, j);
                        if (layer == ZElementLayer.OBJECT) // 特殊处理object层,因为2格的cell一格是空，会导致空洞
                        {
                            if (name == ZElementName.EMPTY) // 格子元素为空时需要删除掉这个格子，因为一个格子至少得有个元素
                            {
                                RemoveCell(new ZCoordinate(i, j));
                            }
                            else if (GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER) == null)
                            {
                                // Reached only when no OBJECT element is at this coordinate yet. A
                                // coordinate already covered by a multi-cell element placed from
                                // an earlier coordinate is therefore skipped, and that element is
                                // created once.
                                ZEraseElement ele = new ZEraseElement(name, ZCellShape.CENTER);
                                ele.SetCoordinate(co);
                                // The element is written into every coordinate it covers; the
                                // third SetElement argument is true only for the first of them.
                                ZCoordinate[] coordinates = ele.GetCoordinates();
                                for (int l = 0; l < coordinates.Length; l++)
                                {
                                    SetElement(coordinates[l], ele, l == 0);
                                }
                            }
                        }
                        else if (ZEraseDefine.IsFixedElement(name))
                        {
                            // On layers other than OBJECT, only names that IsFixedElement accepts
                            // are rebuilt, each as a single CENTER element at this coordinate; any
                            // other name is skipped.
                            ZEraseElement ele = new ZEraseElement(name, ZCellShape.CENTER);
                            SetElement(co, ele, true);
                        }
                    }
                }
            }
        }

		public void SetRealSize(int w, int h)
		{
			_realWidth = w;
			_realHeight = h;
		}

        public bool Save(ZEraseMapData mapData)
        {
            SaveGen(mapData);
            SaveLayers(mapData);
            return true;
        }

        public bool Load(ZEraseMapData mapData)
        {
            // The size must be set before LoadGen and LoadLayers, because LoadLayers loops over it
            // and indexes by it.
            _realWidth = mapData.width;
			_realHeight = mapData.height;
			LoadGen(mapData);
            LoadLayers(mapData);
            return true;
        }
    }
}
