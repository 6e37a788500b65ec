/*
 * Marks a value as either amplitude data or position data.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum DataType
    {
        Amplitude,
        Position
    }
}
