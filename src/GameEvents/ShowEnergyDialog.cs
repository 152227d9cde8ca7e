/*
 * Field-less event type; subscribers react only to its type.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShowEnergyDialog : ZGameEventBase<ShowEnergyDialog> {
	}
}
