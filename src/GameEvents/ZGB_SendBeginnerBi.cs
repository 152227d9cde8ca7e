/*
 * Event type with no fields; its type alone is the signal.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendBeginnerBi : ZGameEventBase<ZGB_SendBeginnerBi>
	{
	}
}
