using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the button that closes its dialog. The back key presses it through
/// ZGameDialogBase.OnBackKey, but only while IsValid.
/// </summary>
public class ZBackButton : MonoBehaviour
{
    /// <summary>
    /// True while a tap could press the button: this object is active and enabled, and the Button
    /// on it is enabled and interactable (ZButtonCoolDown disables it for a moment after a tap).
    /// </summary>
    public bool IsValid()
    {
        if (!isActiveAndEnabled)
        {
            return false;
        }

        var btn = GetComponent<Button>();
        if (btn == null)
        {
            return false;
        }
        return btn.enabled && btn.interactable;
    }
}
