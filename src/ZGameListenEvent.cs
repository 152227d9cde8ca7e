/*
 * Event that carries a listener reference; the generic form's Create gets an instance from
 * ZEventObjectPool and sets its listener on it.
 */
using UnityEngine;

class ZGameListenEvent : ZGameEvent
{
    public ZEventListener listener;

    public ZGameListenEvent()
    {
    }
}

class ZGameListenEvent<T> : ZGameListenEvent where T : ZGameEvent
{
    public ZGameListenEvent() : base()
    {
    }

    public static ZGameListenEvent<T> Create(ZEventListener listener)
    {
        var evt = ZEventObjectPool.Instance.GetNew<ZGameListenEvent<T>>();
        evt.listener = listener;
        return evt;
    }
}
