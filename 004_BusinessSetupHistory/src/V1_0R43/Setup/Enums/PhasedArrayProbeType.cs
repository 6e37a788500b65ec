/*
 * Ten probe kinds numbered 0 to 9 in declared order; Custom is 0 and the default.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.Enums
{
    public enum PhasedArrayProbeType
    {
        Custom,
        IntegratedWedge,
        AngleBeam1,
        AngleBeam2,
        Contact,
        Immersion1,
        Immersion2,
        Immersion3,
        Dual,
        SpotWeld
    }
}
