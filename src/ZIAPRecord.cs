/// <summary>
/// A verified purchase as the store reports it: whether it is the product's first purchase and
/// whether it came back through a restore.
/// </summary>
public class ZIAPRecord
{
    public bool IsFirst { get; set; }

    public bool IsRestoring { get; set; }
}
