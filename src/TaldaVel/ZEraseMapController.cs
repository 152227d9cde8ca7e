using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Runs one level: builds the board of the current page, starts the erase flow and ticks it
    /// from FixedUpdate, counts time down in time levels, passes the player's drags, taps and
    /// boosters on, and turns the flow's end into the game's end events. Without a game dialog it
    /// runs with no board view, as the bot does.
    /// </summary>
    public class ZEraseMapController : IEraseFlowListener
    {
        private ZEraseRuntimeData _runtime;
        private ZEraseGameDialog _gameDialog;
        private ZEraseMapBoard _mapBoard;
        private ZM3GameSuccessDialog _successDialog;
        private bool _isEditor;

        private ZEraseMap _eraseMap;
        private ZEraseFlow _eraseFlow;
        private ZPredefinedAnim _predefinedAnim;
        private ZAnimationPlayer _animPlayer;

        private bool _started;
        private bool _finished;
        private bool _nextPage;
        private bool _paused;
        private bool _timePaused;

        public ZEraseMapController(ZEraseRuntimeData runtime, ZEraseGameDialog gameDialog, bool isEditor)
        {
            _runtime = runtime;
            _gameDialog = gameDialog;
            _isEditor = isEditor;
        }

        public ZEraseRuntimeData eraseRuntime
        {
            get { return _runtime; }
        }

        public ZEraseMapBoard eraseMapBoard
        {
            get { return _mapBoard; }
        }

        public ZEraseMap eraseMap
        {
            get { return _eraseMap; }
        }

        public ZEraseFlow eraseFlow
        {
            get { return _eraseFlow; }
        }

        public bool isEditor
        {
            get { return _isEditor; }
        }

        public bool isWaitingForInput
        {
            get { return _eraseFlow != null && _eraseFlow.isWaitingForInput; }
        }

        /// <summary>
        /// Builds the board and, with a dialog, its view; the flow starts once the goals have been
        /// shown, or at once without a dialog.
        /// </summary>
        public void Start()
        {
            var playerObj = new GameObject("ZAnimationPlayer");
            _animPlayer = playerObj.AddComponent<ZAnimationPlayer>();

            _eraseMap = new ZEraseMap(_runtime.mapData, _runtime.extraMapData);
            if (_gameDialog != null)
            {
                _mapBoard = Singleton<ZEraseManager>.Instance.LoadMapBoard<ZEraseMapBoard>();
                _mapBoard.currentMapGrid.Init(_runtime.mapData);
                _mapBoard.currentMapGrid.FullFillMap(_eraseMap);
                _mapBoard.FixBoardIntoRect(_gameDialog.mapArea);
            }
            _predefinedAnim = new ZPredefinedAnim(_mapBoard, _mapBoard == null);
            _eraseFlow = new ZEraseFlow(_runtime, _predefinedAnim, _animPlayer, this);
            _eraseFlow.isEditor = _isEditor;

            if (_gameDialog != null)
            {
                _predefinedAnim.Init(_gameDialog, _runtime);
                _gameDialog.Init(this);
                _gameDialog.AppearWithTargetDisplay(StartFlow);
            }
            else
            {
                StartFlow();
            }
        }

        private void StartFlow()
        {
            _runtime.Start();
            _finished = false;
            _eraseFlow.Start(_eraseMap, true);
            if (_eraseFlow.ReplaceBoosterItems(_runtime.usedItems, true) && !_isEditor)
            {
                foreach (var item in _runtime.usedItems)
                    Singleton<ZEventManager>.Instance.Send(GameEvents.UseBoosterItemDone.Create(true, item));
            }
            _started = true;
        }

        /// <summary>
        /// Counts the time of a time level down while the level is played and not paused.
        /// </summary>
        public void Update()
        {
            if (!_started || _finished || _paused || _timePaused)
            {
                return;
            }
            if (_runtime.mode == ZMapMode.TIME && !_eraseFlow.isInBonusMode)
            {
                _eraseFlow.DecreaseTime(Time.deltaTime);
            }
        }

        /// <summary>
        /// One timeline tick per fixed step, so segment counts are fixed steps.
        /// </summary>
        public void FixedUpdate()
        {
            if (_nextPage)
            {
                _nextPage = false;
                NextPage();
            }
            if (_started)
            {
                _eraseFlow.timeline.Tick();
            }
        }

        /// <summary>
        /// Input is taken while the level runs, nothing holds operations and bonus time has not
        /// begun; pieces still falling elsewhere do not stop it.
        /// </summary>
        private bool CanOperate()
        {
            return _started && !_finished && !_paused && _eraseFlow.operatableWhileSegmentsNotEmpty &&
                   !_eraseFlow.isInBonusMode && !_runtime.IsLevelEnded();
        }

        public bool Swap(ZCoordinate from, ZCoordinate to)
        {
            if (!CanOperate() || !_eraseFlow.Swap(from, to))
            {
                return false;
            }
            Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.EraseLevelOperated>.Create());
            return true;
        }

        public bool Tap(ZCoordinate co)
        {
            if (!CanOperate() || !_eraseFlow.Tap(co))
            {
                return false;
            }
            Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.EraseLevelOperated>.Create());
            return true;
        }

        /// <summary>
        /// A drag from co swaps its piece with the neighbour in dir.
        /// </summary>
        public bool DragElement(ZCoordinate co, ZDirection dir)
        {
            return Swap(co, co + dir);
        }

        public bool DoubleTapElement(ZCoordinate co)
        {
            return Tap(co);
        }

        /// <summary>
        /// Uses the in-game booster picked in the dialog on the tapped cell: hammer, line, bomb or
        /// shuffle. boosterUUID is the booster tried, null when none was picked.
        /// </summary>
        public bool BoosterTapElement(ZCoordinate co, out string boosterUUID)
        {
            boosterUUID = _gameDialog != null ? _gameDialog.boosterId : null;
            if (string.IsNullOrEmpty(boosterUUID) || !CanOperate())
            {
                return false;
            }
            switch (boosterUUID)
            {
                case "in_one_erase":
                    return _eraseFlow.Spade(co);
                case "in_line_erase":
                    return _eraseFlow.LineEraseH(co);
                case "in_bomb_set":
                    return _eraseFlow.BoomSet(co);
                case "in_shuffle":
                    return _eraseFlow.Shuffle();
            }
            return false;
        }

        /// <summary>
        /// Play goes on after more moves or time were bought: the same board settles again and the
        /// bought boosters are put on it.
        /// </summary>
        public void Restart(string[] boosters)
        {
            _runtime.Restart();
            _finished = false;
            _eraseFlow.Start(_eraseMap, true);
            _eraseFlow.ReplaceBoosterItems(boosters, false);
            _started = true;
        }

        /// <summary>
        /// Stops input, and the clock too when stopTime.
        /// </summary>
        public void Pause(bool stopTime)
        {
            _paused = true;
            _timePaused = stopTime;
        }

        public void Resume()
        {
            _paused = false;
            _timePaused = false;
        }

        public void Release()
        {
            _started = false;
            if (_eraseFlow != null)
            {
                _eraseFlow.timeline.StopTimeline();
            }
            if (_animPlayer != null)
            {
                Object.Destroy(_animPlayer.gameObject);
                _animPlayer = null;
            }
            if (_mapBoard != null)
            {
                Object.Destroy(_mapBoard.gameObject);
                _mapBoard = null;
            }
        }

        /// <summary>
        /// The next page's board replaces this one and play goes on.
        /// </summary>
        private void NextPage()
        {
            _runtime.NextPage();
            _eraseMap = new ZEraseMap(_runtime.mapData, _runtime.extraMapData);
            if (_mapBoard != null)
            {
                _mapBoard.currentMapGrid.groundView.ClearGroudPieces();
                _mapBoard.currentMapGrid.Init(_runtime.mapData);
                _mapBoard.currentMapGrid.FullFillMap(_eraseMap);
            }
            _runtime.Start();
            _finished = false;
            _eraseFlow.Start(_eraseMap, true);
        }

        private void SendFinish(bool success)
        {
            Singleton<ZEventManager>.Instance.Send(GameEvents.EraseGameFinish.Create(_runtime, success));
        }

        /// <summary>
        /// Bonus time shows the win and plays out the leftover moves; a success goes to the next
        /// page or ends the level as won; a failure ends it as lost, for the game to offer a
        /// continue.
        /// </summary>
        public void EraseEnd(EraseEndType type)
        {
            switch (type)
            {
                case EraseEndType.BONUS_TIME:
                    _finished = true;
                    if (_gameDialog != null)
                    {
                        _successDialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Success_Dialog") as ZM3GameSuccessDialog;
                        _successDialog.Init(this);
                    }
                    // The flow marks bonus time as offered after telling us, so it is entered on
                    // the next tick.
                    _eraseFlow.timeline.InsertNextTickSegment(_eraseFlow, () => _eraseFlow.EnterBonusMode());
                    break;
                case EraseEndType.SUCCESS:
                    if (_runtime.HasNextPage())
                    {
                        // The flow is still inside its last tick; the next page starts on the
                        // following one.
                        _nextPage = true;
                        return;
                    }
                    _finished = true;
                    if (!_eraseFlow.isInBonusMode)
                    {
                        _runtime.RecordLevelSuccess();
                    }
                    _runtime.End();
                    if (_successDialog != null)
                    {
                        _successDialog.Finish(() => SendFinish(true));
                        _successDialog = null;
                    }
                    else
                    {
                        SendFinish(true);
                    }
                    break;
                case EraseEndType.FAILED:
                    _finished = true;
                    _runtime.End();
                    SendFinish(false);
                    break;
            }
        }

        public void WaitForInput()
        {
            Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.EraseWaitForInput>.Create());
        }
    }
}
