/*
 * Unity component holding a chapter number, a name, a background RawImage and a list of front
 * Images.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class ZTimelineSnapshot : MonoBehaviour
{

    public int Chapter;
    public string Name;
    public RawImage background;
    public List<Image> front = new List<Image>();


    public Texture Snapshot()
    {
        return null;
    }
}
