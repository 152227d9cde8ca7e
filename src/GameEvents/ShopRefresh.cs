/*
 * Event type with no fields, so its type alone is the message.
 */
using UnityEngine;

namespace GameEvents
{
	public class ShopRefresh : ZGameEventBase<ShopRefresh> {
	}
}
