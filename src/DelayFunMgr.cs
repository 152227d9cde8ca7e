/*
 * Runs queued coroutines at most one per frame, in insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DelayTask
{
    public IEnumerator _c;
    public bool isStart;

    public DelayTask(IEnumerator c, bool start = true)
    {
        _c = c;
        isStart = start;
    }
}

public class DelayFunMgr : Singleton<DelayFunMgr>
{
    Queue<DelayTask> qua = new Queue<DelayTask>();

    public void AddTask(DelayTask task)
    {
        qua.Enqueue(task);
    }

    public void Update()
    {
        // A null or unstarted front task is never dequeued, so it blocks every task behind it.
        if (qua.Count > 0 && qua.Peek() != null && qua.Peek().isStart)
        {
            var task = qua.Dequeue();
            StartCoroutine(task._c);
        }
    }
}
