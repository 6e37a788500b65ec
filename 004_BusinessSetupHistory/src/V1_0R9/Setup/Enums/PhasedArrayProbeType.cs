/*
 * Phased-array probe kinds, numbered from Custom as 0 in declaration order, so inserting a member
 * shifts every later value.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    /// <summary>
    /// Values stop at Immersion3 (7).
    /// </summary>
    public enum PhasedArrayProbeType
    {
        Custom,
        IntegratedWedge,
        AngleBeam1,
        AngleBeam2,
        Contact,
        Immersion1,
        Immersion2,
        Immersion3
    }
}
