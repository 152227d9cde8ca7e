using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks its object as the area the tutorial highlights during the bound intro steps.
/// </summary>
public class ZIntroHighlight : ZComponentBase
{
    public List<string> bindIntroSteps = new List<string>();

    private void Start()
    {
        // Sent from Start, so steps bound right after the component was added are included.
        if (bindIntroSteps.Count > 0)
        {
            GetEventComp().Send(GameEvents.IntroUpdateHighlight.Create(bindIntroSteps.ToArray(), transform as RectTransform));
        }
    }
}
