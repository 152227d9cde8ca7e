/*
 * Second rating prompt. Rating logs a tap and, once the dialog is popped, sends RateIt. Closing or
 * declining logs a tap and sends DontRateIt instead. Either way, the close callback from Init runs
 * afterwards if one was given.
 */
using System;
using UnityEngine;

public class ZMainRateBDialog : ZGameDialogBase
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

    public void OnNoThanks()
    {
        close();
    }

    public void OnRate()
    {
        GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("rate_yes"));

        Action callback = ()=>
        {
            GetEventComp().Send(GameEvents.RateIt.Create());

            if(_onCloseCallback != null)
                _onCloseCallback();
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, callback);
    }

    /// <summary>
    /// OnClose routes here too, so a system close counts as a refusal.
    /// </summary>
    void close()
    {
        GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("rate_no"));

        Action callback = () =>
        {
            GetEventComp().Send(GameEvents.DontRateIt.Create());

            if(_onCloseCallback != null)
                _onCloseCallback();
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, callback);
    }
}
