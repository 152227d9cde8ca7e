/*
 * Small handle for a moving board icon, exposing show and hide and the icon sprite's sorting
 * order.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZM3GameMoveObject : ZComponentBase
    {
        public Transform transform;
        public SpriteRenderer icon;

        public ZM3GameMoveObject()
        {
        }

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        public void SetOrderLay(int order)
        {
            icon.sortingOrder = order;
        }
    }
}
