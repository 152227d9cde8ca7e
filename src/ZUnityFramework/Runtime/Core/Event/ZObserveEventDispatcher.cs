/*
 * Dispatcher for observation events. For each listener it takes that listener's own event, then
 * either calls the observed event's registered listener with it or, when none is registered, sends
 * it through the event manager.
 */
using System;

namespace ZUnityFramework.Runtime.Core.Event
{
    /// <summary>
    /// 观察者事件接收事件派发者
    /// </summary>
    internal class ZObserveEventDispatcher : ZEventDispatcher
    {
        private ZEventManager _eventManager;

        public ZObserveEventDispatcher(Type eventType,  ZEventManager eventManager) : base(eventType)
        {
            _eventManager = eventManager;
        }

        protected override void HandleListener(ZGameEvent gameEvent, ZEventListener listener)
        {
            // This is a direct cast, so an event of another type throws here; the null check below
            // covers only a null event.
            ZGameListenEvent observeGameEvent = (ZGameListenEvent) gameEvent;
            ZGameEvent ownerEvent = listener.GetEvent();

            //Event应该Fire给谁
            if (observeGameEvent == null || observeGameEvent.listener == null)
            {
                _eventManager.Send(ownerEvent); //观察者本身事件处理器均没有被注册, Fire给自己
            }
            else
            {
                observeGameEvent.listener.CallDelegate(ownerEvent); //观察者本身事件处理器已经被注册, Fire给它们
            }
        }
    }
}
