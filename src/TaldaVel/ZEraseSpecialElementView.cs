/*
 * Sorts special element views as the element table prescribes. After base initialisation, it looks
 * up the element's table entry by name. It then puts every child sprite and particle renderer on
 * the "Element" sorting layer, at the order derived from the entry's layer.
 */
namespace TaldaVel
{
    public class ZEraseSpecialElementView : ZEraseElementView
    {
        public ZEraseSpecialElementView()
        {
        }

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);

            ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(element.name);
            
            var sprites = GetComponentsInChildren<UnityEngine.SpriteRenderer>();

            foreach(var sr in sprites)
            {
                sr.sortingLayerName = "Element";
                sr.sortingOrder = ZEraseDefine.ElementLayerToOrder(entry.Layer, false);
            }

            var prts = GetComponentsInChildren<UnityEngine.ParticleSystemRenderer>();

            foreach (var pr in prts)
            {
                pr.sortingLayerName = "Element";
                pr.sortingOrder = ZEraseDefine.ElementLayerToOrder(entry.Layer, false);
            }
        }
    }
}
