/*
 * Shows and hides a full-screen native ad panel whose close button appears only after a delay.
 * DisPlayBigBanner turns on the panel and the loading text, asks the SDK to show the ad, and
 * starts a two-second wait. After the wait, the loading text is swapped for the close button.
 * CloseBigBanner tells the SDK to close the ad, hides all three objects again, then invokes the
 * optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ADSManager : MonoBehaviour
{
    public GameObject Bigbanner;
    public GameObject CloseButton;
    public GameObject LoadingText;
    public static ADSManager Instance;
    public Action CloseBigBannerAction;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BannerInit();
        CloseButton.GetComponent<Button>().onClick.AddListener(CloseBigBanner);
    }

    void BannerInit()
    {
        Bigbanner.SetActive(false);
        CloseButton.SetActive(false);
        LoadingText.SetActive(false);
    }

    public void CloseBigBanner()
    {
        CytarenSdk.Instance.CloseBigNative();
        BannerInit();
        // The callback runs after the UI reset, so handlers see the panel already hidden.
        CloseBigBannerAction?.Invoke();
    }

    public void DisPlayBigBanner()
    {
        Bigbanner.SetActive(true);
        CytarenSdk.Instance.ShowBigNativeBottom();
        StartCoroutine(ShowClosButton());
        LoadingText.SetActive(true);
    }

    private System.Collections.IEnumerator ShowClosButton()
    {
        yield return new WaitForSeconds(2f);
        CloseButton.SetActive(true);
        LoadingText.SetActive(false);
    }
}
