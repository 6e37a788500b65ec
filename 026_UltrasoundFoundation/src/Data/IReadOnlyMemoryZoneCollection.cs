/*
 * Read-only set of memory zones seen both as discrete zones and as adjacent groupings, with total
 * count and capacity and copies out to a zone, a typed array or bytes.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IReadOnlyMemoryZoneCollection")]
    public interface IReadOnlyMemoryZoneCollection<T>
        where T : struct
    {
        IReadOnlyList<IReadOnlyMemoryZone<T>> DiscreteReadOnlyMemoryZones { get; }

        IReadOnlyList<IReadOnlyMemoryZone<T>> AdjacentsReadOnlyMemoryZones { get; }

        int TotalCount { get; }
        int TotalCapacity { get; }

        int CopyTo(IMemoryZone<T> destination);
        /// <summary>
        /// The array copies default the destination offset to zero.
        /// </summary>
        int CopyTo(T[] destination, int destinationOffset = 0);
        int CopyTo(byte[] destination, int destinationOffset = 0);
        int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0);
        int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0);
    }
}
