/*
 * Shows an element drawn over its own ground sprite. Both renderers use the Element sorting layer,
 * InitElement sets the element sprite, and the ground's order comes from the element's table layer
 * with the flag set to true.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseHasGroundElementView : ZEraseElementView
    {
        public SpriteRenderer elementImg;
        public SpriteRenderer groundImg;

        private void Awake()
        {
            elementImg.sortingLayerName = "Element";
            groundImg.sortingLayerName = "Element";
        }

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);
            SetElementImg(element, elementImg);
            var tableElement = ZTableManager.Instance.GetM3ElementByID(element.name);
            groundImg.sortingOrder = ZEraseDefine.ElementLayerToOrder(tableElement.Layer, true);
        }
    }
}
