/*
 * Gate event taken either at a crossing or at a peak.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum GateEventType
    {
        Crossing,
        Peak
    }
}
