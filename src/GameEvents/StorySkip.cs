/*
 * Payload-free event whose type alone tells handlers what happened.
 */
using UnityEngine;

namespace GameEvents
{
	public class StorySkip : ZGameEventBase<StorySkip>
	{
	}
}
