/*
 * Event carrying a client id and a facebook id for a login; CreateWithCustomIds takes them in cid,
 * fbid order.
 */
using UnityEngine;

namespace GameEvents
{
	public class StartLogin : ZGameEventBase<StartLogin>
	{
        public string facebookId;
		public string clientId;

	    public static StartLogin CreateWithCustomIds(string cid, string fbid)
	    {
	        var evt = StartLogin.Create();
	        evt.clientId = cid;
	        evt.facebookId = fbid;
	        return evt;
	    }
	}
}
