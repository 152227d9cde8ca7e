/*
 * Non-generic list that also exposes the list object it wraps.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.JsonNew.Utilities
{
    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }
}
