/*
 * Drives the elimination flow tick by tick with two min-heaps of pooled segments: a pending heap
 * ordered by start countdown and a running heap ordered by finish countdown. Insert methods take a
 * segment from ZErasePool, initialise it and queue it with a start delay. Each Tick first ends the
 * running segments whose finish countdown reached zero, then starts the pending ones whose start
 * countdown did. Ended segments go back to the pool. Init or StartTimeline must run before any
 * insert, because the heaps are only created there, and Tick does nothing until StartTimeline.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DG.Tweening;

namespace TaldaVel
{
    /// <summary>
    /// 消除流程执行控制器
    /// </summary>
    public class ZTimelineExecutor
    {
        /// <summary>
        /// Counts ticks since StartTimeline and is reset to zero on start and on stop.
        /// </summary>
        private uint _currentTick;
        private ZMinHeap<ITimelineSegment> _segments;
        private ZMinHeap<ITimelineSegment> _currentRunningSegments;
        private bool _started = false;
        public ZTimelineExecutor()
        {

        }

        public uint CurrentTick()
        {
            return _currentTick;
        }

        /// <summary>
        /// 普通帧 每tick执行的内容
        /// </summary>
        public void Tick()
        {
            if (!_started)
            {
                return;
            }
            // Running segments are handled before pending ones, so a segment started in this tick
            // is not counted down until the next one.
            _currentTick++;
            // Lowering every countdown by one, floored at zero, keeps their relative order, so the
            // min checks below still see the smallest first.
            _currentRunningSegments.Traverse(DecreaseSegFinishCountdown);
            List<ITimelineSegment> runningSegFinishList = new List<ITimelineSegment>();
            var currentRunningSegMin = _currentRunningSegments.GetMin();
            while (currentRunningSegMin != null && currentRunningSegMin.SegFinishCountDown <= 0)
            {
                currentRunningSegMin = _currentRunningSegments.Pop();
                runningSegFinishList.Add(currentRunningSegMin);
                currentRunningSegMin = _currentRunningSegments.GetMin();
            }
            // Segments that end together are handled in ascending SegType order; List.Sort is
            // unstable, so segments of equal type have no fixed order.
            runningSegFinishList.Sort((a, b) => (int)a.SegType - (int)b.SegType);
            runningSegFinishList.ForEach((seg) =>
            {
                seg.OnSegmentEnd();
                // Put comes after OnSegmentEnd, so the segment is finished with before the pool
                // can hand it out again.
                ZErasePool.Instance.Put(seg);
            });

            _segments.Traverse(DecreaseSegCountdown);
            List<ITimelineSegment> segFinishList = new List<ITimelineSegment>();
            var segMin = _segments.GetMin();
            while (segMin != null && segMin.SegCountDown <= 0)
            {
                segMin = _segments.Pop();
                segFinishList.Add(segMin);
                segMin = _segments.GetMin();
            }
            segFinishList.Sort((a, b) => (int)a.SegType - (int)b.SegType);
            segFinishList.ForEach((seg) =>
            {
                // IsRunning is set before Push because Compare switches to the finish countdown
                // for running segments. For example, a segment inserted with countdown 0 and
                // SegCount 1 starts on the next Tick and ends on the Tick after that.
                seg.IsRunning = true;
                seg.SegFinishCountDown = seg.SegCount;
                _currentRunningSegments.Push(seg);
                seg.OnSegmentTriggered();
            });
        }

        public void Init()
        {
            // Replaces both heaps, so anything queued earlier is dropped.
            _started = false;
            _segments = new ZMinHeap<ITimelineSegment>();
            _currentRunningSegments = new ZMinHeap<ITimelineSegment>();
        }

        public void StartTimeline()
        {
            Debug.LogWarning("StartTimeline");
            Init();
            _currentTick = 0;
            _started = true;
        }

        public void StopTimeline()
        {
            Debug.LogWarning("StopTimeline");
            _currentTick = 0;
            // The heaps are kept; Tick simply stops advancing them.
            _started = false;
        }

        /// <summary>
        /// For example, countdown 2 queued before tick N drops to 1 at N and to 0 at N+1, and the
        /// segment starts then.
        /// </summary>
        private void InsertTimelineSeg(ITimelineSegment seg, uint countdown = 0)
        {
            seg.SegCountDown = countdown;
            _segments.Push(seg);
        }

        public void DecreaseSegCountdown(ITimelineSegment seg)
        {
            // Floored at zero because the count is unsigned; a zero countdown would otherwise wrap
            // to the maximum value.
            if (seg.SegCountDown > 0)
            {
                seg.SegCountDown -= 1;
            }
        }
        public void DecreaseSegFinishCountdown(ITimelineSegment seg)
        {
            if (seg.SegFinishCountDown > 0)
            {
                seg.SegFinishCountDown -= 1;
            }
        }

        public int AllSegmentCount()
        {
            return _segments.Count() + _currentRunningSegments.Count();
        }

        public void InsertSwapSegment(ZEraseFlow flow, ZCoordinate f, ZCoordinate t)
        {
            var newSeg = ZErasePool.Instance.Get<ZSwapSegment>();
            newSeg.Init(flow, f, t);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertDoubleTapSegment(ZEraseFlow flow, ZEraseElement e)
        {
            var newSeg = ZErasePool.Instance.Get<ZDoubleTapSegment>();
            newSeg.Init(flow, e);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertDropSegment(ZEraseFlow flow)
        {
            var newSeg = ZErasePool.Instance.Get<ZDropSegment>();
            newSeg.Init(flow);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertMatchSegment(ZEraseFlow flow, ZEraseMsg msg)
        {
            var newSeg = ZErasePool.Instance.Get<ZMatchSegment>();
            newSeg.Init(flow, msg);
            InsertTimelineSeg(newSeg, msg.segDelay);   //* 等待 drag swap时长
        }

        public void InsertAnimSegment(ZEraseFlow flow, List<IEraseAnim> anims)
        {
            var newSeg = ZErasePool.Instance.Get<ZAnimSegment>();
            newSeg.Init(flow, anims);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertBlockOperationSegment(ZEraseFlow flow, uint segCount)
        {
            var newSeg = ZErasePool.Instance.Get<ZBlockOperationSegment>();
            newSeg.Init(flow, segCount);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertCellBlockSegmeng(ZEraseFlow flow, ZCoordinate co, int segCount, uint countdown = 0)
        {
            var newSeg = ZErasePool.Instance.Get<ZCellBlockSegment>();
            newSeg.Init(flow, co, segCount);
            InsertTimelineSeg(newSeg, countdown);
        }

        public void InsertMagicExploreSegment(ZEraseFlow flow)
        {
            var newSeg = ZErasePool.Instance.Get<ZMagicExploreSegment>();
            newSeg.Init(flow);
            InsertTimelineSeg(newSeg, 0);
        }

        public void InsertMagicTurnSegment(ZEraseFlow flow, ZCoordinate co, uint delay)
        {
            var newSeg = ZErasePool.Instance.Get<ZMagicTurnSegment>();
            newSeg.Init(flow, co);
            InsertTimelineSeg(newSeg, delay);
        }

        public void InsertNextTickSegment(ZEraseFlow flow, Action action)
        {
            var newSeg = ZErasePool.Instance.Get<ZNextTickSegment>();
            newSeg.Init(flow, action);
            InsertTimelineSeg(newSeg, 0);
        }
    }
}
