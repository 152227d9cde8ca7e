/*
 * Event carrying the storyId of a story that is starting; Create takes it as id.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryStart : ZGameEventBase<StoryStart>
	{
        public string storyId;
        public static StoryStart Create(string id)
        {
            var evt = StoryStart.Create();
            evt.storyId = id;
            return evt;
        }
	}
}
