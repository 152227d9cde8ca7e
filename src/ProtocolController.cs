/*
 * Shows a consent dialog on startup until the player accepts it once, with a second panel for the
 * full agreement text. Accepting writes the "YinSi" key to PlayerPrefs, and Start only opens the
 * dialog while that key is absent. The ShowDialog overloads and ShowDialg all call
 * SetBottomButtonsLisener, which hooks one-shot handlers onto the two bottom buttons, then call
 * Show. The default refuse path quits the application one second after a toast. ShowContentInGame
 * opens the text panel directly, without the dialog.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 协议弹窗的控制（隐私 用户协议  欢迎页）
/// </summary>
public class ProtocolController : MonoBehaviour
{
    #region 单例模式
    /// <summary>
    /// The first instance to run Awake claims this reference; later instances leave it unchanged.
    /// </summary>
    public static ProtocolController Instance;

    [Header("Others")]
    public GameObject bg;

    [Header("Dialog")]
    public GameObject Dialog;
    public Button TextButton;

    public Button RefuseButton;
    public Button AcceptButton;

    [Header("Content")]
    public GameObject Content;
    public Button ReturnButton;

    #endregion
    // Use this for initialization
    void Awake()
    {

        // These two listeners are added only once here, unlike the bottom buttons, which are
        // rewired every time the dialog opens.
        TextButton.onClick.AddListener(ShowContent);
        ReturnButton.onClick.AddListener(OnReturn);
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // Only the key's presence is checked; the stored value is never read.
        if (!PlayerPrefs.HasKey("YinSi"))
        {
            ShowDialog();
        }
    }

    private void Show()
    {
        Dialog.SetActive(true);
        if (bg != null)
        {
            bg.SetActive(true);
        }
    }

    public void ShowDialog()
    {
        SetBottomButtonsLisener();
        Show();
    }

    /// <summary>
    /// Refuse always falls back to the quit path here, and only Accept is supplied by the caller.
    /// </summary>
    public void ShowDialg(UnityEngine.Events.UnityAction OnAccept)
    {
        SetBottomButtonsLisener(OnCustomRefuse, OnAccept);
        Show();
    }

    public void ShowDialog(UnityEngine.Events.UnityAction OnRefuse, UnityEngine.Events.UnityAction OnAccept)
    {
        SetBottomButtonsLisener(OnRefuse, OnAccept);
        Show();
    }

    //点击了拒绝后所做的处理
    private void OnCustomRefuse()
    {
        Debug.Log("游戏将在1秒后关闭...");
        CytarenSdk.showToast("游戏将在1秒后关闭...");
        // DoLater runs Application.Quit one second after the toast call.
        StartCoroutine(DoLater(() =>
        {
            Debug.Log("Quit !!!!!!");
            Application.Quit();

        }, 1f));
    }

    /// <summary>
    /// 延迟做某件事
    /// </summary>
    /// <param name="action"></param>
    /// <param name="secends"></param>
    /// <returns></returns>
    private IEnumerator DoLater(UnityEngine.Events.UnityAction action, float secends)
    {
        // Scaled game time is used, so a time scale of 0 holds the quit back.
        yield return new WaitForSeconds(secends);
        action();
    }
    /// <summary>
    /// 自定义底部两个按钮所做的处理，若不传参数，则按正常处理
    /// </summary>
    /// <param name="OnRefuse"></param>
    /// <param name="OnAccept"></param>
    private void SetBottomButtonsLisener(UnityEngine.Events.UnityAction OnRefuse = null, UnityEngine.Events.UnityAction OnAccept = null)
    {
        // A null OnRefuse selects the default handler, which hides the dialog and then quits.
        if(OnRefuse == null)
        {
            RefuseButton.onClick.AddListener(() =>
            {
                HideDialog();
                OnCustomRefuse();
                // Clearing both buttons after the click leaves them with no handlers, so the next
                // Show registers a fresh pair and the old ones never fire alongside it.
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
        else
        {
            RefuseButton.onClick.AddListener(() =>
            {
                HideDialog();
                OnRefuse();
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }

        // The default accept path sets the key and then hides the dialog, so Start skips it on
        // later launches.
        if(OnAccept == null)
        {
            AcceptButton.onClick.AddListener(() =>
            {
                PlayerPrefs.SetInt("YinSi", 1);
                HideDialog();
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
        else
        {
            AcceptButton.onClick.AddListener(() =>
            {
                HideDialog();
                OnAccept();
                // A custom accept also sets the key, but only after the caller's OnAccept has run.
                PlayerPrefs.SetInt("YinSi", 1);
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
    }

    /// <summary>
    /// 关闭协议
    /// </summary>
    private void HideDialog()
    {
        Dialog.SetActive(false);
        if(bg != null)
        {
            bg.SetActive(false);
        }
    }

    //显示内容
    private void ShowContent()
    {
        Content.SetActive(true);
    }

    //返回
    private void OnReturn()
    {
        Content.SetActive(false);
    }

    /// <summary>
    /// The background is hidden here rather than shown, and the dialog is closed so that only the
    /// text panel remains.
    /// </summary>
    public void ShowContentInGame()
    {
        if(bg != null)
        {
            bg.SetActive(false);
        }
        Dialog.SetActive(false);
        Content.SetActive(true);
    }

}
