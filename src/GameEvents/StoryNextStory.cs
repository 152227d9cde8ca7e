/*
 * Event carrying an integer optId used to move on to the next story.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryNextStory : ZGameEventBase<StoryNextStory>
	{
		public int optId;

		public static StoryNextStory Create(int optId) {
			var evt = StoryNextStory.Create();
			evt.optId = optId;
            return evt;
		}
	}
}
