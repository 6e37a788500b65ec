/*
 * Lists the beam formation kinds a setup can name, from custom and conventional to sectorial.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Enums
{
    public enum BeamFormationType
    {
        Custom,
        Conventional,
        Linear,
        LinearAtZero,
        CouplingCheck,
        Sectorial,
        Compound,
        TotalFocusingMethod,
        LateralSectorial,
    }
}
