/*
 * Event carrying the integer number of the level that ended, set by Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGF_EndLevel : ZGameEventBase<ZGF_EndLevel>
	{
		public int level;
		public static ZGF_EndLevel Create(int level)
		{
			var evt = ZGF_EndLevel.Create();
			evt.level = level;
			return evt;
		}
	}
}
