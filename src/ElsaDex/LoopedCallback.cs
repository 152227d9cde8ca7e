using System;
using UnityEngine;

namespace ElsaDex
{
    /// <summary>
    /// Calls its action every interval while the action returns false; once it returns true, removes itself.
    /// </summary>
    public class LoopedCallback : MonoBehaviour
    {
        private float _interval;
        private float _elapsed;
        private Func<bool> _action;

        public void ScheduleTimedCallback(float timeInterval, Func<bool> action)
        {
            _interval = timeInterval;
            _elapsed = 0f;
            _action = action;
        }

        private void Update()
        {
            if (_action == null)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < _interval)
            {
                return;
            }
            _elapsed -= _interval;
            if (_action())
            {
                _action = null;
                Destroy(this);
            }
        }
    }
}
