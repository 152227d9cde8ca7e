/*
 * Dialog that shows a text and image and runs a caller-supplied share action.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainShareDialog : ZGameDialogBase
{
    public RawImage img;

    public Text message;

    private System.Action _shareCallback;

    public void Init(string text, Texture texture, System.Action callback)
    {
        message.text = text;
        _shareCallback = callback;
        img.texture = texture;
    }

    /// <summary>
    /// Runs the callback passed to Init and then closes, so Init must come first.
    /// </summary>
    public void OnShare()
    {
        _shareCallback();
        OnClose();
    }
}
