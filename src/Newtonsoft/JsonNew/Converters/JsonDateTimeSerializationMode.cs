using System;

namespace Newtonsoft.JsonNew.Converters
{
    /// <summary>
    /// Specifies the mode used to serialize <see cref="DateTime"/> and <see cref="DateTimeOffset"/> objects.
    /// </summary>
    public enum JsonDateTimeSerializationMode
    {
        /// <summary>
        /// Values are explicit, so reordering the members leaves stored numbers unchanged.
        /// </summary>
        Local = 0,
        Utc = 1,
        Unspecified = 2,
        RoundtripKind = 3,
    }
}
