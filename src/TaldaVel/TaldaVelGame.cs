/*
 * Provides a fixed-size 2D grid container and a timeline segment that plays one match pattern on
 * the erase board. ZMapUtil keeps a w-by-h array where reads outside the grid return the initial
 * value and writes outside it do nothing. ZMatchSegment.Init blocks the cells the pattern touches
 * and flags their targets as matching. OnSegmentTriggered runs the pattern through the erase flow,
 * locks the elements it produced and sends a match-animation event. OnSegmentEnd clears those
 * flags and blocks and queues any follow-up patterns as new match segments, so it reads lists that
 * Init and OnSegmentTriggered must fill first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

namespace TaldaVel
{
    public class ZMapUtil<T>
    {
        private T[,] _cells;
        private int _width;
        private int _height;
        /// <summary>
        /// Returned by Get for coordinates outside the grid, so callers can look past the edges
        /// without checking bounds.
        /// </summary>
        private T _initValue;
        public ZMapUtil(int w, int h, T initValue)
        {
            _width = w;
            _height = h;
            _cells = new T[w, h];
            _initValue = initValue;
            // Fills every cell with initValue instead of leaving default(T).
            Clear(initValue);
        }
        public int width { get { return _width;} }
        public int height { get { return _height;} }
        public void Clear(T v)
        {
            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    _cells[i, j] = v;
                }
            }
        }
        public bool IsInMap(int x, int y) { return x >= 0 && x < _width && y >= 0 && y < _height; }
        public T Get(int x, int y)
        {
            if (IsInMap(x,y))
            {
                return _cells[x, y];
            }
            // Example: on a 3x2 map, Get(3, 0) or Get(-1, 1) returns _initValue instead of
            // throwing.
            return _initValue;
        }
        public void Set(int x, int y, T v)
        {
            if (IsInMap(x,y))
            {
                // Writes outside the grid are dropped without notice.
                _cells[x, y] = v;
            }
        }       
    }

    public class ZMatchSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;
        protected ZEraseMsg _pattern;
        /// <summary>
        /// Only targets whose MATCHING flag was 0 are added, so OnSegmentEnd resets just the flags
        /// this segment set.
        /// </summary>
        protected List<ZEraseElement> _matchElements;
        protected List<ZEraseElement> _newElements;
        /// <summary>
        /// Each entry matches one BlockCount increment, and OnSegmentEnd decrements once per entry;
        /// a cell listed twice is raised and lowered twice.
        /// </summary>
        protected List<ZEraseCell> _blockCells;
        protected List<ZEraseMsg> _newPattern;

        public ZMatchSegment() : base(ETimelineSegmentType.Match)
        {
        }

        public void Init(ZEraseFlow flow, ZEraseMsg pattern)
        {
            _eraseFlow = flow;
            _segCount = pattern.segCount;
            _pattern = pattern;
            _matchElements = new List<ZEraseElement>();
            _blockCells = new List<ZEraseCell>();

            foreach( var element in _pattern.elements )
            {
                var cell = _eraseFlow.eraseMap.GetCell(element);
                // Elements with no cell, or whose cell has no target for this message at the
                // center shape, are neither blocked nor flagged.
                if (cell == null)
                    continue;
                var msgTarget = cell.MsgTarget(_pattern.msg, ZCellShape.CENTER);
                if (msgTarget == null)
                    continue;
                // A positive BlockCount holds the cell until OnSegmentEnd lowers it, after which
                // the cell can drop.
                cell.BlockCount += 1;
                _blockCells.Add(cell);

                if (msgTarget.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0)
                {
                    msgTarget.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);
                    _matchElements.Add(msgTarget);
                }
            }
        }

        public override void OnSegmentTriggered()
        {
            // 处理消息，但不消除
            ZEraseMsgResponse eraseMsgRsp = new ZEraseMsgResponse();
            _eraseFlow.DealOnePattern(_pattern, eraseMsgRsp);
            // Elements created by the response are kept so OnSegmentEnd can release their flags.
            _newElements = _eraseFlow.PlayRsp(eraseMsgRsp);
            foreach (var element in _newElements)
            {
                if( ZEraseDefine.IsSpecialElement(element.group))
                {
                    // 对特殊元素消息
                    element.SetCommonValue(ZEraseElement.CommonIntKey.PASS_MSG, 1);
                }
                // 锁定播表现的元, 不进入消除序列
                element.SetCommonValue( ZEraseElement.CommonIntKey.MATCHING, 1);
            }
            // Follow-up patterns are not run here; OnSegmentEnd turns each into its own segment.
            _newPattern = eraseMsgRsp.patterns;
            ZGameEvent gameMatchAnimatation = ZGameEventBase<GameEvents.GameMatchAnimDone>.Create();
            Singleton<ZEventManager>.Instance.Send(gameMatchAnimatation);
        }

        public override void OnSegmentEnd()
        {
            // 解锁锁定的单元
            foreach (var element in _matchElements)
            {
                element.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
            }

            // 解锁锁定的单元
            foreach (var element in _newElements)
            {
                if( ZEraseDefine.IsSpecialElement(element.group))
                {
                    // 对特殊元素消息
                    element.SetCommonValue(ZEraseElement.CommonIntKey.PASS_MSG, 0);
                }
                element.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
            }

            // 解锁格子 可以掉落处理
            foreach (var cell in _blockCells)
            {
                cell.BlockCount -= 1;
            }

            // 插入新的match
            if (_newPattern.Count > 0)
            {
                var patterns = _newPattern.ToArray();
                foreach( var pattern in patterns)
                {
                    // Each follow-up pattern passes through Init again, so its cells are blocked
                    // and flagged before it plays.
                    _eraseFlow.timeline.InsertMatchSegment(_eraseFlow, pattern);
                }
            }
        }
    }
}
