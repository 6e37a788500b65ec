/*
 * Curve family choices; ASME is zero, so None is not the default value.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup.Enums
{
    public enum CurveFamilyType
    {
        ASME,
        JIS,
        Custom,
        None
    }
}
