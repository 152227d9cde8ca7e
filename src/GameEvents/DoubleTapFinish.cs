/*
 * Declares DoubleTapFinish, an event with no fields that signals by its type alone.
 */
using UnityEngine;

namespace GameEvents
{
    public class DoubleTapFinish : ZGameEventBase<DoubleTapFinish>
    {
        public DoubleTapFinish() { }
    }
}
