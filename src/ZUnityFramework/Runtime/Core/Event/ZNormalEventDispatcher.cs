/*
 * Dispatcher for plain events: each listener's delegate is called directly with the event being
 * dispatched.
 */
using System;

namespace ZUnityFramework.Runtime.Core.Event {
    /// <summary>
    /// 普通事件接收事件派发者
    /// </summary>
    internal class ZNormalEventDispatcher : ZEventDispatcher {
        public ZNormalEventDispatcher(Type eventType) : base(eventType) {
        }

        protected override void HandleListener(ZGameEvent gameEvent, ZEventListener listener) {
            listener.CallDelegate(gameEvent);
        }
    }
}
