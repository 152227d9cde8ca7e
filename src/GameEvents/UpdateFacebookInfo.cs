/*
 * Event carrying a ZSocial.UserInfo value, which Create stores in the info field.
 */
using UnityEngine;

namespace GameEvents
{
	public class UpdateFacebookInfo : ZGameEventBase<UpdateFacebookInfo> {

        public ZSocial.UserInfo   info;

		public static UpdateFacebookInfo Create(ZSocial.UserInfo info) {
			var evt = UpdateFacebookInfo.Create();
			evt.info = info;
			return evt;
		}
	}
}
