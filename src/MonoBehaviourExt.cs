using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExt
{
    /// <summary>
    /// Runs the action after the given seconds of game time, while the behaviour is active.
    /// </summary>
    public static Coroutine Delay(this MonoBehaviour mb, float seconds, Action action)
    {
        return mb.StartCoroutine(DelayRoutine(seconds, action));
    }

    private static IEnumerator DelayRoutine(float seconds, Action action)
    {
        // Even no delay waits for the next frame, as a coroutine's WaitForSeconds(0) does.
        yield return new WaitForSeconds(seconds);
        if (action != null)
        {
            action();
        }
    }
}
