using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Minoza.Foundation.Collections;

namespace BaseUtil.Net.MemoryZone
{
    /// <summary> An array whose consecutive areas are reserved for mappables. </summary>
    ///
    /// <typeparam name="T"> Generic type parameter. </typeparam>
    public class SharedArray<T> : IEquatable<SharedArray<T>>, IEquatable<T[]> where T : struct
    {

        /// <summary> Gets the size of the item. </summary>
        ///
        /// <value> The size of the item. </value>
        public static int  SizeOfItem      = Marshal.SizeOf(default(T));

        /// <summary>
        /// Backing store handed out directly to mappables through IMappable.Map, so writes by
        /// mappables land in this array.
        /// </summary>
        internal T[] _items;

        /// <summary>
        /// Bump-pointer offset: areas are reserved in order and never freed one at a time; only
        /// Clear or Resize resets it.
        /// </summary>
        private int  _nextAvailableOffset;

        /// <summary> Gets the capacity. </summary>
        ///
        /// <value> The capacity. </value>
        public int Capacity => _items?.Length ?? 0;

        /// <summary> Gets the number of mapped. </summary>
        ///
        /// <value> The number of mapped. </value>
        public int MappedCount => _nextAvailableOffset;

        /// <summary> Gets the size of the mappable capacity. </summary>
        ///
        /// <value> The mappable capacity. </value>
        public int MappableCapacity => Capacity - MappedCount;

        /// <summary> Initializes a new instance of the SharedArray class. </summary>
        public SharedArray()
        {
        }

        /// <summary> Initializes a new instance of the SharedArray class. </summary>
        ///
        /// <param name="capacity"> The capacity. </param>
        public SharedArray(int capacity) : this()
        {
            // Throws on a non-positive capacity; the parameterless constructor leaves _items null
            // and Capacity 0.
            Resize(capacity);
        }

        /// <summary> Releases all mapped areas. </summary>
        public void Clear()
        {
            // Only rewinds the offset; the data stays in the array, and areas already given to
            // mappables still alias it.
            _nextAvailableOffset = 0;
        }

        /// <summary> Resize. </summary>
        ///
        /// <exception cref="ArgumentException"> Thrown when one or more arguments have unsupported or
        ///                                      illegal values. </exception>
        ///
        /// <param name="capacity"> The capacity. </param>
        public void Resize(int capacity)
        {
            // Zero and negative capacities are rejected.
            if (!(capacity > 0))
            {
                throw new ArgumentException("Capacity must be positive non null integer.");
            }

#pragma warning disable IDE0017 // Simplify object initialization
            // Allocates a fresh array and drops the old contents; mappables keep references to the
            // old array.
            _items = new T[capacity];
#pragma warning restore IDE0017 // Simplify object initialization
            Clear();
        }

        /// <summary> An interface that mustbe implemented to be mapped by this array. </summary>
        public interface IMappable
        {
            /// <summary>
            ///     Gets the total size to reserve
            /// </summary>
            ///
            /// <value> The size of the must map. </value>
            int CountToMap { get; }

            /// <summary>
            ///     Receives the area reserved for this mappable.
            /// </summary>
            ///
            /// <param name="sourceArray">  Underlying array. </param>
            /// <param name="indexRange">   Zero-based index of the first element of the area reserved for this mappable. </param>
            void Map(T[] sourceArray, IndexRange indexRange);
        }

        /// <summary>
        ///     Maps the specified mappable. 
        /// </summary>
        ///
        /// <exception cref="InvalidOperationException"> Thrown when the requested operation is
        ///                                              invalid. </exception>
        ///
        /// <param name="mappable"> The mappable. </param>
        public IndexRange Map(IMappable mappable)
        {
            // CountToMap is read once so the reserved size and the offset advance agree.
            int mappableCountToMap = mappable.CountToMap;

            // A zero or negative request reserves nothing and returns IndexRange.Empty without
            // calling Map on the mappable.
            if (!(mappableCountToMap > 0)) return IndexRange.Empty;

            // A request larger than the remaining space throws before anything is reserved.
            // Example: capacity 100 with 70 mapped allows at most 30.
            if (mappableCountToMap > MappableCapacity) throw new InvalidOperationException($"Mappable capacity exceeded : mapped count : {MappedCount}, expected count : {mappableCountToMap}, mappable capacity : {MappableCapacity}.");

            IndexRange indexRange;
            indexRange = default(IndexRange);
            indexRange.Fill(_nextAvailableOffset, mappableCountToMap);

            // The mappable receives its area before the offset moves, so an exception thrown from
            // Map leaves the area unreserved.
            mappable.Map(_items, indexRange);

            _nextAvailableOffset += mappableCountToMap;

            return indexRange;
        }

        /// <summary>
        ///     Copies the elements of the given index ranges to the destination, starting at index 0.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="indexRanges">  The index ranges to copy. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(T[] destination, IndexRangeCollection indexRanges)
        {
            return CopyTo(destination, 0, indexRanges);
        }
        /// <summary>
        ///     Copies the elements of the given index ranges to the destination, starting at index 0.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="indexRanges">  The index ranges to copy. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(SharedArray<T> destination, IndexRangeCollection indexRanges)
        {
            return CopyTo(destination._items, 0, indexRanges);
        }

        /// <summary>
        ///     Copies the elements of the given index ranges to the destination, one after the other.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="indexRanges">  The index ranges to copy. </param>
        /// <param name="destinationOffset">
        ///     The index in the <paramref name="destination"/> array at which for the first value will
        ///     be written.
        /// </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(T[] destination, int destinationOffset, IndexRangeCollection indexRanges)
        {
            int sourceCount = 0;
            foreach (var indexRange in indexRanges)
            {
                sourceCount += CopyTo(destination, destinationOffset, indexRange);
                // Advances by the range's Count, not by the value returned, so the ranges are
                // packed back to back in destination.
                destinationOffset += indexRange.Count;
            }

            return sourceCount;
        }

        /// <summary>
        ///     Copies the mapped elements to the destination, starting at index 0.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(SharedArray<T> destination)
        {
            // With nothing mapped this builds the range 0..-1.
            return CopyTo(destination, new IndexRange(0, MappedCount - 1));
        }
        /// <summary>
        ///     Copies the elements of the given index range to the destination, starting at index 0.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="indexRange">   First index. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(SharedArray<T> destination, IndexRange indexRange)
        {
            return CopyTo(destination._items, 0, indexRange);
        }
        /// <summary>
        ///     Copies the mapped elements to the destination.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="destinationOffset">
        ///     The index in the <paramref name="destination"/> array at which for the first value will
        ///     be written.
        /// </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(T[] destination, int destinationOffset)
        {
            return CopyTo(destination, destinationOffset, new IndexRange(0, MappedCount - 1));
        }

        /// <summary>
        ///     Copies the elements of the given index range to the destination, starting at index 0.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="indexRange">   First index. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(T[] destination, IndexRange indexRange)
        {
            return CopyTo(destination, 0, indexRange);
        }

        /// <summary>
        ///     Copies the elements of the given index range to the destination.
        /// </summary>
        ///
        /// <param name="destination">  Destination for the. </param>
        /// <param name="destinationOffset">
        ///     The index in the <paramref name="destination"/> array at which for the first value will
        ///     be written.
        /// </param>
        /// <param name="indexRange">   First index. </param>
        ///
        /// <returns>
        ///     The total number of elements which was transferred during this operation -.
        ///     (0 to destination.Lenght)
        /// </returns>
        public int CopyTo(T[] destination, int destinationOffset, IndexRange indexRange)
        {
            // Only checks the range length against MappedCount, not where the range starts.
            if (indexRange.Count > MappedCount)
            {
                throw new ArgumentOutOfRangeException("Trying to copy unmapped indexes.");
            }

            _items.CopyTo(indexRange.First,destination,destinationOffset,indexRange.Count,SizeOfItem);
            return indexRange.Count;
        }

        /// <summary>
        ///     Copies the source array into the given index range.
        /// </summary>
        ///
        /// <exception cref="InvalidOperationException"> Thrown when the requested operation is
        ///                                              invalid. </exception>
        ///
        /// <param name="source">       Source for the. </param>
        /// <param name="indexRange">   The starting range where the source array wall be wroten. </param>
        public void CopyFrom(T[] source, IndexRange indexRange)
        {
            if (!(source.Length == indexRange.Count)) throw new InvalidOperationException("Trying to copy an array of a different size than index range");
            CopyFrom(source, indexRange.First);
        }


        /// <summary> Copies the source array into the mapped area, starting at the offset. </summary>
        ///
        /// <exception cref="InvalidOperationException"> Thrown when the requested operation is
        ///                                              invalid. </exception>
        ///
        /// <param name="source"> Source for the. </param>
        /// <param name="offset"> The offset. </param>
        public void CopyFrom(T[] source, int offset)
        {
            // The target area must lie wholly within the mapped prefix 0..MappedCount-1. Example:
            // with 50 mapped, offset 45 allows at most 5 items.
            if (offset < 0 || offset + source.Length > MappedCount) throw new InvalidOperationException("Trying to copy to an unmapped area.");

            source.CopyTo(0, _items, offset, source.Length, SizeOfItem);
        }

        /// <summary> Returns a hash code for this instance. </summary>
        ///
        /// <returns>
        ///     A hash code for this instance, suitable for use in hashing algorithms and data structures
        ///     such as a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the capacity and mapped count, which Equals also compares.
                return (Capacity * 397) ^ _nextAvailableOffset;
            }
        }

        /// <summary>
        ///     Determines whether the specified <see cref="SharedArray{T}.Equals(System.Object)">object</see>
        ///     is equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>.
        /// </summary>
        ///
        /// <param name="obj"> The can be an other sharedArray , array <see cref="T:System.Object" />
        ///                    to compare with the current
        ///                    <see cref="SharedArray{T}.Equals(System.Object)">object</see> .
        /// </param>
        ///
        /// <returns>
        ///     <c>true</c> if the specified <see cref="SharedArray{T}.Equals(System.Object)">object</see>
        ///     is equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>;
        ///     otherwise, <c>false</c> .
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as SharedArray<T>);
        }

        /// <summary>
        ///     Determines whether the specified <paramref name="other">SharedMemоryZone</paramref> is
        ///     equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>.
        /// </summary>
        ///
        /// <param name="other"> The sharedArray to compaiornt with the current .
        ///                    <see cref="SharedArray{T}.Equals(System.Object)">object</see> .
        /// </param>
        ///
        /// <returns>
        ///     <c>true</c> if the specified <see cref="SharedArray{T}.Equals(System.Object)">object</see>
        ///     is equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>;
        ///     otherwise, <c>false</c> .
        /// </returns>
        public bool Equals(SharedArray<T> other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares the whole backing array, including the unmapped tail, not just the mapped
            // prefix.
            return (Capacity.Equals(other.Capacity) && MappedCount.Equals(other.MappedCount) &&
                    (Capacity == 0 || _items.SequenceEqual(other._items)));
        }
        
        /// <summary>
        ///     Determines whether the specified <paramref name="other">SharedMemоryZone</paramref> is
        ///     equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>.
        /// </summary>
        ///
        /// <param name="other"> The array to compaint with the current .
        ///                    <see cref="SharedArray{T}.Equals(System.Object)">object</see> .
        /// </param>
        ///
        /// <returns>
        ///     <c>true</c> if the specified <see cref="SharedArray{T}.Equals(System.Object)">object</see>
        ///     is equal to the current <see cref="SharedArray{T}.Equals(System.Object)">object</see>;
        ///     otherwise, <c>false</c> .
        /// </returns>
        public bool Equals(T[] other)
        {
            if (other is null) return false;
            // Compares only the first MappedCount items, so the array length must equal
            // MappedCount.
            return (other.Length.Equals(MappedCount) && (MappedCount == 0 || _items.Take(MappedCount).SequenceEqual(other)));
        }
    }
}
