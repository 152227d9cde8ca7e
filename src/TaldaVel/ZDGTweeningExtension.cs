/*
 * DOTween helpers for Transform: 2D moves that keep the current z, and quadratic and cubic Bézier
 * paths driven by tweening a parameter from 0 to 1 over the given duration.
 */
using DG.Tweening;
using UnityEngine;

namespace TaldaVel
{
    public static class ZDGTweeningExtension
    {
        public static Tweener DOLocalMove(this Transform tr, Vector2 endValue, float duration)
        {
            // Only x and y are replaced, so z stays at its value when the tween is created.
            var vec = tr.localPosition;
            vec.x = endValue.x;
            vec.y = endValue.y;
            return ShortcutExtensions.DOLocalMove(tr, vec, duration);
        }

        public static Tweener DOMove(this Transform tr, Vector2 endValue, float duration)
        {
            var vec = tr.position;
            vec.x = endValue.x;
            vec.y = endValue.y;
            return ShortcutExtensions.DOMove(tr, vec, duration);
        }

		public static Tweener DoBezier(this Transform tr, Vector3 controlPos, Vector3 endPos, float duration, Space relativeTo = Space.World)
		{
			// t is captured by both lambdas, so the getter reports whatever the setter last wrote.
			float t = 0f;
			// The start point is sampled once when the tween is created. controlPos and endPos are
			// read in the same space as relativeTo.
			Vector3 p0 = relativeTo == Space.World ? tr.position : tr.localPosition;
			Vector3 p1 = controlPos;
			Vector3 p2 = endPos;

			return DOTween.To(()=>t,
				(float param)=>{
					t = param;
					// At t = 0.5 this gives 0.25·p0 + 0.5·p1 + 0.25·p2, so the control point bends
					// the path without being reached.
					Vector3 pos = (1-t)*(1-t)*p0 + 2*t*(1-t)*p1 + t*t*p2;
					if(relativeTo == Space.World)
					{
						tr.position = pos;
					}
					else
					{
						tr.localPosition = pos;
					}
				},  1f, duration);
		}

		public static Tweener DoBezier(this Transform tr, Vector3 controlPos1, Vector3 controlPos2, Vector3 endPos, float duration, Space relativeTo = Space.World)
		{
			float t = 0f;
			Vector3 p0 = relativeTo == Space.World ? tr.position : tr.localPosition;
			Vector3 p1 = controlPos1;
			Vector3 p2 = controlPos2;
			Vector3 p3 = endPos;
			
			return DOTween.To(()=>t,
				(float param)=>{
					t = param;
					// Cubic weights at t = 0.5 are 1/8, 3/8, 3/8 and 1/8 for p0 through p3.
					Vector3 pos = (1-t)*(1-t)*(1-t) * p0
								 + 3*t*(1-t)*(1-t) * p1
								 + 3*(1-t)*t*t * p2
								 + t*t*t*p3;
					if(relativeTo == Space.World)
					{
						tr.position = pos;
					}
					else
					{
						tr.localPosition = pos;
					}
				},  1f, duration);
		}
    }
}
