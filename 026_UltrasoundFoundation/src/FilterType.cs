/*
 * Filter choice: none, low-pass, band-pass or high-pass.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }
}
