/*
 * Event recording which screen started a manual social login; the FromWhere values map to 0
 * through 3 in declaration order.
 */
namespace GameEvents {
	public class SocialManualLogin : ZGameEventBase<SocialManualLogin> {
		public enum FromWhere {
			setting,
			main,
			guide,
			daily_task,
		}

		public FromWhere fromWhere;     //0--ZSetting  1--ZMainDialog  2--ZGuide
		public static SocialManualLogin Create(FromWhere fromWhere) {
			var evt     = SocialManualLogin.Create();
			evt.fromWhere = fromWhere;
			return evt;
		}
	}
}
