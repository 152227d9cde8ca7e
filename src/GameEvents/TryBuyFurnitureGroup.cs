/*
 * Event carrying a furniture group view and a confirmed flag for a purchase attempt; Create takes
 * the flag first, then the view.
 */
using UnityEngine;

namespace GameEvents
{
	public class TryBuyFurnitureGroup : ZGameEventBase<TryBuyFurnitureGroup>
	{
		public ZFurnitureGroupView furnitureGroupView;
		public bool confirmed;
		public static TryBuyFurnitureGroup Create(bool confirmed, ZFurnitureGroupView furnitureGroupView)
		{
			var evt = TryBuyFurnitureGroup.Create();
			evt.confirmed = confirmed;
			evt.furnitureGroupView = furnitureGroupView;
			return evt;
		}
	}
}
