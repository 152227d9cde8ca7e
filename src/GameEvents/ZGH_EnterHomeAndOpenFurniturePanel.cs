/*
 * Event carrying an item id for entering home and opening the furniture panel on that item.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_EnterHomeAndOpenFurniturePanel : ZGameEventBase<ZGH_EnterHomeAndOpenFurniturePanel>
	{
		public int itemId;
		public static ZGH_EnterHomeAndOpenFurniturePanel Create(int itemId)
		{
			var evt = ZGH_EnterHomeAndOpenFurniturePanel.Create();
			evt.itemId = itemId;
			return evt;
		}
	}
}
