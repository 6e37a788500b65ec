using System;
using System.Runtime.CompilerServices;

namespace BaseUtil.Net.MemoryZone {

    /// <summary>
    ///     A range of index with an absolute lower boundary and a flexible upper boundary
    /// </summary>
    public struct IndexRange : IComparable<IndexRange>, IEquatable<IndexRange> {
        /// <summary>
        /// Empty marks all three fields with Int32.MinValue: a negative Last means no used slots,
        /// and a negative End means no capacity. default(IndexRange) is all zeros, which is a
        /// one-slot range at 0, not Empty.
        /// </summary>
        private int _first;
        private int _last;
        private int _end;

        /// <summary>
        ///     Create an IndexRange with given first offset and increasing range quantity
        /// </summary>
        /// <param name="first">Start offset of IndexRange</param>
        /// <param name="count">Quantity of points in IndexRange</param>
        /// <returns>An IndexRange</returns>
        public static IndexRange CreateFromCount(int first, int count) {
            // Starting from Empty leaves no Last or End for the setters to check against. Example:
            // first 10, count 3 gives Last 12, then ShrinkToFit sets End to 12. A count of 0
            // leaves Last and End at Int32.MinValue.
            var indexRange = Empty;
            indexRange.First = first;
            indexRange.Count = count;
            indexRange.ShrinkToFit();
            return indexRange;
        }


        /// <summary>
        ///     Create an IndexRange with given first offset and increasing range quantity
        /// </summary>
        /// <param name="first">Start offset of IndexRange</param>
        /// <param name="count">Quantity of points in IndexRange</param>
        /// <param name="capacity">Capacity of the IndexRange</param>
        /// <returns>An IndexRange</returns>
        public static IndexRange CreateFromCount(int first, int count, int capacity) {
            var indexRange = Empty;
            indexRange.First = first;
            // Capacity is set while the range is still empty, so its Count check passes. Setting
            // Count afterwards makes the Last setter reject a count larger than the capacity.
            // Example: first 4, count 2, capacity 5 gives Last 5 and End 8.
            indexRange.Capacity = capacity;
            indexRange.Count = count;
            return indexRange;
        }


        /// <summary>
        ///     Create an IndexRange from an offset
        /// </summary>
        /// <param name="offset">An absolute offset</param>
        /// <returns>An IndexRange</returns>
        public static IndexRange CreateFromOffset(int offset) {
            return CreateFromCount(offset, 1);
        }

        /// <summary>
        ///     The lower boundary of the range
        /// </summary>
        public int First {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _first; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("IndexRange.First doesn't accept negative values");
                if (HasCapacity && value > _end)
                    throw new ArgumentOutOfRangeException("IndexeRange.First can't be after End");
                if (!IsEmpty && value > _last)
                    throw new ArgumentOutOfRangeException("IndexeRange.First can't be after Last");
                _first = value;
            }
        }

        /// <summary>
        ///     The upper boundary of the range
        /// </summary>
        public int Last {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _last; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("IndexeRange.Last doesn't accept negative values");
                if (HasCapacity && value > _end)
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be after End");
                if (value < _first)
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be before First");
                _last = value;
            }
        }

        /// <summary>
        ///     the capacity of the IndexRange
        /// </summary>
        public int End {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _end; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("IndexeRange.Last doesn't accept negative values");
                if (!IsEmpty && value < _last)
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be before Last");

                _end = value;
            }
        }

        /// <summary>
        ///     The quantity of offsets that an IndexRange spans
        /// </summary>
        public int Count {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { if (IsEmpty) return 0; else return Last - First + 1; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("IndexRange.Count can't be negative.");
                // Zero is stored as the Int32.MinValue sentinel directly, because the Last setter
                // rejects negative values.
                if (value == 0) _last = Int32.MinValue;
                else Last = First + value - 1;
            }
        }

        /// <summary>
        ///     Capacity of the IndexRange
        ///     empty if End is lower than 0
        /// </summary>
        public int Capacity {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { if (End < 0) return 0; else return End - First + 1; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set {
                if (value < 0) throw new ArgumentOutOfRangeException("IndexRange.Capacity can't be null or negative.");
                if (value < Count) throw new ArgumentOutOfRangeException("IndexRange.Capacity can not be smaller than Count.");
                if (value == 0) _end = Int32.MinValue;
                else _end = First + value - 1;
            }
        }


        /// <summary>
        ///     True if the IndexRange has a positive First value
        /// </summary>
        public bool IsInitialized {
            get { return First >= 0; }
        }


        /// <summary>
        ///     True if the IndexRange is initialized with an IndexRange positive value
        /// </summary>
        public bool HasCapacity {
            get { return End >= 0; }
        }

        /// <summary>
        ///     True if the IndexRange is empty
        /// </summary>
        public bool IsEmpty {
            get { return Last < 0; }
        }


        /// <summary>
        ///     True if last has reach it's capacity
        /// </summary>
        public bool IsFull {
            // Empty also counts as full, since Last and End are both Int32.MinValue. Right after
            // ShrinkToFit a range is always full.
            get { return _last == _end; }
        }


        //-------------
        //   Members
        //_____________

        /// <summary>
        ///     Create an IndexRange from an absolute offset
        /// </summary>
        /// <param name="offset">An absolute offset</param>
        [Obsolete("use CreateFromOffset(IndexRange) or IndexRange(offset, offset)")]
        public IndexRange(int offset) {
            // Assigning this inside a struct constructor replaces all fields at once.
            this = CreateFromOffset(offset);
        }

        /// <summary>
        ///     Create an IndexRange with given range
        /// </summary>
        /// <param name="first">The lower boundary of the range</param>
        /// <param name="last">The uppper boundary of the range</param>
        public IndexRange(int first, int last) {
            // A struct constructor must assign every field before it calls a property setter. Last
            // and End start at Int32.MaxValue so the First and Last setters cannot reject the
            // given values.
            _first = 0;
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;
            First = first;
            Last = last;
            ShrinkToFit();
        }

        /// <summary>
        ///     Create an IndexRange with given range
        /// </summary>
        /// <param name="first">The lower boundary of the range</param>
        /// <param name="last">The uppper boundary of the range</param>
        /// <param name="end">the capacity of the IndexRange</param>
        public IndexRange(int first, int last, int end) {
            _first = 0;
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;
            First = first;
            Last = last;
            End = end;
        }

        /// <summary>
        ///     Create an copy of another indexRange
        /// </summary>
        /// <param name="indexRange"> an other IndexRange</param>
        public IndexRange(IndexRange indexRange) {
            _first = 0;
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;
            _first = indexRange._first;
            _last = indexRange._last;
            _end = indexRange._end;
        }

        /// <summary>
        ///     Set End to Last, usually to shrink the range for minimum allocation
        /// </summary>
        public void ShrinkToFit() {

            _end = _last;
        }


        /// <summary>
        ///     Completely fill an IndexRange with given values
        /// </summary>
        /// <param name="first">The lower boundary of the range</param>
        /// <param name="quantity">The new range. Last will be set to First + quantity - 1 and end to last</param>
        public void Fill(int first, int quantity) {

            if (first < 0) throw new ArgumentOutOfRangeException("First can't be negative.");
            if (quantity < 0) throw new ArgumentOutOfRangeException("Quantity can't be negative.");
            // Fields are reset directly because the setters would check the new values against the
            // old Last and End. Example: Fill(10, 3) gives Last 2 and End 2, then Offset(10) makes
            // First 10, Last 12 and End 12.
            _first = 0;
            _end = Int32.MaxValue;
            Count = quantity;
            ShrinkToFit();
            Offset(first);
        }


        /// <summary>
        ///     Set the IndexRange to a readonly empty state
        /// </summary>
        public IndexRange SetToEmpty() {
            _first = Int32.MinValue;
            _last = Int32.MinValue;
            _end = Int32.MinValue;

            // Returning a copy lets Empty be built in a single expression.
            return this;
        }



        /// <summary>
        ///     Add an offset to the IndexRange boundaries
        /// </summary>
        /// <param name="offset"></param>
        public void Offset(int offset) {
            if (offset < 0) throw new ArgumentOutOfRangeException("offset can't be negative.");
            // End moves before Last, and Last before First, because the Last setter rejects a
            // value past End and the First setter rejects one past Last.
            if (HasCapacity) End += offset;
            if (!IsEmpty) Last += offset;
            if (IsInitialized) First += offset;
        }


        /// <summary>
        ///     Check if the IndexRange covers the given offset
        /// </summary>
        /// <param name="index">An offset</param>
        /// <returns>True if the offset is within the IndexRange</returns>
        public bool Contains(int index) {
            return index >= First && index <= Last;
        }

        /// <summary>
        ///     Append an index to the current IndexRange, extend it's range (but not it's capacity) if necessary
        /// </summary>
        /// <param name="index"> The index to append</param>
        public void Append(int index) {
            // Capacity is not extended here: when the range has capacity, an index past End throws
            // from the Last setter. A negative index throws from the First setter.
            if (IsInitialized) First = System.Math.Min(First, index);
            else First = index;
            Last = System.Math.Max(Last, index);
        }

        /// <summary>
        ///     Append an index to the current IndexRange, extend it's range and capacity if necessary
        /// </summary>
        /// <param name="index">The index to append</param>
        public void AppendAdjustCapacity(int index) {
            // End is raised first so the Last check inside Append does not reject an index beyond
            // the old capacity. Math.Max keeps End from dropping below Last.
            End = System.Math.Max(End, index);
            Append(index);
        }

        /// <summary>
        ///     Copy an index range over the current IndexRange.
        /// </summary>
        /// <param name="range">The second indexRange to append</param>
        [Obsolete("Use Merge instead")]
        public void Append(IndexRange range) {
            this = Merge(range);
        }

        /// <summary>
        ///     Copy an index range inside the current IndexRange.
        /// </summary>
        /// <param name="range">The second indexRange to append</param>
        public IndexRange Merge(IndexRange range) {
            // A range without capacity leaves this one unchanged. End is raised first so the later
            // Last assignment passes the capacity check.
            if (!range.HasCapacity) return this;
            End = System.Math.Max(End, range.End);
            if (!IsInitialized) First = range.First;
            else First = System.Math.Min(First, range.First);

            // An empty side has a negative Last, so Math.Max takes the Last of the other side.
            if (!IsEmpty || !range.IsEmpty)
                Last = System.Math.Max(Last, range.Last);

            // The merged value is returned as a copy, and this range is changed as well.
            return this;
        }


        /// <summary>
        ///     Check if an IndexRange is overlapping an other
        /// </summary>
        /// <param name="other"> The other IndexRange to compare to the current range. </param>
        public bool IsOverlapping (IndexRange other) {
            if (!other.HasCapacity || !HasCapacity) return false;
            // Overlap and adjacency compare capacities (First to End, inclusive), not the used
            // slots. Example: 0..4 and 4..9 overlap, while 0..4 and 5..9 are adjacent.
            return End >= other.First && First <= other.End;
        }


        /// <summary>
        ///     Check if an IndexRange is adjacent to an other
        /// </summary>
        /// <param name="other"> The other IndexRange to compare to the current range. </param>
        public bool IsAdjacent(IndexRange other) {
            if (!other.HasCapacity || !HasCapacity) return false;
            return First == other.End + 1 || End == other.First - 1;
        }

        public int CompareTo(IndexRange other) {
            // Ranges are ordered by First only.
            return First.CompareTo(other.First);
        }

        /// <summary>
        /// End is left out to stay consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = _first;
                hashCode = (hashCode * 397) ^ _last;
                return hashCode;
            }
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            // The type check guards the unboxing cast.
            return obj is IndexRange && Equals((IndexRange) obj);
        }

        /// <summary>
        /// Only First and Last are compared, so ranges that differ only in End are equal.
        /// </summary>
        public bool Equals(IndexRange other) {
            return _first == other._first && _last == other._last;
        }

        public static readonly IndexRange Empty = new IndexRange(0, 0).SetToEmpty();
    }
}
