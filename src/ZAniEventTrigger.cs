/*
 * Forwards an integer from an animation event as an AniEvent.
 */
using CoreModule.Frame;
using UnityEngine;

public class ZAniEventTrigger : ZComponentBase
{
    private void OnTrigger(int value)
    {
        GetEventComp().Send(GameEvents.AniEvent.Create(value));
    }
}
