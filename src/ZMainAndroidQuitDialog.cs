/*
 * Android quit confirmation: OnYes broadcasts GameQuit, and OnNo pops this dialog from the UI
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainAndroidQuitDialog : ZGameDialogBase
{
    public void OnYes()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.GameQuit>.Create());
    }

    public void OnNo()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this);
    }
}
