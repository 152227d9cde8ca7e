/*
 * Defines two listener kinds. One wraps a callback that receives a T event. The other wraps a
 * producer of T events and is keyed under ZGameListenEvent<T>, the type Listen sends when a T
 * listener is added.
 */
using UnityEngine;

public class ZEventListenerForEvent<T> : ZEventListener where T : ZGameEvent
{
    public delegate void EventDelegate(T e);
    EventDelegate _delegate;

    public ZEventListenerForEvent(EventDelegate del)
    {
        _delegate = del;
    }

    public override System.Type eventType
    {
        get { return typeof(T); }
    }

    public override void CallDelegate(ZGameEvent e)
    {
        // The cast throws if given an event of another type; a null event casts to null.
        _delegate((T)e);
    }
}

public class ZEventListenerObserve<T> : ZEventListener where T : ZGameEvent
{
    public delegate T EventDelegate();
    EventDelegate _delegate;

    public ZEventListenerObserve(EventDelegate del)
    {
        _delegate = del;
    }

    public override System.Type eventType
    {
        get { return typeof(ZGameListenEvent<T>); }
    }

    public override ZGameEvent GetEvent()
    {
        // ObserveListen calls this right after registration; a null result means nothing is sent.
        ZGameEvent e = _delegate();
        return e;
    }
}
