/*
 * Routes events by their exact runtime type to one dispatcher per type, created on the first
 * listen. Listen registers a callback, then sends a ZGameListenEvent<T> carrying the new listener.
 * ObserveListen registers under that listen-event type and immediately sends whatever its producer
 * returns. Send hands each event to the matching dispatcher, then returns it to the shared object
 * pool, where GetNew may give the same instance out again.
 */
using System;
using System.Collections.Generic;
using ZUnityFramework.Runtime.Core.Event;

public class ZEventManager : Singleton<ZEventManager>
{
    //key:event type, value dispatcher
    private Dictionary<Type, ZEventDispatcher> _dispatchers = new Dictionary<Type, ZEventDispatcher>();

    public ZEventListener Listen<T>(ZEventListenerForEvent<T>.EventDelegate callback) where T : ZGameEvent
	{
		if (callback == null)
			return null;

		ZEventListener eventListener = new ZEventListenerForEvent<T>(callback);

		ZEventDispatcher dispatcher;
		// The dispatcher kind is fixed by whichever call creates it first: ZNormalEventDispatcher
		// here, ZObserveEventDispatcher in ObserveListen.
		if (!_dispatchers.TryGetValue (eventListener.eventType, out dispatcher)) {
            dispatcher = new ZNormalEventDispatcher(eventListener.eventType);
			_dispatchers.Add (eventListener.eventType, dispatcher);
		}
		dispatcher.AddListener (eventListener);

        //发送监听事件
        ZGameListenEvent<T> evt = ZGameListenEvent<T>.Create(eventListener);
        // This event's type is ZGameListenEvent<T>, the key under which ObserveListen<T> registers
        // its dispatcher.
        Send(evt);

        return eventListener;
	}

    public ZEventListener ObserveListen<T>(ZEventListenerObserve<T>.EventDelegate callback) where T : ZGameEvent
    {
        if (callback == null)
            return null;

        ZEventListener eventListener = new ZEventListenerObserve<T>(callback);

        ZEventDispatcher dispatcher;
        if (!_dispatchers.TryGetValue(eventListener.eventType, out dispatcher))
        {
            dispatcher = new ZObserveEventDispatcher(eventListener.eventType, this);
            _dispatchers.Add(eventListener.eventType, dispatcher);
        }
        dispatcher.AddListener(eventListener);

        // The producer is asked at once, and its T event goes to any T listeners already
        // registered.
        ZGameEvent evt = eventListener.GetEvent();
        if (evt != null)
        {
            Send(evt);
        }
        return eventListener;
    }

    /** Removes a previously registered listener. */
    public void RemoveListener(ZEventListener listener)
    {
        if (listener == null)
            return;

        ZEventDispatcher dispatcher;
        if (_dispatchers.TryGetValue(listener.eventType, out dispatcher))
        {
            // Listeners whose type has no dispatcher are ignored; during a dispatch the dispatcher
            // only flags them.
            dispatcher.RemoveListener(listener);
        }
    }

    /** Sends a ZGameEvent to registered listeners. */
    public void Send(ZGameEvent gameEvent)
    {
        if (gameEvent == null)
            return;

        ZEventDispatcher dispatcher;
        // The lookup uses the exact runtime type, so listeners of a base event type do not receive
        // subclass events.
        if (_dispatchers.TryGetValue(gameEvent.GetType(), out dispatcher))
        {
            dispatcher.dispatch(gameEvent);
        }

        // The event is freed even when no dispatcher exists for it.
        ZEventObjectPool.Instance.Free(gameEvent);
    }

    public void Send<T>() where T : ZGameEvent
    {
        Type evtType = typeof(T);
        ZEventDispatcher dispatcher;
        if (_dispatchers.TryGetValue(evtType, out dispatcher))
        {
            // Dispatches null, and nothing is returned to the pool.
            dispatcher.dispatch(null);
        }
    }

    public void RemoveAllListenersForEvent(ZGameEvent gameEvent)
    {
        if (gameEvent == null)
            return;
        ZEventDispatcher dispatcher;
        if (_dispatchers.TryGetValue(gameEvent.GetType(), out dispatcher))
        {
            // The dispatcher stays in the map, only emptied, so later listens reuse it.
            dispatcher.Clear();
        }
    }
}
