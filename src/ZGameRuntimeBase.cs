/*
 * Singleton runtime that creates logic components on child GameObjects named after their type, and
 * keeps the ones created inactive in a type-keyed dictionary for lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZGameRuntimeBase<C> : Singleton<C> where C : ZGameRuntimeBase<C>
{
    protected Dictionary<System.Type, ZLogicBase> _logics = new Dictionary<Type, ZLogicBase>();

    public ZGameRuntimeBase()
    {
    }

    /// <summary>
    /// The child is not stored in _logics, so GetLogic cannot return it.
    /// </summary>
    protected Logic AddLogic<Logic>() where Logic : ZLogicBase
    {
        var go = new GameObject(typeof(Logic).Name);
        go.transform.SetParent(transform);
        return go.AddComponent<Logic>();
    }

    protected Component AddLogicInactive(Type type)
    {
        var go = new GameObject(type.Name);
        go.transform.SetParent(transform);
        go.SetActive(false);
        var logic = go.AddComponent(type) as ZLogicBase;
        // Adding the same type again replaces the entry, while the earlier child object stays.
        _logics[type] = logic;
        return logic;
    }

    public T GetLogic<T>() where T : ZLogicBase
    {
        // Matches the exact type only, and returns null when it is absent.
        if (_logics.ContainsKey(typeof(T)))
            return _logics[typeof(T)] as T;

        return null;
    }
}
