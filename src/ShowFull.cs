/*
 * Requests a full-screen video from CytarenSdk each time this object is enabled.
 */
using UnityEngine;

public class ShowFull : MonoBehaviour
{
    private void OnEnable()
    {
        CytarenSdk.PlayFullVideoTime();
    }
}
