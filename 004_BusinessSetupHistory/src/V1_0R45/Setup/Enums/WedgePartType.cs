/*
 * Wedge part shapes a V1_0R45 setup can record; Flat is the zero default.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Enums
{
    public enum WedgePartType
    {
        Flat,
        AxialOutsideDiameter,
        CircumferentialOutsideDiameter,
        AxialInsideDiameter,
        CircumferentialInsideDiameter
    }
}
