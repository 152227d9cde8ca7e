/*
 * Event recording gems spent; unlike the coin variant it holds the balance before spending, plus
 * the cost and a cost type.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendConsumeGemBi : ZGameEventBase<ZGB_SendConsumeGemBi>
	{
		public long gemBefore;
		public int cost;
		public string costType;

		/**
         * Factory method.
         */
		public static ZGB_SendConsumeGemBi Create (long gemBefore, int cost, string costType) {
			var evt       = ZGB_SendConsumeGemBi.Create();
			evt.gemBefore = gemBefore;
			evt.cost      = cost;
			evt.costType  = costType;
			return evt;
		}
	}
}
