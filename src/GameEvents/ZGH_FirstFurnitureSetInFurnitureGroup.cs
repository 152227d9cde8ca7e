/*
 * Event carrying the ZTableFurniture entry of the first furniture set within a furniture group,
 * assigned by Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_FirstFurnitureSetInFurnitureGroup : ZGameEventBase<ZGH_FirstFurnitureSetInFurnitureGroup>
	{
		public ZTableFurniture.Entry furnitureEntry;

		public static ZGH_FirstFurnitureSetInFurnitureGroup Create(ZTableFurniture.Entry furnitureEntry) {
			var evt = ZGH_FirstFurnitureSetInFurnitureGroup.Create();
			evt.furnitureEntry = furnitureEntry;
			return evt;
		}
	}
}
