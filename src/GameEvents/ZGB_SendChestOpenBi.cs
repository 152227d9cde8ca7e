/*
 * Event recording a chest opening: chest type and id, open type, gem cost, the gem balance
 * afterward as a long, and a reward dictionary. Create stores the caller's dictionary reference,
 * so later changes to that dictionary also show in the event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendChestOpenBi : ZGameEventBase<ZGB_SendChestOpenBi>
	{
		public string chestType;
		public int chestId;
		public string openType;
		public int gemCost;
		public long gemAfter;
		public Dictionary<int, int>	rewards;
        public static ZGB_SendChestOpenBi Create(string chestType, int chestId, string openType, int gemCost, long gemAfter, Dictionary<int, int> rewards)
        {
            var evt = ZGB_SendChestOpenBi.Create();
            evt.chestId = chestId;
            evt.chestType = chestType;
            evt.openType = openType;
            evt.gemAfter = gemAfter;
            evt.gemCost = gemCost;
            evt.rewards = rewards;
            return evt;
        }
	}
}
