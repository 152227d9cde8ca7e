/*
 * Timeline segment of the NextTick type that stores the flow and callback passed to Init. When the
 * segment is triggered, it runs that callback if one was set.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// 触发下一个tick
    /// </summary>
    public class ZNextTickSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;
        private System.Action _callback;

        public ZNextTickSegment() : base(ETimelineSegmentType.NextTick)
        {
        }

        public void Init(ZEraseFlow flow, System.Action callback)
        {
            _eraseFlow = flow;
            _callback = callback;
        }

        public override void OnSegmentTriggered()
        {
            if (_callback != null)
                _callback();
        }
    }
}
