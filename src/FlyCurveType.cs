/// <summary>
/// The path a flying resource icon takes to its target.
/// </summary>
public enum FlyCurveType
{
    Line,
}
