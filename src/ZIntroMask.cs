using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen mask that blocks raycasts everywhere except inside TouchableArea, which lets taps
/// through to what lies below. With no TouchableArea it blocks the whole screen.
/// </summary>
public class ZIntroMask : MonoBehaviour, ICanvasRaycastFilter
{
    [SerializeField]
    private RectTransform touchableArea;

    public RectTransform TouchableArea
    {
        get { return touchableArea; }
        set { touchableArea = value; }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return touchableArea == null || !RectTransformUtility.RectangleContainsScreenPoint(touchableArea, sp, eventCamera);
    }
}
