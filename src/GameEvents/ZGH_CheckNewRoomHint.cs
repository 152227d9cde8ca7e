using System;

namespace GameEvents
{
	/// <summary>
	/// Check for whether a new room should be hinted out.
	/// </summary>
	public class ZGH_CheckNewRoomHint : ZGameEventBase<ZGH_CheckNewRoomHint>
	{
		/// <summary>
		/// The handler answers through this callback, not through a return value.
		/// </summary>
		public Action<ZGameHomeLogic.NewRoomHint> callback;

		public static ZGH_CheckNewRoomHint Create(Action<ZGameHomeLogic.NewRoomHint> callback) {
            var evt = ZGH_CheckNewRoomHint.Create();
            evt.callback = callback;
            return evt;
        }
	}
}
