/*
 * Event recording coins spent: the coin balance after spending as a long, the int cost and a cost
 * type string.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendConsumeCoinBi : ZGameEventBase<ZGB_SendConsumeCoinBi>
	{
		public long coinAfter;
		public int cost;

	    public string costType;

		/**
         * Factory method.
         */
		public static ZGB_SendConsumeCoinBi Create (long coinAfter, int cost, string costType) {
			var evt       = ZGB_SendConsumeCoinBi.Create();
			evt.coinAfter = coinAfter;
			evt.cost      = cost;
		    evt.costType  = costType;
			return evt;
		}
	}
}
