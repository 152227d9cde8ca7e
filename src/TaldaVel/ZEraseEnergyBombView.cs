/*
 * Energy bomb element view that sets its sprite and sorting from the table row and shows the
 * element's energy on a number child.
 */
using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// 自带一个读秒
    /// </summary>
    public class ZEraseEnergyBombView : ZEraseElementView
    {
        public SpriteRenderer icon;
        private ZEraseNumView numView;

        private string childName = "GameObject/Num";

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);
            SetElementImg(element, icon);

            var entry = ZTableManager.Instance.GetM3ElementByID(element.name);
            if (entry != null)
            {
                // Requires a child at GameObject/Num carrying ZEraseNumView; this runs only when
                // the table row exists.
                numView = transform.Find(this.childName).GetComponent<ZEraseNumView>();
                InitLayer(entry);
                EnergyChanged();
            }
        }

        /// <summary>
        /// Puts every renderer under this object on the Element sorting layer, counting up from the
        /// layer's base order in the order they are returned, so later renderers draw on top.
        /// </summary>
        void InitLayer(ZTableM3Element.Entry entry)
        {
            int order = ZEraseDefine.ElementLayerToOrder(entry.Layer);
            var sprs = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < sprs.Length; ++i)
            {
                sprs[i].sortingLayerName = "Element";
                sprs[i].sortingOrder = order + i;
            }
        }

        /// <summary>
        /// Call after changing the element's energy to refresh the number; does nothing until
        /// InitElement has found the number view.
        /// </summary>
        public void EnergyChanged()
        {
            if (numView != null)
            {
                numView.SetNum(_element.energy);
            }
        }
    }
}
