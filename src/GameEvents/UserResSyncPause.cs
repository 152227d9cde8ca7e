/*
 * Event naming the ZUserData.ItemType whose resource sync is being paused, set by Create.
 */
namespace GameEvents {
		public class UserResSyncPause : ZGameEventBase<UserResSyncPause> {
		public ZUserData.ItemType type;

		public static UserResSyncPause Create(ZUserData.ItemType type) {
				var evt  = UserResSyncPause.Create();
				evt.type = type;
				return evt;
			}
		}
}
