/*
 * Event carrying a permission name and an Action<bool> callback, through which the handler answers
 * whether that login permission is held.
 */
namespace GameEvents {
	public class UserHasLoginPermission : ZGameEventBase<UserHasLoginPermission> {
        public string    permission;
        public System.Action<bool>  callback;

		public static UserHasLoginPermission Create(string permission, System.Action<bool> callback) {
			var evt     = UserHasLoginPermission.Create();
		    evt.permission = permission;
		    evt.callback = callback;
            return evt;
		}
	}
}
