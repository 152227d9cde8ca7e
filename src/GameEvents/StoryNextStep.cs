/*
 * Event without fields; raising it carries the whole meaning.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryNextStep : ZGameEventBase<StoryNextStep>
	{
	}
}
