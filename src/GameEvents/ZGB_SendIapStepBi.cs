/*
 * Event recording one step of an in-app purchase flow as a step string, together with the product
 * id and transaction id it belongs to.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendIapStepBi : ZGameEventBase<ZGB_SendIapStepBi>
	{
		public string   step;
		public string   productId;
		public string   transactionId;

		/**
         * Factory method.
         */
		public static ZGB_SendIapStepBi Create (string step, 
			string   productId,
			string   transactionId) 
		{
			var evt          = ZGB_SendIapStepBi.Create();
			evt.step         = step;
			evt.productId    = productId;
			evt.transactionId = transactionId;
			return evt;
		}
	}
}
