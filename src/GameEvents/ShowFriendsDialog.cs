/*
 * Event with no payload; raising it is the whole signal.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShowFriendsDialog : ZGameEventBase<ShowFriendsDialog> {
	}
}
