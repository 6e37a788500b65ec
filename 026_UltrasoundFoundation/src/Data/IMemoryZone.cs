/*
 * Writable memory zone of struct items built on the read-only zone: it can set the count and
 * items, add, clear, fill, create writable sub-zones, and load data from zones, typed arrays or
 * raw bytes.
 */
using System;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IMemoryZone")]
    public interface IMemoryZone<T> : IReadOnlyMemoryZone<T>, IEquatable<IReadOnlyMemoryZone<T>>, IEquatable<T[]>, IComparable<IReadOnlyMemoryZone<T>>
        where T : struct
    {
        int Count { get; set; }

        void At(int zeroBasedIndex, T value);

        /// <summary>
        /// Redeclared with new so that the read-only indexer gains a setter.
        /// </summary>
        new T this[int zeroBasedIndex] { get; set; }

        void Add(T value);

        void Clear();

        void Fill(T value);

        IMemoryZone<T> CreateSubMemoryZone(int first, int count);

        int CopyFrom(IReadOnlyMemoryZone<T> source);

        int CopyFrom(T[] source);

        int CopyFrom(T[] source, int sourceOffset, int sourceCount);

        int CopyFrom(byte[] source);

        int CopyFrom(byte[] source, int sourceOffset, int sourceCount);

        /// <summary>
        /// The UnsafeCopyFromPinned overloads take sources named as pinned and mirror the ordinary
        /// CopyFrom overloads.
        /// </summary>
        int UnsafeCopyFromPinned(T[] pinnedSource);

        int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount);

        int UnsafeCopyFromPinned(byte[] pinnedSource);

        int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount);
    }
}
