/*
 * Three symmetry choices numbered 0 to 2; Symmetric is the default.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.Enums
{
    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    }
}
