/*
 * Event carrying an Action<bool> callback, through which a handler reports whether photo mode is
 * active.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_IsInPhotoMode : ZGameEventBase<ZGH_IsInPhotoMode>
	{
		public System.Action<bool> isInPhotoMode;

		public static ZGH_IsInPhotoMode Create(System.Action<bool> isInPhotoMode)
		{
			var evt = ZGH_IsInPhotoMode.Create();
			evt.isInPhotoMode = isInPhotoMode;
			return evt;
		}
	}
}
