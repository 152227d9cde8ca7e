using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks its button as the one the tutorial asks the player to tap during the bound intro steps:
/// the button's area stays touchable, and its tap tells the tutorial the step's target was hit.
/// </summary>
public class ZIntroTargetButton : ZComponentBase
{
    public string[] bindIntroSteps;

    private void Start()
    {
        // Sent from Start, so steps bound right after the component was added are included.
        if (bindIntroSteps == null || bindIntroSteps.Length == 0)
        {
            return;
        }
        GetEventComp().Send(GameEvents.IntroUpdateTouchable.Create(bindIntroSteps, transform as RectTransform));
        var button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    private void OnClick()
    {
        GetEventComp().Send(GameEvents.IntroClickTarget.Create(bindIntroSteps, false));
    }
}
