/*
 * Forwards pointer down, up, click, drag and begin-drag events from Unity's EventSystem to the
 * component's event channel. Each is sent as a GameEvents.UnityEvent carrying its type, the
 * PointerEventData and this GameObject. Only these five kinds are forwarded.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Because this object handles drag and pointer events, the EventSystem delivers them here and not
/// to a parent handler above it.
/// </summary>
public class ZViewEventHandler : ZComponentBase, 
									IPointerDownHandler, IPointerUpHandler, 
									IPointerClickHandler,IDragHandler,IBeginDragHandler
{

		public void OnPointerDown(PointerEventData eventData)
		{
				GetEventComp().Send(GameEvents.UnityEvent.Create (GameEvents.UnityEvent.EventType.PointerDown, eventData, gameObject));
		}

		public void OnPointerClick(PointerEventData eventData)
		{
				GetEventComp().Send(GameEvents.UnityEvent.Create (GameEvents.UnityEvent.EventType.PointerClick, eventData, gameObject));
		}

		public void OnPointerUp(PointerEventData eventData)
		{
				GetEventComp().Send(GameEvents.UnityEvent.Create (GameEvents.UnityEvent.EventType.PointerUp, eventData, gameObject));
		}


		public void OnDrag(PointerEventData eventData)
		{
				GetEventComp().Send(GameEvents.UnityEvent.Create (GameEvents.UnityEvent.EventType.Drag, eventData, gameObject));
		}


		public void OnBeginDrag(PointerEventData eventData)
		{
				GetEventComp().Send(GameEvents.UnityEvent.Create (GameEvents.UnityEvent.EventType.BeginDrag, eventData, gameObject));
		}
}
