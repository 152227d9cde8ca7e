/*
 * Event recording a share being sent, identified by its shareEntryId string, set by the factory
 * method.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendShareSendBi : ZGameEventBase<ZGB_SendShareSendBi>
	{
		public string   shareEntryId; 

		/**
         * Factory method.
         */
		public static ZGB_SendShareSendBi Create (string   shareEntryId) {
			var evt         = ZGB_SendShareSendBi.Create();
			evt.shareEntryId = shareEntryId;
			return evt;
		}
	}
}
