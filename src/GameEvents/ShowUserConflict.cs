/*
 * Event type without fields; only its arrival carries meaning.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShowUserConflict : ZGameEventBase<ShowUserConflict>
	{
	}
}
