/*
 * Event holding two ZUserData objects, a local one and a server one, for resolving a profile
 * conflict; Create stores both references as given.
 */
namespace GameEvents
{
	public class UserProfilesMergeConflict : ZGameEventBase<UserProfilesMergeConflict>
	{
		public ZUserData localData;                              // The local user data.
		public ZUserData serverData;                             // The server user data.

		public static UserProfilesMergeConflict Create(ZUserData localData, ZUserData serverData)
		{
			var evt = UserProfilesMergeConflict.Create();
			evt.localData = localData;
			evt.serverData = serverData;
			return evt;
		}
	}
}
