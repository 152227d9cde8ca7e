/*
 * Holds level-editor settings: drop configuration entries plus serializable booster and
 * collection-goal fields, with numeric values kept as strings.
 */
using System;
using UnityEngine;

namespace TaldaVelEditor
{
    /// <summary>
    /// This is a struct, so entries are copied on assignment.
    /// </summary>
    public struct DropCfgItem
    {
        public DropCfgItem(string name, TaldaVel.ZElementName type, string weight)
        {
            this.name = name;
            this.type = type;
            this.weight = weight;
        }

        public string name;
        public TaldaVel.ZElementName type;
        public string weight;
    }

    [System.Serializable]
    public class EditorItemBooster
    {
        public int selectedIndex = 0;

        /// <summary>
        /// The weights stay strings and are not parsed here.
        /// </summary>
        public string normalWeight = "1";
        public string special1Weight = "10";
        public string special2Weight = "0";
    }

    [System.Serializable]
    public class EditorCollectionTarget
    {
        public bool collection1 = false;
        public bool collection2 = false;
        public bool collection3 = false;
        /// <summary>
        /// total and min are also strings and default to "0".
        /// </summary>
        public string total = "0";
        public string min = "0";
    }
}
