/*
 * Two values, Single as 0 and Dual as 1; unset fields read Single.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.Enums
{
    public enum ProbeType
    {
        Single,
        Dual
    }
}
