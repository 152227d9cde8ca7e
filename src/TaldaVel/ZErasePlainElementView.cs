/*
 * Element view drawing a single sprite. It uses the Element sorting layer, sets the sprite from
 * the element and returns to unit scale on every init.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZErasePlainElementView : ZEraseElementView
    {
        public SpriteRenderer icon;

        void Awake()
        {
            icon.sortingLayerName = "Element";
        }

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);
            SetElementImg(element, icon);
            transform.localScale = Vector3.one;
        }
    }
}
