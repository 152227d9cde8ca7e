/*
 * Raycast filter that lets pointer hits pass through the maskArea rectangle while this graphic
 * still blocks them elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class ZMaskArea : MonoBehaviour, ICanvasRaycastFilter
{
    public RectTransform maskArea;

    private void Awake()
    {
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returns true (the hit counts) when there is no maskArea or the screen point lies outside
        // it; points inside return false and reach what is behind.
        return !(maskArea != null) || !RectTransformUtility.RectangleContainsScreenPoint(maskArea, sp, eventCamera);
    }
}
