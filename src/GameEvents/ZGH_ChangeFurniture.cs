/*
 * Event describing a furniture change: the previous and current ZTableFurniture entries, plus the
 * room's beauty afterward. Create's third parameter is named currentBeauty, and it fills
 * currentRoomBeauty.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_ChangeFurniture : ZGameEventBase<ZGH_ChangeFurniture>
	{
		public ZTableFurniture.Entry previousFurnitureEntry;
		public ZTableFurniture.Entry currentFurnitureEntry;
        public int currentRoomBeauty;

		public static ZGH_ChangeFurniture Create(ZTableFurniture.Entry previousFurnitureEntry, ZTableFurniture.Entry currentFurnitureEntry, int currentBeauty) {
			var evt = ZGH_ChangeFurniture.Create();
			evt.previousFurnitureEntry = previousFurnitureEntry;
			evt.currentFurnitureEntry = currentFurnitureEntry;
            evt.currentRoomBeauty = currentBeauty;
			return evt;
		}
	}
}
