/*
 * Wraps a window of a T array, described by an IndexRange, so callers can read, append and copy
 * items using indexes relative to the window's start. Several zones can share one array:
 * sub-zones, copies and merges keep the same array and differ only in their range, so a write
 * through one is seen by every zone covering that slot. Copies between zones are bounded by the
 * destination's capacity and set its count. Adjacency, overlap, merge and ordering by start index
 * let zones be gathered and combined by a mergeable collection, and equality compares item
 * contents across windows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using Minoza.Foundation.Collections;

namespace UltrasoundFoundation.Data
{

    [Obsolete("Use BaseUtil.Net.IMemoryZone")]
    public class MemoryZone<T> : IMemoryZone<T>, IReadOnlyMemoryZone<T>, IEquatable<IReadOnlyMemoryZone<T>>, IEquatable<T[]>, IComparable<IReadOnlyMemoryZone<T>>, IMergeableCollectionConstraint<MemoryZone<T>> where T : struct
    {
        /// <summary>
        /// Size in bytes of one T as marshalled, computed once for each T and passed to the array
        /// copy helpers.
        /// </summary>
        public static int SizeOfItem = Marshal.SizeOf(default(T));

        private T[] _memory;
        /// <summary>
        /// Holds which slots of _memory belong to this zone; Count and Capacity are read from it,
        /// and Count can be set directly.
        /// </summary>
        private IndexRange _range;

        public bool IsEmpty { get { return _range.IsEmpty; } }
        public bool IsFull { get { return _range.IsFull; } }
        public bool HasCapacity { get { return _range.HasCapacity; } }

        public int Count { get { return _range.Count; } set { _range.Count = value; } }
        public int Capacity { get { return _range.Capacity; } }
        /// <summary>
        /// For example, a zone of 5 floats gives 20, since each float marshals to 4 bytes.
        /// </summary>
        public int CountInBytes { get { return Count * Marshal.SizeOf<T>(); } }
        public int CapacityInBytes { get { return Capacity * Marshal.SizeOf<T>(); } }
        public IndexRange IndexRange { get { return _range; } }

        public MemoryZone(T[] memory)
        {
            if (memory == null)
                throw new ArgumentNullException("Memory can not be null.");

            _memory = memory;
            // Covers the whole array, so an array of 8 items gives a range from 0 to 7.
            _range = new IndexRange(0, memory.Length - 1);
        }

        public MemoryZone(T[] memory, IndexRange range)
        {
            if (memory == null)
                throw new ArgumentNullException("Memory can not be null.");
            if (range.First > memory.Length - 1)
                throw new ArgumentOutOfRangeException("IndexRange are outsied memory zone.");
            if (range.End > memory.Length - 1)
                throw new ArgumentOutOfRangeException("IndexRange are outsied memory zone.");

            _memory = memory;
            _range = range;
        }


        /// <summary>
        /// first is an absolute index into memory, not relative to any other zone.
        /// </summary>
        public MemoryZone(T[] memory, int first, int count)
        {
            if (memory == null)
                throw new ArgumentNullException("Memory can not be null.");

            // Prevent index out of range.
            var range = IndexRange.Empty;
            range.First = first;
            range.Count = count;
            range.ShrinkToFit();

            _memory = memory;
            _range = range;
        }

        public MemoryZone(MemoryZone<T> other)
        {
            // The array is shared with other and only the range is copied, so later changes to one
            // zone's count or bounds leave the other alone.
            _memory = other._memory;
            _range = new IndexRange(other._range);
        }

        #region Subset management
        public IReadOnlyMemoryZone<T> CreateReadOnlySubMemoryZone(int first, int count)
                                                                                                              => CreateSubMemoryZone(first, count);

        /// <summary>
        /// first is relative to this zone, so a zone starting at array index 10 asked for (2, 3)
        /// yields a zone over the same array starting at index 12 with a count of 3.
        /// </summary>
        public IMemoryZone<T> CreateSubMemoryZone(int first, int count)
                                                                                                              => new MemoryZone<T>(_memory, _range.First + first, count);

        /// <summary>
        /// Index 0 is the zone's first item; for a zone spanning array indexes 5 to 9, At(4) reads
        /// index 9 and At(5) throws.
        /// </summary>
        public T At(int zeroBasedIndex)
        {
            if (zeroBasedIndex < 0) throw new IndexOutOfRangeException("zeroBasedIndex must be >= 0.");

            var index = _range.First + zeroBasedIndex;
            if (index > _range.Last) throw new IndexOutOfRangeException("IndexRange are outsied memory zone.");

            return _memory[index];
        }

        public void At(int zeroBasedIndex, T value)
        {
            if (zeroBasedIndex < 0) throw new IndexOutOfRangeException("zeroBasedIndex must be >= 0.");

            var index = _range.First + zeroBasedIndex;
            if (index > _range.Last) throw new IndexOutOfRangeException("IndexRange are outsied memory zone.");

            _memory[index] = value;
        }

        /// <summary>
        /// Unlike At, no bounds check against the zone is made here; only the array's own bounds
        /// stop an index.
        /// </summary>
        public T this[int zeroBasedIndex]
        {
            get { return _memory[_range.First + zeroBasedIndex]; }
            set { _memory[_range.First + zeroBasedIndex] = value; }
        }
        #endregion

        #region Adding, removing, clearing and getting item

        public T First()
        {
            // Checks only that the range was initialized, not that it holds items, so a cleared
            // zone still returns the item at its first slot.
            if (!_range.IsInitialized)
                throw new ArgumentOutOfRangeException("MemoryZone is not initialized");
            return _memory[_range.First];
        }

        public T Last()
        {
            if (_range.IsEmpty)
                throw new ArgumentOutOfRangeException("MemoryZone is empty");
            return _memory[_range.Last];
        }

        public void Add(T value)
        {
            if (IsFull)
                throw new ArgumentOutOfRangeException("MemoryZone is full");

            // An empty zone starts at First, so the first added item lands there; for a zone at
            // index 3, two adds write indexes 3 and 4.
            if (IsEmpty)
                _range.Last = _range.First;
            else
                _range.Last++;
            _memory[_range.Last] = value;
        }

        public void Clear()
        {
            // Only the count is reset; item values stay in the array and remain visible to other
            // zones sharing it.
            _range.Count = 0;
        }

        public void Fill(T value)
        {
            // Both bounds are inclusive, so only the zone's items change and the rest of the array
            // is untouched.
            for (int i = _range.First; i <= _range.Last; ++i)
                _memory[i] = value;
        }

        /// <summary>
        /// Returns true when no item in the zone differs from default(T).
        /// </summary>
        public bool IsAllZero()
        {
            for (int i = _range.First; i <= _range.Last; ++i)
                if (!EqualityComparer<T>.Default.Equals(_memory[i], default(T)))
                    return false;

            return true;
        }

        #endregion

        #region Memory access

        /// <summary>
        /// Wraps the whole backing array, not only the zone, so callers must apply IndexRange
        /// themselves.
        /// </summary>
        public ReadOnlyCollection<T> ReadOnlyMemory()
                                => Array.AsReadOnly(_memory);

        public ReadOnlyCollection<byte> ReadOnlyRawMemory()
                                => throw new NotImplementedException();

        /// <summary>
        /// Returns the shared array itself; writes through it reach every zone over that array.
        /// </summary>
        public T[] ReadWriteMemory()
                                => _memory;

        /// <summary>
        /// These are absolute indexes into the backing array, unlike the zone-relative indexes used
        /// by At and the indexer.
        /// </summary>
        public int MemoryFirstGlobalIndex => _range.First;
        public int MemoryLastGlobalIndex => _range.Last;
        public int MemoryEndGlobalIndex => _range.End;

        #endregion

        #region IO methods

        public int CopyTo(IMemoryZone<T> destination)
        {
            // Only MemoryZone destinations are handled; any other implementation throws
            // NotImplementedException.
            if (destination is MemoryZone<T> memoryZone)
                return CopyTo(memoryZone);

            throw new NotImplementedException();
        }

        // In-project methods (these are the methods IMemoryZone should have had eons ago)
        public int CopyTo(MemoryZone<T> destination)
        {
            if (destination == null)
                throw new ArgumentNullException("Destination memory can not be null.");

            // A destination with no room gets nothing and keeps its current count.
            if (!destination.HasCapacity)
                return 0;

            // Bounded by the destination's Capacity. For example, a source of 10 items and a
            // destination with capacity 4 copies 4, then the destination Count becomes 4.
            var countToTransfer = Math.Min(Count, destination.Capacity);
            _memory.CopyTo(MemoryFirstGlobalIndex, destination._memory, destination.MemoryFirstGlobalIndex, countToTransfer, SizeOfItem);
            // The destination's count is replaced, not added to, so items it held before are
            // overwritten from its first slot.
            destination.Count = countToTransfer;

            return countToTransfer;
        }

        /// <summary>
        /// sourceOffset is relative to this zone; with a zone at array index 100 holding 10 items,
        /// offset 2 and quantity 8 copy indexes 102 to 109, while quantity 9 throws.
        /// </summary>
        public int CopyTo(int sourceOffset, T[] destination, int destinationOffset, int quantity)
        {
            if (destination == null)
                throw new ArgumentNullException("Destination memory can not be null.");

            // Both checks run before copying, so a failed call leaves the destination unchanged.
            if (destinationOffset + quantity > destination.Length)
                throw new ArgumentOutOfRangeException("destination.Length is too small");

            if (sourceOffset + quantity > Count)
                throw new ArgumentOutOfRangeException("Quantity requested is out of range.");

            _memory.CopyTo(MemoryFirstGlobalIndex + sourceOffset, destination, destinationOffset, quantity, SizeOfItem);
            return quantity;
        }

        // Methods required by interface but not implemented (or unused).
        // These basically arrays with bytesize information and sanity checks pulled through
        // the bowels of interfocelib for no good reason.

        public int CopyTo(T[] destination, int destinationOffset = 0)
                                                    => throw new NotImplementedException();

        public int CopyTo(byte[] destination, int destinationOffset = 0)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0)
                                                    => throw new NotImplementedException();

        public int CopyFrom(IReadOnlyMemoryZone<T> source)
        {
            if (source == null)
                throw new ArgumentNullException("Source memory can not be null.");

            if (!HasCapacity)
                return 0;

            // Limited by this zone's Capacity, so a zone cleared to zero still takes items up to
            // its room.
            var countToTransfer = Math.Min(Capacity, source.Count);
            // Copies item by item through the zone-relative indexers of both zones, so each side's
            // start offset is applied.
            for (int i = 0; i < countToTransfer; i++)
                this[i] = source[i];
            Count = countToTransfer;

            return countToTransfer;
        }

        public int CopyFrom(T[] source)
                                                    => throw new NotImplementedException();

        public int CopyFrom(T[] source, int sourceOffset, int sourceCount)
                                                    => throw new NotImplementedException();

        public int CopyFrom(byte[] source)
                                                    => throw new NotImplementedException();

        public int CopyFrom(byte[] source, int sourceOffset, int sourceCount)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyFromPinned(T[] pinnedSource)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyFromPinned(byte[] pinnedSource)
                                                    => throw new NotImplementedException();

        public int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount)
                                                    => throw new NotImplementedException();


        #endregion IO methods

        #region IMergeableCollectionConstraint<MemoryZone<T>, T> implementation

        /// <summary>
        /// These three delegate to IndexRange, which makes zones usable by
        /// MergeableCollection.MergeAdjacents.
        /// </summary>
        public bool IsAdjacent(MemoryZone<T> other)
        {
            return _range.IsAdjacent(other.IndexRange);
        }

        public bool IsOverlapping(MemoryZone<T> other)
        {
            return _range.IsOverlapping(other.IndexRange);
        }

        public MemoryZone<T> Merge(MemoryZone<T> other)
        {
            // The merged zone shares this zone's array and widens only its range; other
            // contributes its range, never its array.
            var merged = new MemoryZone<T>(this);
            merged._range.Merge(other.IndexRange);
            return merged;
        }

        #endregion

        #region IComparable<IReadOnlyMemoryZone<T>> implementation

        public int CompareTo(IReadOnlyMemoryZone<T> other)
        {
            // Orders zones by their starting array index, which puts them in position order before
            // merging.
            return _range.First.CompareTo(other.IndexRange.First);
        }

        #endregion

        #region IEquatable<IReadOnlyMemoryZone<T>> implementation

        /// <summary>
        /// The hash uses only the item count, while equality compares the contents of the items.
        /// </summary>
        public override int GetHashCode() => _range.Count.GetHashCode();

        /// <summary>
        /// Any object that is not a MemoryZone becomes null here and so compares unequal.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as MemoryZone<T>);

        public bool Equals(IReadOnlyMemoryZone<T> other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Compares items, not ranges: two zones at different positions, or over different
            // arrays, are equal when they hold the same values in the same order.
            return Equals(_memory,
                          _range.First,
                          _range.Count,
                          other.ReadOnlyMemory(),
                          other.IndexRange.First,
                          other.IndexRange.Count);
        }

        public bool Equals(T[] other)
        {
            if (other == null)
                return false;

            // The zone's items are compared with the whole of other, so other's length must equal
            // Count.
            return Equals(_memory,
                          _range.First,
                          _range.Count,
                          Array.AsReadOnly(other),
                          0,
                          other.Length);
        }

        private static bool Equals(T[] a1, int a1_first, int a1_count,
                                   ReadOnlyCollection<T> a2, int a2_first, int a2_count)
        {
            // Differing counts fail at once; when either array is null, only the counts decide the
            // result.
            if (a1_count != a2_count)
                return false;

            if (a1 != null && a2 != null)
            {
                var i1 = a1_first;
                var i2 = a2_first;
                var end = a1_first + a1_count;
                // Walks both sequences in step from their own starting indexes, stopping at the
                // first pair that differs.
                while (i1 < end)
                {
                    if (!EqualityComparer<T>.Default.Equals(a1[i1], a2[i2]))
                        return false;
                    ++i1;
                    ++i2;
                }
            }

            return true;
        }

        #endregion
    }
}
