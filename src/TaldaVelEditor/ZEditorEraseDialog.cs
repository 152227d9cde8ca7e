/*
 * Drives an in-game level editor for a swap-and-tap puzzle board. Immediate-mode GUI panels pick a
 * layer and an element, and board touch events from the event component become edits on the
 * ZEditorEraseMapController. Save and Load convert between the panel fields and a ZEraseMapData,
 * which is written to and read from JSON. Most settings stay as strings in text-field-backed
 * fields until Save parses them, and the same Save output feeds test play and batch bot
 * simulations run one per frame in a coroutine. Start must run first, because OnGUI draws nothing
 * until it sets _inited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DG.Tweening;
using UnityEngine;
using TaldaVel;

namespace TaldaVelEditor
{
	/// <summary>
	///     消消乐编辑器
	///     约束条件：
	///                  不支持指定生成点生成元素
	///                  不支持多格子元素生成
	/// </summary>
	public class ZEditorEraseDialog : ZGameDialogBase
	{
		/// <summary>
		/// Tabs of the right-hand panel; EditUI switches on the selected one to draw BasicInfo,
		/// DropInfo or AIInfo.
		/// </summary>
		public enum Editor
		{
			Basic,
			Drops,
			AI,
		}

		/// <summary>
		/// Edit shows the editing board and accepts touches; Play hides the board through SetMode,
		/// and OnTouch ignores input.
		/// </summary>
		public enum EditorMode
		{
			Edit,
			Play
		}

		/// <summary>
		/// Actions offered when the Other layer is selected; OnTouch maps each one to a set or
		/// remove call on the map controller at the touched cell.
		/// </summary>
		public enum Editor_Other_Layer
		{
			Gen,
			RemoveGen,
			CollectionGen,
			RemoveCollectionGen,
			CollectPoint,
			RemoveCollectPoint
		}

		/// <summary>
		/// Area handed to the map controller in InitMap as the place the board is built in.
		/// </summary>
		public RectTransform             mapArea;
		/// <summary>
		/// Owns the board being edited; every touch edit, board save and load, and offset change
		/// goes through it.
		/// </summary>
		private ZEditorEraseMapController _mapController;

		private GuiList<Editor>  _mainMenu      = new GuiList<Editor>();

		private EditorMode                                 _mode;
		private ZBotAI                                     _ai;
		private bool                                       _inited;
		/// <summary>
		/// Vertical shift of the board set by the up and down buttons; OnTouch takes it off touched
		/// coordinates before editing.
		/// </summary>
		private ZCoordinate                                _mapOffset = ZCoordinate.zero;
		public GUISkin uiSkin;
		private string _fileName;
		private string _filePath;

		private GuiList<Editor_Element_Group>
			_objectGroupMenu = ZEditorUIBuilder.BuildObjectMenu();

		private GuiList<Editor_Layer>  _layerMenu       = new GuiList<Editor_Layer>();
		private GuiList<ZElementName> _objectCellMenu = ZEditorUIBuilder.BuildObjectCellMenu();

		private GuiList<ZElementName>
			_objectNormalMenu = ZEditorUIBuilder.BuildObjectNormalMenu();

		private GuiList<ZElementName>
			_objectBoosterMenu = ZEditorUIBuilder.BuildObjectBoosterMenu();

		private GuiList<ZElementName>
			_objectEnergyBombMenu = ZEditorUIBuilder.BuildObjectEnergyBombMenu();

		private GuiList<ZElementName>
			_objectCollectionMenu = ZEditorUIBuilder.BuildObjectCollectionMenu();

		private GuiList<ZElementName>
			_objectStoneMenu = ZEditorUIBuilder.BuildObjectStoneMenu();

		private GuiList<ZElementName>
			_objectBulbMenu = ZEditorUIBuilder.BuildObjectBulbMenu();

		private GuiList<ZElementName>
			_objectHanoiMenu = ZEditorUIBuilder.BuildObjectHanoiMenu();

		private GuiList<ZElementName>
			_objectOtherMenu = ZEditorUIBuilder.BuildObjectOtherMenu();

		/// <summary>
		/// Built in InitLayerMenu; the last entry of each, EMPTY, means remove that layer at the
		/// touched cell instead of setting an element.
		/// </summary>
		private GuiList<ZElementName>  _sandLayerMenu;
		private GuiList<ZElementName>  _jellyLayerMenu;
		private GuiList<ZElementName>  _woodLayerMenu;
		/// <summary>
		/// Both use the same three-weight type: the toolbar index picks what a touched cell gets,
		/// and the three weight strings are parsed by Save.
		/// </summary>
		private EditorItemBooster      _itemBoosterMenu;
		private EditorItemBooster      _cellWeightMenu;
		private GuiList<Editor_Other_Layer> _otherLayerMenu;
		private GuiList<ZElementName> _cirrusLayerMenu = ZEditorUIBuilder.BuildCirrusMenu();
		private GuiList<ZElementName> _iceLayerMenu    = ZEditorUIBuilder.BuildIceMenu();

		/// <summary>
		/// Board size is kept as text for the text fields and parsed by Save and by the size
		/// confirm button.
		/// </summary>
		private string _map_width  = 11.ToString();
		private string _map_height = 9.ToString();

		private bool                  _moveMode    = true;
		/// <summary>
		/// Step or time limit text shared by both game modes; _moveMode decides which of the two it
		/// means.
		/// </summary>
		private string                _map_limit   = "20";
		/// <summary>
		/// When set, each EraseWaitForInput event during test play asks the bot for a move.
		/// </summary>
		private bool                  _autoPlay;
		private const int             Default_Drop_COUNT = 10;
		/// <summary>
		/// Drop weights indexed by [drop point, element type]; each weight is text edited in
		/// DropInfo and parsed with TryParse by Save.
		/// </summary>
		private DropCfgItem[,]        _dropConfigs;
		private bool                  _isEditingWormHole = false;
		/// <summary>
		/// 0 selects delete mode; values 1 to Default_WormHole_COUNT select pair slot value minus 1
		/// in wormHoles.
		/// </summary>
		private int                   _selectedWormHole = 1;
		/// <summary>
		/// Index into _wormHoleOperNames: 0 edits the start end of a pair, 1 its destination end.
		/// </summary>
		private int                   _wormHoleOperation = 0;
		private const int             Default_WormHole_COUNT = 20;
		private string[]              _wormHoleOperNames = new []{"起点", "终点"};
		/// <summary>
		/// Portal pairs indexed by [pair, end], where end 0 is the start and end 1 the destination.
		/// </summary>
		private ZCoordinate[,]        wormHoles = new ZCoordinate[Default_WormHole_COUNT, 2];
		private Vector2               scrollPosition = Vector2.zero;
		
		private bool isEditingDrop           = false;
		/// <summary>
		/// Drop point shown in DropInfo and assigned to cells by the Gen action of the Other layer.
		/// </summary>
		private int _selectedDropIndex;

		private bool _isRunningAI;
		private int  _aiWinCount;
		private int _aiSimCount = 20;
		/// <summary>
		/// Remaining moves or time of winning simulations only; AIInfo averages it.
		/// </summary>
		private List<float> _aiLeftMoveList;

		/// <summary>
		/// Fraction of simulations finished, from 0 to 1, shown as progress.
		/// </summary>
		private float     _aiSimProcess;
		/// <summary>
		/// Mode of the simulated map, kept so the average label says moves or time for the run it
		/// describes.
		/// </summary>
		private ZMapMode  _aiMode;
		private string    _inputError;
		private GUIStyle  _redStyle;

		/// <summary>
		/// Three pre-game item toggles; GetUsedItems turns index i into the i-th item id.
		/// </summary>
		private bool[] _levelItems = new bool[3];

		private GuiList<ZLvTarget> _normalTarget = ZEditorUIBuilder.BuildNormalTarget();
		private GuiList<ZLvTarget> _specialTarget = ZEditorUIBuilder.BuildSpecialTarget();
		/// <summary>
		/// The bread target is edited apart from the normal and special lists and is not counted
		/// toward MaxTarget.
		/// </summary>
		private GuiList<ZLvTarget>.Item _breadTarget = new GuiList<ZLvTarget>.Item();

		private bool _normalTargetGroup = true;

		private bool _collectionTargetGroup = true;
		private EditorCollectionTarget _collectionTarget;

		/// <summary>
		/// Highest number of targets TargetToggle lets stay selected in one GameTarget pass.
		/// </summary>
		private const int MaxTarget = 2;

		public static string TEMP_MAP
		{
			get {
				return Application.persistentDataPath + "/erase_maps";
			}
		}

		/// <summary>
		/// Builds the runtime pieces the editor relies on: the bot, the tables, one GameObject per
		/// logic type with that component added, and music turned off. InitUI registers listeners
		/// and menus before InitMap creates the board controller. _inited is set only after both,
		/// so OnGUI never draws against unset menus or a null controller.
		/// </summary>
		private void Start()
		{
			_ai = new ZBotAI();
			ZTableManager.Instance.LoadTables("Tables/0");
			var systemTypes = new List<Type> {typeof(ZAudioLogic), typeof(ZEraseLogic)};
			foreach (var type in systemTypes)
			{
				var go = new GameObject(type.Name);
				go.AddComponent(type);
			}

			Singleton<ZAudioManager>.Instance.MusicSetting(false);
			InitUI();
			InitMap();
			_inited = true;
			Application.logMessageReceived += HandleException;

		}

		/// <summary>
		/// Handles only LogType.Exception messages. It replaces any earlier error.log in the data
		/// folder with the message and stack trace as UTF-8, then runs the external open command on
		/// that file; other log types are ignored.
		/// </summary>
		void HandleException(string condition, string stackTrace, LogType type)
		{
			// 记录崩溃日志
			if (type == LogType.Exception)
			{
				var path = Application.dataPath + "/error.log";
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				File.WriteAllText(path, condition + "\n" + stackTrace, System.Text.Encoding.UTF8);
				Process.Start("open", path);
			}
		}

		/// <summary>
		/// Creates the board controller over mapArea and fills it with the default map; only Start
		/// calls this, while the New button reinitialises the same controller.
		/// </summary>
		private void InitMap()
		{
			_mapController = new ZEditorEraseMapController(mapArea);
			_mapController.FillDefaultMap();
		}

		/// <summary>
		/// Clears open dialogs, preloads game audio and sends the start-game event carrying the
		/// saved map and chosen item ids; the editor stays in Play mode until the finish event or
		/// the back button.
		/// </summary>
		private void PlayGame(ZEraseMapData data, string[] usedItems)
		{
			Singleton<ZUIManager>.Instance.ClearDialogs();
			Singleton<ZAudioManager>.Instance.PreloadAudio(WhereAudioPlay.Game);
			GetEventComp().Send(GameEvents.EraseStartGame.CreateEditor(0, data, usedItems));
		}

		/// <summary>
		/// Counterpart of PlayGame: clears dialogs, stops audio and sends the end-game event; both
		/// callers set Edit mode first.
		/// </summary>
		private void ReturnEdit()
		{
			Singleton<ZUIManager>.Instance.ClearDialogs();
			Singleton<ZAudioManager>.Instance.StopAudios();
			GetEventComp().Send(ZGameEventBase<GameEvents.EraseEndGame>.Create());
		}

		/// <summary>
		/// Plays one bot move on the live game. It returns early if no controller exists or it is
		/// not waiting for input. The bot is re-initialised with the current flow on every call so
		/// it plans from the present board. A SWAP move swaps coFrom and coTo; any other type taps
		/// coFrom.
		/// </summary>
		private void AIMove()
		{
			var ctrl = Singleton<ZEraseManager>.Instance.eraseController;
			if (ctrl == null || !ctrl.isWaitingForInput) return;
			_ai.Init(ctrl.eraseFlow);
			var move = _ai.GetMove();
			if (move == null) return;
			if (move.type == ZBotAI.AIMoveType.SWAP)
			{
				ctrl.Swap(move.coFrom, move.coTo);
			}
			else
			{
				ctrl.Tap(move.coFrom);
			}
		}

		/// <summary>
		/// Resets the win count and starts the coroutine; AIInfo raises _isRunningAI before calling
		/// this, and AIProcess clears it when done.
		/// </summary>
		private void RunAiSim(ZEraseMapData mapData, string[] boosters)
		{
			_aiWinCount = 0;
			StartCoroutine(AIProcess(mapData, boosters));
		}

		/// <summary>
		/// Runs _aiSimCount independent bot tasks on the same map data, one per frame so the GUI
		/// can redraw progress in between. Example: with 20 runs, after the fifth task
		/// _aiSimProcess is 5/20 = 0.25. Only successful tasks raise the win count and add to the
		/// left-move list.
		/// </summary>
		private IEnumerator AIProcess(ZEraseMapData mapData, string[] boosters)
		{
			_aiLeftMoveList = new List<float>(_aiSimCount);
			_aiMode = mapData.mode;
			for (var i = 0; i < _aiSimCount; i++)
			{
				var task = new ZBotTask(mapData, boosters);
				task.Run();
				_aiSimProcess = (float)(i + 1) / _aiSimCount;
				if (task.isSuccess)
				{
					_aiWinCount++;
					_aiLeftMoveList.Add(task.leftMoveOrTime);
				}
				yield return null;
			}

			_isRunningAI = false;
		}

		/// <summary>
		/// Stores the mode and shows the edit board only in Edit mode.
		/// </summary>
		public void SetMode(EditorMode mode)
		{
			_mode = mode;
			_mapController.eraseMapBoard.gameObject.SetActive(_mode == EditorMode.Edit);
		}

		/// <summary>
		/// Resets panel state: size 11 by 9, step mode with limit 20, fresh booster menu, cell
		/// weights 10/1/0, new targets, every portal slot set to invalid, no items and fresh drop
		/// tables. The board itself is left alone; New calls the controller separately.
		/// </summary>
		public void Clear()
		{
			_mapOffset = ZCoordinate.zero;
			_map_width = 11.ToString();
			_map_height = 9.ToString();
			_moveMode = true;
			_map_limit = "20";
			_autoPlay = false;
			_isEditingWormHole = false;
			_selectedWormHole = 1;
			_wormHoleOperation = 0;

			_itemBoosterMenu = new EditorItemBooster();

			_normalTarget = ZEditorUIBuilder.BuildNormalTarget();
			_specialTarget = ZEditorUIBuilder.BuildSpecialTarget();
			_breadTarget = new GuiList<ZLvTarget>.Item();

			InitCellWeightLayerMenu();

			for (var i = 0; i < Default_WormHole_COUNT; i++)
			{
				wormHoles[i,0] = ZCoordinate.invalid;
				wormHoles[i,1] = ZCoordinate.invalid;
			}

			_levelItems = new bool[3];
			InitDrops();
		}

		/// <summary>
		/// Builds a ZEraseMapData from the panel fields, then lets the controller write the board
		/// cells into it. Size, limit and the six weights use int.Parse, so empty or non-numeric
		/// text throws and nothing is returned. Drop weights and normal and bread counts use
		/// TryParse and fall back to 0.
		/// </summary>
		public ZEraseMapData Save()
		{
			var mapData = new ZEraseMapData();
			mapData.width = int.Parse(_map_width);
			mapData.height = int.Parse(_map_height);
			mapData.limit = int.Parse(_map_limit);
			mapData.mode = _moveMode ? ZMapMode.MOVE : ZMapMode.TIME;
			mapData.itemBoosterConfig.normal = int.Parse(_itemBoosterMenu.normalWeight);
			mapData.itemBoosterConfig.special1 = int.Parse(_itemBoosterMenu.special1Weight);
			mapData.itemBoosterConfig.special2 = int.Parse(_itemBoosterMenu.special2Weight);
			mapData.cellWeightConfig.normal = int.Parse(_cellWeightMenu.normalWeight);
			mapData.cellWeightConfig.special1 = int.Parse(_cellWeightMenu.special1Weight);
			mapData.cellWeightConfig.special2 = int.Parse(_cellWeightMenu.special2Weight);

			// A portal pair is saved only when both ends pass IsInBox for the map width and height
			// and the two ends differ. Unset slots and pairs with a single end set are dropped.
			for (var i = 0; i < Default_WormHole_COUNT; i++)
			{
				var from = wormHoles[i, 0];
				var to = wormHoles[i, 1];
				if (from.IsInBox(mapData.width, mapData.height) && to.IsInBox(mapData.width, mapData.height) && from != to)
				{
					var pair = new ZEraseMapData.CoordinatePair();
					pair.from = from;
					pair.to = to;
					mapData.wormHole.Add(pair);
				}
			}

			// Every drop point is written, even with no weights, so creators gets
			// Default_Drop_COUNT entries in index order; only element types with weight above 0
			// are listed.
			for (var i = 0; i < Default_Drop_COUNT; i++)
			{
				var dropData = new ZEraseMapData.CreatorData();
				dropData.elements = new List<ZEraseMapData.KeyValue>();
				for (var j = 0; j < _dropConfigs.GetLength(1); j++)
				{
					var item = _dropConfigs[i, j];
					var w = 0;
					Int32.TryParse(item.weight, out w);
					if (w > 0)
					{
						dropData.elements.Add(new ZEraseMapData.KeyValue(item.type.ToString(), w));
					}
				}

				mapData.creators.Add(dropData);
			}

			for (int i = 0; i < _normalTarget.count; i++)
			{
				if (_normalTarget.GetItem(i).selected)
				{
                    var count = 0;
                    Int32.TryParse(_normalTarget.GetItem(i).value, out count);
					mapData.targets.Add(new ZEraseMapData.Target
					{
						name = _normalTarget.GetId(i).ToString(),
						count = count,
					});
				}
			}
			if (_breadTarget.selected)
			{
                var count = 0;
                Int32.TryParse(_breadTarget.value, out count);
				mapData.targets.Add(new ZEraseMapData.Target
				{
					name = ZLvTarget.BREAD.ToString(),
					count = count,
				});
			}
			// Special target counts come from the board, not the panel: JAM counts cells still
			// without jam, and any other target counts its elements on that target's layer.
			for (int i = 0; i < _specialTarget.count; i++)
			{
				if (_specialTarget.GetItem(i).selected)
				{
					var targetId = _specialTarget.GetId(i);
					int count;
					if (targetId == ZLvTarget.JAM)
					{
						count = _mapController.CountCellWithoutJamInMap();
					}
					else
					{
						count = _mapController.CountTargetInMap(ZTargetHelper.GetTargetLayer(targetId), targetId);
					}
					mapData.targets.Add(new ZEraseMapData.Target
					{
						name = targetId.ToString(),
						count = count,
					});
				}
			}
			// A collection target adds both a COLLECTION entry in targets and the collectionTarget
			// block with the chosen collection names, total and min, all parsed with int.Parse.
			if (_collectionTargetGroup)
			{
				mapData.targets.Add(new ZEraseMapData.Target
				{
					name = ZLvTarget.COLLECTION.ToString(),
					count = int.Parse(_collectionTarget.total),
				});
				
				// CollectionTarget
				mapData.collectionTarget.isTarget = true;
				var list = new List<string>();
				if (_collectionTarget.collection1)
				{
					list.Add(ZElementName.COLLECTION1.ToString());
				}

				if (_collectionTarget.collection2)
				{
					list.Add(ZElementName.COLLECTION2.ToString());
				}

				if (_collectionTarget.collection3)
				{
					list.Add(ZElementName.COLLECTION3.ToString());
				}

				mapData.collectionTarget.elements = list.ToArray();
				mapData.collectionTarget.total = int.Parse(_collectionTarget.total);
				mapData.collectionTarget.min = int.Parse(_collectionTarget.min);
			}
			else
			{
				mapData.collectionTarget.isTarget = false;
			}

			// Board contents are written last, after the panel fields.
			_mapController.Save(mapData);
			return mapData;
		}

		/// <summary>
		/// Inverse of Save: Clear resets the panel, fields are filled from the data and the
		/// controller rebuilds the board. Portal pairs are stored by list position and redrawn.
		/// Drop weights are zeroed first, then matched by parsing each element name to
		/// ZElementName. Special targets are re-selected by name only, since Save derives their
		/// counts from the board.
		/// </summary>
		public void Load(ZEraseMapData mapData)
		{
			Clear();
			_map_width = mapData.width.ToString();
			_map_height = mapData.height.ToString();
			_moveMode = mapData.mode == ZMapMode.MOVE;
			_map_limit = mapData.limit.ToString();
			
			_itemBoosterMenu.normalWeight = mapData.itemBoosterConfig.normal.ToString();
			_itemBoosterMenu.special1Weight = mapData.itemBoosterConfig.special1.ToString();
			_itemBoosterMenu.special2Weight = mapData.itemBoosterConfig.special2.ToString();
			
			_cellWeightMenu.normalWeight = mapData.cellWeightConfig.normal.ToString();
			_cellWeightMenu.special1Weight = mapData.cellWeightConfig.special1.ToString();
			_cellWeightMenu.special2Weight = mapData.cellWeightConfig.special2.ToString();

			_mapController.Load(mapData);
			// Pair i of the saved list goes into slot i, which the wormhole picker shows as number
			// i + 1.
			for (var i = 0; i < mapData.wormHole.Count; i++)
			{
				var from = mapData.wormHole[i].from;
				wormHoles[i, 0] = from;
				_mapController.AddWormHole(from, true, i);

				var to = mapData.wormHole[i].to;
				wormHoles[i, 1] = to;
				_mapController.AddWormHole(to, false, i);
			}

			for (var i = 0; i < _dropConfigs.GetLength(0); i++)
			{
				for (var j = 0; j < _dropConfigs.GetLength(1); j++)
				{
					_dropConfigs[i, j].weight = "0";
				}
			}
			var drops = mapData.creators;
			for (var i = 0; i < drops.Count; i++)
			{
				var elements = drops[i];
				for (var j = 0; j < elements.elements.Count; j++)
				{
					var element = elements.elements[j];
					for (var k = 0; k < _dropConfigs.GetLength(1); k++)
					{
						// Enum.Parse throws for an element name that ZElementName lacks, which
						// stops the load at this point.
						if (_dropConfigs[i, k].type == (ZElementName)Enum.Parse(typeof(ZElementName), element.k))
						{
							_dropConfigs[i, k].weight = element.v.ToString();
							break;
						}
					}
				}
			}

			var targets = mapData.targets;
			for (var i = 0; i < _normalTarget.count; i++)
			{
				_normalTarget.GetItem(i).selected = false;
			}

			for (var i = 0; i < _specialTarget.count; i++)
			{
				_specialTarget.GetItem(i).selected = false;
				_specialTarget.GetItem(i).value = string.Empty;
			}

			_breadTarget.selected = false;
			// The normal group is opened again only if a normal target is found below.
			_normalTargetGroup = false;
			
			for (var i = 0; i < targets.Count; i++)
			{
				var target = targets[i];
				// A saved target name missing from ZLvTarget makes Enum.Parse throw.
				var targetEnum = (ZLvTarget)Enum.Parse(typeof(ZLvTarget), target.name);
				for (var j = 0; j < _specialTarget.count; j++)
				{
					if (targetEnum == _specialTarget.GetId(j))
					{
						_specialTarget.GetItem(j).selected = true;
					}
				}

				for (var j = 0; j < _normalTarget.count; j++)
				{
					if (targetEnum == _normalTarget.GetId(j))
					{
						_normalTarget.GetItem(j).selected = true;
						_normalTarget.GetItem(j).value = target.count.ToString();
						_normalTargetGroup = true;
					}
				}

				if (targetEnum == ZLvTarget.BREAD)
				{
					_breadTarget.selected = true;
					_breadTarget.value = target.count.ToString();
				}
			}

			// The collection flags are cleared before the saved names are applied, so none carry
			// over from earlier state.
			_collectionTargetGroup = mapData.collectionTarget.isTarget;
			_collectionTarget.collection3 = _collectionTarget.collection2 = _collectionTarget.collection1 = false;
			
			if (_collectionTargetGroup)
			{
				foreach (var s in mapData.collectionTarget.elements)
				{
					var e = GameUtils.ParseEnum<ZElementName>(s);
					if (e == ZElementName.COLLECTION1)
					{
						_collectionTarget.collection1 = true;
					}
					else if (e == ZElementName.COLLECTION2)
					{
						_collectionTarget.collection2 = true;
					}
					else if (e == ZElementName.COLLECTION3)
					{
						_collectionTarget.collection3 = true;
					}
				}

				_collectionTarget.min = mapData.collectionTarget.min.ToString();
				_collectionTarget.total = mapData.collectionTarget.total.ToString();
			}
		}

		/// <summary>
		/// Registers event handlers. Tap and slide both edit the touched cell, so dragging paints
		/// several cells; input waits trigger a bot move in auto mode; game finish returns to
		/// editing. It then builds the menus, drop tables and collection target.
		/// </summary>
		private void InitUI()
		{
			var comp = GetEventComp();
			comp.Listen<GameEvents.EraseAction>((evt) =>
			{
				if (evt.eventType == ZEraseActionType.TAP)
				{
					OnTouch(evt.coordinate);
				}
				else if (evt.eventType == ZEraseActionType.SLIDE)
				{
					OnTouch(evt.coordinate);
				}
			});

			comp.Listen<GameEvents.EraseWaitForInput>((evt) =>
			{
				if (_autoPlay)
				{
					AIMove();
				}
			});

			comp.Listen<GameEvents.EraseGameFinish>((evt) =>
			{
				SetMode(EditorMode.Edit);
				ReturnEdit();
			});
          
			InitMainMenu();
            InitLayerMenu();
          
			InitDrops();
			InitCollectionTarget();
		}
		
		private void InitMainMenu()
		{
			_mainMenu = new GuiList<Editor>();

			_mainMenu.Add("基础", Editor.Basic);
			_mainMenu.Add("掉落", Editor.Drops);
			_mainMenu.Add("AI测试", Editor.AI);
		}

		/// <summary>
		/// Layer tabs in display order; this order sets the toolbar index that ItemMenu and OnTouch
		/// read back through GetId. Each layer's sub-menu is built after it.
		/// </summary>
		private void InitLayerMenu()
		{
			_layerMenu = new GuiList<Editor_Layer>();
			_layerMenu.Add("元素", Editor_Layer.Object);
			_layerMenu.Add("沙地", Editor_Layer.Sand);
			_layerMenu.Add("藤蔓", Editor_Layer.Cirrus);
			_layerMenu.Add("冰块", Editor_Layer.Jelly);
			_layerMenu.Add("蜂蜜", Editor_Layer.Ice);
			_layerMenu.Add("木板", Editor_Layer.Wood);
			_layerMenu.Add("传送门", Editor_Layer.WormHole);
			_layerMenu.Add("预埋道具", Editor_Layer.ItemBooster);
			_layerMenu.Add("格子权重", Editor_Layer.CellWeight);
			_layerMenu.Add("其它", Editor_Layer.Other);
			
			InitSandLayerMenu();
			InitJellyLayerMenu();
			InitWoodLayerMenu();
			InitItemBoosterLayerMenu();
			InitCellWeightLayerMenu();
            InitOtherLayerMenu();
		}

		private void InitSandLayerMenu()
		{
			_sandLayerMenu = new GuiList<ZElementName>(); 
			_sandLayerMenu.Add("沙地1", ZElementName.SAND_L1);
			_sandLayerMenu.Add("沙地2", ZElementName.SAND_L2);
			_sandLayerMenu.Add("沙地3", ZElementName.SAND_L3);
			_sandLayerMenu.Add("果酱", ZElementName.JAM);
			_sandLayerMenu.Add("删除", ZElementName.EMPTY);
		}

		private void InitWoodLayerMenu()
		{
			_woodLayerMenu = new GuiList<ZElementName>();
			_woodLayerMenu.Add("木板1层", ZElementName.WOOD_1);
			_woodLayerMenu.Add("木板2层", ZElementName.WOOD_2);
			_woodLayerMenu.Add("木板3层", ZElementName.WOOD_3);
			_woodLayerMenu.Add("删除", ZElementName.EMPTY);
		}

		private void InitJellyLayerMenu()
		{
			_jellyLayerMenu = new GuiList<ZElementName>();
			_jellyLayerMenu.Add("冰块1", ZElementName.JELLY_L1);
			_jellyLayerMenu.Add("冰块2", ZElementName.JELLY_L2);
			_jellyLayerMenu.Add("删除", ZElementName.EMPTY);
		}

		private void InitItemBoosterLayerMenu()
		{
			_itemBoosterMenu = new EditorItemBooster();
		}

		/// <summary>
		/// Cell weights start at 10, 1 and 0 for the three types; Clear calls this again to restore
		/// them.
		/// </summary>
		private void InitCellWeightLayerMenu()
		{
			_cellWeightMenu = new EditorItemBooster();
			_cellWeightMenu.normalWeight = "10";
			_cellWeightMenu.special1Weight = "1";
			_cellWeightMenu.special2Weight = "0";
		}

		private void InitOtherLayerMenu()
		{
			_otherLayerMenu = new GuiList<Editor_Other_Layer>();
			_otherLayerMenu.Add("生成点+", Editor_Other_Layer.Gen);
			_otherLayerMenu.Add("生成点-", Editor_Other_Layer.RemoveGen);
			_otherLayerMenu.Add("收集生成+", Editor_Other_Layer.CollectionGen);
			_otherLayerMenu.Add("收集生成-", Editor_Other_Layer.RemoveCollectionGen);
			_otherLayerMenu.Add("收集点+", Editor_Other_Layer.CollectPoint);
			_otherLayerMenu.Add("收集点-", Editor_Other_Layer.RemoveCollectPoint);
		}

		/// <summary>
		/// Makes Default_Drop_COUNT rows from the builder's drop list. Row 0 is assigned the
		/// builder's weights, and rows 1 onward have weight set to "0". It also closes the drop
		/// picker and selects row 0.
		/// </summary>
		private void InitDrops()
		{
			isEditingDrop = false;
			_selectedDropIndex = 0;
			var defaultConfig = ZEditorUIBuilder.BuildDropCfg();
			_dropConfigs = new DropCfgItem[Default_Drop_COUNT, defaultConfig.Count];
			for (var i = 0; i < Default_Drop_COUNT; i++)
			{
				for (var j = 0; j < defaultConfig.Count; j++)
				{
					var item = defaultConfig[j];
					if (i != 0)
					{
						item.weight = "0";
					}

					_dropConfigs[i, j] = item;
				}
			}
		}

		/// <summary>
		/// Draws an indented label 100 wide with a 50-wide text field and returns the edited text,
		/// which the caller must store back.
		/// </summary>
		private string TextFieldWithLabel(int space, string name, string value)
		{
			GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
			GUILayout.Space(space);
			GUILayout.Label(name, GUILayout.Width(100f));
			value = GUILayout.TextField(value, GUILayout.Width(50f));
			GUILayout.EndHorizontal();
			return value;
		}
		
		/// <summary>
		/// Draws nothing until Start finishes. Edit mode draws the whole editor; Play mode draws
		/// only a back button and a button showing the current mode that flips auto play.
		/// </summary>
		private void OnGUI()
		{
			if (!_inited) return;
			GUI.skin = uiSkin;
			if (_mode == EditorMode.Edit)
			{
				EditUI();
			}
			else
			{
				GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
				if (GUILayout.Button("返回"))
				{
					SetMode(EditorMode.Edit);
					ReturnEdit();
				}
				if (_autoPlay)
				{
					if (GUILayout.Button("自动"))
					{
						_autoPlay = false;
					}
				}
				else
				{
					if (GUILayout.Button("手动"))
					{
						_autoPlay = true;
						// Turning on auto play moves at once, since the game may already be
						// waiting for input.
						AIMove();
					}
				}
				GUILayout.EndHorizontal();
			}
		}

		/// <summary>
		/// Splits the screen: a left area 350 pixels narrower than the screen holds the file bar
		/// and layer tools, and a 300-wide right panel holds the tabs with the offset buttons at
		/// its bottom.
		/// </summary>
		private void EditUI()
		{
			GUILayout.BeginArea(new Rect(0,0,Screen.width - 350, Screen.height));
			GUILayout.BeginVertical();
			{
				MainMenu();
				ItemMenu();
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
			GUILayout.BeginArea(new Rect(Screen.width-300,0,300, Screen.height));
			GUILayout.BeginVertical();
			{
				// The chosen tab's id picks which info section is drawn below.
				_mainMenu.currentIndex = GUILayout.Toolbar(_mainMenu.currentIndex, _mainMenu.names.ToArray());
				switch (_mainMenu.GetId())
				{
					case Editor.Basic:
						BasicInfo();
						break;
					case Editor.Drops:
						DropInfo();
						break;
					case Editor.AI:
						AIInfo();
						break;
				}
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			ControlMenu();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Each press shifts the board one row and pushes the new offset to the controller.
		/// </summary>
		private void ControlMenu()
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			if (GUILayout.Button("上移", GUILayout.Width(100f)))
			{
				_mapOffset.y += 1;
				_mapController.UpdateOffset(_mapOffset);
			}
			if (GUILayout.Button("下移", GUILayout.Width(100f)))
			{
				_mapOffset.y -= 1;
				_mapController.UpdateOffset(_mapOffset);
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Returns item ids for the ticked toggles in index order. Example: toggles true, false,
		/// true give pre_double_bomb and pre_color_erase.
		/// </summary>
		private string[] GetUsedItems()
		{
			var items = new List<string>();
			for (var i = 0; i < _levelItems.Length; i++)
			{
				if (_levelItems[i])
				{
					items.Add(new string[]{"pre_double_bomb", "pre_line_erase", "pre_color_erase"}[i]);
				}
			}

			return items.ToArray();
		}

		/// <summary>
		/// File bar: test play, new, load, save and save-as all go through Save, Load or Clear. The
		/// last used folder is kept in PlayerPrefs under LEVEL_PATHS and defaults to
		/// Resources/Levels in the data folder.
		/// </summary>
		private void MainMenu()
		{
			GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
			GUI.color = Color.black;
			if (string.IsNullOrEmpty(_fileName))
			{
				GUILayout.Label("#新文件");
			}
			else
			{
				GUILayout.Label(_fileName);
			}
			GUI.color = Color.white;
			if (GUILayout.Button("试玩"))
			{
				SetMode(EditorMode.Play);
				PlayGame(Save(), GetUsedItems());
			}

			if (GUILayout.Button("新建"))
			{
				_fileName = null;
				Clear();
				_mapController.InitMap();
				_mapController.FillDefaultMap();
			}

			if (GUILayout.Button("加载"))
			{
				var oldPath = PlayerPrefs.GetString("LEVEL_PATHS", Application.dataPath + "/Resources/Levels");
				var file = UnityEditor.EditorUtility.OpenFilePanel("加载", oldPath, "json");
				if (!string.IsNullOrEmpty(file))
				{
					// Splits the picked path on '/', keeping the file name and the folder without
					// its trailing separator. Example: /a/b/level1.json gives level1.json and
					// /a/b.
					var names = file.Split('/');
					_fileName = names[names.Length - 1];
					_filePath = file.Substring(0, file.Length - _fileName.Length - 1);
					PlayerPrefs.SetString("LEVEL_PATHS", _filePath);
					var mapData = new ZEraseMapData();
					var text = File.ReadAllText(file);
					// Overwriting a new ZEraseMapData means fields absent from the JSON keep their
					// constructor defaults.
					JsonUtility.FromJsonOverwrite(text, mapData);
					Load(mapData);
				}
			}
			if (GUILayout.Button("保存"))
			{
				// With no remembered file, asks for one and remembers it; otherwise overwrites the
				// remembered file without asking.
				if (string.IsNullOrEmpty(_fileName) || string.IsNullOrEmpty(_filePath))
				{
					var p = PlayerPrefs.GetString("LEVEL_PATHS", Application.dataPath + "/Resources/Levels");
					string file = UnityEditor.EditorUtility.SaveFilePanel("baocun", p, "", "json");
					if (!string.IsNullOrEmpty(file))
					{
						var names = file.Split('/');
						_fileName = names[names.Length - 1];
						_filePath = file.Substring(0, file.Length - _fileName.Length - 1);
						PlayerPrefs.SetString("LEVEL_PATHS", _filePath);
						var dataStr = JsonUtility.ToJson(Save(), true);
						File.WriteAllText(file, dataStr, System.Text.Encoding.UTF8);
		
					}
				}
				else
				{
					var dataStr = JsonUtility.ToJson(Save(), true);
					var file = _filePath + "/" + _fileName;
					File.WriteAllText(file, dataStr, System.Text.Encoding.UTF8);
				}
				
			}
			// Writes to the chosen file but keeps the remembered name and path, so a later Save
			// still writes the earlier file.
			if (GUILayout.Button("另存为"))
			{
				var file = UnityEditor.EditorUtility.SaveFilePanel("cunwei", _filePath, _fileName, "json");
				if (!string.IsNullOrEmpty(file))
				{
					var dataStr = JsonUtility.ToJson(Save(), true);
					File.WriteAllText(file, dataStr, System.Text.Encoding.UTF8);
				}
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Applies the selected layer's tool at a touched cell. Touches during Play are ignored,
		/// and the map offset is taken off first so the cell refers to the board grid. For the
		/// tiled layers, the EMPTY entry removes that layer at the cell, and any other entry sets
		/// the element.
		/// </summary>
		private void OnTouch(ZCoordinate co)
		{
			if (_mode == EditorMode.Play) return;
			co -= _mapOffset;
			var selected = _layerMenu.GetId();
			switch (selected)
			{
				case Editor_Layer.Object:
					OnTouchObjGroup(co);
					break;
				case Editor_Layer.Sand:
				{
					var element = _sandLayerMenu.GetId();
					if (element == ZElementName.EMPTY)
					{
						_mapController.RemoveElement(ZElementLayer.SAND, co);
					}
					else
					{
						_mapController.SetElement(co, element);
					}
				}
					break;
				case Editor_Layer.Cirrus:
				{
					var element = _cirrusLayerMenu.GetId();
					if(element == ZElementName.EMPTY) {
						_mapController.RemoveElement(ZElementLayer.CIRRUS, co);
					}
					else {
						_mapController.SetElement(co, element);
					}
				}
					break;
				case Editor_Layer.Jelly:
				{
					var element = _jellyLayerMenu.GetId();
					if(element == ZElementName.EMPTY) {
						_mapController.RemoveElement(ZElementLayer.JELLY, co);
					}
					else {
						_mapController.SetElement(co, element);
					}
				}
					break;
				case Editor_Layer.Ice:
				{
					var element = _iceLayerMenu.GetId();
					if(element == ZElementName.EMPTY) {
						_mapController.RemoveElement(ZElementLayer.ICE, co);
					}
					else {
						_mapController.SetElement(co, element);
					}
				}
					break;
				case Editor_Layer.Wood:
				{
					var element = _woodLayerMenu.GetId();
					if (element == ZElementName.EMPTY)
					{
						_mapController.RemoveElement(ZElementLayer.WOOD, co);
					}
					else
					{
						_mapController.SetElement(co, element);
					}
				}
					break;
				case Editor_Layer.WormHole:
				{
					// Slot 0 is delete mode. It clears the stored portal ends at the touched cell
					// and removes the portal there.
					if (_selectedWormHole == 0)
					{
						for (var i = 0; i < Default_WormHole_COUNT; i++)
						{
							for (var j = 0; j < 2; j++)
							{
								if (wormHoles[i, j] == co)
									wormHoles[i, j] = new ZCoordinate(-1, -1);
							}
						}
						_mapController.RemoveWormHole(co);
					}
					else
					{
						// Places the chosen end of the chosen pair. If that end already held a
						// coordinate with non-negative x and y, its marker is removed first, so a
						// slot keeps one marker per end.
						var last = wormHoles[_selectedWormHole - 1, _wormHoleOperation];
						if (last.x >= 0 && last.y >= 0)
						{
							_mapController.RemoveWormHole(last);
						}
						wormHoles[_selectedWormHole - 1, _wormHoleOperation] = co;
						// The boolean tells the controller whether this is the start end.
						_mapController.AddWormHole(co, _wormHoleOperation == 0, _selectedWormHole - 1);
					}
				}
					break;
				case Editor_Layer.ItemBooster:
				{
					// The cell gets the toolbar index picked in GUIItemGen: 0, 1 or 2.
					_mapController.SetItemBoosterType(co, _itemBoosterMenu.selectedIndex);
				}
					break;
				case Editor_Layer.CellWeight:
				{
					_mapController.SetCellWeightType(co, _cellWeightMenu.selectedIndex);
				}
					break;
				case Editor_Layer.Other:
				{
					var t = _otherLayerMenu.GetId();
					if (t == Editor_Other_Layer.Gen)
					{
						// Marks the cell as a generator for the drop point selected in DropInfo.
						_mapController.SetDrop(co, _selectedDropIndex);
					}
					else if (t == Editor_Other_Layer.RemoveGen)
					{
						_mapController.RemoveDrop(co);
					}
					else if (t == Editor_Other_Layer.CollectionGen)
					{
						_mapController.SetCollectionDrop(co);
					}
					else if (t == Editor_Other_Layer.RemoveCollectionGen)
					{
						_mapController.RemoveCollectionDrop(co);
					}
					else if (t == Editor_Other_Layer.CollectPoint)
					{
						_mapController.SetCollectPoint(co);
					}
					else if (t == Editor_Other_Layer.RemoveCollectPoint)
					{
						_mapController.RemoveCollectPoint(co);
					}
				}
					break;
			}
		}

		/// <summary>
		/// Reads the element picked in the active group's sub-menu and places it; a group outside
		/// the switch leaves NULL as the element to set.
		/// </summary>
		private void OnTouchObjGroup(ZCoordinate co)
		{
			ZElementName newElement = ZElementName.NULL;
			var selectedGroup = _objectGroupMenu.GetId();
			switch (selectedGroup)
			{
				case Editor_Element_Group.Cell:
					newElement = _objectCellMenu.GetId();
					break;
				case Editor_Element_Group.Normal:
					newElement = _objectNormalMenu.GetId();
					break;
				case Editor_Element_Group.Booster:
					newElement = _objectBoosterMenu.GetId();
					break;
				case Editor_Element_Group.EnergyBomb:
					newElement = _objectEnergyBombMenu.GetId();
					break;
				case Editor_Element_Group.Collection:
					newElement = _objectCollectionMenu.GetId();
					break;
				case Editor_Element_Group.Stone:
					newElement = _objectStoneMenu.GetId();
					break;
				case Editor_Element_Group.Bulb:
					newElement = _objectBulbMenu.GetId();
					break;
				case Editor_Element_Group.Hanoi:
					newElement = _objectHanoiMenu.GetId();
					break;
				case Editor_Element_Group.Other:
					newElement = _objectOtherMenu.GetId();
					break;
			}
			_mapController.SetElement(co, newElement);
		}
		
		/// <summary>
		/// Lays out names as several toolbars of at most limit buttons each, while index stays flat
		/// over all names. Each row gets the index minus the names before it, and only a result
		/// inside that row's range updates the flat index. Example: 7 names, limit 3, index 5: rows
		/// hold 0-2, 3-5 and 6, and only the middle row shows its third button selected.
		/// </summary>
		private int ToolbarWithFixItem(string[] names, int limit, int index)
		{
			var sublist = new List<string>();
			var preLength = 0;
			for (var i = 0; i < names.Length; i++)
			{
				sublist.Add(names[i]);
				if (sublist.Count >= limit)
				{
					{
						var newIndex = index - preLength;
						newIndex = GUILayout.Toolbar(newIndex, sublist.ToArray(),
							GUILayout.ExpandWidth(false), GUILayout.MaxWidth(1000f));
						if (newIndex >= 0 && newIndex < sublist.Count)
							index = newIndex + preLength;
					}
					// preLength becomes the number of names placed in earlier rows.
					preLength = i + 1;
					sublist.Clear();
 				}
			}

			// Names left over after the last full row form a shorter final row.
			if (sublist.Count > 0)
			{
				{
					var newIndex = index - preLength;
					newIndex =  GUILayout.Toolbar(newIndex, sublist.ToArray(), GUILayout.ExpandWidth(false));
					if (newIndex >= 0 && newIndex < sublist.Count)
						index = newIndex + preLength;
				}
			}

			return index;
		}

		/// <summary>
		/// Draws Default_WormHole_COUNT + 1 buttons stacked under rect, the first for delete and
		/// the rest numbered from 1. Returns the one clicked this frame, or -1.
		/// </summary>
		private int DropWormHoleList(Rect rect)
		{
			var select = -1;
			for (var i = 0; i <= Default_WormHole_COUNT; i++)
			{
				var name = i == 0 ? "删除" : i.ToString();
				if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), name))
				{
					select = i;
				}
			}

			return select;
		}

		/// <summary>
		/// The button showing the current slot opens or closes the slot list; picking one selects
		/// it and closes the list. The start or end toolbar follows on the same row.
		/// </summary>
		private void GUIWormHole()
		{
			GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));
			var value = _selectedWormHole == 0 ? "删除" : _selectedWormHole.ToString();
			if (GUILayout.Button(value, GUILayout.MaxWidth(80f)))
			{
				_isEditingWormHole = !_isEditingWormHole;
			}
			// Rect of the button just drawn, so the list is placed directly below it.
			var rect = GUILayoutUtility.GetLastRect();
			if (_isEditingWormHole)
			{
				var idx = DropWormHoleList(rect);
				if (idx != -1)
				{
					_selectedWormHole = idx;
					_isEditingWormHole = false;
				}
			}

			_wormHoleOperation = GUILayout.Toolbar(_wormHoleOperation, _wormHoleOperNames, GUILayout.MaxWidth(200f));
			
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Three-way toolbar for the type a touched cell receives, plus three text fields for the
		/// weights Save parses per type, in the same order.
		/// </summary>
		private void GUIItemGen(EditorItemBooster menu)
		{
		    menu.selectedIndex  =
				GUILayout.Toolbar(menu.selectedIndex, new string[] {"白", "绿", "红"}, GUILayout.ExpandWidth(false), GUILayout.Width(300.0f));
			GUILayout.BeginHorizontal(GUILayout.ExpandWidth(false));

			menu.normalWeight = GUILayout.TextField(menu.normalWeight,
				GUILayout.Width(100f));
			menu.special1Weight = GUILayout.TextField(menu.special1Weight,
				GUILayout.Width(100f));
			menu.special2Weight = GUILayout.TextField(menu.special2Weight,
				GUILayout.Width(100f));
			GUILayout.EndHorizontal();
		}

		private void ItemMenu()
		{
			GUILayout.BeginVertical("Box");
			{
				GUILayout.BeginVertical("Box");
				{
					var newIndex = GUILayout.Toolbar(_layerMenu.currentIndex, _layerMenu.names.ToArray(), GUILayout.ExpandWidth(true));
					// Item booster display on the board is switched only when the tab changes, on
					// for the ItemBooster layer and off for any other.
					var show = _layerMenu.currentIndex != newIndex;
					_layerMenu.currentIndex = newIndex;
					if (show)
					{
						_mapController.SetItemBoosterDisplay(_layerMenu.GetId(newIndex) ==
						                                     Editor_Layer.ItemBooster);
					}
				}
				GUILayout.EndVertical();
				switch (_layerMenu.GetId(_layerMenu.currentIndex))
				{
					case Editor_Layer.Object: {
						ElementGroup();
					}
						break;
					case Editor_Layer.Sand:
						_sandLayerMenu.currentIndex =
							GUILayout.Toolbar(_sandLayerMenu.currentIndex, _sandLayerMenu.names.ToArray(),GUILayout.ExpandWidth(false));
						break;
					case Editor_Layer.Cirrus:
						_cirrusLayerMenu.currentIndex =
							GUILayout.Toolbar(_cirrusLayerMenu.currentIndex, _cirrusLayerMenu.names.ToArray(),GUILayout.ExpandWidth(false));
						break;
					case Editor_Layer.Jelly:
						_jellyLayerMenu.currentIndex =
							GUILayout.Toolbar(_jellyLayerMenu.currentIndex, _jellyLayerMenu.names.ToArray(),GUILayout.ExpandWidth(false));
						break;
					case Editor_Layer.Ice:
						_iceLayerMenu.currentIndex =
							GUILayout.Toolbar(_iceLayerMenu.currentIndex, _iceLayerMenu.names.ToArray(),GUILayout.ExpandWidth(false));
						break;
					case Editor_Layer.Wood:
						_woodLayerMenu.currentIndex =
							GUILayout.Toolbar(_woodLayerMenu.currentIndex, _woodLayerMenu.names.ToArray(),GUILayout.ExpandWidth(false));
						break;
					case Editor_Layer.WormHole:
					{
						GUIWormHole();
						break;
					}
						
					case Editor_Layer.ItemBooster:
					{
						GUIItemGen(_itemBoosterMenu);
						break;
					}
						
					case Editor_Layer.CellWeight:
					{
						GUIItemGen(_cellWeightMenu);
						break;
					}
					case Editor_Layer.Other:
						_otherLayerMenu.currentIndex = GUILayout.Toolbar(_otherLayerMenu.currentIndex,
							_otherLayerMenu.names.ToArray(), GUILayout.ExpandWidth(false));
						break;
				}
			}
			GUILayout.EndVertical();
		}

		/// <summary>
		/// Draws a one-row toolbar and stores the pick back in list.
		/// </summary>
		private void ToolBarMenu<T>(GuiList<T> list)
		{
			list.currentIndex = GUILayout.Toolbar(list.currentIndex, list.names.ToArray(),GUILayout.ExpandWidth(false));
		}
		
		/// <summary>
		/// Group toolbar followed by the chosen group's element toolbar; OnTouchObjGroup reads the
		/// same two selections.
		/// </summary>
		private void ElementGroup()
		{
			GUILayout.BeginVertical("Box");
			{
				_objectGroupMenu.currentIndex = GUILayout.Toolbar(_objectGroupMenu.currentIndex,
					_objectGroupMenu.names.ToArray(), GUILayout.ExpandWidth(false));
			}
			GUILayout.EndVertical();
			
			switch (_objectGroupMenu.GetId(_objectGroupMenu.currentIndex))
			{
				case Editor_Element_Group.Cell:
					ToolBarMenu(_objectCellMenu);
					break;
				case Editor_Element_Group.Normal:
					ToolBarMenu(_objectNormalMenu);
					break;
				case Editor_Element_Group.Booster:
					ToolBarMenu(_objectBoosterMenu);
					break;
				case Editor_Element_Group.EnergyBomb:
					ToolBarMenu(_objectEnergyBombMenu);
					break;
				case Editor_Element_Group.Collection:
					ToolBarMenu(_objectCollectionMenu);
					break;
				case Editor_Element_Group.Stone:
					ToolBarMenu(_objectStoneMenu);
					break;
				case Editor_Element_Group.Bulb:
					ToolBarMenu(_objectBulbMenu);
					break;
				case Editor_Element_Group.Hanoi:
					ToolBarMenu(_objectHanoiMenu);
					break;
				case Editor_Element_Group.Other:
					ToolBarMenu(_objectOtherMenu);
					break;
				
			}
		}

		private void BasicInfo()
		{
			MapSize();
			GameMode();
			GameItem();
			GameTarget();
		}

		/// <summary>
		/// While the picker is open the weight table is hidden; otherwise each element's name and
		/// editable weight for the selected drop point are listed in a scroll view.
		/// </summary>
		private void DropInfo()
		{
			GUILayout.BeginHorizontal("Box");
			GUILayout.Label("生成点", GUILayout.Width(150f));
			if (GUILayout.Button("生成点-" + _selectedDropIndex))
			{
				isEditingDrop = !isEditingDrop;
			}
			var rect2 = GUILayoutUtility.GetLastRect();
			GUILayout.EndHorizontal();
			if (isEditingDrop)
			{
				var idx = DropPointList(rect2);
				if (idx != -1)
				{
					_selectedDropIndex = idx;
					isEditingDrop = false;
				}
			}
			else
			{
				scrollPosition = GUILayout.BeginScrollView(scrollPosition);
				for (var i = 0; i < _dropConfigs.GetLength(1); i++)
				{
					GUILayout.BeginHorizontal("Box", GUILayout.MaxHeight(30f));
					GUILayout.Label(_dropConfigs[_selectedDropIndex, i].name, GUILayout.Width(100f));
					
					var weight = GUILayout.TextField(_dropConfigs[_selectedDropIndex, i].weight, GUILayout.Width(50f));
					_dropConfigs[_selectedDropIndex, i].weight = weight;
					GUILayout.EndHorizontal();

				}
                
				GUILayout.EndScrollView();
			}
		}

		/// <summary>
		/// Like DropWormHoleList: Default_Drop_COUNT buttons stacked beneath rect, returning the
		/// clicked index or -1.
		/// </summary>
		private int DropPointList(Rect rect)
		{
			var select = -1;
			for (var i = 0; i < Default_Drop_COUNT; i++)
			{
				if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), $"{i}"))
				{
					select = i;
				}
			}

			return select;
		}

		/// <summary>
		/// Created on first use and reused afterwards.
		/// </summary>
		private GUIStyle redStyle
		{
			get {
				if (_redStyle == null)
				{
					_redStyle = new GUIStyle();
					_redStyle.normal.textColor = Color.red;
				}

				return _redStyle;
			}
		}

		/// <summary>
		/// Simulation panel. The count field changes _aiSimCount only when its text parses as an
		/// int. Win rate is wins over the current count. While running, progress replaces the GO
		/// button; a set _inputError also replaces it. After a run it shows the mean remaining
		/// moves or time over winning runs only. Example: winners with 3, 5 and 7 left show 5.
		/// </summary>
		private void AIInfo()
		{
			GUILayout.BeginVertical("Box");

			GUILayout.BeginHorizontal();
			GUILayout.Label("计算次数", GUILayout.Width(100f));
			var simCountText = GUILayout.TextField(_aiSimCount.ToString(), GUILayout.Width(50.0f));
			int simCount;
			if (int.TryParse(simCountText, out simCount))
			{
				_aiSimCount = simCount;
			}
			GUILayout.EndHorizontal();
			
			var winRate = (float)_aiWinCount / _aiSimCount;
			GUILayout.Label("胜率:" + $"{winRate * 100:F}" + "%");
			GUILayout.HorizontalSlider(winRate, 0f, 1f);
			if (_isRunningAI)
			{
				GUILayout.Label("进度:" + $"{_aiSimProcess * 100:F}" + "%");
				GUILayout.HorizontalSlider(_aiSimProcess, 0f, 1);
			}
			else if (_inputError != null)
			{
				GUILayout.Label(_inputError, redStyle);
			}
			else
			{
				if (GUILayout.Button("GO"))
				{
					ClearUserScore();
					_isRunningAI = true;
					// The flag goes up before the coroutine starts, so the next frame already
					// shows progress.
					RunAiSim(Save(), GetUsedItems());
				}
			}
			if (!_isRunningAI && _aiLeftMoveList != null && _aiLeftMoveList.Count > 0)
			{
				var count = _aiLeftMoveList.Count;
				var sum = 0f;
				for (var i = 0; i < _aiLeftMoveList.Count; i++)
				{
					sum += _aiLeftMoveList[i];
				}
				
				var average = sum / count;
				var name = _aiMode == ZMapMode.MOVE ? "平均剩余步数：": "平均剩余时间：";
				GUILayout.Label(name + average, GUILayout.Width(350.0f));
			}
			GUILayout.EndVertical();
		}

		private void ClearUserScore()
		{
			
		}

		/// <summary>
		/// The size reaches the board only on confirm, and int.Parse throws there for non-numeric
		/// text.
		/// </summary>
		private void MapSize()
		{
			GUILayout.BeginHorizontal("Box");
			GUILayout.Label("宽", GUILayout.Width(30f));
			_map_width = GUILayout.TextField(_map_width, GUILayout.Width(50f));
			GUILayout.Label("高", GUILayout.Width(30f));
			_map_height = GUILayout.TextField(_map_height, GUILayout.Width(50f));
			if (GUILayout.Button("确认"))
			{
				_mapController.SetMapSize(int.Parse(_map_width), int.Parse(_map_height));
			}

			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// The three toggles write _levelItems, which GetUsedItems maps to ids.
		/// </summary>
		private void GameItem()
		{
			GUILayout.Box("游戏道具");
			GUILayout.BeginVertical("Box");
			GUILayout.BeginHorizontal();
			_levelItems[0] = GUILayout.Toggle(_levelItems[0], "道具1");
			_levelItems[1] = GUILayout.Toggle(_levelItems[1], "道具2");
			_levelItems[2] = GUILayout.Toggle(_levelItems[2], "道具3");

			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}

		/// <summary>
		/// The two toggles act as a pair: the time toggle shows the inverse of _moveMode and writes
		/// its inverse back. Ticking either one selects its mode, and unticking the active one
		/// switches to the other. Only the active mode shows the shared limit field.
		/// </summary>
		private void GameMode()
		{
			GUILayout.Box("游戏模式");
			GUILayout.BeginVertical("Box");
			

			GUILayout.BeginHorizontal(GUILayout.MaxWidth(100.0f));
			_moveMode = GUILayout.Toggle(_moveMode, "步数");
			if (_moveMode)
			{
				_map_limit = GUILayout.TextField(_map_limit, GUILayout.Width(50f));
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUILayout.MaxWidth(100.0f));
			_moveMode = !GUILayout.Toggle(!_moveMode, "时间");
			
			if (!_moveMode)
			{
				_map_limit = GUILayout.TextField(_map_limit, GUILayout.Width(50f));
			}

			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}

		private void InitCollectionTarget()
		{
			_collectionTarget = new EditorCollectionTarget();
		}

		/// <summary>
		/// Keeps a toggle on only while fewer than MaxTarget have been counted in this pass, and
		/// counts it. Example: with MaxTarget 2 and two targets already on, a third toggle shown as
		/// on is returned as off.
		/// </summary>
		private bool TargetToggle(bool value, string name, ref int count)
		{
			var toggle = GUILayout.Toggle(value, name);
			if (toggle && count < MaxTarget)
			{
				count++;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Redraws the target choices and enforces MaxTarget every frame. count starts at 0 and is
		/// shared, in order, by normal targets, the collection target and special targets, so
		/// earlier ones win. Turning off the normal group deselects all normal targets, and bread
		/// is not counted.
		/// </summary>
		private void GameTarget()
		{
			GUILayout.Box("游戏目标");
			GUILayout.BeginVertical("Box");

			var count = 0;

			_normalTargetGroup = GUILayout.Toggle(_normalTargetGroup, "普通元素");
			if (_normalTargetGroup)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Space(30f);
				GUILayout.BeginVertical();
				for (var i = 0; i < _normalTarget.count; i++)
				{
					GUILayout.BeginHorizontal();
					
					_normalTarget.GetItem(i).selected = TargetToggle(_normalTarget.GetItem(i).selected, _normalTarget.GetItem(i).name, ref count);
					_normalTarget.GetItem(i).value = GUILayout.TextField(_normalTarget.GetItem(i).value, GUILayout.Width(50f));
					GUILayout.EndHorizontal();
				}
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
			else
			{
				for (var i = 0; i < _normalTarget.count; i++)
				{
					_normalTarget.GetItem(i).selected = false;
				}
			}

			GUILayout.BeginHorizontal();
			_breadTarget.selected = GUILayout.Toggle(_breadTarget.selected, "面包");
			if (_breadTarget.selected)
			{
				_breadTarget.value = GUILayout.TextField(_breadTarget.value, GUILayout.Width(50f));
			}

			GUILayout.EndHorizontal();

			// Collection settings appear only while this target stays selected.
			_collectionTargetGroup = TargetToggle(_collectionTargetGroup, "掉落物", ref count);
			if (_collectionTargetGroup)
			{
                GUILayout.BeginHorizontal();
                GUILayout.Space(30f);
                GUILayout.BeginVertical();
                _collectionTarget.total =
                    TextFieldWithLabel(0, "收集数量", _collectionTarget.total);
                _collectionTarget.min =
                    TextFieldWithLabel(0, "掉落阀值", _collectionTarget.min);
                _collectionTarget.collection1 = GUILayout.Toggle(_collectionTarget.collection1, "掉落物1");
                _collectionTarget.collection2 = GUILayout.Toggle(_collectionTarget.collection2, "掉落物2");
                _collectionTarget.collection3 = GUILayout.Toggle(_collectionTarget.collection3, "掉落物3");
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }

			for (var i = 0; i < _specialTarget.count; i++)
			{
				_specialTarget.GetItem(i).selected = TargetToggle(_specialTarget.GetItem(i).selected, _specialTarget.GetItem(i).name, ref count);
			}

			GUILayout.EndVertical();
		}
	}
}
