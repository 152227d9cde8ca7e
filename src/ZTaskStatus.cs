/// <summary>
/// Where a pooled task is: waiting (Todo), handed to an agent (Start), under way (Doing), and how it
/// ended (Done or Error). ZAssetBundleTask.EStatus names the same values.
/// </summary>
public enum ZTaskStatus
{
    Todo,
    Start,
    Doing,
    Done,
    Error,
}
