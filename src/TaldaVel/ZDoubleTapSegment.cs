/*
 * Timeline segment for a double-tapped element. While it runs, the element's MATCHING value is 1.
 * When it ends, a move is consumed, MATCHING is reset to 0, a match segment for the double-tap
 * pattern is inserted, and a DoubleTapFinish event is sent.
 */
namespace TaldaVel
{
	public class ZDoubleTapSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;
		private ZEraseElement _tapElement;
		
		public ZDoubleTapSegment() : base(ETimelineSegmentType.DoubleTap)
		{
		}

		public void Init(ZEraseFlow flow, ZEraseElement tapElement)
		{
			_eraseFlow = flow;
			_tapElement = tapElement;
		}

		public override void OnSegmentTriggered()
		{
			_tapElement.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);
		}

		public override void OnSegmentEnd()
		{
			_eraseFlow.runtime.DoMove();
			_tapElement.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
			// The pattern is built from the element's coordinate at the moment the segment ends.
			_eraseFlow.timeline.InsertMatchSegment(_eraseFlow, ZPatternHelper.DoubleTapPattern(_tapElement.coordinate));
			Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.DoubleTapFinish>.Create());
        }
	}
}
