/*
 * Event reporting whether using a booster succeeded, along with the booster's string id, set by
 * Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class UseBoosterItemDone : ZGameEventBase<UseBoosterItemDone>
	{
		public bool success;
		public string boosterId;
		public static UseBoosterItemDone Create(bool success,string id)
		{
			var evt = UseBoosterItemDone.Create();
			evt.boosterId = id;
			evt.success = success;
			return evt;
		}
	}
}
