/*
 * Timeline segment that holds an operation block for its span. Triggering adds one to the flow's
 * operationBlockCount and ending subtracts one, so nested segments stack. Init supplies the flow
 * and the segment length.
 */
namespace TaldaVel
{
    public class ZBlockOperationSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;

        public ZBlockOperationSegment() : base(ETimelineSegmentType.BlockOperation)
        {
        }

        public void Init(ZEraseFlow flow, uint segCount)
        {
            _eraseFlow = flow;
            _segCount = segCount;
        }

        public override void OnSegmentTriggered()
        {
            _eraseFlow.operationBlockCount += 1;
        }

        public override void OnSegmentEnd()
        {
            _eraseFlow.operationBlockCount -= 1;
        }
    }
}
