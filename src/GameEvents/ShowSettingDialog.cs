/*
 * Empty event class whose type alone tells handlers what happened.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShowSettingDialog : ZGameEventBase<ShowSettingDialog> {
	}
}
