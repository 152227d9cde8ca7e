/*
 * Shows an interstitial through CytarenSdk each time this object is enabled.
 */
using UnityEngine;

public class ShowIns : MonoBehaviour
{
    private void OnEnable()
    {
        CytarenSdk.Instance.ShowInterstitial();
    }
}
