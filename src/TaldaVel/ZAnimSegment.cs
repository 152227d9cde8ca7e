/*
 * Timeline segment that hands a fixed batch of erase animations to the flow's animation player
 * when it triggers. Init must run before the segment triggers. Reuse drops the batch so a pooled
 * instance carries no old animations.
 */
using System.Collections.Generic;

namespace TaldaVel
{
	public class ZAnimSegment : ZTimelineSegmentBase
	{
		protected IEraseAnim[] _anims;
		private ZEraseFlow _eraseFlow;

		public ZAnimSegment() : base(ETimelineSegmentType.Anims)
		{
		}
		
		public void Init(ZEraseFlow flow, List<IEraseAnim> anims)
		{
			_eraseFlow = flow;
			// Copied into an array, so later changes to the caller's list do not alter this batch.
			_anims = anims.ToArray();
		}
		
		public override void Reuse()
		{
			base.Reuse();
			_anims = null;
		}
		
		public override void OnSegmentTriggered()
		{
			_eraseFlow.animPlayer.AddAnim(_anims);
		}
		
		public override void OnSegmentEnd()
		{
		}
	}
}
