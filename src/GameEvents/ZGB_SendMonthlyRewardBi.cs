/*
 * Event recording a monthly reward as a single itemAndCount string, set by the factory method.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendMonthlyRewardBi : ZGameEventBase<ZGB_SendMonthlyRewardBi>
	{
		public string   itemAndCount;

		/**
         * Factory method.
         */
		public static ZGB_SendMonthlyRewardBi Create (string   itemAndCount) {
			var evt              = ZGB_SendMonthlyRewardBi.Create();
			evt.itemAndCount     = itemAndCount;
			return evt;
		}
	}
}
