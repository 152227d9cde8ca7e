using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A pad on the screen: while a finger drags on it, it gives the drag's direction.
/// </summary>
public class SimpleTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 _origin;
    private Vector2 _direction;

    public void OnPointerDown(PointerEventData data)
    {
        _origin = data.position;
        _direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        _direction = (data.position - _origin).normalized;
    }

    public void OnPointerUp(PointerEventData data)
    {
        _direction = Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        return _direction;
    }
}
