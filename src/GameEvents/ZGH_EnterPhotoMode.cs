/*
 * Field-less event; only its type reaches handlers.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_EnterPhotoMode : ZGameEventBase<ZGH_EnterPhotoMode>
	{
	}
}
