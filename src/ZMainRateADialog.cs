/*
 * First rating prompt, asking whether the player enjoys the game. Every path logs a tap, pops the
 * dialog, and acts in the pop callback. The positive answer opens the second rating prompt and
 * passes the stored close callback on to it. Closing or declining sends DontRateIt and runs that
 * callback.
 */
using System;
using UnityEngine;

public class ZMainRateADialog : ZGameDialogBase
{
    Action _onCloseCallback;

    public void Init(Action onCloseCallback)
    {
        _onCloseCallback = onCloseCallback;
    }

    public override void OnClose()
    {
        close();
    }

    public void OnNotReally()
    {
        close();
    }

    public void OnLoveIt()
    {
        GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("enjoy_yes"));

        Action callback = () =>
        {
            GetEventComp().Send(GameEvents.PopUpRateBDialog.Create(_onCloseCallback));
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, callback);
    }

    void close()
    {
        GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("enjoy_no"));

        Action callback = () =>
        {
            GetEventComp().Send(GameEvents.DontRateIt.Create());

            if(_onCloseCallback != null)
                _onCloseCallback();
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, callback);
    }
}
