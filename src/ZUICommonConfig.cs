/*
 * Singleton holding shared UI sprites, including named club shadow sprites that are looked up by
 * name.
 */
using System;
using UnityEngine;

public class ZUICommonConfig : Singleton<ZUICommonConfig>
{
    public Sprite[] _clubColorBgs = new Sprite[5];
    public Sprite[] _clubColorIconBgs = new Sprite[5];

    [Serializable]
    public struct KeySprite
    {
        public string name;
        public Sprite image;
    }
    public KeySprite[] _clubShadows = new KeySprite[8];

    /// <summary>
    /// Linear scan: the first entry whose name equals type wins, so duplicate names resolve to the
    /// earlier entry, and no match returns null.
    /// </summary>
    public Sprite GetClubShadow(string type)
    {
        for (var i = 0; i < _clubShadows.Length; i++)
        {
            if (_clubShadows[i].name == type)
            {
                return _clubShadows[i].image;
            }
        }
        return null;
    }

}
