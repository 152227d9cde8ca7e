/*
 * Event recording a tap on a game system, identified only by a systemType string.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendSystemTapBi : ZGameEventBase<ZGB_SendSystemTapBi>
	{
		public string systemType;

		/**
         * Factory method.
         */
		public static ZGB_SendSystemTapBi Create (string   systemType) {
			var evt       = ZGB_SendSystemTapBi.Create();
			evt.systemType  = systemType;
			return evt;
		}
	}
}
