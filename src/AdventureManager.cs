/// <summary>
/// The story's step numbers that are not dialog steps.
/// </summary>
public static class AdventureManager
{
    public enum SPECIAL_STEP
    {
        INVALID = -1,
    }
}
