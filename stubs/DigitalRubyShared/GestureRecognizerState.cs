// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) GestureRecognizerState.
namespace DigitalRubyShared
{
    /// <summary>
    /// A gesture waits in Possible; it is Began when its touches pass its threshold, Executing on
    /// each change after that, and Ended when its touches lift (then Possible again). Failed is a
    /// try that came to nothing.
    /// </summary>
    public enum GestureRecognizerState
    {
        Possible,
        Began,
        Executing,
        Ended,
        Failed
    }
}
