using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box with a picture, a title, a description and one button. The button runs the done
/// action, then closes; the close button only closes.
/// </summary>
public class ZCommonMessageImageDialog : ZGameDialogBase
{
    public const string PREFAB_NAME = "Common_Message_image_Dialog";

    public Image image;
    public Text titleLabel;
    public Text descLabel;
    public Text buttonLabel;

    Action _doneAction;

    /// <summary>
    /// Pushes the dialog; the caller fills in the picture, texts and action on the one returned.
    /// </summary>
    public static ZCommonMessageImageDialog Show()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog(PREFAB_NAME) as ZCommonMessageImageDialog;
        return dialog;
    }

    /// <summary>
    /// Loads the sprite at a Resources path onto the picture, at its native size when
    /// setNativeSize.
    /// </summary>
    public void SetImage(string path, bool setNativeSize)
    {
        GameUtils.SetResourceByPath(image, path, setNativeSize);
    }

    /// <summary>
    /// The texts are shown as given; callers pass them already translated.
    /// </summary>
    public void SetTitle(string title)
    {
        if (titleLabel != null)
        {
            titleLabel.text = title;
        }
    }

    public void SetDesc(string desc)
    {
        if (descLabel != null)
        {
            descLabel.text = desc;
        }
    }

    public void SetButtonText(string text)
    {
        if (buttonLabel != null)
        {
            buttonLabel.text = text;
        }
    }

    public void SetDoneAction(Action action)
    {
        _doneAction = action;
    }

    /// <summary>
    /// The button's handler. The action runs before the dialog closes, as in ZCommonMessageDialog;
    /// without one the dialog just closes.
    /// </summary>
    public void OnButton()
    {
        if (_doneAction != null)
        {
            _doneAction.Invoke();
        }
        this.OnClose();
    }
}
