using System;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IndexRange")]
    public struct IndexRange : IComparable<IndexRange>, IMergeableCollectionConstraint<IndexRange>
    {
        /// <summary>
        /// Every field is Int32.MinValue, so the range is uninitialized, empty and without
        /// capacity, and Count is 0.
        /// </summary>
        public static readonly IndexRange Empty = new IndexRange(0).SetToEmpty();
        /// <summary>
        /// A negative _first means uninitialized, a negative _last means empty, and a negative _end
        /// means no capacity. When all three are set, First &lt;= Last &lt;= End.
        /// </summary>
        private int _first;
        private int _last;
        private int _end;

        ///////////////////////////////////////////////////////////////////////////////
        // Static methods 
        ///////////////////////////////////////////////////////////////////////////////
        #region Static Access Methods
        /// <summary>
        /// Create CountIndexRange from first and count
        /// </summary>
        /// <param name="first"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IndexRange CreateFromCount(int first, int count)
        {
            // Starting from Empty lets the First and Last checks pass. For example,
            // CreateFromCount(5, 3) gives 5..7 with End 7, and a count of 0 gives an empty range
            // with no capacity.
            var indexRange = Empty;
            indexRange.First = first;
            indexRange.Count = count;
            indexRange.ShrinkToFit();
            return indexRange;
        }

        /// <summary>
        /// Create FirstLastIndexRange from an offset
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static IndexRange CreateFromOffset(int offset)
        {
            // For example, offset 4 gives 4..4 with End 4.
            return CreateFromCount(offset, 1);
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Properties
        ///////////////////////////////////////////////////////////////////////////////
        #region Properties

        /// <summary>
        /// Get/Set Index of first element
        /// </summary>
        public int First
        {
            get { return _first; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("IndexRange.First doesn't accept negative values");
                }
                // First may not pass End or Last. To move a range up, raise End and Last before
                // First, as Offset does.
                if (HasCapacity && (value > _end))
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.First can't be after End");
                }
                if (!IsEmpty && (value > _last))
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.First can't be after Last");
                }

                _first = value;
            }
        }

        /// <summary>
        /// Get/Set Index of last element
        /// </summary>
        public int Last
        {
            get { return _last; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.Last doesn't accept negative values");
                }

                if (HasCapacity && (value > _end))
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be after End");
                }

                // While First is uninitialized (Int32.MinValue), any non-negative Last passes this
                // check.
                if (value < _first)
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be before First");
                }

                _last = value;
            }
        }

        /// <summary>
        /// Get/Set the maximum index.
        /// </summary>
        public int End
        {
            get { return _end; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.Last doesn't accept negative values");
                }

                // End may not drop below Last on a non-empty range. An empty range accepts any
                // non-negative End.
                if (!IsEmpty && (value < _last))
                {
                    throw new ArgumentOutOfRangeException("IndexeRange.Last can't be before Last");
                }

                _end = value;
            }
        }
        /// <summary>
        /// Get/Set Count of elements
        /// </summary>
        public int Count
        {
            get
            {
                // Inclusive count, e.g. First 2 and Last 5 give 4.
                return IsEmpty ? 0 : _last - _first + 1;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("IndexRange.Count can't be negative.");
                }

                if (value == 0)
                {
                    // Setting Count to 0 only empties the range; First and End are kept.
                    _last = Int32.MinValue;
                }
                else
                {
                    // Goes through the Last setter, so the End limit applies. For example, with
                    // First 5 and End 9, a Count of 6 needs Last 10 and throws.
                    Last = _first + value - 1;
                }
            }
        }

        /// <summary>
        /// Get/Set the capacity.
        /// </summary>
        public Int32 Capacity
        {
            get
            {
                // For example, First 2 and End 9 give 8. With no capacity the result is 0.
                return _end < 0 ? 0 : _end - _first + 1;
            }
            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("IndexRange.Capacity can't be null or negative.");
                }
                if (value < Count)
                {
                    throw new System.ArgumentOutOfRangeException("IndexRange.Capacity can not be smaller than Count.");
                }

                if (value == 0)
                {
                    _end = Int32.MinValue;
                }
                else
                {
                    // End is written directly. The Count check above already keeps it at or beyond
                    // Last.
                    _end = _first + value - 1;
                }
            }
        }

        /// <summary>
        /// CountIndexRange is initialized
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return First >= 0;
            }
        }


        /// <summary>
        /// CountIndexRange has capacity.
        /// </summary>
        public bool HasCapacity
        {
            get
            {
                return End >= 0;
            }
        }

        /// <summary>
        /// CountIndexRange is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Last < 0;
            }
        }



        /// <summary>
        /// Is index range full :  {index, index} == {0,0}
        /// </summary>
        public bool IsFull
        {
            get
            {
                // Compares Last with End only. For example, 0..3 with End 3 is full, while End 7
                // is not.
                return _last == _end;
            }
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Constructors
        ///////////////////////////////////////////////////////////////////////////////

        #region Constructors

        /// <summary>
        /// IndexRange constructor
        /// </summary>
        /// <param name="offset">Offset to apply to range</param>
        [Obsolete("use CreateFromOffset(IndexRange) or IndexRange(offset, offset)")]
        public IndexRange(int offset)
        {
            // Replaces the whole struct with a one-element range, e.g. offset 3 gives 3..3 with
            // End 3.
            this = CreateFromOffset(offset);
        }

        /// <summary>
        /// IndexRange constructor
        /// </summary>
        /// <param name="first">First index</param>
        /// <param name="last">Last index</param>
        public IndexRange(int first, int last)
        {
            // Every field of a struct must be assigned before its property setters can run. With
            // Last and End at Int32.MaxValue, any non-negative first passes the First checks.
            _first = 0;            // Required or you'll frustrated
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;

            First = first;
            // A last below first or below zero throws, so this constructor cannot build an empty
            // range.
            Last = last;

            // by default capacity == count
            ShrinkToFit();
        }


        /// <summary>
        /// IndexRange constructor
        /// </summary>
        /// <param name="first">First index</param>
        /// <param name="last">Last index</param>
        /// <param name="end">Maximum index</param>
        public IndexRange(int first, int last, int end)
        {
            _first = 0;            // Required or you'll frustrated
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;

            First = first;
            Last = last;
            // An end below last throws.
            End = end;
        }

        /// <summary>
        /// IndexRange copy constructor
        /// </summary>
        /// <param name="indexRange">CountIndexRange to copy</param>
        public IndexRange(IndexRange indexRange)
        {
            _first = 0;            // Required or you'll frustrated
            _last = Int32.MaxValue;
            _end = Int32.MaxValue;

            // Fields are copied without validation, which lets Empty and other negative-field
            // ranges be copied.
            _first = indexRange._first;
            _last = indexRange._last;
            _end = indexRange._end;
        }


        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Methods
        ///////////////////////////////////////////////////////////////////////////////

        #region Methods
        
        /// <summary>
        /// Change End, so that End == Last.
        /// </summary>
        public void ShrinkToFit()
        {
            // On an empty range End becomes Int32.MinValue too, which removes the capacity.
            _end = _last;
        }

        /// <summary>
        /// Change IndexRange to be IndexRange Full: {index, index}
        /// </summary>
        /// <param name="first">First index of range</param>
        /// <param name="quantity">Quantity for range</param>
        public void Fill(int first, int quantity)
        {
            if (first < 0)
            {
                throw new ArgumentOutOfRangeException("First can't be negative.");
            }
            if (quantity < 0)
            {
                throw new ArgumentOutOfRangeException("Quantity can't be negative.");
            }

            // Resetting First to 0 and End to Int32.MaxValue lets the Count setter pass before the
            // shift. For example, Fill(5, 3) builds 0..2 and then shifts it to 5..7 with End 7. A
            // quantity of 0 leaves First at first, empty and without capacity.
            this._first = 0;
            this._end = Int32.MaxValue;
            Count = quantity;
            ShrinkToFit();
            Offset(first);
        }


        public IndexRange SetToEmpty()
        {
            // Assigns the fields directly because the setters reject negative values. The returned
            // copy is how the static Empty is built.
            _first = Int32.MinValue;
            _last = Int32.MinValue;
            _end = Int32.MinValue;
            return this;
        }

        /// <summary>
        /// Offsets first and last by the offset.
        /// </summary>
        /// <param name="offset">Offset to apply to range</param>
        public void Offset(int offset)
        {
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset can't be negative.");
            }

            // The order End, Last, First keeps each setter's check valid. For example, 2..4 with
            // End 6 offset by 3 becomes End 9, Last 7, First 5. Moving First first would throw,
            // since 5 is past Last 4.
            if (HasCapacity)
            {
                End += offset;
            }
            if (!IsEmpty)
            {
                Last += offset;
            }
            if (IsInitialized)
            {
                First += offset;
            }
        }

        /// <summary>
        /// Checks if an index is within range.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>True if index is within range, false otherwise</returns>
        public bool Contains(int index)
        {
            // Spare capacity past Last is not counted as contained.
            return (index >= First) && (index <= Last);
        }

        /// <summary>
        /// Appends on index. Indexes must be added in ascending order.
        /// </summary>
        /// <param name="index"></param>
        public void Append(int index)
        {
            // First only ever moves down, so indexes below First still widen the range. When
            // capacity is set, an index past End throws in the Last setter.
            if (IsInitialized)
            {
                First = Math.Min(First, index);
            }
            else
            {
                First = index;
            }

            Last = Math.Max(Last, index);
        }

        /// <summary>
        /// Appends on index and adjusts capacity if necessary
        /// </summary>
        /// <param name="index"></param>
        public void AppendAdjustCapacity(int index)
        {
            // End is raised first so the Last check in Append passes. For example, 0..3 with End 3
            // and index 6 becomes 0..6 with End 6.
            End = Math.Max(End, index);

            Append(index);
        }

        /// <summary>
        /// Appends another CountIndexRange to this. Adding following ranges must be done in ascending order to respect range ordering.
        /// i.e : index range 1 starts where index range 0 ends. Assert : range1.First <= range2.First
        /// </summary>
        [Obsolete("Use Merge instead")]
        public void Append(IndexRange range)
        {
            this = Merge(range);
        }

        /// <summary>
        /// Mutates this range and also returns a copy. A range without capacity is ignored.
        /// Otherwise the widest bounds are kept: for example, 2..4 with End 4 merged with 7..9 with
        /// End 9 gives 2..9 with End 9, which includes 5..6.
        /// </summary>
        public IndexRange Merge(IndexRange range)
        {
            if (!range.HasCapacity)
            {
                return this;
            }

            // End is raised before Last so the new Last passes the End check.
            End = Math.Max(End, range.End);

            if (!IsInitialized)
            {
                First = range.First;
            }
            else
            {
                First = Math.Min(First, range.First);
            }

            // If both ranges are empty, Last is left as it was, so the result stays empty.
            if (!IsEmpty || !range.IsEmpty)
            {
                Last = Math.Max(Last, range.Last);
            }

            return this;
        }

        /// <summary>
        /// Check if IndexRanges overlap
        /// </summary>
        /// <param name="other">IndexRange to test</param>
        /// <returns>true if IndexRange overlap</returns>
        public bool IsOverlapping(IndexRange other)
        {
            // Spans are compared up to End, so spare capacity counts. For example, 0..3 with End 5
            // overlaps a range that starts at 5. A range without capacity never overlaps anything.
            if (!other.HasCapacity || !HasCapacity)
            {
                return false;
            }

            // IndexRange :
            // 0:   {Start, End}
            // 1:   {Start, End}
            return (End >= other.First) && (First <= other.End);
        }

        /// <summary>
        /// Tests if two IndexRange are adjacent, i.e they could be merged into one IndexRange
        /// </summary>
        /// <param name="other">IndexRange to test</param>
        /// <returns>true if IndexRange are adjacent</returns>
        public bool IsAdjacent(IndexRange other)
        {
            if (!other.HasCapacity || !HasCapacity)
            {
                return false;
            }

            // One range must start right after the other's End, e.g. End 4 and First 5.
            // Overlapping ranges are not adjacent.
            return (First == other.End + 1) || (End == other.First - 1);
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Operators overridings
        ///////////////////////////////////////////////////////////////////////////////

        #region Operators


        public int CompareTo(IndexRange other)
        {
            // Orders by First only, so ranges with the same First compare equal whatever their
            // length.
            return First.CompareTo(other.First);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which also ignores End.
            return First ^ Last;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IndexRange))
            {
                return false;
            }

            return Equals((IndexRange)obj);
        }

        public bool Equals(IndexRange other)
        {
            // End is ignored, so 2..4 with End 4 equals 2..4 with End 9.
            return First.Equals(other.First) && Last.Equals(other.Last);
        }
        #endregion


    }
}
