/*
 * Bit flags for column status that can be combined; there is no member with value zero.
 */
using System;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    [Flags]
    public enum DomainTfmColumnStatusFlag
    {
        HasData = 0x0001,
        Saturated = 0x0002,
    }
}
