/*
 * Event carrying a single success flag for user data coming from the server.
 */
namespace GameEvents
{
	public class UserDataStableFromServer : ZGameEventBase<UserDataStableFromServer>
	{
		public bool success;
		public static UserDataStableFromServer Create(bool success)
		{
			var evt = UserDataStableFromServer.Create();
			evt.success = success;
			return evt;
		}
	}

}
