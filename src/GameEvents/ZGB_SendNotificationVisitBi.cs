/*
 * Event recording a visit that came from a push notification, identified only by its pushId
 * string.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendNotificationVisitBi : ZGameEventBase<ZGB_SendNotificationVisitBi>
	{
		public string pushId;

		/**
         * Factory method.
         */
		public static ZGB_SendNotificationVisitBi Create (string   pushId) {
			var evt       = ZGB_SendNotificationVisitBi.Create();
			evt.pushId    = pushId;
			return evt;
		}
	}
}
