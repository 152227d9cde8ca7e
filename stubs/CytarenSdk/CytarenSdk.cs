// Stand-in for the publisher's ad SDK that the game calls as CytarenSdk. It is compiled into the
// game (its loading prefab is a game type). No ad is shown: a video or interstitial "plays" at
// once and its callback runs as for an ad that was watched; it grants no reward of its own.
using System;
using UnityEngine;

public enum AdSdkType
{
    NONE,
    VIVO,
    OPPO
}

public class CytarenSdk : MonoBehaviour
{
    private static CytarenSdk _instance;

    public static CytarenSdk Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("CytarenSdk");
                go.SetActive(false);
                _instance = go.AddComponent<CytarenSdk>();
                Wiring.WireComponent(_instance);
                DontDestroyOnLoad(go);
                go.SetActive(true);
            }
            return _instance;
        }
    }

    public AdSdkType CurrentSdkType = AdSdkType.NONE;

    public LoadingVideoAdsProcess loadingAdPref;

    public static void PlayVideo(Action onFinished)
    {
        Debug.Log("CytarenSdk: rewarded video played");
        if (onFinished != null)
        {
            onFinished();
        }
    }

    public static void PlayFullVideoTime()
    {
        Debug.Log("CytarenSdk: full screen video played");
    }

    public static void JumpLeisureSubject()
    {
        Debug.Log("CytarenSdk: more games page");
    }

    public static void showToast(string message)
    {
        Debug.Log("Toast: " + message);
    }

    public void ShowInterstitial()
    {
        Debug.Log("CytarenSdk: interstitial played");
    }

    public void ShowBigNativeBottom()
    {
        Debug.Log("CytarenSdk: native banner shown");
    }

    public void CloseBigNative()
    {
        Debug.Log("CytarenSdk: native banner closed");
    }

    public void ShowYinSiContents()
    {
        Debug.Log("CytarenSdk: privacy page shown");
    }

    public void OnQuitGame()
    {
        Debug.Log("CytarenSdk: quit asked");
    }
}
