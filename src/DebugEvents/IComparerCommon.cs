using System.Collections;
using System.Collections.Generic;

namespace DevCore
{
    /// <summary>
    /// A comparer that orders and tests equality both typed and untyped.
    /// </summary>
    public interface IComparerCommon<T> : IComparer<T>, IEqualityComparer<T>, IComparer, IEqualityComparer
    {
    }
}
