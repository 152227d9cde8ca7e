/*
 * Event type with no payload; raising it is the signal.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_ExitPhotoMode : ZGameEventBase<ZGH_ExitPhotoMode>
	{
	}
}
