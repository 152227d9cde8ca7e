/*
 * Event carrying a gold purchase from the shop: an item id, its price and a Transform, all copied
 * in by Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShopBuyGold : ZGameEventBase<ShopBuyGold>
	{
		public int  id;

		public int price;

		public Transform transform;

		public static ShopBuyGold Create(int id, int price,Transform transform) {
			var evt             = ShopBuyGold.Create();
			evt.id              = id;
		    evt.price           = price;
		    evt.transform       = transform;
		    return evt;
		}
	}
}
