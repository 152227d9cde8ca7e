/*
 * Declares PackItemChanged and PackItemUsed, two events with no fields that signal by type alone.
 */
namespace GameEvents
{
    public class PackItemChanged : ZGameEventBase<PackItemChanged>
    {
    }

    public class PackItemUsed : ZGameEventBase<PackItemUsed>
    {
    }
}
