/*
 * Event recording a gem claim: the gem balance before it as a long, the amount awarded and a gain
 * type string.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendClaimGemBi : ZGameEventBase<ZGB_SendClaimGemBi>
	{
		public long gemBefore;
		public int gemAward;
		public string gainType;

		/**
         * Factory method.
         */
		public static ZGB_SendClaimGemBi Create (long gemBefore, int gemAward, string gainType) {
			var evt       = ZGB_SendClaimGemBi.Create();
			evt.gemBefore = gemBefore;
			evt.gemAward     = gemAward;
			evt.gainType     = gainType;
			return evt;
		}
	}
}
