/*
 * Wraps ZUiEventListener click and value-change payloads as events, each with one data field and
 * no factory.
 */
using UnityEngine.EventSystems;

namespace GameEvents
{
    public class UiItemClicked : ZGameEventBase<UiItemClicked>
    {
        public ZUiEventListener.C2SItemClicked data;
    }

    public class UiItemValueChanged : ZGameEventBase<UiItemValueChanged>
    {
        public ZUiEventListener.C2SItemValueChanged data;
    }
}
