/*
 * Event recording an in-app purchase attempt by product id and slot, with the gem count held
 * beforehand stored as a float.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendIapBi : ZGameEventBase<ZGB_SendIapBi>
	{
		public string   productId;
		public string   slot;
		public float    gemBefore;

		/**
         * Factory method.
         */
		public static ZGB_SendIapBi Create (string productId, string slot, float gemBefore) {
			var evt       = ZGB_SendIapBi.Create();
			evt.productId = productId;
			evt.slot      = slot;
			evt.gemBefore = gemBefore;
			return evt;
		}
	}
}
