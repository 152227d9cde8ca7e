/*
 * Event like the add-item one that also carries a startPos for the animation; its two Create
 * overloads name the item either by id or by ItemType, each with a count and a slot.
 */
using UnityEngine;

namespace GameEvents
{
	public class UserAddItemWithAnim : ZGameEventBase<UserAddItemWithAnim>
	{
		public int itemId;
		public ZUserData.ItemType itemType;
		public int count;
		public string slot;

        public Vector3 startPos;

		/// <summary>
		/// When startPos is omitted it is default(Vector3), which is the zero vector.
		/// </summary>
		public static UserAddItemWithAnim Create(int itemId, int count, string slot,Vector3 startPos = default(Vector3)) {
			var evt  = UserAddItemWithAnim.Create();
			evt.itemId = itemId;
			evt.itemType = ZUserData.ItemType.INVALID;
			evt.count    = count;
			evt.slot     = slot;
		    evt.startPos = startPos;
			return evt;
		}

	    public static UserAddItemWithAnim Create(ZUserData.ItemType itemType, int count, string slot,Vector3 startPos = default(Vector3)) {
	        var evt  = UserAddItemWithAnim.Create();
	        evt.itemType = itemType;
	        evt.count    = count;
	        evt.slot     = slot;
            evt.startPos = startPos;
            // Zeroed so that an event built from a type carries no item id.
            evt.itemId = 0;
	        return evt;
	    }
	}
}
