/*
 * Combinable bit flags recording whether a TFM column HasData or is Saturated.
 */
using System;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    [Flags]
    public enum TfmColumnStatusFlag
    {
        HasData = 1,
        Saturated = 2
    }
}
