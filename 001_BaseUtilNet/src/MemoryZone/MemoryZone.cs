/*
 * Represents a window over a shared T[] described by an IndexRange: First is the offset into the
 * array, and Count and Capacity bound the used and reserved items. Most constructors check the
 * range against the array. Sub-zones and copies made from a zone reuse the same array, so writes
 * through one are seen by all. Bulk operations pin the arrays with ScopedGCHandlePinned and work
 * in bytes, turning item positions into byte offsets with SizeOfItem. Equality means the same
 * array instance plus an equal range, while ContentEquals compares the stored bytes instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.CompilerServices;
using BaseUtil.Net.Unsafe;

namespace BaseUtil.Net.MemoryZone
{
    using Unsafe = System.Runtime.CompilerServices.Unsafe;

    public partial class MemoryZone<T> : MemoryZoneBase<T>, IEquatable<MemoryZone<T>> where T : struct
    {

        
        /// <summary>
        /// Backing array, shared with every zone cut from the same memory rather than copied.
        /// </summary>
        protected T[] _memory;


        #region Construction
        /// <summary>
        /// Covers the whole array, from index 0 to its last index.
        /// </summary>
        public MemoryZone(T[] memory)
        {
            if (memory == null)
                throw new ArgumentNullException("memory", "Memory can not be null.");

            _memory = memory;
            _range = new IndexRange(0, memory.Length - 1);
        }

        /// <summary>
        /// The range's First and its End must both lie within the array, so the zone cannot reach
        /// past the backing array's last index.
        /// </summary>
        public MemoryZone(T[] memory, IndexRange range)
        {
            if (memory == null)
                throw new ArgumentNullException("memory", "Memory can not be null.");

            if (range.First > memory.Length - 1)
                throw new ArgumentOutOfRangeException("range", "IndexRange are outside memory zone.");

            if (range.End > memory.Length - 1)
                throw new ArgumentOutOfRangeException("range", "IndexRange are outside memory zone.");

            _memory = memory;
            _range = range;
        }

        /// <summary>
        /// Builds the range from a start, a used count and a capacity, then relies on the
        /// constructor above for the bounds checks.
        /// </summary>
        public MemoryZone(T[] memory, int first, int count, int capacity) : this(memory,  IndexRange.CreateFromCount(first, count, capacity))
        {
          
        }

        /// <summary>
        /// No capacity is given here, so the range goes through ShrinkToFit before the checks, and
        /// validation applies to the trimmed range.
        /// </summary>
        public MemoryZone(T[] memory, int first, int count)
        {
            if (memory == null)
                throw new ArgumentNullException("memory", "Memory can not be null.");

            var range = IndexRange.Empty;
            range.First = first;
            range.Count = count;
            range.ShrinkToFit();

            if (range.First > memory.Length - 1)
                throw new ArgumentOutOfRangeException("range", "IndexRange are outsied memory zone.");

            if (range.End > memory.Length - 1)
                throw new ArgumentOutOfRangeException("range", "IndexRange are outsied memory zone.");

            _memory = memory;
            _range = range;
        }

        /// <summary>
        /// Shares other's array but gets its own copy of the range. Changing Count on one zone
        /// therefore leaves the other's bounds as they were, while item writes are visible to both.
        /// </summary>
        public MemoryZone(MemoryZone<T> other)
        {
            _memory = other._memory;
            _range = new IndexRange(other._range);
        }
        #endregion


        #region Access


        /// <summary>
        /// Turns a zone-relative index into an array index by adding First. There is no check
        /// against Count or Capacity; only the array's own bounds check applies, and At adds the
        /// zone checks. Example: with First 4, index 2 reads _memory[6].
        /// </summary>
        public override T this[int zeroBasedIndex]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _memory[_range.First + zeroBasedIndex]; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { _memory[_range.First + zeroBasedIndex] = value; }
        }


        #endregion



        #region Methods
        public override IMemoryZone<T> CreateSubMemoryZone(int first, int count)
         => CreateConcreteSubMemoryZone(first, count);


        /// <summary>
        /// first is relative to this zone and is shifted by its First into an array index. For a
        /// zone starting at 4, (1, 2) yields a view on array items 5 and 6 over the same array.
        /// </summary>
        public MemoryZone<T> CreateConcreteSubMemoryZone(int first, int count)
        {

            var mem = new MemoryZone<T>(_memory, _range.First + first, count);
            return mem;
        }

        /// <summary>
        /// Same translation, but the given capacity is kept instead of being trimmed to count.
        /// </summary>
        public MemoryZone<T> CreateConcreteSubMemoryZone(int first, int count, int capacity)
        {

            var mem = new MemoryZone<T>(_memory, _range.First + first, count, capacity);

            return mem;
        }
        #endregion

        /// <summary>
        /// direct access to original memory
        /// Warning, you are now responsible of what happens in this memory
        /// </summary>
        public override T[] Memory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return _memory; }
        }

        
        #region Copy
        /// <summary>
        /// Filling with default(T) is done as one zeroing of the pinned bytes. It starts First *
        /// SizeOfItem bytes into the array and runs for CountInBytes, so only the used items
        /// change, not the rest of Capacity. Example: with int items, First 4 and Count 3, it
        /// clears 12 bytes starting at byte 16. Any other value goes through the base class's
        /// per-item loop.
        /// </summary>
        public override unsafe void Fill(T value)
        {
            if (EqualityComparer<T>.Default.Equals(value, default(T)))
            {
                using (var scopedHandle = new ScopedGCHandlePinned(_memory))
                {
                    var destinationPointer = scopedHandle.ToPointer;
                    Unsafe.InitBlock((destinationPointer + MemoryFirstGlobalIndex * SizeOfItem).ToPointer(), 0, (uint)CountInBytes);
                }


            }
            else
                base.Fill(value);
        }
       
        /// <summary>
        /// A destination with no capacity yields 0, and one whose capacity is smaller than this
        /// zone's Count throws. The amount copied is the smaller of the two Counts, done by handing
        /// this array and First to destination.CopyFrom. A MemoryZone destination in turn requires
        /// its own Count to equal that amount.
        /// </summary>
        public override int CopyTo(IMemoryZone<T> destination)
        {
            if (destination == null)
                throw new ArgumentNullException("destination", "Destination memory can not be null.");

            if (!destination.HasCapacity)
                return 0;

            if (destination.Capacity < Count)
                throw new ArgumentOutOfRangeException("Capacity", "Not enough space to copy on destination.");

            var ammountToCopy = System.Math.Min(Count, destination.Count);
            return destination.CopyFrom(_memory, MemoryFirstGlobalIndex, ammountToCopy);
        }


        /// <summary>
        /// The offset may equal destination.Length, which leaves zero room, and Count items must
        /// fit in what remains. The pinned pointer is advanced by offset * SizeOfItem bytes, and
        /// the remaining room is passed on in bytes. Example: Length 10, offset 3 and int items
        /// give 7 items of room, a 12-byte shift and 28 bytes. The return value is Count, not what
        /// UnsafeCopyToPinned reports.
        /// </summary>
        public override unsafe int CopyTo(T[] destination, int destinationOffset = 0)
        {
            if (destination == null)
                throw new ArgumentNullException("destination", "Destination memory can not be null.");

            if (destinationOffset < 0)
                throw new ArgumentOutOfRangeException("destinationOffset", "Destination Offset can not be negative");

            if (destinationOffset > destination.Length)
                throw new ArgumentOutOfRangeException("destinationOffset", "Destination Offset can not be greater than the destination size");

            var destinationSize = (destination.Length - destinationOffset);
            if (Count > destinationSize)
                throw new ArgumentOutOfRangeException("destinationCount", "Not enough space on destination");

            
            using (var scopedHandle = new ScopedGCHandlePinned(destination))
            {
                var destinationPointer = scopedHandle.ToPointer;
                var destinationOffsetPointer = destinationPointer + destinationOffset * SizeOfItem;

                UnsafeCopyToPinned((byte*)destinationOffsetPointer.ToPointer(), destinationSize * SizeOfItem);
            }





            return Count;

        }


        /// <summary>
        /// Here the offset and the room are in bytes, and the check compares CountInBytes with
        /// them. The result is whatever UnsafeCopyToPinned returns.
        /// </summary>
        public override unsafe int CopyTo(byte[] destination, int destinationOffset = 0)
        {
            if (destination == null)
                throw new ArgumentNullException("destination", "Destination memory can not be null.");

            if (destinationOffset < 0)
                throw new ArgumentOutOfRangeException("destinationOffset", "Destination Offset can not be negative");

            if (destinationOffset > destination.Length)
                throw new ArgumentOutOfRangeException("Length", "Destination Offset can not be greater than the destination size");

            var destinationSize = destination.Length - destinationOffset;
            if (CountInBytes > destinationSize)
                throw new ArgumentOutOfRangeException("destinationSizeInBytes", "Not enough space on destination");

            fixed (byte* destinationPtr = &destination[destinationOffset])
            {
                return UnsafeCopyToPinned(destinationPtr, destinationSize);
            }



        }



        /// <summary>
        /// A zone without capacity copies nothing. Otherwise the smaller of the two Counts is used:
        /// a read-only sub-zone of that many leading source items writes straight into this zone's
        /// pinned array at First. Example: this Count 5 and source Count 3 copy 3 items and return
        /// 3.
        /// </summary>
        public override unsafe int CopyFrom(IReadOnlyMemoryZone<T> source)
        {

            if (source == null)
                throw new ArgumentNullException("source", "Source memory can not be null.");

            if (!HasCapacity)
                return 0;

            var lengthToCopy = System.Math.Min(Count, source.Count);

            var sourceSubMemZone = source.CreateReadOnlySubMemoryZone(0, lengthToCopy);

            using (var scopedHandle = new ScopedGCHandlePinned(_memory))
            {
                var destinationPointer = scopedHandle.ToPointer;
                var destinationOffsetPointer = destinationPointer + MemoryFirstGlobalIndex * SizeOfItem;
                sourceSubMemZone.UnsafeCopyToPinned((byte*)destinationOffsetPointer.ToPointer(), lengthToCopy * SizeOfItem);
            }

            return lengthToCopy;
        }

        /// <summary>
        /// Copies the whole array, so its length must equal this zone's Count.
        /// </summary>
        public override int CopyFrom(T[] source)
        {
            if (source == null)
                throw new ArgumentNullException("source", "Source memory can not be null.");

            return CopyFrom(source, 0, source.Length);
        }

        /// <summary>
        /// Unlike the zone overload, the item count must match Count exactly, which also makes
        /// CountInBytes the exact size of the source span.
        /// </summary>
        public override unsafe int CopyFrom(T[] source, int sourceOffset, int sourceCount)
        {
            if (source == null)
                throw new ArgumentNullException("source", "Source memory can not be null.");

            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Source Offset can not be negative");

            if (sourceCount < 0)
                throw new ArgumentOutOfRangeException("sourceCount", "Source Count can not be negative");

            if (source.Length - sourceOffset < sourceCount)
                throw new ArgumentOutOfRangeException("sourceCount", "Arguments provided are totally wrong!");

            if (Count != sourceCount)
                throw new ArgumentOutOfRangeException("sourceCount", "Source and destination count are different");

            using (var sourceScopedHandle = new ScopedGCHandlePinned(source))
            using (var destinationScopedHandle = new ScopedGCHandlePinned(_memory))
            {

                var sourceHandle = sourceScopedHandle.ToPointer;
                var sourceHandleOffset = sourceHandle + sourceOffset * SizeOfItem;

                var destinationHandle = destinationScopedHandle.ToPointer;
                var destinationHandleOffset = destinationHandle + MemoryFirstGlobalIndex * SizeOfItem;


                //SanatizationCHeck

                if (Globals.EnableFullRuntimeCheck)
                {
                    // With the global flag on, the destination span is measured over the full
                    // Capacity and the source span over sourceCount items. IsOverlapping treats
                    // both as half-open, so spans that only touch pass.
                    var destinationStart = destinationHandleOffset.ToPointer();
                    var destinationEnd = VoidPointer.AddByteOffset<T>(destinationHandleOffset.ToPointer(), CapacityInBytes);

                    var sourceStart = sourceHandleOffset.ToPointer();
                    var sourceEnd = VoidPointer.Add<T>(sourceHandleOffset.ToPointer(), sourceCount);

                    if (IsOverlapping((long)sourceStart, (long)sourceEnd, (long)destinationStart, (long)destinationEnd))
                        throw new ArgumentOutOfRangeException("Destination and source memory overlapp");

                }
                
                // Copies CountInBytes bytes without assuming alignment; the count check has made
                // this equal to sourceCount * SizeOfItem.
                Unsafe.CopyBlockUnaligned(destinationHandleOffset.ToPointer(), 
                    sourceHandleOffset.ToPointer(),(uint) CountInBytes);
            }


            return sourceCount;
        }


        public override int CopyFrom(byte[] source)
        {
            if (source == null)
                throw new ArgumentNullException("source", "Source memory can not be null.");

            return CopyFrom(source, 0, source.Length);

        }

        /// <summary>
        /// Byte overload: sourceOffset and sourceCount are byte amounts, so the offset is added
        /// without scaling and sourceCount must equal CountInBytes. Example: four int items require
        /// sourceCount 16. No overlap check is made on this path.
        /// </summary>
        public override unsafe int CopyFrom(byte[] source, int sourceOffset, int sourceCount)
        {
            if (source == null)
                throw new ArgumentNullException("source", "Source memory can not be null.");

            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Source Offset can not be negative");

            if (sourceCount < 0)
                throw new ArgumentOutOfRangeException("sourceCount", "Source Count can not be negative");

            var sourceSizeInBytes = source.Length - sourceOffset;
            if (sourceSizeInBytes < sourceCount)
                throw new ArgumentOutOfRangeException("sourceCount", "Arguments provided are totally wrong!");



            if (CountInBytes != sourceCount)
                throw new ArgumentOutOfRangeException("sourceCount", "Source and destination count are different");

            using (var sourceScopedHandle = new ScopedGCHandlePinned(source))
            using (var destinationScopedHandle = new ScopedGCHandlePinned(_memory))
            {

                var sourceHandle = sourceScopedHandle.ToPointer;
                var sourceHandleOffset = sourceHandle + sourceOffset;

                var destinationHandle = destinationScopedHandle.ToPointer;
                var destinationHandleOffset = destinationHandle + MemoryFirstGlobalIndex * SizeOfItem;
                
                Unsafe.CopyBlockUnaligned(destinationHandleOffset.ToPointer(),
                    sourceHandleOffset.ToPointer(),(uint) CountInBytes);
            }


            return sourceCount;
        }
        #endregion


        #region Equality
        /// <summary>
        /// Null is unequal and the same instance is equal, and a MemoryZone goes to the typed
        /// overload. Any other implementation must expose the same array instance through
        /// ReadOnlyMemory and have an equal IndexRange.
        /// </summary>
        public override bool Equals(IReadOnlyMemoryZone<T> other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (other is MemoryZone<T> decayed)
                return Equals(decayed);

            if (!ReferenceEquals(_memory, other.ReadOnlyMemory))
                return false;

            if (!_range.Equals(other.IndexRange))
                return false;


            return _range.Equals(other.IndexRange);
        }

        /// <summary>
        /// Equal when the backing array is the same instance and the ranges are equal. The items
        /// themselves are not compared; ContentEquals does that.
        /// </summary>
        public bool Equals(MemoryZone<T> other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;


            if (!ReferenceEquals(_memory, other._memory))
                return false;


            return _range.Equals(other.IndexRange);
        }

        /// <summary>
        /// Requires the exact same runtime type, so a derived zone never equals a plain
        /// MemoryZone&lt;T&gt; through this overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != this.GetType())
                return false;

            return Equals((MemoryZone<T>)obj);
        }

        /// <summary>
        /// XOR of the range hash and the array's hash, which fits Equals, since Equals also depends
        /// only on the array instance and the range.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = _range.GetHashCode();

            hash ^= _memory?.GetHashCode() ?? 0;

            return hash;
        }

        /// <summary>
        /// Compares the used items of both zones byte for byte. Zones with different Counts are
        /// never equal, while two empty zones are.
        /// </summary>
        public bool ContentEquals(MemoryZone<T> other)
        {
            if (other == null)
                return false;

            return ContentEquals(_memory,  _range.First, _range.Count, other._memory, other._range.First, other._range.Count);
        }


        /// <summary>
        /// Example: for an other array of length 10, first 4 and the default count compare its last
        /// 6 items, which only succeeds when this zone's Count is 6.
        /// </summary>
        public bool ContentEquals(T[] other, int first = 0, int count = -1)
        {
            if (other == null)
                return false;

            // A negative count means the rest of the other array from first.
            count = (count < 0) ? other.Length - first : count;

            return ContentEquals(this.Memory, _range.First, _range.Count, other, first, count);
        }


        #endregion
    }
}
