/*
 * Event naming a single ZUserData.ItemType, which Create stores in its type field.
 */
namespace GameEvents
{
	public class UserResNotify : ZGameEventBase<UserResNotify>
	{
		public ZUserData.ItemType type;
 
		public static UserResNotify Create(ZUserData.ItemType type) {
			var evt = UserResNotify.Create();
			evt.type = type;
            return evt;
		}

	}
}
