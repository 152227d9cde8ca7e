/*
 * Empty event class; only the type reaches the handler.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryJumpToLastStep : ZGameEventBase<StoryJumpToLastStep>
	{
	}
}
