/*
 * Holds the listeners for one event type and hands each event to them through the subclass's
 * HandleListener. A nesting counter allows listeners to be removed while a dispatch, possibly
 * re-entrant, is running. In that case removal only marks the listener, and the outermost dispatch
 * removes marked listeners afterwards.
 */
using System;
using System.Collections.Generic;

internal abstract class ZEventDispatcher
{
    public Type eventType;
    public List<ZEventListener> listeners = new List<ZEventListener>();
    public int dispactchingLevel = 0;

    public ZEventDispatcher(Type eventType)
    {
        this.eventType = eventType;
    }

    public void AddListener(ZEventListener listener)
    {
        listeners.Add(listener);
    }

    protected abstract void HandleListener(ZGameEvent gameEvent, ZEventListener listener);

    public void dispatch(ZGameEvent gameEvent)
    {
        // dispatch
        dispactchingLevel++;
        // The loop starts at the count taken before the pass, so listeners added during it are not
        // called. Marked listeners are skipped.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            var listener = listeners[i];
            if (!listener.IsDeleted())
            {
                HandleListener(gameEvent, listener);
            }
        }
        dispactchingLevel--;
        // A nested dispatch returns here and leaves the sweep to the outer pass.
        if (dispactchingLevel > 0)
        {
            return;
        }

        // Only the outermost pass sweeps the listeners marked during the passes, so an outer
        // pass's index stays valid.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            var listener = listeners[i];
            if (listener.IsDeleted())
            {
                listeners.RemoveAt(i); // see remove listener
            }
        }
    }

    public void RemoveListener(ZEventListener listener)
    {
        // Outside any dispatch the listener leaves the list at once. Inside one it is only
        // flagged, so the indices of running loops stay valid.
        if (dispactchingLevel <= 0)
        {
            listeners.Remove(listener);
        }
        else
        {
            listener.MarkDeleted();
        }
    }

    public void Clear()
    {
        // Every listener is flagged first, so a dispatch in progress skips them for the rest of
        // its pass.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].MarkDeleted();
        }
        // During a dispatch the outermost pass's sweep empties the list.
        if (dispactchingLevel <= 0)
        {
            listeners.Clear();
        }
    }
}
