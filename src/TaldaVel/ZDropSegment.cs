namespace TaldaVel
{
    /// <summary>
    /// The board's heartbeat, started with the flow and renewing itself every FALL_INTERVAL ticks.
    /// Each time it lets pieces fall one step; once nothing falls and no other segment runs, it
    /// clears settled collectibles, queues the matches the fall made, or ends the chain.
    /// </summary>
    public class ZDropSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;

        public ZDropSegment() : base(ETimelineSegmentType.Drop)
        {
        }

        public override void Reuse()
        {
            base.Reuse();
            _eraseFlow = null;
        }

        public void Init(ZEraseFlow flow)
        {
            _eraseFlow = flow;
            _segCount = ZEraseConfig.segConfig.FALL_INTERVAL;
        }

        public override void OnSegmentTriggered()
        {
            if (_eraseFlow.DropOneSeg() != null)
            {
                return;
            }
            // This segment itself is the only one left once the board has settled.
            if (_eraseFlow.timeline.AllSegmentCount() > 1)
            {
                return;
            }

            var rsp = new ZEraseMsgResponse();
            if (ZStableUtil.StablizeDropDone(rsp, _eraseFlow))
            {
                _eraseFlow.PlayRsp(rsp);
                return;
            }

            var msgs = _eraseFlow.AutoMatchPattern();
            if (msgs != null && msgs.Count > 0)
            {
                _eraseFlow.InsertMsgsToTimeline(msgs.ToArray());
                return;
            }

            if (!_eraseFlow.isWaitingForInput)
            {
                _eraseFlow.ChainOver();
            }
        }

        public override void OnSegmentEnd()
        {
            _eraseFlow.timeline.InsertDropSegment(_eraseFlow);
        }
    }
}
