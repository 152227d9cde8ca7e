/*
 * Holds a shop entry's GameObject, its pid string and three Unity UI Text references.
 */
using UnityEngine;
using UnityEngine.UI;

class ShopItem
{
    UnityEngine.UI.Text _txtName;
    UnityEngine.UI.Text _txtType;
    UnityEngine.UI.Text _txtPrice;

    public ShopItem(UnityEngine.GameObject g, string pid)
    {

    }

    /// <summary>
    /// Readable outside the class; only ShopItem's own code can set it.
    /// </summary>
    public GameObject node
    {
        get; private set;
    }

    public string pid
    {
        get; private set;
    }
}
