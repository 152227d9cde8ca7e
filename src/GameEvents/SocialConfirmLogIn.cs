/*
 * Event carrying a login confirmation flag and a slot string, both copied in by Create onto a
 * base-created instance.
 */
namespace GameEvents {
	public class SocialConfirmLogIn : ZGameEventBase<SocialConfirmLogIn> {
			public bool   confirmUse;
			public string slot;

		public static SocialConfirmLogIn Create(bool confirmUse, string slot) {
			SocialConfirmLogIn evt = SocialConfirmLogIn.Create();
			evt.confirmUse         = confirmUse;
			evt.slot               = slot;
			return evt;
		}
	}
}
