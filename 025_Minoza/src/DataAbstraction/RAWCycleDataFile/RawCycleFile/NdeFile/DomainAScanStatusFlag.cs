/*
 * Bit flags for A-scan status that can be combined; the zero value means no data.
 */
using System;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    [Flags]
    public enum DomainAScanStatusFlag
    {
        NoData = 0x0000,
        HasData = 0x0001,
        Saturated = 0x0002,
        NoSynchro = 0x0004,
    }
}
