/*
 * Wave is Shear at value zero or Longitudinal at one.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup.Enums
{
    public enum WaveType
    {
        Shear,
        Longitudinal
    }
}
