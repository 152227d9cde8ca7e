/*
 * Shows the privacy button only on the VIVO and OPPO channels, and opens the privacy text through
 * CytarenSdk.
 */
using UnityEngine;

public class YinsiButton : MonoBehaviour
{
    public GameObject targetButton;
    public GameObject yinsiObj;

    void Start()
    {
        ButtonInit();
    }

    /// <summary>
    /// 显示隐私内容
    /// </summary>
    public void ShowYinSi()
    {
        CytarenSdk.Instance.ShowYinSiContents();
    }

    /// <summary>
    /// 显示之前判断当前渠道,在oppo和vivo之外不显示隐私
    /// </summary>
    private void ButtonInit()
    {
        // The channel is checked once in Start, so a later channel change does not update the
        // button.
        targetButton.SetActive(CytarenSdk.Instance.CurrentSdkType == AdSdkType.VIVO || CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO);
    }
    public void OnReturn()
    {
    }
}
