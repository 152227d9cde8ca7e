/*
 * Payload-free event; its type is all a handler receives.
 */
using UnityEngine;

namespace GameEvents
{
	public class SocialBindFbReward : ZGameEventBase<SocialBindFbReward>
	{
	}
}
