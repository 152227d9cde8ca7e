/*
 * Event carrying an Action<bool> callback, through which the login retrieval reports a yes or no
 * result.
 */
using System;

namespace GameEvents {
	public class SocialRetriveLogin : ZGameEventBase<SocialRetriveLogin> {
		public Action<bool> callback;
		public static SocialRetriveLogin Create(Action<bool> callback) {
			var evt   = SocialRetriveLogin.Create();
			evt.callback = callback;
			return evt;
		}
	}
}
