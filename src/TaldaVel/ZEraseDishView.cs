using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// A dish over a 2x2 block with a plant on each quadrant; a level-L dish shows plants 0..L-1,
    /// and each hit hides the plant of the level it had.
    /// </summary>
    public class ZEraseDishView : ZEraseElementView
    {
        public SpriteRenderer dish;
        public GameObject[] plants;

        /// <summary>
        /// A pooled view may come back after its break animation moved the dish to the Effect
        /// layer, so the layer and the plants are set again here.
        /// </summary>
        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);
            dish.sortingLayerName = "Element";
            SetElementImg(element, dish);

            int level = element.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
            if (plants != null)
            {
                for (int i = 0; i < plants.Length; i++)
                {
                    ActiveChild(i, i < level);
                }
            }
        }

        public void ActiveChild(int index, bool value)
        {
            if (plants != null && index >= 0 && index < plants.Length && plants[index] != null)
            {
                plants[index].SetActive(value);
            }
        }
    }
}
