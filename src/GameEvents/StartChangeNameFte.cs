/*
 * Event type with no fields; its type alone is the message.
 */
using UnityEngine;

namespace GameEvents
{
	public class StartChangeNameFte : ZGameEventBase<StartChangeNameFte>
	{
	}
}
