/*
 * Base class for decoration popups anchored to a furniture group view inside this object's
 * RectTransform. The two placement helpers get rectangles in this transform's local space from
 * GameUtils.GetRelativeBoundRect and the view's GetBoundRect, then pick a side, toggle the
 * pointing triangles and set the localPosition of the movable child. Show and hide play named
 * animation clips. Hiding sets _isClosing, which subclasses check before handling clicks, and
 * deactivates the object once the clip finishes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ZDecorationPanelBase : ZComponentBase
{
	public GameObject movable;
	public AnimationClip appearAnimation;
	public AnimationClip disappearAnimation;

	/// <summary>
	/// Set to true when a hide starts and cleared in the clip's completion callback.
	/// </summary>
	protected bool _isClosing = false;

	protected void InitPositionLeftRight(ZFurnitureGroupView view, GameObject leftTriangle, GameObject rightTriangle)
    {
        RectTransform rectTransform = movable.GetComponent<RectTransform>();
        RectTransform parentTransform = GetComponent<RectTransform>();
        Rect panelRect = GameUtils.GetRelativeBoundRect(parentTransform, rectTransform);
        Rect bound = view.GetBoundRect(parentTransform);
        Rect parentRect = GameUtils.GetRelativeBoundRect(parentTransform, parentTransform);

        // Puts the panel on the view's right when the view's right edge plus the panel width plus
        // 20 stays inside the parent. E.g. bound x 100, width 50, panel 200, parent max 400: 370 <
        // 400, so the panel centre goes to x 250.
        if (bound.x + bound.width + panelRect.width + 20 < parentRect.max.x)
        {
            leftTriangle.SetActive(true);
            rightTriangle.SetActive(false);
            rectTransform.localPosition = new Vector3(bound.x + bound.width + panelRect.width / 2, bound.y + bound.height / 2, 0);
        }
        else
        {
            leftTriangle.SetActive(false);
            rightTriangle.SetActive(true);
            // Otherwise the panel is centred half a panel width left of the view's left edge,
            // vertically centred on the view.
            rectTransform.localPosition = new Vector3(bound.x - panelRect.width / 2, bound.y + bound.height / 2, 0);
        }
    }

    protected void InitPositionTopBottom(ZFurnitureGroupView view, GameObject topTriangle, GameObject bottomTriangle)
    {
        RectTransform rectTransform = movable.GetComponent<RectTransform>();
        RectTransform parentTransform = GetComponent<RectTransform>();
        Rect panelRect = GameUtils.GetRelativeBoundRect(parentTransform, rectTransform);
        Rect bound = view.GetBoundRect(parentTransform);
        Rect parentRect = GameUtils.GetRelativeBoundRect(parentTransform, parentTransform);
        Transform tfCurrentTriangle;
        float lowerbound, upperbound;

        // Puts the panel below the view when the panel plus a 10 margin fits above the parent's
        // bottom. The 50 gap is then clamped with Max so the panel's lower edge stays at least 50
        // above the parent's bottom.
        if (bound.yMin - panelRect.height - 10 >= parentRect.yMin)
        {
            topTriangle.gameObject.SetActive(true);
            bottomTriangle.gameObject.SetActive(false);
            tfCurrentTriangle = topTriangle.transform;
            lowerbound = parentRect.yMin + panelRect.height / 2 + 50;
            rectTransform.localPosition = new Vector3(bound.x + bound.width / 2, Mathf.Max(lowerbound, bound.yMin - panelRect.height / 2 - 50), 0);
        }
        else if (bound.yMax + panelRect.height + 10 <= parentRect.yMax)
        {
            topTriangle.gameObject.SetActive(false);
            bottomTriangle.gameObject.SetActive(true);
            tfCurrentTriangle = bottomTriangle.transform;
            upperbound = parentRect.yMax - panelRect.height / 2 - 70;
            rectTransform.localPosition = new Vector3(bound.x + bound.width / 2, Mathf.Min(upperbound, bound.yMax + panelRect.height / 2 + 50), 0);
        }
        else
        {
            topTriangle.gameObject.SetActive(true);
            bottomTriangle.gameObject.SetActive(false);
            tfCurrentTriangle = topTriangle.transform;
            rectTransform.localPosition = new Vector3(bound.x + bound.width / 2, parentRect.yMin + panelRect.height / 2 + 10, 0);
        }

		Vector3 panelLocalPosition = rectTransform.localPosition;
		Vector3 newPanelLocalPosition = panelLocalPosition;
		Vector3 newTriangleLocalPosition = tfCurrentTriangle.localPosition;
        // Horizontal clamp keeps a 20-unit margin from the parent's edges. If the panel is wider
        // than the parent minus 40, the right-side clamp runs last and wins.
        if (panelLocalPosition.x - panelRect.width / 2 < parentRect.min.x + 20)
        {
			newPanelLocalPosition.x = parentRect.min.x + 20 + panelRect.width / 2;
        }
        if (panelLocalPosition.x + panelRect.width / 2 > parentRect.max.x - 20)
        {
			newPanelLocalPosition.x = parentRect.max.x - 20 - panelRect.width / 2;
        }
		// The triangle's x is overwritten with the shift the clamp made, so it keeps pointing at
		// the view centre. E.g. panel x -390, width 200, parent min -400: the panel moves to -280
		// and the triangle to -110. With no clamp it becomes 0.
		newTriangleLocalPosition.x = panelLocalPosition.x - newPanelLocalPosition.x;
		rectTransform.localPosition = newPanelLocalPosition;
		tfCurrentTriangle.localPosition = newTriangleLocalPosition;
    }

	public void PlayShowAnimation()
	{
		// PlayAnimation comes from ZComponentBase and is called with the clip's name; with no clip
		// assigned nothing plays.
		if (appearAnimation != null) {
			PlayAnimation (appearAnimation.name);
		}
	}

	public void PlayHideAnimation(System.Action callback = null)
	{
		if (_isClosing)
			return;

		_isClosing = true;
		if (disappearAnimation != null) {
			// The callback runs only after the object is deactivated. The this != null test uses
			// Unity's overloaded equality to skip that work if the component was destroyed while
			// the clip played.
			PlayAnimation (disappearAnimation.name, () => {
				_isClosing = false;
				if (this != null) {
					gameObject.SetActive (false);
					if (callback != null) {
						callback ();
					}
				}
			});
		}
	}
}
