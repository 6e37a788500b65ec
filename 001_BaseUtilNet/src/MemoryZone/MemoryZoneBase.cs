/*
 * Supplies the shared behavior of memory zones on top of an IndexRange: item and byte sizes,
 * bounds-checked access, appending, clearing, filling, value tests, ordering by start index, and
 * static helpers for span overlap and byte-wise comparison. Derived classes provide the raw
 * indexer, the backing array, sub-zones and all copy routines. The checked members here validate
 * positions and then go through that indexer. Count changes made here touch only the range; the
 * items stay in the derived class's array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
namespace BaseUtil.Net.MemoryZone
{
    using Unsafe = System.Runtime.CompilerServices.Unsafe;

    /// <summary>
    /// Base class for a MemoryZone
    /// This class is meant to be inherited
    /// It ensureg no instance is possible
    /// </summary>
    public abstract class MemoryZoneBase<T> : IMemoryZone<T>, IReadOnlyMemoryZone<T>, IEquatable<IReadOnlyMemoryZone<T>>,
        IComparable<IReadOnlyMemoryZone<T>> where T : struct
    {


        

        #region Members

        /// <summary>
        /// All about bounds
        /// </summary>
        protected IndexRange _range;

        /// <summary>
        /// Set once per closed generic type by the static constructor to Unsafe.SizeOf&lt;T&gt;,
        /// the managed size of T in bytes, and used for every byte count.
        /// </summary>
        public static int StaticSizeOfItem;

        static MemoryZoneBase()
        {
            StaticSizeOfItem = Unsafe.SizeOf<T>();
        }

        public int SizeOfItem { get { return StaticSizeOfItem; } }

        /// <summary>
        /// Example: 3 int items give 12 bytes.
        /// </summary>
        public int CountInBytes
        {
            get { return Count * SizeOfItem; }
        }

        public int CapacityInBytes
        {
            get { return Capacity * SizeOfItem; }
        }

        /// <summary>
        /// Item currently in the zone
        /// </summary>
        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _range.Count; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _range.Count = value; }
        }

        /// <summary>
        /// Maximum possible item
        /// </summary>
        public int Capacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _range.Capacity; }
        }


        public bool IsEmpty { get { return _range.IsEmpty; } }
        public bool IsFull { get { return _range.IsFull; } }
        public bool HasCapacity { get { return _range.HasCapacity; } }

        public IndexRange IndexRange { get { return _range; } }



        #endregion





        #region Acess

        #region Functions
        public abstract T this[int zeroBasedIndex] { get; set; }

        /// <summary>
        /// get the item value at <see cref="zeroBasedIndex"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T At(int zeroBasedIndex)
        {
            // Rejects negative indices and any index whose array position passes _range.Last, so
            // unlike the raw indexer it cannot read beyond the used items.
            if (zeroBasedIndex < 0)
                throw new IndexOutOfRangeException("zeroBasedIndex must be >= 0.");

            int indexToSet = _range.First + zeroBasedIndex;
            if (indexToSet > _range.Last)
                throw new IndexOutOfRangeException("IndexRange are outside memory zone.");

            return this[zeroBasedIndex];
        }

        /// <summary>
        /// Set the item value at <see cref="zeroBasedIndex"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void At(int zeroBasedIndex, T value)
        {
            // Applies the same checks as the getter before writing through the indexer.
            if (zeroBasedIndex < 0)
                throw new IndexOutOfRangeException("zeroBasedIndex must be >= 0.");

            int indexToSet = _range.First + zeroBasedIndex;
            if (indexToSet > _range.Last)
                throw new IndexOutOfRangeException("IndexRange are outside memory zone.");

            this[zeroBasedIndex] = value;
        }

        /// <summary>
        /// Throws on an empty zone instead of reading whatever lies at First.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T First()
        {
            if (_range.IsEmpty)
                throw new IndexOutOfRangeException("MemoryZone is empty");

            return this[0];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T Last()
        {
            if (_range.IsEmpty)
                throw new IndexOutOfRangeException("MemoryZone is empty");

            return this[Count - 1]; ;
        }

        /// <summary>
        /// Grows the used part by one. From empty, the range's Last is set to First; otherwise Last
        /// is incremented. Count read afterwards already includes the new slot, so Count - 1
        /// addresses it. A full zone throws before anything changes.
        /// </summary>
        public void Add(T value)
        {
            if (IsFull)
                throw new IndexOutOfRangeException("MemoryZone is full");

            if (IsEmpty) //from empty
                _range.Last = _range.First;
            else
                _range.Last++;

            this[Count - 1] = value;
        }

        /// <summary>
        /// Only the used count is reset; the items stay in the array and the capacity is kept.
        /// </summary>
        public void Clear()
        {
            _range.Count = 0;
        }

        /// <summary>
        /// Writes only the Count used items, not the unused part of Capacity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual void Fill(T value)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i] = value;
            }
        }

        /// <summary>
        /// Compares with default(T). An empty zone counts as all zero because the loop never runs.
        /// </summary>
        public bool IsAllZero()
        {
            return IsAll(default(T));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsAll(T value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(this[i], value))
                    return false;
            }

            return true;
        }



        #endregion


        public abstract IMemoryZone<T> CreateSubMemoryZone(int first, int count);

        /// <summary>
        /// Returns the same writable sub-zone, typed as read-only.
        /// </summary>
        public IReadOnlyMemoryZone<T> CreateReadOnlySubMemoryZone(int first, int count)
        => CreateSubMemoryZone(first, count);



      

        #region Copy


        public abstract int CopyTo(IMemoryZone<T> destination);

        public abstract int CopyTo(T[] destination, int destinationOffset = 0);

        public abstract int CopyTo(byte[] destination, int destinationOffset = 0);

        public abstract unsafe int UnsafeCopyToPinned(byte* pinnedDestination, int count);

        public abstract int CopyFrom(IReadOnlyMemoryZone<T> source);

        public abstract int CopyFrom(T[] source);
        public abstract int CopyFrom(T[] source, int sourceOffset, int sourceCount);

        public abstract int CopyFrom(byte[] source);
        public abstract int CopyFrom(byte[] source, int sourceOffset, int sourceCount);
        public abstract unsafe int UnsafeCopyFromPinned(byte* pinnedSource, int sourceSizeInBytes);
        #endregion



        #region Equality
        public abstract bool Equals(IReadOnlyMemoryZone<T> other);


        #endregion



        #region Others
        /// <summary>
        /// direct access to original memory, you are responsible of what happens
        /// to this memory
        /// </summary>
        public abstract T[] Memory { get; }

        /// <summary>
        /// Wraps the entire backing array, not just this zone's part, and creates a new wrapper on
        /// each access.
        /// </summary>
        public ReadOnlyCollection<T> ReadOnlyMemory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return Array.AsReadOnly(Memory); }
        }


        /// <summary>
        /// Positions in the backing array rather than within the zone.
        /// </summary>
        public int MemoryFirstGlobalIndex { get { return _range.First; } }
        public int MemoryLastGlobalIndex { get { return _range.Last; } }
        public int MemoryEndGlobalIndex { get { return _range.End; } }
        #endregion
        #endregion






        #region Comparer
        /// <summary>
        /// Orders zones by their start index only, whichever array they use.
        /// </summary>
        public int CompareTo(IReadOnlyMemoryZone<T> other)
        {
            return _range.First.CompareTo(other.IndexRange.First);
        }

        #endregion


        #region Helpers
        /// <summary>
        /// Treats [x1, x2) and [y1, y2) as half-open spans, so spans that only touch do not
        /// overlap. Example: 0–16 and 16–32 give max 16 &lt; min 16, which is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static bool IsOverlapping(long x1, long x2, long y1, long y2)
        {
            return System.Math.Max(x1, y1) < System.Math.Min(x2, y2);
        }

        /// <summary>
        /// Different counts are unequal, and a non-positive count is equal without reading either
        /// array, so the byte comparison only runs on at least one item.
        /// </summary>
        protected static bool ContentEquals(T[] a1, int a1_first, int a1_count, T[] a2, int a2_first, int a2_count)
        {
            if (a1_count != a2_count)
                return false;

            //This should not happen because of the last test, but just for security
            if (a1 == null && a2 == null)
                return true;

            if (a1_count <= 0)
                return true;

            unsafe
            {
                return UnsafeCompare(a1, a1_first, a2, a2_first, a1_count);
            }

        }
        /// <summary>
        /// Takes the address of each start item reinterpreted as bytes, pins both, and compares
        /// itemSize * count bytes. A zero result is taken as the two spans being equal.
        /// </summary>
        static unsafe bool UnsafeCompare(T[] a1, int a1_first, T[] a2, int a2_first, int count)
        {
            int itemSize = Unsafe.SizeOf<T>();
            int totalSize = itemSize * count;
            fixed (byte* ptr1 = &Unsafe.As<T, byte>(ref a1[a1_first]))
            fixed (byte* ptr2 = &Unsafe.As<T, byte>(ref a2[a2_first]))
            {
                var cmp = Msvcrt.Memcmp((IntPtr)(void*)ptr1, (IntPtr)(void*)ptr2, (uint)totalSize);
                return cmp == 0;
            }
        }
        #endregion
    }
}
