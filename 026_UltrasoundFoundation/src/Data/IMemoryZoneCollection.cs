/*
 * Writable set of memory zones built on the read-only collection: zones are listed both as
 * discrete entries and as adjacent groupings, and data is loaded across them from zones, typed
 * arrays or raw bytes, by ordinary or pinned copies.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IMemoryZoneCollection")]
    public interface IMemoryZoneCollection<T> : IReadOnlyMemoryZoneCollection<T>
    where T : struct
    {
        IList<IMemoryZone<T>> DiscreteMemoryZones { get; }

        IList<IMemoryZone<T>> AdjacentsMemoryZones { get; }

        void FillAllZones(T value);

        /// <summary>
        /// Zones are added one at a time.
        /// </summary>
        void Add(IMemoryZone<T> zone);
        
        int CopyFrom(IReadOnlyMemoryZone<T> source);

        int CopyFrom(T[] source);

        int CopyFrom(T[] source, int sourceOffset, int sourceCount);

        int CopyFrom(byte[] source);

        int CopyFrom(byte[] source, int sourceOffset, int sourceCount);

        int UnsafeCopyFromPinned(T[] pinnedSource);

        int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount);

        int UnsafeCopyFromPinned(byte[] pinnedSource);

        int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount);
    }
}
