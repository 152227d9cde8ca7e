/*
 * Event recording a coin claim: the coin balance after the claim as a long, and the coin award as
 * an int.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendClaimCoinBi : ZGameEventBase<ZGB_SendClaimCoinBi>
	{
		public long coinAfter;
		public int coinAward;


		/**
         * Factory method.
         */
		public static ZGB_SendClaimCoinBi Create (long coinAfter, int coinAward) {
            var evt = ZGB_SendClaimCoinBi.Create();
            evt.coinAfter = coinAfter;
			evt.coinAward = coinAward;
            return evt;
		}
	}
}
