/*
 * Two values, Normal as 0 and Reverse as 1; unset fields read Normal.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.Enums
{
    public enum ProbeOrientation
    {
        Normal,
        Reverse
    };
}
