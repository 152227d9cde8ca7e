/*
 * Event recording a story with its id, an integer beauty value and an int-to-int items dictionary;
 * Create stores the dictionary reference without copying it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendStoryBi : ZGameEventBase<ZGB_SendStoryBi>
	{
		public string storyId;
		public int beauty;
		public Dictionary<int, int>    items;

		/**
         * Factory method.
         */
		public static ZGB_SendStoryBi Create (string storyId, int beauty, Dictionary<int,int>  items) {
            var evt = ZGB_SendStoryBi.Create();
            evt.storyId = storyId;
            evt.beauty = beauty;
            evt.items = items;
            return evt;
		}
	}
}
