/*
 * Shows an element as a sprite with a shadow: Start fixes their sorting, SetElement loads the same
 * sprite into both, and FlyUpWithDuration tweens a hop while moving the shadow's layer depending
 * on whether the object is over the board.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZEraseFlyElement : MonoBehaviour
    {
        public SpriteRenderer mainIcon;
        public SpriteRenderer shadowIcon;
        /// <summary>
        /// The element's resource name is appended to this prefix.
        /// </summary>
        string IconPath = "Match3/Texture/elements/";
        private void Start()
        {
            mainIcon.sortingLayerName = "GameUI";
            mainIcon.sortingOrder = 1000;
            shadowIcon.sortingLayerName = "Element";
            // Draws the shadow just above the sand layer's order.
            shadowIcon.sortingOrder = ZEraseDefine.ElementLayerToOrder(ZElementLayer.SAND) + 10;
        }
        public void SetElement(ZEraseElement e)
        {
            var icon = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(IconPath + e.resource);
            mainIcon.sprite = icon;
            shadowIcon.sprite = icon;
        }
        public void FlyUpWithDuration(float duration, float height, ZEraseMapBoard mapBoard)
        {
            float time = 0f;
            DOTween.To(() => time, param => {
                time = param;
                // Height follows -4·height·t·(t−1): 0 at t = 0 and t = 1, peaking at height when t
                // = 0.5. With height 200 at the peak, the icon scale is 1.2 and the shadow scale
                // is about 0.867.
                float relativeTopPos = -4f * height * time * (time - 1);
                float scaleChange = 1f + relativeTopPos / 1000;
                float shadowScale = 1f - relativeTopPos / 1500;
                mainIcon.gameObject.transform.localScale = new Vector3(scaleChange, scaleChange);
                shadowIcon.gameObject.transform.localScale = new Vector3(shadowScale, shadowScale);
                mainIcon.gameObject.transform.localPosition = new Vector3(0, relativeTopPos, 0);
                // Checked on every tween update, so the shadow moves between Element and GameUI as
                // the object crosses the board edge.
                if (mapBoard.IsWorldPosOnBoard(this.gameObject.transform.position))
                {
                    shadowIcon.sortingLayerName = "Element";
                }
                else
                {
                    shadowIcon.sortingLayerName = "GameUI";
                }
            }, 1f, duration);
        }
    }
}
