/*
 * Axis kinds: amplitude, ultrasound, scan, angle, Vpa and index.
 */
using System;

namespace UltrasoundFoundation.Enums
{
    [Obsolete("Should be moved to specific components (DataLayer does not have a VPA axis)")]
    public enum Axis
    {
        Amplitude,
        Ultrasound,
        Scan,
        Angle,
        Vpa,
        Index
    }
}
