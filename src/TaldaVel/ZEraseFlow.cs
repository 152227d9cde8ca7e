/*
 * Runs one match-board session. Start binds a map, resets the bonus state and queues an opening
 * drop segment on the timeline. Player actions (Swap, Tap, Spade, BoomSet, the line erases and
 * Shuffle) first check the target cell, then clear the waiting-for-input flag and either queue
 * timeline segments or play a response at once. Responses built while messages are dispatched go
 * through PlayRsp, which applies scores, removals, generations and modifications to the map and
 * goal, then hands the collected animations to the player. When a chain settles, ChainOver takes
 * the coin-goal or the move-goal path, which waits for input, ends the game or moves bonus mode
 * from INIT to WAITING. EnterBonusMode then moves it to RUNNING and calls ChainOver again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseFlow
    {
        /// <summary>
        /// INIT until a level end is reported, WAITING after the BONUS_TIME end has been reported
        /// once, and RUNNING after EnterBonusMode accepts it. isInBonusMode is true only in
        /// RUNNING.
        /// </summary>
        public enum BonusMode { INIT, WAITING, RUNNING }

        /// <summary>
        /// Combo sets this back to 1 when more than ComboMaxInterval seconds have passed since the
        /// previous combo, and raises it by one otherwise. Start does not reset it.
        /// </summary>
        private int _comboEraseRound = 1;
        private ZCoordinate _collectionGen = ZCoordinate.invalid;
        /// <summary>
        /// Only exposed through spadeTarget. No member here writes to it.
        /// </summary>
        private List<ZCoordinate> _spadeTarget = new List<ZCoordinate>();

        private ZEraseMap _eraseMap;
        private ZEraseRuntimeData _eraseRuntime;
        private ZTimelineExecutor _timelineExecutor;
        private ZPredefinedAnim _prefinedAnim;
        private ZAnimationPlayer _animPlayer;
        private IEraseFlowListener _listener;

        private BonusMode _bonusMode;						// 使用的bonusmode类型
        private bool _hasBonusMode;                         // 是否有bonus模式
        private bool _isWaitingForInput;                    // 目前是否正在等待输入
        private int _bonusTimeMaxSpecial;                   // bonustime最大特效数
        /// <summary>
        /// Counts AutoMatchPattern rounds that found messages. Start and WaitForInput set it back
        /// to 0.
        /// </summary>
        private int _autoEraseRound;
        /// <summary>
        /// Time.time of the last Combo call. It starts at 0, so a first combo within 1.5 s of
        /// startup already counts as round 2.
        /// </summary>
        private float _lastComboTimestamp;
        /// <summary>
        /// In seconds. For example, combos at 10.0 s and 11.2 s give round 2, and a third at 13.0 s
        /// (1.8 s later) resets the round to 1.
        /// </summary>
        private float ComboMaxInterval = 1.5f;
        private uint _operationBlockCount = 0;              // 阻塞过程中不允许操作

        public ZEraseFlow(ZEraseRuntimeData runtime, ZPredefinedAnim anim, ZAnimationPlayer player, IEraseFlowListener listener = null)
        {
            _eraseRuntime = runtime;
            _timelineExecutor = new ZTimelineExecutor();
            _prefinedAnim = anim;
            _animPlayer = player;
            _listener = listener;
            // Read once from game config entry 1. IsBonusTimeReachMax compares the runtime's
            // bonusTimeSpecial against it.
            _bonusTimeMaxSpecial = ZTableManager.Instance.GetGameConfigByID(1).M3LimitCombineMax; 
        }

        public bool isInBonusMode
        {
            get { return _bonusMode == BonusMode.RUNNING; }
        }

        public ZEraseRuntimeData runtime
        {
            get { return _eraseRuntime; }
        }

        public ZEraseMap eraseMap
        {
            get { return _eraseMap; }
        }

        public ZTimelineExecutor timeline
        {
            get { return _timelineExecutor; }
        }

        public ZPredefinedAnim prefinedAnim
        {
            get { return _prefinedAnim; }
        }

        public ZAnimationPlayer animPlayer
        {
            get { return _animPlayer; }
        }

        public bool isWaitingForInput
        {
            get { return _isWaitingForInput; }
        }

        public int autoEraseRound
        {
            get { return _autoEraseRound; }
        }

        public int comboEraseRound
        {
            get { return _comboEraseRound; }
        }

        public uint operationBlockCount
        {
            get { return _operationBlockCount; }
            set { _operationBlockCount = value; }
        }

        public bool operatableWhileSegmentsNotEmpty
        {
            // True only while the block count is exactly 0.
            get { return _operationBlockCount == 0; }
        }

        // 资源获得点(图特殊处理)，只有在没消除过的情况下设置
        public ZCoordinate collectionGen
        {
            get { return _collectionGen; }
            set { _collectionGen = value; }
        }

        public List<ZCoordinate> spadeTarget
        {
            get { return _spadeTarget; }
        }

        public bool isEditor { get; set; }

        // 接口
        /// <summary>
        /// 开始消除
        /// </summary>
        /// <param name="eraseMap">地图</param>
        public void Start(ZEraseMap eraseMap, bool hasBonusMode = true)
        {
            // Resets the per-map state. The combo round and its timestamp keep their previous
            // values.
            _eraseMap = eraseMap;
            _bonusMode = BonusMode.INIT;
            _hasBonusMode = hasBonusMode;
            _autoEraseRound = 0;

            // Only page 0 of level 188 gets a preset collection point at (2, 1). Every other start
            // clears it to invalid.
            if (runtime.levelId == 188 && runtime.currentPage == 0)
            {
                _collectionGen = new ZCoordinate(2, 1);
            }
            else
            {
                _collectionGen = ZCoordinate.invalid;
            }

            // Starts the timeline and queues a drop segment as its first work for this map.
            timeline.StartTimeline();
            timeline.InsertDropSegment(this);
        }

        /// <summary>
        /// Expands each booster id into element names, asks the map for that many replaceable cells
        /// and schedules one modify per cell. Returns false for null or empty items, when no
        /// elements result, or when no cells are found.
        /// </summary>
        public bool ReplaceBoosterItems(string[] items, bool isPreBooster = false)
        {
            if (items == null || items.Length <= 0)
            {
                return false;
            }

            if (isPreBooster)
            {
                // Sorts the caller's array in place, highest BuyPrice first, so pricier
                // pre-boosters claim cells first. Equal prices compare as 0, and Array.Sort is not
                // stable, so their relative order may change.
                Array.Sort(items, (a, b) =>
                {
                    var boosterA = ZTableManager.Instance.GetBoosterByID(a);
                    var boosterB = ZTableManager.Instance.GetBoosterByID(b);
                    if (boosterA.BuyPrice > boosterB.BuyPrice)
                    {
                        return -1;
                    }
                    else if (boosterA.BuyPrice < boosterB.BuyPrice)
                    {
                        return 1;
                    }

                    return 0;
                });
            }

            List<ZElementName> needs = new List<ZElementName>();
            for (int i = 0; i < items.Length; i++)
            {
                var boosterItems = ZEraseDefine.BoosterToElements(items[i]);
                for (var j = 0; j < boosterItems.Length; j++)
                {
                    needs.Add(boosterItems[j]);
                }
            }

            if (needs.Count <= 0)
            {
                return false;
            }

            var randomNum = ZTableManager.Instance.GetGameConfigByID(1).ItemRandomNum;
            // Random placement applies only to in-game boosters that reach ItemRandomNum. For
            // example, with ItemRandomNum 3, two elements are placed non-randomly and three are
            // placed randomly.
            bool isRandom = !isPreBooster && needs.Count >= randomNum;
            var coords = _eraseMap.FindItemReplace(needs.Count, isRandom);
            if (coords == null || coords.Count <= 0)
            {
                return false;
            }

            var rsp = new ZEraseMsgResponse();
            // needs[i] is read for each returned coordinate, so this relies on FindItemReplace
            // returning no more coordinates than it was asked for. Each change is delayed 0.2 s
            // per index, so the third one starts at 0.4 s.
            for (int i = 0; i < coords.Count; i++)
            {
                var element = _eraseMap.GetElementOrEmpty(coords[i], ZElementLayer.OBJECT, ZCellShape.CENTER);
                rsp.Modify(element, needs[i], 0.2f * i,
                    new ZEraseMsgResponse.ModifyElement(prefinedAnim.ModifyBooster));
            }

            // Applied immediately through PlayRsp instead of through a timeline segment.
            PlayRsp(rsp);

            return true;
        }

        /// <summary>
        /// 交换
        /// </summary>
        /// <param name="cf">起始点</param>
        /// <param name="ct">终点</param>
        public bool Swap(ZCoordinate cf, ZCoordinate ct)
        {
            // The swap itself runs later, inside the queued segment. Only CanSwap is checked here.
            if (!_eraseMap.CanSwap(cf, ct))
            {
                return false;
            }

            _isWaitingForInput = false;
            _timelineExecutor.InsertSwapSegment(this, cf, ct);
            return true;
        }

        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="c">点击坐标</param>
        /// <returns>是否有效点击</returns>
        public bool Tap(ZCoordinate c)
        {
            ZEraseCell cell = _eraseMap.GetCell(c);
            if (cell == null)
            {
                return false;
            }

            // The cell picks which element in its CENTER shape answers "double_tap". If none
            // answers, the tap is ignored and nothing is queued.
            ZEraseElement element = cell.MsgResponseTarget("double_tap", ZCellShape.CENTER);
            if (element == null)
            {
                return false;
            }

            _isWaitingForInput = false;
            _timelineExecutor.InsertDoubleTapSegment(this, element);
            return true;
        }

        /// <summary>
        /// 块策划
        /// </summary>
        /// <param name="c">点击坐标</param>
        /// <returns>是否有效点击</returns>
        public bool Spade(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }

            ZEraseElement element = cell.MsgResponseTarget("spade_tap", ZCellShape.CENTER);
            if (element == null)
            {
                return false;
            }

            _isWaitingForInput = false;
            var anims = new List<IEraseAnim>();
            // Hammer length in seconds is SecPerSeg × Hammer_Animation_Seg. The match pattern
            // below receives the same segment count.
            float hammerTweenDuration = ZEraseConfig.segConfig.SecPerSeg * ZEraseConfig.segConfig.Hammer_Animation_Seg;
            anims.Add(prefinedAnim.Hammer(co, hammerTweenDuration));
            // The animation segment is queued before the match segment, so it comes first on the
            // timeline.
            _timelineExecutor.InsertAnimSegment(this, anims);
            _timelineExecutor.InsertMatchSegment(this, ZPatternHelper.SpadeTapPattern(element.coordinate, ZEraseConfig.segConfig.Hammer_Animation_Seg));

            return true;
        }

        public bool BoomSet(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }

            ZEraseElement element = cell.MsgResponseTarget("boomset_tap", ZCellShape.CENTER);
            if (element == null)
            {
                return false;
            }

            _isWaitingForInput = false;
            // Unlike Spade, which uses the responding element's coordinate, this builds the
            // pattern from the tapped coordinate.
            _timelineExecutor.InsertMatchSegment(this, ZPatternHelper.BoomSetTapPattern(co));

            return true;
        }

        /// <summary>
        /// Each message becomes its own match segment, in array order.
        /// </summary>
        public void InsertMsgsToTimeline(ZEraseMsg[] msgs)
        {
            foreach (var pattern in msgs)
            {
                _timelineExecutor.InsertMatchSegment(this, pattern);
            }
        }

        /// <summary>
        /// 水平横铲
        /// </summary>
        /// <param name="c">点击坐标</param>
        /// <returns>是否有效点击</returns>
        public bool LineEraseH(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }

            ZEraseElement element = cell.MsgResponseTarget("line_erase", ZCellShape.CENTER);
            if (element == null)
            {
                return false;
            }

            _isWaitingForInput = false;
            ZCoordinate start, end;
            var rsp = new ZEraseMsgResponse();
            // EraseH fills start and end with the erased span, and the line animation is built
            // from that span. PlayRsp applies the response and plays the animation now, then the
            // recorded patterns are queued so the erase messages run on the timeline.
            rsp.Pattern(ZPatternHelper.EraseH(_eraseMap, co, out start, out end, false, false)).Animate(prefinedAnim.LineHErase(element, start, end, -1, false));
            PlayRsp(rsp);
            InsertMsgsToTimeline(rsp.patterns.ToArray());

            return true;
        }

        public bool LineEraseV(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }

            ZEraseElement element = cell.MsgResponseTarget("line_erase", ZCellShape.CENTER);
            if (element == null)
            {
                return false;
            }

            _isWaitingForInput = false;
            ZCoordinate start, end;
            var rsp = new ZEraseMsgResponse();
            // Vertical counterpart of LineEraseH, built the same way.
            rsp.Pattern(ZPatternHelper.EraseV(_eraseMap, co, out start, out end, false, false)).Animate(prefinedAnim.LineVErase(element, start, end, -1, false));
            PlayRsp(rsp);
            InsertMsgsToTimeline(rsp.patterns.ToArray());

            return true;
        }

        public bool Shuffle()
        {
            // Only when CheckAndShuffle(true) returns true does the shuffle animation play and the
            // waiting flag clear. Otherwise nothing changes and false is returned.
            if (eraseMap.CheckAndShuffle(true))
            {
                ZStableUtil.ShuffleAniamtion(this);
                _isWaitingForInput = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 下落一步
        /// </summary>
        /// <returns>是否下落了</returns>
        public HashSet<ZEraseElement> DropOneSeg()
        {
            // Returns the moved elements, or null rather than an empty set when nothing dropped,
            // so callers must check for null. Only elements flagged isGen get a DropGen animation
            // here.
            HashSet<ZEraseElement> dropEleSet = _eraseMap.DropOneSeg();
            if (dropEleSet.Count > 0)
            {
                foreach (ZEraseElement dropElement in dropEleSet)
                {
                    if (dropElement.dropInfo.isGen)
                    {
                        _animPlayer.AddAnim(_prefinedAnim.DropGen(dropElement));
                    }
                }

                return dropEleSet;
            }

            return null;
        }

        public List<ZEraseMsg> AutoMatchPattern()
        {
            // While bonus mode is running and the special limit is reached, this returns null
            // instead of a list, which stops further auto-matching.
            if (IsBonusTimeReachMax())
            {
                return null;
            }

            List<ZErasePattern> patterns = ZPatternUtil.FindErasePatterns(_eraseMap);
            List<ZEraseMsg> msgs = ZPatternHelper.PatternMsgs(_eraseMap, patterns);

            // Only a round that produced messages counts. It raises _autoEraseRound and advances
            // the combo.
            if (msgs.Count > 0)
            {
                ++_autoEraseRound;
                Combo();
            }
            return msgs;
        }

        public void DecreaseTime(float dt)
        {
            // Time is consumed on every call, but the level end is acted on here only while
            // waiting for input. During a chain, ChainOver checks IsLevelEnded instead.
            _eraseRuntime.DecreaseTime(dt);

            if (_isWaitingForInput && _eraseRuntime.IsLevelEnded())
            {
                // When time runs out, a coin goal goes into the bonus chain and any other goal
                // fails.
                if (runtime.goal.IsCoinGoal)
                {
                    BonusModeChain(new ZEraseMsgResponse());
                }
                else
                {
                    EndGame(EraseEndType.FAILED);
                }
            }
        }

        public bool IsBonusTimeReachMax()
        {
            // Always false outside RUNNING.
            return isInBonusMode && _eraseRuntime.bonusTimeSpecial >= _bonusTimeMaxSpecial;
        }

        /// <summary>
        /// In RUNNING, the game ends with SUCCESS once StablizeBonus returns false. Otherwise, if
        /// bonus is allowed and needed, the first call records success, reports BONUS_TIME and sets
        /// WAITING, and later calls while WAITING do nothing. In every other case the game ends
        /// with SUCCESS.
        /// </summary>
        private void BonusModeChain(ZEraseMsgResponse rsp)
        {
            if (isInBonusMode)
            {
                if (!ZStableUtil.StablizeBonus(this))
                {
                    EndGame(EraseEndType.SUCCESS);
                }
            }
            else if (_hasBonusMode && ZStableUtil.IsNeedEnterBonusMode(this))
            {
                if (_bonusMode != BonusMode.WAITING)
                {
                    runtime.RecordLevelSuccess();
                    EndGame(EraseEndType.BONUS_TIME);
                    // Set after EndGame, so the listener's EraseEnd runs while the mode is still
                    // INIT.
                    _bonusMode = BonusMode.WAITING;
                }
            }
            else
            {
                EndGame(EraseEndType.SUCCESS);
            }
        }

        private void WaitForInput()
        {
            // Makes repeated calls no-ops, so the event and listener fire once per wait.
            if (_isWaitingForInput)
            {
                return;
            }

            Singleton<ZEventManager>.Instance.Send(GameEvents.GameMatchWaitForInput.Create());
            _isWaitingForInput = true;
            if (_listener != null)
            {
                _listener.WaitForInput();
            }
            _autoEraseRound = 0;
        }

        private void ChainOverMoveMode(ZEraseMsgResponse rsp)
        {
            // A finished target is checked before running out of moves. For example, if the last
            // move completes the goal, the bonus chain runs instead of a failure.
            if (_eraseRuntime.goal.IsTargetFinished())
            {
                BonusModeChain(rsp);
            }
            else if (_eraseRuntime.IsLevelEnded() || !_eraseMap.HasPossibleMove())
            {
                EndGame(EraseEndType.FAILED);
            }
            else
            {
                WaitForInput();
            }
        }

        private void ChainOverTimeMode(ZEraseMsgResponse rsp)
        {
            // In time mode, running out of time or of possible moves leads to the bonus chain
            // rather than to failure.
            if (_eraseRuntime.IsLevelEnded() || !_eraseMap.HasPossibleMove())
            {
                BonusModeChain(rsp);
            }
            else
            {
                WaitForInput();
            }
        }

        // 内部接口
        public void ChainOver()
        {
            var rsp = new ZEraseMsgResponse();

            // While StablizeChainOver returns true, the chain is treated as unfinished and no end
            // or wait decision is made.
            if (ZStableUtil.StablizeChainOver(this))
            {
                return;
            }

            if (_eraseRuntime.goal.IsCoinGoal)
            {
                ChainOverTimeMode(rsp);
            }
            else
            {
                ChainOverMoveMode(rsp);
            }
        }

        public bool EnterBonusMode()
        {
            // Accepted only from WAITING with bonus enabled. ChainOver then runs again, and any
            // path that reaches BonusModeChain takes the RUNNING branch.
            if (_hasBonusMode && _bonusMode == BonusMode.WAITING)
            {
                _bonusMode = BonusMode.RUNNING;
                if (_isWaitingForInput)
                {
                    _isWaitingForInput = false;
                }
                ChainOver();
                return true;
            }
            return false;
        }

        private void EndGame(EraseEndType type)
        {
            // BONUS_TIME leaves the timeline running so bonus play can continue. Every other end
            // type stops it.
            if (type != EraseEndType.BONUS_TIME)
            {
                _timelineExecutor.StopTimeline();
            }
            if (_listener != null)
            {
                _listener.EraseEnd(type);
            }
        }

        // Combo计算和播放
        public int Combo()
        {
            // Returns the updated round. For example, two quick combos in a row give round 2.
            float currentTime = Time.time;
            if (currentTime - _lastComboTimestamp > ComboMaxInterval)
            {
                _comboEraseRound = 1;
            }
            else
            {
                ++_comboEraseRound;
            }
            _lastComboTimestamp = currentTime;

            return _comboEraseRound;
        }

        /// <summary>
        /// Sends ptr.msg to the responding element of each listed cell, skipping absent cells and
        /// cells without a target. A normal, empty or special target adds a same-level pattern when
        /// the message notifies other levels. A normal target adds its four neighbours when the
        /// message notifies neighbours. The derived messages are sent once in this call, not
        /// dispatched further, and all effects collect in rsp.
        /// </summary>
        public void DealOnePattern(ZEraseMsg ptr, ZEraseMsgResponse rsp)
        {
            bool notifyNeighbor = ZMsgUtil.ShouldNotifyNeighbor(ptr.msg);
            bool notifyOtherLv = ZMsgUtil.ShouldNotifyOtherLv(ptr.msg);
            var newPtrs = new List<ZEraseMsg>();
            // A set, so a coordinate next to several hit cells gets one neighbour message.
            // Coordinates off the map are dropped by the GetCell check below.
            var neighborCo = new HashSet<ZCoordinate>();

            foreach (ZCoordinate co in ptr.elements)
            {
                ZEraseCell cell = _eraseMap.GetCell(co);
                if (cell == null)
                {
                    continue;
                }

                ZEraseElement row = cell.MsgTarget(ptr.msg, ptr.shape);
                if (row == null)
                {
                    continue;
                }

                ZMsgUtil.SendMsg(row, ptr, this, rsp);

                if (notifyOtherLv)
                {
                    if (row.group == ZElementGroup.NORMAL ||
                        row.group == ZElementGroup.EMPTY ||  // 种子球变异就会出现空的情况
                        ZEraseDefine.IsSpecialElement(row.group))
                    {
                        newPtrs.Add(ZPatternHelper.SameLevelPattern(co, ptr.group_id));
                    }
                }

                if (notifyNeighbor && row.group == ZElementGroup.NORMAL)
                    {
                        neighborCo.Add(co + ZDirection.TOP);
                        neighborCo.Add(co + ZDirection.RIGHT);
                        neighborCo.Add(co + ZDirection.LEFT);
                        neighborCo.Add(co + ZDirection.BOTTOM);
                    }
            }

            if (neighborCo.Count > 0)
            {
                ZEraseMsg msg = ZPatternHelper.NeighborPattern(neighborCo, ptr.group_id);
                newPtrs.Add(msg);
            }

            foreach (ZEraseMsg newPtr in newPtrs)
            {
                foreach (ZCoordinate co in newPtr.elements)
                {
                    ZEraseCell cell = _eraseMap.GetCell(co);
                    if (cell == null)
                    {
                        continue;
                    }

                    ZEraseElement row = cell.MsgTarget(newPtr.msg, newPtr.shape);
                    if (row == null)
                    {
                        continue;
                    }

                    ZMsgUtil.SendMsg(row, newPtr, this, rsp);
                }
            }
        }

        /// <summary>
        /// Applies a response in order: scores, cell blocks, erases, targets, generations,
        /// modifications, then animations. Returns the elements newly placed by generations and
        /// modifications.
        /// </summary>
        public List<ZEraseElement> PlayRsp(ZEraseMsgResponse rsp)
        {
            _eraseRuntime.IncreaseLevelScore(rsp.levelScore);
            _eraseRuntime.IncreaseSpecial(rsp.genSpecial, isInBonusMode);
            // Energy score is added only outside bonus mode, and only in the editor or at levels
            // at or above M3EnergyOpenLevel.
            if (!isInBonusMode)
            {
                var levelId = _eraseRuntime.levelId;
                if (isEditor || levelId >= ZTableManager.Instance.GetGameConfigByID(1).M3EnergyOpenLevel)
                {
                    _eraseRuntime.IncreaseScore(rsp.score);
                }
            }

            foreach (var blockCell in rsp.blockCells)
            {
                _timelineExecutor.InsertCellBlockSegmeng(this, blockCell.co, blockCell.segCount);
            }
           
            foreach (ZEraseElement erase in rsp.erases)
            {
                // Skips an erase whose element no longer occupies its slot, so a duplicate or
                // already-replaced entry is applied only once.
                if (erase != _eraseMap.GetElement(erase.coordinate, erase.layer, erase.shape))
                {
                    continue;
                }

                // Erasing a normal element may queue an energy bomb. Erasing a special element
                // during bonus mode converts it to bonus coins and sends an event.
                if (erase.group == ZElementGroup.NORMAL)
                {
                    ZEraseMsg magicPtr = ZPatternHelper.EnergyBomb(_eraseMap, erase);
                    if (magicPtr != null)
                    {
                        _timelineExecutor.InsertMatchSegment(this, magicPtr);
                    }
                }
                else if (ZEraseDefine.IsSpecialElement(erase.group))
                {
                    if (isInBonusMode)
                    {
                        runtime.IncreaseBonusScore(ZEraseDefine.MagicToCoin(erase.name));
                        Singleton<ZEventManager>.Instance.Send(GameEvents.EraseMagicExplore.Create(erase));
                    }
                }

                _eraseMap.RemoveElement(erase.coordinate, erase.layer, erase.shape);
                _eraseRuntime.goal.CollectElement(erase.name);
            }

            foreach (ZElementName target in rsp.targets)
            {
                _eraseRuntime.goal.CollectElement(target);
            }

            var modified = new List<ZEraseElement>();
            foreach (ZEraseMsgResponse.GenData gen in rsp.gens)
            {
                ZEraseElement ele = new ZEraseElement(gen.name, ZCellShape.CENTER);
                ZEraseElement oldEle = _eraseMap.GetElement(gen.co, ele.layer, ele.shape);
                // A generation is applied only when the slot is empty or holds a different name. A
                // same-name generation is skipped and not counted for the goal.
                if (oldEle == null || oldEle.name != gen.name)
                {
                    _eraseMap.SetElement(gen.co, ele, true);
                    _eraseRuntime.goal.GenerateElement(ele.name);
                    // The generation animation is appended to rsp.anims, which are all played
                    // together at the end.
                    rsp.Animate(_prefinedAnim.SimpleGen(ele, gen.animDelay));
                    modified.Add(ele);
                }
            }

            foreach (ZEraseMsgResponse.ModifyData modify in rsp.modifes)
            {
                ZEraseElement element = modify.element;
                // A modification to the element's current name is ignored entirely.
                if (modify.toName != element.name)
                {
                    ZEraseElement oldElement = _eraseMap.RemoveElement(element.coordinate, element.layer, element.shape);
                    if (oldElement == null)
                    {
                        // When nothing was removed, GetElementOrEmpty supplies the element that
                        // the code below reads.
                        oldElement = _eraseMap.GetElementOrEmpty(element.coordinate);
                    }

                    // Only erase-type modifications of normal elements trigger an energy bomb and
                    // a goal collection.
                    if (modify.isErase && oldElement.group == ZElementGroup.NORMAL)
                    {
                        ZEraseMsg energyBombMsg = ZPatternHelper.EnergyBomb(_eraseMap, oldElement);
                        if (energyBombMsg != null)
                        {
                            _timelineExecutor.InsertMatchSegment(this, energyBombMsg);
                        }
                        _eraseRuntime.goal.CollectElement(oldElement.name);
                    }

                    ZEraseElement newElement = new ZEraseElement(modify.toName, element.shape);
                    _eraseMap.SetElement(element.coordinate, newElement, true);

                    IEraseAnim[] anims;
                    // A supplied callback, such as ModifyBooster from ReplaceBoosterItems,
                    // replaces the default SimpleModify animation.
                    if(modify.onModify != null)
                    {
                        anims = modify.onModify(oldElement, newElement, modify.animDelay);
                    }
                    else
                    {
                        anims = _prefinedAnim.SimpleModify(oldElement, newElement, modify.animDelay);
                    }
                    rsp.Animate(anims);
                    modified.Add(newElement);
                }
            }

            // Every collected animation, including those added above, goes to the player in one
            // call.
            _animPlayer.AddAnim(rsp.anims.ToArray());

            return modified;
        }
    }
}
