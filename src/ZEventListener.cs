/*
 * Base for listeners held by dispatchers. It carries the event type used as the dispatcher key and
 * the deleted flag that dispatchers check before delivery.
 */
using System;
using UnityEngine;

public abstract class ZEventListener
{
    protected bool _isDeleted = false;

    public abstract Type eventType { get; }

    public virtual void MarkDeleted()
    {
        _isDeleted = true;
    }

    public virtual bool IsDeleted()
    {
        return _isDeleted;
    }

    /// <summary>
    /// Does nothing by default, and GetEvent returns null; subclasses override the one they use.
    /// </summary>
    public virtual void CallDelegate(ZGameEvent e)
    {

    }

    public virtual ZGameEvent GetEvent()
    {
        return null;
    }
}
