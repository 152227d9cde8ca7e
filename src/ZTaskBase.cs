using System.Threading;

/// <summary>
/// A task a ZTaskPool hands to its agents. Each task gets a serial id of its own when made; Done is
/// set by the agent once the task has ended (well or not), and the pool then frees that agent.
/// </summary>
public abstract class ZTaskBase
{
    private static int s_Serial;

    protected ZTaskBase(int priority, object userData)
    {
        SerialId = Interlocked.Increment(ref s_Serial);
        Priority = priority;
        UserData = userData;
        Status = ZTaskStatus.Todo;
        Done = false;
    }

    public int SerialId { get; private set; }

    /// <summary>Higher runs first; equal priorities run in the order they were added.</summary>
    public int Priority { get; private set; }

    public object UserData { get; private set; }

    public ZTaskStatus Status { get; set; }

    public bool Done { get; set; }
}
