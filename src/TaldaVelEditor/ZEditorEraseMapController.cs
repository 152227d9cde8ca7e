/*
 * Coordinates map editing by applying each change to the data model (ZEditorEraseMap) and then to
 * its board view. It also keeps three per-cell grids of its own: two integer type grids and
 * elements placed above the board. InitMap rebuilds the model, board and grids at 11 by 9, and
 * Load calls it first. Save lets the model write, then appends the type grids and above-board
 * elements. Load reverses this, creating views for loaded elements and replaying markers and types
 * through the editing setters.
 */
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;

namespace TaldaVelEditor
{
    /// <summary>
    /// 用以编辑ZEditorEraseMap的控制类
    /// </summary>
    public class ZEditorEraseMapController
    {
        public enum Mode
        {
            Edit,
            Play
        }

        /// <summary>
        /// Per-cell types for the item booster and cell weight tiles. Save writes type 1 to the
        /// special1 list and type 2 to the special2 list; other values are not saved.
        /// </summary>
        public ZMapUtil<int> _itemBoosters;
        public ZMapUtil<int> _cellWeights;
        private ZEditorEraseMap _eraseMap;
        private ZEditorEraseMapBoard _eraseMapBoard;
        private int _editWidth;
        private int _editHeight;
        /// <summary>
        /// Elements shown above the board. Each is stored at (x, y), counted from the bottom of its
        /// above-board column, and drawn at y plus the edit height.
        /// </summary>
        private ZMapUtil<ZEraseElement> _prePlacedItems;
        private RectTransform _mapArea;

        public ZEditorEraseMapController(RectTransform mapArea)
        {
            _mapArea = mapArea;
            InitMap();
        }

        public ZEditorEraseMapBoard eraseMapBoard
        {
            get { return _eraseMapBoard; }
        }

        public void InitMap()
        {
            // These sizes also set the allocation of the model, tile and above-board grids.
            // SetMapSize later changes only the editable size, not these allocations.
            _editWidth = 11;
            _editHeight = 9;

            _eraseMap = new ZEditorEraseMap();
            _eraseMap.InitMap(_editWidth, _editHeight);

            if (_eraseMapBoard != null)
            {
                // DestroyImmediate removes the old board at once, rather than at the end of the
                // frame, before the new one is loaded.
                GameObject.DestroyImmediate(_eraseMapBoard.gameObject); //多次实例化之后太慢
                _eraseMapBoard = null;
            }

            _eraseMapBoard = ZEraseManager.Instance.LoadMapBoard<ZEditorEraseMapBoard>();
            _eraseMapBoard.InitMap(_eraseMap);
            _eraseMapBoard.FixBoardIntoRect(_mapArea);


            _itemBoosters = new ZMapUtil<int>(_editWidth, _editHeight, 0);
            _cellWeights = new ZMapUtil<int>(_editWidth, _editHeight, 0);
			_prePlacedItems = new ZMapUtil<ZEraseElement>(_editWidth, _editHeight, null);
		}
        
        /// <summary>
        /// 添加一些默认的随机元素
        /// </summary>
        public void FillDefaultMap()
        {
            for (int i = 0; i < _editWidth; i++)
            {
                for (int j = 0; j < _editHeight; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    SetElement(co, ZElementName.RANDOM);

                    // The row with the highest y also gets drop index 0.
                    if (j == _editHeight - 1)
                    {
                        // 底部第一排添加掉落
                        SetDrop(co, 0);
                    }
                }
            }
        }
        
        public void SetMapSize(int w, int h)
        {
            _editWidth = w;
            _editHeight = h;

			_eraseMap.SetRealSize(w, h);
			_eraseMapBoard.SyncMapSize(_eraseMap);

            //移除那部分的元素
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    // The whole 11 by 9 allocation is scanned. Any cell outside the new w by h box
                    // loses its elements and markers, while cells inside keep theirs.
                    if (!co.IsInBox(w, h))
                    {
                        RemoveAllElement(co);
                        RemoveDrop(co);
                        RemoveCollectPoint(co);
                        RemoveCollectionDrop(co);
                    }
                }
            }
        }

		public void SetPrePlaceElement(ZCoordinate co, ZElementName name)
		{
			// Any element already in this slot is removed and its view released first, so each
			// slot holds one element.
			RemovePrePlaceElement(co);

			ZEraseElement element = new ZEraseElement(name, ZCellShape.CENTER);
			//越界往上放
			element.SetCoordinate(new ZCoordinate(co.x, co.y + _editHeight));
			// Example: with an edit height of 9, slot (4,1) is drawn at board coordinate (4,10).
			_eraseMapBoard.CreateElement(element);
			_prePlacedItems.Set(co.x, co.y, element);
		}

		public void RemovePrePlaceElement(ZCoordinate co)
		{
			ZEraseElement element = _prePlacedItems.Get(co.x, co.y);
			if (element != null)
			{
				_prePlacedItems.Set(co.x, co.y, null);
				if (element.view != null)
				{
					element.view.Release();
					element.view = null;
				}
			}
		}

        public void RemoveElement(ZElementLayer layer, ZCoordinate co, ZCellShape shape = ZCellShape.CENTER)
        {
            var ele = _eraseMap.RemoveElement(co, layer, shape);
            if (ele == null)
            {
                return;
            }
            if (ele.view != null)
            {
                ele.view.Release();
                ele.view = null;
            }
        }

        //0层可以理解成“空气键”，目前一种0层为覆盖前面全部元素的“清空",是类似万能空气的东西
        public void SetElement(ZCoordinate co, ZElementName name, ZCellShape shape = ZCellShape.CENTER)
        {
            // Coordinates outside the box become above-board slots by subtracting the edit height,
            // so (4,10) with height 9 becomes slot (4,1).
            if (!co.IsInBox(_editWidth, _editHeight))
            {
                //越界往上放
				SetPrePlaceElement(new ZCoordinate(co.x,co.y - _editHeight),name);
				return;
            }

            // EMPTY removes the cell itself rather than placing an element.
            if (name == ZElementName.EMPTY)
            {
                RemoveCell(co);
                return;
            }

            // AIR first clears every layer of the cell and is then placed like any other element.
            if (name == ZElementName.AIR)
            {
                RemoveAllElement(co);
            }

            ZEraseElement ele = new ZEraseElement(name, shape);
            ele.SetCoordinate(co);
            // 先判断越界
            ZCoordinate[] ze_cos = ele.GetCoordinates();
            // Every covered coordinate is checked before anything changes. A multi-cell element
            // that would stick out of the box is dropped, leaving the map as it was.
            bool ze_canPlace = true;
            foreach (ZCoordinate w in ze_cos)
            {
                if (!w.IsInBox(_editWidth, _editHeight))
                {
                    ze_canPlace = false;
                    break;
                }
            }

            if (!ze_canPlace)
            {
                return;
            }

            for (var i = 0; i < ze_cos.Length; i++)
            {
                // For each covered coordinate, the old CENTER element on the same layer is removed
                // and its view released before the new element is written.
                ZCoordinate temp = ze_cos[i];
                //先移除掉
                RemoveElement(ele.layer, temp);

                if (!_eraseMap.IsInside(temp))
                {
                    // A missing cell is created on demand and the ground view resynced, so placing
                    // an element can restore a removed cell.
                    _eraseMap.AddCell(temp);
					_eraseMapBoard.currentMapGrid.groundView.SyncEditorGround(_eraseMap);
                }

                // 再塞进去
                _eraseMap.SetElement(temp, ele, i == 0);
            }
            // One view is created for the whole element after all its coordinates are set.
            _eraseMapBoard.CreateElement(ele);
        }

        public void RemoveAllElement(ZCoordinate co)
        {
            // Clears layers 0 to 6 at the CENTER shape only, releasing each removed view.
            for (int i = 0; i < 7; i++)
            {
                ZEraseElement ele = _eraseMap.RemoveElement(co, (ZElementLayer) i, ZCellShape.CENTER);
				if (ele != null && ele.view != null)
				{
					ele.view.Release();
				    ele.view = null;
				}
            }
        }

        public void RemoveCell(ZCoordinate co)
        {
            RemoveAllElement(co);
            // Elements are removed and their views released before the cell itself goes; then the
            // ground view is resynced.
            _eraseMap.RemoveCell(co);
			_eraseMapBoard.currentMapGrid.groundView.SyncEditorGround(_eraseMap);
        }

        public void SetDrop(ZCoordinate co, int index)
        {
            _eraseMap.SetDrop(co, index);
            _eraseMapBoard.SetDrop(co, index);
        }

        public void RemoveDrop(ZCoordinate co)
        {
            // -1 is the no-drop value in both the model and the board.
            _eraseMap.SetDrop(co, -1);
            _eraseMapBoard.SetDrop(co, -1);
        }

        public void SetCollectionDrop(ZCoordinate co)
        {
            _eraseMap.SetCollectionDrop(co, true);
            _eraseMapBoard.SetCollectionDrop(co, true);
        }

        public void RemoveCollectionDrop(ZCoordinate co)
        {
            _eraseMap.SetCollectionDrop(co, false);
            _eraseMapBoard.SetCollectionDrop(co, false);
        }

        public void SetCollectPoint(ZCoordinate co)
        {
            _eraseMap.SetCollectPoint(co, true);
            _eraseMapBoard.SetCollectPoint(co, true);
        }

        public void RemoveCollectPoint(ZCoordinate co)
        {
            _eraseMap.SetCollectPoint(co, false);
            _eraseMapBoard.SetCollectPoint(co, false);
        }

        public void AddWormHole(ZCoordinate co, bool isHead, int index)
        {
            _eraseMapBoard.currentMapGrid.groundView.AddWormHole(co, isHead);
            _eraseMapBoard.currentMapGrid.groundView.SetWormHoleColor(co, index);
        }

        public void RemoveWormHole(ZCoordinate co)
        {
            _eraseMapBoard.currentMapGrid.groundView.RemoveWormHole(co);
        }

        public void SetItemBoosterType(ZCoordinate co, int type)
        {
            _itemBoosters.Set(co.x, co.y, type);
            _eraseMapBoard.SetItemBoosterType(co, type);
        }

        public void SetCellWeightType(ZCoordinate co, int type)
        {
            _cellWeights.Set(co.x, co.y, type);
            _eraseMapBoard.SetCellWeightType(co, type);
        }

        public void SetCellWeightDisplay(bool value)
        {
            _eraseMapBoard.SetCellWeightDisplay(value);
        }

        public void SetItemBoosterDisplay(bool value)
        {
            _eraseMapBoard.SetItemBoosterDisplay(value);
        }

        public void UpdateOffset(ZCoordinate offset)
        {
            _eraseMapBoard.UpdateOffset(offset);
        }

        //保存地图数据
        public void Save(ZEraseMapData mapData)
        {
            _eraseMap.Save(mapData);

            List<ZCoordinate> specials1 = mapData.cellWeightConfig.special1Cells;
            List<ZCoordinate> specials2 = mapData.cellWeightConfig.special2Cells;
            for (int i = 0; i < _editWidth; i++)
            {
                for (int j = 0; j < _editHeight; j++)
                {
                    int val = _cellWeights.Get(i, j);
                    // Type 1 goes to special1Cells and type 2 to special2Cells; 0 and any other
                    // value are not written.
                    if (val == 1)
                    {
                        specials1.Add(new ZCoordinate(i, j));
                    }
                    else if (val == 2)
                    {
                        specials2.Add(new ZCoordinate(i, j));
                    }
                }
            }

            specials1 = mapData.itemBoosterConfig.special1Cells;
            specials2 = mapData.itemBoosterConfig.special2Cells;
            for (int i = 0; i < _editWidth; i++)
            {
                for (int j = 0; j < _editHeight; j++)
                {
                    int val = _itemBoosters.Get(i, j);
                    if (val == 1)
                    {
                        specials1.Add(new ZCoordinate(i, j));
                    }
                    else if (val == 2)
                    {
                        specials2.Add(new ZCoordinate(i, j));
                    }
                }
            }

			// One PrePlaceList is added for each column of the edit width, including empty
			// columns.
			var prePlacedElement = mapData.prePlacedElement;
	        for (int i = 0; i < _editWidth; i++)
	        {
				List<string> list = new List<string>();

		        for (int j = 0; j < _editHeight; j++)
		        {
			        var element = _prePlacedItems.Get(i, j);
			        if (element == null)
			        {
				        // Reading stops at the first empty slot, so elements above a gap in the
				        // column are not saved. Load places the saved elements back starting at
				        // slot 0, with no gaps.
				        break;
			        }
			        list.Add(element.name.ToString());
		        }

				prePlacedElement.Add(new ZEraseMapData.PrePlaceList(list.ToArray()));
	        }
        }

        public void Load(ZEraseMapData mapData)
        {
            // InitMap resets the size to 11 by 9 and replaces the board and all grids, so nothing
            // from the previous map remains before mapData is applied.
            InitMap();
            _editWidth = mapData.width;
            _editHeight = mapData.height;
            _eraseMap.Load(mapData);
            _eraseMapBoard.SyncMapSize(_eraseMap);
            // These loops use the model's width and height rather than the edit size just loaded
            // from mapData.
            for (int i = 0; i < _eraseMap.width; i++)
            {
                for (int j = 0; j < _eraseMap.height; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    if (_eraseMap.IsInside(co))
                    {
                        // Views are created for layers 1 to 6, the same layers SaveLayers writes.
                        for (int ea = 1; ea < 7; ea++)
                        {
                            ZElementLayer layer = (ZElementLayer) ea;
                            ZEraseElement ele = _eraseMap.GetElement(co, layer);
                            if (ele != null)
                            {
                                _eraseMapBoard.CreateElement(ele);
                            }
                        }

                        var extra = _eraseMap.GetExtraInfo(co);
                        // Markers are replayed through the controller's setters so that the board
                        // labels are created too. A drop index of -1 only clears the label.
                        SetDrop(co, extra.dropIndex);
                        if (extra.collectPoint)
                        {
                            SetCollectPoint(co);
                        }
                        if (extra.collectionDrop)
                        {
                            SetCollectionDrop(co);
                        }
                    }
                    else
                    {
                        // Coordinates the model reports as outside go through RemoveCell, which
                        // also resyncs the ground view.
                        RemoveCell(co);
                    }
                }
            }
			
	        // Type values are reapplied through the setters, so the grids and the tiles both match
	        // the saved lists.
	        foreach (var config in mapData.cellWeightConfig.special1Cells)
	        {
		        SetCellWeightType(config,1);
	        }

	        foreach (var config in mapData.cellWeightConfig.special2Cells)
	        {
		        SetCellWeightType(config, 2);
	        }

	        foreach (var config in mapData.itemBoosterConfig.special1Cells)
	        {
		        SetItemBoosterType(config, 1);
	        }

	        foreach (var config in mapData.itemBoosterConfig.special2Cells)
	        {
		        SetItemBoosterType(config,2);
	        }

	        var prePlacedElement = mapData.prePlacedElement;
			for (int i = 0; i < prePlacedElement.Count; i++)
			{
				// Columns beyond the loaded edit width are ignored.
				if (i >= _editWidth)
				{
					break;
				}

				var es = prePlacedElement[i].GetElements();
				for (int j = 0; j < es.Length; j++)
				{
					SetPrePlaceElement(new ZCoordinate(i,j),es[j]);
				}
			}
        }

        public ZEditorEraseMap GetMap()
        {
            return _eraseMap;
        }

        /// <summary>
        /// Counts coordinates in the edit box whose cell has no JAM on the SAND layer and holds an
        /// OBJECT element other than EMPTY or AIR.
        /// </summary>
        public int CountCellWithoutJamInMap()
        {
            int res = 0;
            for (int i = 0; i < _editWidth; i++)
            {
                for (int j = 0; j < _editHeight; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    if (_eraseMap.IsInside(co))
                    {
                        ZEraseCell cell = _eraseMap.GetCell(co);
                        if (cell != null) // 存在cell
                        {
                            ZEraseElement sandEle = cell.Get(ZElementLayer.SAND);
                            if (sandEle == null || sandEle.name != ZElementName.JAM) // 该格子没有果酱
                            {
                                ZEraseElement eleObject = _eraseMap.GetElement(co, ZElementLayer.OBJECT);
                                if (eleObject != null
                                    && eleObject.name != ZElementName.EMPTY
                                    && eleObject.name != ZElementName.AIR)
                                {
                                    res++;
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }
        
        public int CountTargetInMap(ZElementLayer layer, ZLvTarget target)
        {
            int res = 0;
            for (int i = 0; i < _editWidth; i++)
            {
                for (int j = 0; j < _editHeight; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    if (_eraseMap.IsInside(co))
                    {
                        ZEraseElement ele = _eraseMap.GetElement(co, layer);
                        // A coordinate counts only if it matches the element's own coordinate, so
                        // an element covering several cells is counted once.
                        if (ele != null && co == ele.coordinate)
                        {
                            // Example: on a PLANT target, DISH elements of level 3 and level 2 add
                            // 5 to the count.
                            if (target == ZLvTarget.PLANT && ele.name == ZElementName.DISH)
                            {
                                // 植物关特殊处理计数，一个碗算植物关的5个目标
                                res += ele.level;
                            }
                            else if (ZTargetHelper.GetTarget(ele.name) == target)
                            {
                                res++;   
                            }
                        }
                    }
                }
            }

            return res;
        }
    }
}
