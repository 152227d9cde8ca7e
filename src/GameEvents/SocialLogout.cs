/*
 * Event without fields; its type alone signals the logout.
 */
namespace GameEvents {
	public class SocialLogout : ZGameEventBase<SocialLogout> {
	}
}
