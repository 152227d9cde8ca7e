/*
 * Event holding the results of a social login: platform name, platform token, slot and fbId
 * strings, all assigned by the Create factory.
 */
namespace GameEvents {
	public class SocialLoggedIn : ZGameEventBase<SocialLoggedIn> {
		public string platform;
		public string platformToken;
		public string slot;
		public string fbId;

		public static SocialLoggedIn Create(string platform, string platformToken, string slot, string fbId) {
			SocialLoggedIn evt = SocialLoggedIn.Create();
			evt.platform = platform;
			evt.platformToken = platformToken;
			evt.slot = slot;
			evt.fbId = fbId;
			return evt;
		}
	}
}
