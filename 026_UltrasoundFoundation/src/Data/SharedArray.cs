/*
 * Owns one backing array and hands out consecutive slices of it: each IMappable asks for a number
 * of items, receives the array plus the IndexRange it may use, and the next free offset advances.
 * Copy methods read the mapped area out by single ranges or by collections of ranges, and CopyFrom
 * writes only inside it. Clear and Resize both restart the mapping, but only Resize replaces the
 * array.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Minoza.Foundation.Collections;

namespace UltrasoundFoundation.Data
{
    [Obsolete("This class has been moved to BaseUtil.Net. Use BaseUtil.Net.Memoryzone.SharedArray instead.")]
    public class SharedArray<T> : IEquatable<SharedArray<T>>, IEquatable<T[]> where T : struct
    {
        public static int SizeOfItem = Marshal.SizeOf(default(T));

        /// <summary>
        /// Left null until Resize runs, so a default-constructed instance reports a capacity of 0.
        /// </summary>
        internal T[] _items;
        /// <summary>
        /// Index of the first unmapped item; every item before it has been handed out, which makes
        /// it the mapped count.
        /// </summary>
        private int _nextAvailableOffset;

        public int Capacity
        {
            get { return _items == null ? 0 : _items.Length; }
        }

        public int MappedCount
        {
            get { return _nextAvailableOffset; }
        }

        public int MappableCapacity
        {
            get { return Capacity - MappedCount; }
        }

        public SharedArray()
        {
        }

        public SharedArray(int capacity) : this()
        {
            Resize(capacity);
        }

        public void Clear()
        {
            // Item values are kept; only the mapping restarts at 0, so the next Map hands out
            // slots that earlier mappables still reference.
            _nextAvailableOffset = 0;
        }

        public void Resize(int capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentException("Capacity must be positive non null integer.");
            }

            // A new array replaces the old one, so prior contents are lost and earlier mappables
            // keep the old array.
            _items = new T[capacity];
            Clear();
        }

        // For a mappable to get an array.
        public interface IMappable
        {
            // Number of items to map.
            int CountToMap { get; }

            // Function that the mappable will use to get the portion of the shared array it needs.
            void Map(T[] sourceArray, IndexRange indexRange);
        }

        // For a shared array to map a mappable.
        public IndexRange Map(IMappable mappable)
        {
            int countToMap = mappable.CountToMap;

            // A request for zero or fewer items maps nothing and does not call the mappable.
            if (countToMap <= 0)
            {
                return IndexRange.Empty;
            }

            if (countToMap > MappableCapacity)
            {
                throw new InvalidOperationException(string.Format("Mappable capacity exceeded : mapped count : {0}, expected count : {1}, mappable capacity : {2}.",
                                                                    MappedCount, countToMap, MappableCapacity));
            }

            // For example, with capacity 100 and 30 items mapped, a request for 20 receives the
            // range starting at 30 with 20 items, after which MappedCount is 50 and
            // MappableCapacity 50.
            var indexRange = new IndexRange();
            indexRange.Fill(_nextAvailableOffset, countToMap);
            mappable.Map(_items, indexRange);
            _nextAvailableOffset += countToMap;

            return indexRange;
        }

        public int CopyTo(T[] destination, IndexRangeCollection indexRanges)
        {
            return CopyTo(destination, 0, indexRanges);
        }

        public int CopyTo(SharedArray<T> destination, IndexRangeCollection indexRanges)
        {
            // Writes into the destination's array from index 0, regardless of what is mapped
            // there.
            return CopyTo(destination._items, 0, indexRanges);
        }

        public int CopyTo(T[] destination, int destinationOffset, IndexRangeCollection indexRanges)
        {
            int copiedCount = 0;
            // Ranges are written back to back: ranges of 4 and 6 items from offset 0 fill
            // destination indexes 0 to 3 and 4 to 9, and 10 is returned.
            foreach (var indexRange in indexRanges)
            {
                copiedCount += CopyTo(destination, destinationOffset, indexRange);
                destinationOffset += indexRange.Count;
            }
            return copiedCount;
        }

        public int CopyTo(SharedArray<T> destination)
        {
            // Covers the whole mapped area, from index 0 to MappedCount - 1.
            return CopyTo(destination, new IndexRange(0, MappedCount - 1));
        }

        public int CopyTo(SharedArray<T> destination, IndexRange indexRange)
        {
            return CopyTo(destination._items, 0, indexRange);
        }

        public int CopyTo(T[] destination, int destinationOffset)
        {
            return CopyTo(destination, destinationOffset, new IndexRange(0, MappedCount - 1));
        }

        public int CopyTo(T[] destination, IndexRange indexRange)
        {
            return CopyTo(destination, 0, indexRange);
        }

        public int CopyTo(T[] destination, int destinationOffset, IndexRange indexRange)
        {
            // Only the range's Count is compared with MappedCount, not where the range starts.
            if (indexRange.Count > MappedCount)
            {
                throw new ArgumentOutOfRangeException("Trying to copy unmapped indexes.");
            }

            _items.CopyTo(indexRange.First, destination, destinationOffset, indexRange.Count, SizeOfItem);
            return indexRange.Count;
        }

        public void CopyFrom(T[] source, IndexRange indexRange)
        {
            // The source must fill the range exactly; a 5-item array for a 6-item range throws.
            if (source.Length != indexRange.Count)
            {
                throw new InvalidOperationException("Trying to copy an array of a different size than index range");
            }

            CopyFrom(source, indexRange.First);
        }

        public void CopyFrom(T[] source, int offset)
        {
            // The write must fall inside the mapped area: with 50 items mapped, offset 45 accepts
            // 5 items and rejects 6.
            if ((offset + source.Length) > MappedCount || offset < 0)
            {
                throw new InvalidOperationException("Trying to copy to an unmapped area.");
            }
            source.CopyTo(0, _items, offset, source.Length, SizeOfItem);
        }


        #region interface implementations

        public override int GetHashCode()
        {
            // Uses the capacity and mapped count, which Equals also compares.
            return unchecked(Capacity * 397) ^ _nextAvailableOffset;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SharedArray<T>);
        }

        /// <summary>
        /// Equal when capacity and mapped count match and the backing arrays hold the same items
        /// over their whole length, including slots beyond the mapped count.
        /// </summary>
        public bool Equals(SharedArray<T> other)
        {
            if (other == null)
                return false;

            // If all is the same, short on the first test.
            if (ReferenceEquals(this, other))
                return true;

            // Else, do the full comparison
            if (Capacity.Equals(other.Capacity) &&
                MappedCount.Equals(other.MappedCount) &&
                (Capacity == 0 || _items.SequenceEqual(other._items)))
                return true;

            return false;
        }

        public bool Equals(T[] other)
        {
            if (other == null) { return false; }

            // other must have MappedCount items, and SequenceEqual then compares it with the whole
            // backing array, so a match also needs the array to be fully mapped.
            return other.Length.Equals(MappedCount) &&
                    (_items == null || _items.SequenceEqual(other));
        }

        #endregion interface implementations
    }
}
