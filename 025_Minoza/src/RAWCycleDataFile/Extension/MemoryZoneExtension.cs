using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using BaseUtil.Net.MemoryZone;

namespace Minoza.RAWCycleDataFile.Extension;

/// <summary>
/// Describes how a memory zone collection is split into zones, so the same split can be rebuilt
/// from one block when it is read back.
/// </summary>
internal static class MemoryZoneExtension
{
    /// <summary>
    /// Repeat zones in a row that each hold Count items out of Capacity.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ConsecutiveCount
    {
        public static readonly int StaticSizeOf = Unsafe.SizeOf<ConsecutiveCount>();

        public uint Count;
        public uint Capacity;
        public uint Repeat;
    }

    /// <summary>
    /// Walks the zones in order and groups the ones in a row that have the same count and
    /// capacity, e.g. zones of 4/4, 4/4, 2/4 give (4, 4, x2) then (2, 4, x1).
    /// </summary>
    internal static IEnumerable<ConsecutiveCount> ComputeConsecutivesCounts<T>(this IReadOnlyMemoryZoneCollection<T> zones) where T : struct
    {
        var result = new List<ConsecutiveCount>();
        foreach (var zone in zones.DiscreteReadOnlyMemoryZones)
        {
            int last = result.Count - 1;
            if (last >= 0 && result[last].Count == (uint)zone.Count && result[last].Capacity == (uint)zone.Capacity)
            {
                var run = result[last];
                run.Repeat++;
                result[last] = run;
            }
            else
            {
                result.Add(new ConsecutiveCount { Count = (uint)zone.Count, Capacity = (uint)zone.Capacity, Repeat = 1 });
            }
        }
        return result;
    }
}
