/*
 * Event with no payload; its type alone is the signal.
 */
using UnityEngine;

namespace GameEvents
{
	public class UpdateAllRoomUis : ZGameEventBase<UpdateAllRoomUis>
	{
	}
}
