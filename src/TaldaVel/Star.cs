/*
 * Serializable references to a star's root transform and its empty and full objects.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    [Serializable]
    public class Star
    {
        public RectTransform root;

        public GameObject empty;

        public GameObject full;
    }
}
