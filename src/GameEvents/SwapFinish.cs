/*
 * Event type with no fields; its arrival is the message.
 */
using UnityEngine;

namespace GameEvents
{
	public class SwapFinish : ZGameEventBase<SwapFinish>
	{
	}
}
