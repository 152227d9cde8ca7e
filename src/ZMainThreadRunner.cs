/*
 * Queues actions from any thread and runs them on the thread Init was called from, during Update.
 * Calls made on that thread run immediately; others are added to a locked list and drained on the
 * next Update.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class ZMainThreadRunner : Singleton<ZMainThreadRunner>
{
    /// <summary>
    /// Shared across threads and also used as the lock object.
    /// </summary>
    private static List<Action> _pendingActionList = new List<Action>();

    private static List<Action> _copyActionList = new List<Action>();

    private static Thread _mainThread;

    /// <summary>
    /// Volatile flag lets Update skip taking the lock when nothing is queued.
    /// </summary>
    private volatile bool _isNoActionsPending = true;

    public void Init()
    {
        _mainThread = Thread.CurrentThread;
    }

    public void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }

    public void CallInMainThread(Action action)
    {
        if (action == null)
        {
            return;
        }
        // Before Init, _mainThread is null, so every action is queued, even those from the main
        // thread.
        if (Thread.CurrentThread.Equals(_mainThread))
        {
            action();
            return;
        }
        lock (_pendingActionList)
        {
            _pendingActionList.Add(action);
            _isNoActionsPending = false;
        }
    }

    private void Update()
    {
        if (_isNoActionsPending)
        {
            return;
        }
        // Actions are copied out under the lock and run outside it, so they can queue more work
        // without deadlocking. Those new actions run on a later Update, and queued order is kept.
        _copyActionList.Clear();
        lock (_pendingActionList)
        {
            _copyActionList.AddRange(_pendingActionList);
            _pendingActionList.Clear();
            _isNoActionsPending = true;
        }
        for (int i = 0; i < _copyActionList.Count; i++)
        {
            _copyActionList[i]();
        }
        _copyActionList.Clear();
    }
}
