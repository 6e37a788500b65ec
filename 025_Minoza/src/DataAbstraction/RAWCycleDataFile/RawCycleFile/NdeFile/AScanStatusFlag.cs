/*
 * Combinable bit flags recording whether an A-scan HasData, Saturated or NoSynchro.
 */
using System;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    [Flags]
    public enum AScanStatusFlag
    {
        HasData = 1,
        Saturated = 2,
        NoSynchro = 4
    }
}
