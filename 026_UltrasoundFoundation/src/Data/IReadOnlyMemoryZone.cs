/*
 * Read-only view of a zone of struct items: count against capacity with empty, full and
 * has-capacity states, an IndexRange, element access, read-only sub-zones, and copies out to
 * zones, typed arrays or bytes.
 */
using System;
using System.Collections.ObjectModel;
using BaseUtil.Net.Data;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IReadOnlyMemoryZone")]
    public interface IReadOnlyMemoryZone<T> : IEquatable<IReadOnlyMemoryZone<T>>, IEquatable<T[]>, IComparable<IReadOnlyMemoryZone<T>>
        where T : struct
    {
        int Count { get; }
        
        int Capacity { get; }

        bool HasCapacity { get; }

        bool IsEmpty { get; }

        bool IsFull { get; }

        IndexRange IndexRange { get; }

        T At(int zeroBasedIndex);

        T this[int zeroBasedIndex] { get; }

        T First();

        T Last();

        IReadOnlyMemoryZone<T> CreateReadOnlySubMemoryZone(int first, int count);

        int CopyTo(IMemoryZone<T> destination);

        /// <summary>
        /// The array copies default the destination offset to zero, so a call that leaves it out
        /// writes from the start of the array.
        /// </summary>
        int CopyTo(T[] destination, int destinationOffset = 0);

        int CopyTo(byte[] destination, int destinationOffset = 0);

        int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0);

        int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0);

        ReadOnlyCollection<T> ReadOnlyMemory();

        /// <summary>
        /// These three global index members carry their own Obsolete marks on top of the one on the
        /// interface.
        /// </summary>
        [Obsolete("To be moved to implementation")]
        int MemoryFirstGlobalIndex { get; }

        [Obsolete("To be moved to implementation")]
        int MemoryLastGlobalIndex { get; }

        [Obsolete("To be moved to implementation")]
        int MemoryEndGlobalIndex { get; }
    }
}
