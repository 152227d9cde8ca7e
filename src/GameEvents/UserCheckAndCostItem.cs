/*
 * Event carrying an item type, an optional subType, a count, a slot and an Action<bool> callback
 * for the result; the id-based Create first resolves the type from the item table.
 */
using UnityEngine;
using System;

namespace GameEvents {
		public class UserCheckAndCostItem : ZGameEventBase<UserCheckAndCostItem> {
            public ZUserData.ItemType itemType;
            public string      subType;
            public int count;

		    public Action<bool> callback;

			public string slot;

		public static UserCheckAndCostItem Create(int itemId, int count, Action<bool> callback, string slot) {
				// Builds the event through the type overload, then adds the table entry's Type as
				// subType; the item id itself is not stored.
				var tableEntry   = ZTableManager.Instance.GetItemByID(itemId);
				var itemType     = ZUserDataUtils.GetSubType(tableEntry);
                var evt          = Create(itemType, count, callback, slot);
                evt.subType      = tableEntry.Type;
		        return evt;
        }

		public static UserCheckAndCostItem Create(ZUserData.ItemType itemType, int count, Action<bool> callback, string slot = "") {
			var evt      = UserCheckAndCostItem.Create();
		    evt.itemType = itemType;
			evt.count    = count;
			evt.callback = callback;
			evt.slot     = slot;
		    return evt;

		}
    }
}
