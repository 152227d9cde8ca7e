/*
 * Gives timeline segments their shared countdown state, a reset for pooled reuse and the heap
 * ordering the executor uses.
 */
using UnityEngine;

namespace TaldaVel
{
    public abstract class ZTimelineSegmentBase : ITimelineSegment
    {
        public ZTimelineSegmentBase(ETimelineSegmentType type)
        {
            _segType = type;

        }

        public bool IsRunning { get; set; }
        public uint SegCount { get => _segCount; }
        public uint SegCountDown { get; set; }
        public uint SegFinishCountDown { get; set; }
        public virtual void OnSegmentTriggered() { }
        public virtual void OnSegmentEnd() { }

        public ETimelineSegmentType SegType => _segType;
        public virtual bool BlockAction => false;

        protected ETimelineSegmentType _segType;
        protected uint _segCount = 1; //片段持续时间（tick个数）

        /// <summary>
        /// Restores the defaults, so a pooled segment starts out pending with a one-tick duration.
        /// </summary>
        public virtual void Reuse()
        {
            _segCount = 1;
            IsRunning = false;
            SegCountDown = 0;
            SegFinishCountDown = 0;
        }

        public int Compare(IMinHeapElement other)
        {
            var otherSeg = other as ITimelineSegment;
            // Only this segment's IsRunning decides which countdown is compared. The uint
            // difference is cast to int, so 2 minus 5 wraps and then reads as -3.
            if (this.IsRunning)
            {
                return (int)(this.SegFinishCountDown - otherSeg.SegFinishCountDown);
            }
            else
            {
                return (int)(this.SegCountDown - otherSeg.SegCountDown);
            }
        }
    }
}
