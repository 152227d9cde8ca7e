/*
 * Holds an icon name and display order; atlas ignores any instance data and always returns one
 * fixed texture folder path.
 */
using UnityEngine;

namespace TaldaVel
{
    public class IconInfo
    {
        private const string ATLAS_PATH = "Assets/Arts/Match3/Texture";

        public string icon;

        public string atlas
        {
            get
            {
                return ATLAS_PATH;
            }
        }

        public int displayOrder;
    }
}
