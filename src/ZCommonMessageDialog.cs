/*
 * Shows a shared message dialog with either a single button or a pair, and an optional close
 * button; the index of the pressed button goes to a stored callback before the dialog closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZCommonMessageDialog : ZGameDialogBase
{
    public Text titleLabel;
    public Text messageLabel;

    public Text buttonOneLabel;

    public Text buttonLeftLabel;

    public Text buttonRightLabel;
    public GameObject buttonOne;
    public GameObject buttonTwo;

    public GameObject titleBar;

    public GameObject closeButtonGo;

    public static int CLOSE_INDEX = -1;
    Action<int> _callback;
    
    public static ZCommonMessageDialog Show(bool isTwoButton = false, Action<int> callback = null)
    {
        return Show(isTwoButton, false, callback);
    }

    public static ZCommonMessageDialog Show(bool isTwoButton, bool showClose, Action<int> callback = null)
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Common_Message_text_Dialog") as ZCommonMessageDialog;
        dialog._callback = callback;
        // Exactly one of the two button groups is active: buttonOne when isTwoButton is false,
        // buttonTwo when it is true.
        dialog.buttonOne.SetActive(!isTwoButton);
        dialog.buttonTwo.SetActive(isTwoButton);
        dialog.closeButtonGo.SetActive(showClose);

        return dialog;
    }

    /// <summary>
    /// The callback runs before OnClose with the given index; when no callback is set, the dialog
    /// just closes.
    /// </summary>
    public void OnButton(int index)
    {
        if (_callback != null)
        {
            _callback.Invoke(index);
        }
        this.OnClose();
    }
}
