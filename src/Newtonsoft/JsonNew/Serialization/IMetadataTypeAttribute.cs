/*
 * Attribute contract exposing a single Type through MetadataClassType.
 */
using System;

namespace Newtonsoft.JsonNew.Serialization
{
    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }
}
