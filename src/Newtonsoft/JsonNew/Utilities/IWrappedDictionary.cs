/*
 * Non-generic dictionary that also exposes the dictionary object it wraps.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.JsonNew.Utilities
{
    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }
}
