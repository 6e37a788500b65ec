/*
 * Sizing choices numbered from zero, so an unset field means None.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.Enums
{
    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing
    }
}
