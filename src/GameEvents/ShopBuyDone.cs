/*
 * Event reporting a shop purchase outcome: an item id, an index and a success flag, all set by
 * Create.
 */
using UnityEngine;

namespace GameEvents {
	public class ShopBuyDone : ZGameEventBase<ShopBuyDone> {
		public int  id;
        public int index;
		public bool success;

		public static ShopBuyDone Create(int id, int index, bool success)
		{
			var evt = ShopBuyDone.Create();
			evt.id = id;
            evt.index = index;
			evt.success = success;
			return evt;
		}
	}
}
