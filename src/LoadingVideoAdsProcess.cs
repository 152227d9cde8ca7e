/*
 * Shows a loading overlay for video ads. One instance is created on first access from a prefab
 * held by CytarenSdk and kept across scene loads. Callers set a hint or failure text and show the
 * overlay, and a coroutine hides it again after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingVideoAdsProcess : MonoBehaviour
{
    public GameObject loading_result;
    public GameObject loading_ads;

    private static LoadingVideoAdsProcess _instance;

    /// <summary>
    /// The first access instantiates the SDK's prefab and marks it DontDestroyOnLoad, so later
    /// accesses, even after a scene change, return that same object.
    /// </summary>
    public static LoadingVideoAdsProcess Instance
    {
        get {
            if(_instance == null)
            {                
                _instance = Instantiate(CytarenSdk.Instance.loadingAdPref);
                DontDestroyOnLoad(_instance);
            }
            return _instance; 
        }
    }

    private void OnEnable()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }


    public void ResetLoadingHint()
    {
        loading_result.GetComponent<Text>().text = "The Video is Loading... \n Please Wait !";
    }

    public void DisableLoadingResult()
    {
        loading_ads.SetActive(false);
    }

    /// <summary>
    /// On failure the text becomes an English or Chinese message, chosen by isCn. On success the
    /// current text is left as it is, so call ResetLoadingHint to restore the default wording.
    /// </summary>
    public void ProcessLoadingResult(bool _isFail, bool isCn = false)
    {
        if (_isFail)
        {
            string text = isCn ? "视频加载失败!!" : "Video Loading Fail !!";
            loading_result.GetComponent<Text>().text = text;
        }

        loading_ads.SetActive(true);

        StartCoroutine(DisableLoadingAdsUI());
    }


    /// <summary>
    /// Waits one second of scaled game time before hiding the overlay.
    /// </summary>
    IEnumerator DisableLoadingAdsUI()
    {
        yield return new WaitForSeconds(1);
        loading_ads.SetActive(false);
    }
}
