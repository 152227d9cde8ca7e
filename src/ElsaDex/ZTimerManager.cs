/*
 * Schedules a timed callback by adding a LoopedCallback component to a game object and starting
 * it; the instance overload uses the manager's own object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ElsaDex
{
    public class ZTimerManager : Singleton<ZTimerManager>
    {

        public LoopedCallback ScheduleTimedCallback(float timeInterval, Func<bool> action)
        {
            return ScheduleTimedCallback(gameObject, timeInterval, action);
        }

        public static LoopedCallback ScheduleTimedCallback(GameObject go, float timeInterval, Func<bool> action)
        {
            // Each call adds a separate component, even when the object already has one.
            LoopedCallback looped = go.AddComponent<LoopedCallback>();
            looped.ScheduleTimedCallback(timeInterval, action);
            return looped;
        }
    }
}
