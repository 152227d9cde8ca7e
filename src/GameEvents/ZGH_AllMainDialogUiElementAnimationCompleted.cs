/*
 * Event with a single isVisible flag, raised when the main dialog UI element animations complete;
 * Create sets the flag.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_AllMainDialogUiElementAnimationCompleted : ZGameEventBase<ZGH_AllMainDialogUiElementAnimationCompleted>
	{
		public bool isVisible;
		public static ZGH_AllMainDialogUiElementAnimationCompleted Create(bool isVisible)
		{
			var evt = ZGH_AllMainDialogUiElementAnimationCompleted.Create();
			evt.isVisible = isVisible;
			return evt;
		}
	}
}
