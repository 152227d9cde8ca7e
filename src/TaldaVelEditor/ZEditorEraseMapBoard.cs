/*
 * Draws editor overlays on top of the board: text labels for drop, collection-drop and
 * collect-point markers, and translucent tiles for two per-cell type grids. Awake creates three
 * child roots under the map grid. InitMap must run after Awake to size the tile grids and shift
 * the roots so they line up with the board. Labels are stored in dictionaries keyed by cell, and
 * each setter replaces or removes that cell's previous label. Tiles are created once per cell and
 * afterwards only hidden or recolored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;

namespace TaldaVelEditor
{
	/// <summary>
	/// 操作一个编辑器内的地图 matchthree_scene.unity
	/// </summary>
	public class ZEditorEraseMapBoard : ZEraseMapBoard
	{
		//掉落 丝带 收集点
		private Dictionary<int, Transform> _dropViews = new Dictionary<int, Transform>();
		/// <summary>
		/// All three label dictionaries use the key y*_width+x; with width 11, cell (3,2) is key
		/// 25.
		/// </summary>
		private Dictionary<int, Transform> _collectionDropViews = new Dictionary<int, Transform>();
		private Dictionary<int, Transform> _collectPointViews = new Dictionary<int, Transform>();
		private ZMapUtil<SpriteRenderer> _itemBoosterViews;
		private ZMapUtil<SpriteRenderer> _cellWeightViews;
		private Transform _itemBoosterRoot;
		private Transform _cellWeightRoot;
		/// <summary>
		/// Set once in InitMap. SyncMapSize does not change it, so label keys keep using the width
		/// from InitMap.
		/// </summary>
		private int _width;
		private int _height;
		private Transform _editorRoot;
		private Sprite _whiteSprite;

		public ZEditorEraseMapBoard()
		{
		}

		public override void Awake()
		{
			base.Awake();

			_editorRoot = CreateRoot("editor_root");
			_cellWeightRoot = CreateRoot("cellWeight_root");
			_itemBoosterRoot = CreateRoot("itemGen_root");
		}

		private Transform CreateRoot(string name)
		{
			GameObject root = new GameObject(name);
			root.layer = ZEraseDefine.M3_Layer;
			// Parenting to the map grid makes each root move with the grid, including when
			// UpdateOffset repositions it.
			root.transform.parent = currentMapGrid.transform;
			root.transform.localPosition = Vector3.zero;
			root.transform.localScale = Vector3.one;
			return root.transform;
		}

		public void InitMap(ZEditorEraseMap eraseMap)
		{
			_width = eraseMap.width;
			_height = eraseMap.height;

			if (_input != null)
			{
				_input.Init(_width, _height);
				_input.RegisterGesture(ZGestureRecognizer2d.GestureType.TAP, ZGestureRecognizer2d.GestureType.SLIDE);
			}

			currentMapGrid.InitRoot(_width, _height);
			currentMapGrid.groundView.InitEditorMap(eraseMap);

			_itemBoosterViews = new ZMapUtil<SpriteRenderer>(_width, _height, null);
			_cellWeightViews = new ZMapUtil<SpriteRenderer>(_width, _height, null);

			//把棋盘居中他妈的
			Vector3 boardPos = currentMapGrid.transform.localPosition;
			// Cells are 128 units apart, so this shifts the roots by half the board. For 11 by 9
			// cells they move by -704 in x and -576 in y.
			boardPos.x = boardPos.x + _width * 128 * -0.5f;
			boardPos.y = boardPos.y + _height * 128 * -0.5f;
			boardPos.z = boardPos.z - 1; //得压在board上面看得到
			_editorRoot.localPosition = boardPos;

			_itemBoosterRoot.localPosition = boardPos;
			_cellWeightRoot.localPosition = boardPos;
		}

		public void SyncMapSize(ZEditorEraseMap eraseMap)
		{
			currentMapGrid.groundView.SyncEditorGround(eraseMap);
		}

		public void SetDrop(ZCoordinate co, int index = -1)
		{
			int key = co.y * _width + co.x;
			Transform oldDrop;
			// Any existing label is destroyed first, so calling this with the default -1 just
			// clears the drop label.
			if (_dropViews.TryGetValue(key, out oldDrop))
			{
				GameObject.Destroy(oldDrop.gameObject);
				_dropViews.Remove(key);
			}

			if (index != -1)
			{
				// The drop label is raised 40 units above the cell position, while the other two
				// label kinds use no offset.
				Transform value = CreateLabel("drop-" + index, _editorRoot, Coordinate2Pos(co), 40);
				_dropViews.Add(key, value);
			}
		}

		public void SetCollectionDrop(ZCoordinate co, bool value)
		{
			int key = co.y * _width + co.x;
			Transform oldDrop;
			if (_collectionDropViews.TryGetValue(key, out oldDrop))
			{
				// An existing label is kept when the marker is set again, so repeated calls do not
				// stack labels.
				if (value)
				{
					return;
				}

				GameObject.Destroy(oldDrop.gameObject);
				_collectionDropViews.Remove(key);
			}

			if (value)
			{
				Transform viewValue = CreateLabel("掉落", _editorRoot, Coordinate2Pos(co));
				_collectionDropViews.Add(key, viewValue);
			}
		}

		public void SetCollectPoint(ZCoordinate co, bool value)
		{
			int key = co.y * _width + co.x;
			Transform oldDrop;
			if (_collectPointViews.TryGetValue(key, out oldDrop))
			{
				if (value)
				{
					return;
				}

				GameObject.Destroy(oldDrop.gameObject);
				_collectPointViews.Remove(key);
			}

			if (value)
			{
				Transform viewValue = CreateLabel("收集", _editorRoot, Coordinate2Pos(co));
				_collectPointViews.Add(key, viewValue);
			}
		}

		public void SetCellWeightType(ZCoordinate co, int type)
		{
			SetItemBoosterView(_cellWeightViews, _cellWeightRoot, co, type);
		}

		public void SetItemBoosterType(ZCoordinate co, int type)
		{
			SetItemBoosterView(_itemBoosterViews, _itemBoosterRoot, co, type);
		}

		/// <summary>
		/// Coordinates outside the InitMap size are ignored.
		/// </summary>
		public void SetItemBoosterView(ZMapUtil<SpriteRenderer> views, Transform parent, ZCoordinate co, int type)
		{
			if (!co.IsInBox(_width, _height))
			{
				return;
			}

			//缓存，避免重复创建,白色纯背景
			if (_whiteSprite == null)
			{
				Texture2D texture = new Texture2D(128, 128, TextureFormat.ARGB32, false);
				for (int i = 0; i < 128; i++)
				{
					for (int j = 0; j < 128; j++)
					{
						texture.SetPixel(i, j, Color.white);
					}
				}

				texture.Apply();
				// At 1 pixel per unit, the 128-pixel sprite spans 128 units, the same spacing
				// InitMap uses for cells.
				_whiteSprite = Sprite.Create(texture, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f), 1);
			}

			SpriteRenderer current = views.Get(co.x, co.y);

			// A tile is created the first time a cell is set and reused afterwards; later calls
			// only enable, disable or recolor it.
			if (current == null)
			{
				Vector2 pos = Coordinate2Pos(co);

				GameObject tile = new GameObject("Booster", typeof(SpriteRenderer));
				tile.transform.parent = parent;
				tile.transform.localScale = Vector3.one;
				tile.transform.localPosition = new Vector3(pos.x, pos.y, 0);
				current = tile.GetComponent<SpriteRenderer>();
				current.sprite = _whiteSprite;

				GameUtils.SetRenderLayerAndOrder(tile, "Ground", 1000);
				tile.layer = ZEraseDefine.M3_Layer;

				views.Set(co.x, co.y, current);
			}

			// Type 0 hides the tile, type 1 shows it translucent green, and any other value shows
			// it translucent red, both at alpha 0.4.
			if (type == 0)
			{
				current.enabled = false;
			}
			else if (type == 1) //特殊类型1
			{
				current.enabled = true;
				current.color = new Color(0, 1, 0, 0.4f);
			}
			else
			{
				current.enabled = true;
				current.color = new Color(1, 0, 0, 0.4f);
			}
		}

		public void SetItemBoosterDisplay(bool val)
		{
			// Deactivating the root hides every tile under it without destroying the tiles or
			// clearing their types.
			_itemBoosterRoot.gameObject.SetActive(val);
		}

		public void SetCellWeightDisplay(bool val)
		{
			_cellWeightRoot.gameObject.SetActive(val);
		}

		private Transform CreateLabel(string txt, Transform parent, Vector2 position, int offset = 0)
		{
			// Each label is its own world-space Canvas with a Text component, placed 20 units out
			// in z and drawn on the UponGameUI sorting layer.
			GameObject ok = new GameObject(txt, typeof(Text), typeof(Canvas));
			ok.layer = LayerMask.NameToLayer("UI");
			ok.transform.SetParent(parent);
			ok.transform.localPosition = new Vector3(position.x, position.y + offset, 20);

			Text text = ok.GetComponent<Text>();
			text.fontStyle = FontStyle.Bold;
			text.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			text.alignment = TextAnchor.MiddleCenter;
			text.fontSize = 30;
			text.color = Color.black;
			text.text = txt;

			Canvas canvas = ok.GetComponent<Canvas>();
			canvas.renderMode = RenderMode.WorldSpace;
			canvas.sortingLayerName = "UponGameUI";

			return ok.transform;
		}

		public void UpdateOffset(ZCoordinate offset)
		{
			// Replaces the whole grid position: x and z become 0, and only offset.y is used, in
			// 128-unit steps.
			currentMapGrid.transform.localPosition = new Vector3(0, 128 * offset.y, 0);
		}
	}
}
