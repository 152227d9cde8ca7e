using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object's front of the game's event manager. Listeners registered through it are dropped
/// when the object is destroyed.
/// </summary>
public class ZGameEventComponent : MonoBehaviour
{
    private List<ZEventListener> _listeners = new List<ZEventListener>();

    private static ZEventManager Manager
    {
        get { return Singleton<ZEventManager>.Instance; }
    }

    public ZEventListener Listen<T>(ZEventListenerForEvent<T>.EventDelegate callback) where T : ZGameEvent
    {
        ZEventListener listener = Manager.Listen<T>(callback);
        if (listener != null)
        {
            _listeners.Add(listener);
        }
        return listener;
    }

    public void RemoveListener(ZEventListener listener)
    {
        _listeners.Remove(listener);
        Manager.RemoveListener(listener);
    }

    public void Send(ZGameEvent evt)
    {
        Manager.Send(evt);
    }

    public void Send<T>() where T : ZGameEvent
    {
        Manager.Send<T>();
    }

    /// <summary>
    /// Defines a property: a later Listen&lt;T&gt; gets the getter's current value at once.
    /// </summary>
    public ZEventListener DefineProperty<T>(ZEventListenerObserve<T>.EventDelegate getter) where T : ZGameEvent
    {
        ZEventListener listener = Manager.ObserveListen<T>(getter);
        if (listener != null)
        {
            _listeners.Add(listener);
        }
        return listener;
    }

    /// <summary>
    /// Sends the property's current value to its listeners; nothing when it was never defined.
    /// </summary>
    public void NotifyProperty<T>() where T : ZGameEvent
    {
        Manager.Send<ZGameListenEvent<T>>();
    }

    private void OnDestroy()
    {
        ZEventManager manager = Object.FindObjectOfType<ZEventManager>();
        if (manager == null)
        {
            return;
        }
        foreach (ZEventListener listener in _listeners)
        {
            manager.RemoveListener(listener);
        }
        _listeners.Clear();
    }
}
