/*
 * Event type with no payload; its type is the signal.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryForceFinishAll : ZGameEventBase<StoryForceFinishAll>
	{
	}
}
