/*
 * Event asking for a message with a title and body to go to a list of uids; Create stores the
 * caller's list reference, not a copy, and the callback receives a List<string>.
 */
using System;
using System.Collections.Generic;

namespace GameEvents
{
	public class SocialSendMessage : ZGameEventBase<SocialSendMessage> 
	{
		public Action<List<string>> callback;
		public List<string>         uids;
		public string               title;
		public string               msg;

		public static SocialSendMessage Create(string title,string msg, List<string> uids, Action<List<string>> callback)
		{
			var evt   = SocialSendMessage.Create();
			evt.callback = callback;
			evt.title = title;
			evt.msg = msg;
			evt.uids = uids;
			return evt;
		}
	}
}
