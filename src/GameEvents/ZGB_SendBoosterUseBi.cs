/*
 * Event holding a booster use record: a flag string, an item type string, and the counts before
 * and after use, all set by the factory method.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendBoosterUseBi : ZGameEventBase<ZGB_SendBoosterUseBi>
	{
		public string   flag;
		public string   itemType;
		public int      beforeNum;
		public int      afterNum;

		/**
         * Factory method.
         */
		public static ZGB_SendBoosterUseBi Create (string flag, string itemType, int beforeNum, int afterNum) {
			var evt       = ZGB_SendBoosterUseBi.Create();
			evt.flag      = flag;
			evt.itemType  = itemType;
			evt.beforeNum = beforeNum;
			evt.afterNum  = afterNum;
			return evt;
		}
	}
}
