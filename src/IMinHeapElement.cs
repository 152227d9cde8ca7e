/// <summary>
/// An element of ZMinHeap: a negative Compare result puts this element before the other.
/// </summary>
public interface IMinHeapElement
{
    int Compare(IMinHeapElement other);
}
