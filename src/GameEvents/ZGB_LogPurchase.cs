/*
 * Event carrying purchase details for logging: a float dollar amount, a product id, a transaction
 * id and a slot, copied in by Create in that order.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_LogPurchase : ZGameEventBase<ZGB_LogPurchase>
	{
		public float dollar;
		public string productId;
		public string transactionId;
		public string slot;

		public static ZGB_LogPurchase Create(float dollar,string productId,string transactionId,string slot) {
			var evt = ZGB_LogPurchase.Create();
			evt.dollar          = dollar;
			evt.productId       = productId;
            evt.transactionId   = transactionId;
		    evt.slot = slot;
			return evt;
		}
	}
}
