/*
 * Event asking for items to be added to user data, named either by an item id or by an ItemType,
 * together with a count and a slot.
 */
using UnityEngine;

namespace GameEvents {
		public class UserAddItem : ZGameEventBase<UserAddItem> {
		public int itemId;
		public ZUserData.ItemType itemType;
		public int count;
		public string slot;

		public static UserAddItem Create(int itemId, int count, string slot) {
				var evt  = UserAddItem.Create();
				evt.itemId = itemId;
				// An event built from an item id gets its type marked INVALID.
				evt.itemType = ZUserData.ItemType.INVALID;
				evt.count    = count;
				evt.slot     = slot;
				return evt;
			}

			public static UserAddItem Create(ZUserData.ItemType itemType, int count, string slot) {
				var evt  = UserAddItem.Create();
				evt.itemType = itemType;
				evt.count    = count;
				evt.slot     = slot;
				return evt;
			}
	}
}
