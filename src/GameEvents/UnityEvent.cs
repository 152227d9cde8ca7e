/*
 * Wraps a pointer or drag input as a game event: an EventType value, the trigger GameObject and
 * the raw BaseEventData. Create takes type, data and then target, while the fields list target
 * before data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameEvents
{
	/// <summary>
	/// Game event: UnityEvent.
	/// Description: Unity event sent to event manager.
	/// </summary>
	public class UnityEvent : ZGameEventBase<UnityEvent>
	{
		public enum EventType
		{
			PointerDown, PointerUp, PointerClick, BeginDrag, Drag
		}

		public EventType     	    	    eventType;
		public GameObject                   trigger;
		public BaseEventData                data;

		public static UnityEvent Create(EventType tp, BaseEventData data, GameObject tg) {
            var evt = UnityEvent.Create();
			evt.eventType     	    = tp;
            evt.trigger             = tg;
			evt.data = data;
            return evt;
		}
	}
}
