/*
 * Dispatches events by exact runtime type. The constructor registers event classes found by
 * reflection, Add and Remove attach and detach void callbacks per type, and Do sends one event or
 * drains a type's pool.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class ZGameEventSystem
{
    public delegate void Callback(ZGameEventArgBase argBase);

    private Dictionary<Delegate, Delegate> mEventCallbacks;
    /// <summary>
    /// A null value means the type is registered but has no listeners, and Do then returns without
    /// calling anything.
    /// </summary>
    private Dictionary<Type, Callback> mEvents;

    public ZGameEventSystem()
    {
        mEventCallbacks = new Dictionary<Delegate, Delegate>();
        mEvents = new Dictionary<Type, Callback>();

        Type type = typeof(ZGameEventBase<>);

        Assembly[] ass = AppDomain.CurrentDomain.GetAssemblies();
        for (int i = 0; i < ass.Length; ++i)
        {
            Type[] types = ass[i].GetTypes();

            for (int j = 0; j < types.Length; ++j)
            {
                Type tp = types[j];

                Type baseType = tp;

                // Walks the full base chain, so subclasses of event classes register too. Only
                // assemblies loaded at this point are scanned, and Add registers any missing type
                // it is given.
                while (true)
                {
                    baseType = baseType.BaseType;

                    if (baseType == null)
                        break;

                    if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == type)
                    {
                        mEvents[tp] = null;
                        break;
                    }
                }
            }
        }
    }

    public void Add<T>(Callback callback) where T : ZGameEventBase<T>
    {
        var tp = typeof(T);
        if (!mEvents.ContainsKey(tp))
        {
            mEvents[tp] = null;
        }

        Delegate cb = callback;
        Callback tmp;
        if (mEventCallbacks.ContainsKey(cb))
        {
            // Delegates with the same target and method are equal, so passing the same method
            // again reuses its wrapper, which Remove needs in order to subtract it.
            tmp = (Callback)mEventCallbacks[cb];
        }
        else
        {
            // The wrapper holds no event type, so one callback added for several types shares it.
            tmp = arg => callback(arg);

            mEventCallbacks[cb] = tmp;
        }

        // Adding one callback twice for a type combines it twice, so it runs twice per event.
        mEvents[tp] += tmp;

    }
    public void Remove<T>(Callback callback) where T : ZGameEventBase<T>
    {
        Callback tmp;
        Delegate cb = callback;
        // Deletes pooled T instances whose mRefCount is 0 before unsubscribing.
        ZGameEventBase<T>.Pool.Delete(t =>
        {
            return t.mRefCount.Value == 0;
        });

        // Throws KeyNotFoundException if the callback was never added. Removing the last wrapper
        // leaves null, which keeps the type registered.
        tmp = (Callback)mEventCallbacks[cb];
        mEvents[typeof(T)] -= tmp;
    }

    public void Do(ZGameEventArgBase arg)
    {
        Callback cb;
        var tp = arg.GetType();
        if (!mEvents.TryGetValue(tp, out cb))
        {
            return;
        }

        // Listeners run synchronously in the order they were added. A subclass event never reaches
        // listeners of its base type.
        if (cb != null)
            cb(arg);
    }

    public void Do<T>() where T : ZGameEventBase<T>
    {
        var tp = typeof(T);
        Callback cb;

        if (!mEvents.TryGetValue(tp, out cb))
            return;

        if (cb != null)
        {
            T arg = null;
            // Calls Get until it returns null, sending each instance, then calls Reset. With no
            // listeners, nothing is taken from the pool.
            while ((arg = ZGameEventBase<T>.Pool.Get()) != null)
            {
                cb(arg);
            }

            ZGameEventBase<T>.Pool.Reset();
        }
    }
}
