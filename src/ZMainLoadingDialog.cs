/*
 * Shows a progress bar fed through OnProgress and closes itself once the bar passes 0.99.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZMainLoadingDialog : ZGameDialogBase
{
    public Slider slider;
    private bool isDone = false;

    public void OnProgress(float progress)
    {
        slider.value = progress;
    }

    private void Awake() {
        slider.value = 0f;
    }

    private void Update() {
        // Closing waits one Update after the threshold is seen, so the full bar is drawn for a
        // frame first.
        if (isDone) {
            isDone = false;
            OnClose();
        }
        if (slider.value > 0.99f) {
            isDone = true;
        }
    }
}
