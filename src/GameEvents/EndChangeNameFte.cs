/*
 * Declares EndChangeNameFte, an event with no fields that signals by its type alone.
 */
namespace GameEvents
{
    public class EndChangeNameFte : ZGameEventBase<EndChangeNameFte>
    {
        public EndChangeNameFte() { }
    }
}
