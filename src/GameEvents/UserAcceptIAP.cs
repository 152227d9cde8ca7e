/*
 * Event carrying an integer id, a transaction id string and an Action<bool> callback for an
 * accepted in-app purchase, all set by Create.
 */
using System;
using UnityEngine;

namespace GameEvents
{
	public class UserAcceptIAP : ZGameEventBase<UserAcceptIAP>
	{
        public int  id;
        public string tranId;
        public Action<bool> callback;

		public static UserAcceptIAP Create(int id, string tranId, Action<bool> callback)
		{
			var evt = UserAcceptIAP.Create();
			evt.id = id;
            evt.tranId = tranId;
            evt.callback = callback;
            return evt;
		}
	}
}
