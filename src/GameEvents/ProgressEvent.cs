/*
 * Declares ProgressEvent, an event with no fields that signals by its type alone.
 */
namespace GameEvents
{
    public class ProgressEvent : ZGameEventBase<ProgressEvent> { }
}
