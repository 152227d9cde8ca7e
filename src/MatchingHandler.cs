/// <summary>
/// The network handler while a match is being set up; it shows the waiting dialog as the default
/// handler does.
/// </summary>
internal class MatchingHandler : DefaultHandler
{
    public MatchingHandler(ZGameEventComponent ec) : base(ec)
    {
    }
}
