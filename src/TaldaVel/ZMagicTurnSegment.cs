namespace TaldaVel
{
    /// <summary>
    /// Bonus time: spends one leftover move (or its share of time) to turn the normal piece at one
    /// cell into a special piece.
    /// </summary>
    public class ZMagicTurnSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;
        private ZCoordinate _coordinate;

        public ZMagicTurnSegment() : base(ETimelineSegmentType.MagicTurn)
        {
        }

        public override void Reuse()
        {
            base.Reuse();
            _eraseFlow = null;
        }

        public void Init(ZEraseFlow flow, ZCoordinate co)
        {
            _eraseFlow = flow;
            _coordinate = co;
        }

        public override void OnSegmentTriggered()
        {
            _eraseFlow.runtime.DoBonusOnce();
            ZEraseMsg msg = ZPatternHelper.BonusTime(new ZCoordinate[] { _coordinate });
            msg.center = _coordinate;
            _eraseFlow.timeline.InsertMatchSegment(_eraseFlow, msg);
        }
    }
}
