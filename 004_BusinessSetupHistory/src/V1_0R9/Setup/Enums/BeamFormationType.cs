/*
 * Six beam formation kinds. Custom is 0, so it is the default value.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        Sectorial,
        Compound,
        TotalFocusingMethod
    }
}
