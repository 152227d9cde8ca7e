/*
 * Event carrying the storyId string of a story that has ended, set by Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class StoryEnd : ZGameEventBase<StoryEnd>
	{
        public string storyId;
        public static StoryEnd Create(string id)
        {
            var evt = StoryEnd.Create();
            evt.storyId = id;
            return evt;
        }
	}
}
