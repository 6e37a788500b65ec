/*
 * Checks whether the B-scan in the GPU is up to date, against an index position or a map of
 * context ids.
 */
using System.Collections.Generic;

namespace Minoza.Model.Playback
{
    internal interface IDataInGpu
    {
        bool IsBscanInGpuUpToDate (double currentIndexPosition);
        bool IsBscanInGpuUpToDate (IReadOnlyDictionary<uint, uint> contextIds);
    }
}
