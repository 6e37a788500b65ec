/*
 * Holds a width × height × depth block of unmanaged values in memory, split along the x axis into
 * a linked list of SequenceSegment buffers so that no single array passes MaxBufferCount. The
 * constructor validates the dimensions and allocates every segment up front. Write and Read map an
 * (x, y) start to a flat offset, find the segment holding it and block-copy yPositions × Depth
 * elements to or from a caller array. Segments hold whole x columns and a request never runs past
 * Height, so each copy stays inside one segment. Whole-cache file transfers and bulk fills walk
 * the same list from the root.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Generic cache for domain data.
    /// Internally data is stored using a SequenceSegment linked list.
    /// Each segment in the linked list has a max cache allocation of 2GB (based on the MAX array size in .Net 4.8.)
    ///
    /// Each cache is specific to a domain and maintains basic parameters of the cache data.
    /// </summary>
    internal class Cache<TBuffer>
        where TBuffer : unmanaged
    {
        /// <summary>
        /// Per-segment cap, compared by GetMemorySegmentWidth against a segment's byte length; the
        /// protected constructor can replace it to force smaller segments.
        /// </summary>
        private const int DefaultMaxBufferCount = 2146435071;
        private readonly int MaxBufferCount = DefaultMaxBufferCount;
        /// <summary>
        /// Head of the segment list, built once by InitializeCacheSegments; every traversal and
        /// lookup starts here.
        /// </summary>
        private SequenceSegment<TBuffer> _rootSequenceSegment;

        /// <summary>
        /// Prefixes for validation messages, so an ArgumentException tells whether Write or Read
        /// rejected the call.
        /// </summary>
        private const string WriteSource = "Write";
        private const string ReadSource = "Read";
        /// <summary>
        /// Byte size of one TBuffer element, used for copy lengths and segment sizing.
        /// </summary>
        private readonly int _typeSize;

        protected SequenceSegment<TBuffer> GetRootSequenceSegment()
        {
            return _rootSequenceSegment;
        }

        /// <summary>
        /// Width is the x extent, the axis segments are split along; Height is the y extent; Depth
        /// is the number of elements per (x, y) cell; Count is their product.
        /// </summary>
        public long Width { get; }
        public long Height { get; }
        public long Depth { get; }
        public long Count { get; }
        /// <summary>
        /// Spans the whole cache, from the start of the root segment to the end of the last
        /// segment.
        /// </summary>
        internal ReadOnlySequence<TBuffer> ReadOnlySequence { get; private set; }

        public Cache(long width, long height, long depth = 1) : this(width, height, depth, DefaultMaxBufferCount)
        {
        }

        /// <summary>
        /// Dimensions and _typeSize must be set before InitializeCacheSegments, because segment
        /// sizing reads all of them; a non-positive dimension throws before anything is allocated.
        /// </summary>
        unsafe protected Cache(long width, long height, long depth, int maxBufferCount)
        {
            if (width <= 0)
            {
                throw new ArgumentException($"{nameof(width)} must be positive and not zero ({width})");
            }
            if (height <= 0)
            {
                throw new ArgumentException($"{nameof(height)} must be positive and not zero ({height})");
            }
            if (depth <= 0)
            {
                throw new ArgumentException($"{nameof(depth)} must be positive and not zero ({depth})");
            }

            Width = width;
            Height = height;
            Depth = depth;
            MaxBufferCount = maxBufferCount;
            _typeSize = sizeof(TBuffer);
            Count = GetCount(Width, Height, Depth);
            InitializeCacheSegments();
        }

        /// <summary>
        /// E.g. 10 × 1000 × 100 shorts gives 1,000,000 × 2 = 2,000,000 bytes.
        /// </summary>
        public long GetTotalSizeInBytes()
        {
            return Count * _typeSize;
        }

        /// <summary>
        /// Gives the same figure as the instance method, for sizing a cache before building it; the
        /// dimensions are not validated here.
        /// </summary>
        unsafe public static long GetTotalSizeInBytes(long width, long height, long depth = 1)
        {
            long numberOfItems = GetCount(width, height, depth);
            int typeSize = sizeof(TBuffer);
            return numberOfItems * typeSize;
        }
        
        /// <summary>
        /// Copies yPositionsToWrite × Depth elements from writeBuffer, starting at
        /// writeBufferTotalOffset, into column x from row y. Validation throws before any copy.
        /// Because the range lies within one column, one segment lookup is enough, and the offsets
        /// can be narrowed to int array indices.
        /// </summary>
        public void Write(long x, long y, TBuffer[] writeBuffer, long yPositionsToWrite, long writeBufferTotalOffset = 0)
        {
            CalculateParametersAndValidateArguments(x, y, writeBuffer, yPositionsToWrite, writeBufferTotalOffset, out long cacheOffset, out long totalDataToWrite, WriteSource);

            var cacheSegment = GetCacheSegment(cacheOffset);
            // Subtracting the segment's RunningIndex turns the cache-wide offset into an index
            // inside that segment's buffer.
            var segmentIndex = cacheOffset - cacheSegment.RunningIndex;
            Copy(writeBuffer, (int)writeBufferTotalOffset, cacheSegment.Buffer, (int)segmentIndex, (int)totalDataToWrite);
        }

        /// <summary>
        /// Mirror of Write: the same validation and segment lookup, copying from the cache into
        /// readBuffer.
        /// </summary>
        unsafe public void Read(long x, long y, TBuffer[] readBuffer, long yPositionsToRead, long readBufferTotalOffset = 0)
        {
            CalculateParametersAndValidateArguments(x, y, readBuffer, yPositionsToRead, readBufferTotalOffset, out long cacheOffset, out long totalDataToRead, ReadSource);

            var cacheSegment = GetCacheSegment(cacheOffset);
            var segmentIndex = cacheOffset - cacheSegment.RunningIndex;
            Copy(cacheSegment.Buffer, (int)segmentIndex, readBuffer, (int)readBufferTotalOffset, (int)totalDataToRead);
        }

        /// <summary>
        /// Pins both arrays so their addresses stay fixed during the raw byte copy. Taking the
        /// element addresses is bounds checked, so a start index outside an array throws first. The
        /// length is in elements, e.g. 50 shorts → 100 bytes.
        /// </summary>
        unsafe private void Copy(TBuffer[] sourceBuffer, int sourceBufferOffset, TBuffer[] destinationBuffer, int destinationBufferOffset, int length)
        {
            uint byteLength = (uint)(_typeSize * length);

            fixed (TBuffer* sourcePtrAddr = &sourceBuffer[sourceBufferOffset], destinationPtrAddr = &destinationBuffer[destinationBufferOffset])
            {
                Unsafe.CopyBlockUnaligned((void*)destinationPtrAddr, (void*)sourcePtrAddr, byteLength);
            }
        }

        /// <summary>
        /// Passes each segment's buffer to readFromFile with StartX as scan cell, 0 as index cell,
        /// the segment width as scan positions and Height as index positions, so each call fills
        /// one x band, root first.
        /// </summary>
        public void FillCacheFromFile(IntPtr file, ReadFromFileDelegate readFromFile)
        {
            SequenceSegment<TBuffer> currentSegment = _rootSequenceSegment;
            while (currentSegment != null)
            {
                readFromFile(file, currentSegment.StartX, 0, currentSegment.Buffer, currentSegment.Width, Height);
                currentSegment = currentSegment.NextSegment;
            }
        }

        /// <summary>
        /// Uses the same traversal as FillCacheFromFile, so the file receives the cache band by
        /// band in x order.
        /// </summary>
        public void SaveCacheToFile(IntPtr file, WriteToFileDelegate writeToFile)
        {
            SequenceSegment<TBuffer> currentSegment= _rootSequenceSegment;
            while (currentSegment != null)
            {
                writeToFile(file, currentSegment.StartX, 0, currentSegment.Buffer, currentSegment.Width, Height);
                currentSegment = currentSegment.NextSegment;
            }
        }
        
        /// <summary>
        /// Like FillCacheFromFile, but forwards groupId to the delegate.
        /// </summary>
        public void FillCacheFromFileByGroup(IntPtr file, int groupId, ReadFromFileByGroupDelegate readFromFile)
        {
            SequenceSegment<TBuffer> currentSegment = _rootSequenceSegment;
            while (currentSegment != null)
            {
                readFromFile(file, groupId, currentSegment.StartX, 0, currentSegment.Buffer, currentSegment.Width, Height);
                currentSegment = currentSegment.NextSegment;
            }
        }

        /// <summary>
        /// Includes the last, possibly narrower segment, so every element of the cache ends up
        /// equal to value.
        /// </summary>
        public void FillCacheWithValue(TBuffer value)
        {
            SequenceSegment<TBuffer> currentSegment = _rootSequenceSegment;
            while (currentSegment != null)
            {
                TBuffer[] buffer = currentSegment.Buffer;
                for (int i = 0; i < buffer.Length; ++i)
                {
                    buffer[i] = value;
                }

                currentSegment = currentSegment.NextSegment;
            }
        }
        
        /// <summary>
        /// In all three callbacks the buffer is a segment's own array, and Depth is not passed.
        /// </summary>
        public delegate void ReadFromFileByGroupDelegate(IntPtr file, int groupId, long scanCell, long indexCell, TBuffer[] readBuffer, long scanPositions, long indexPositions);
        public delegate void ReadFromFileDelegate(IntPtr file, long scanCell, long indexCell, TBuffer[] readBuffer, long scanPositions, long indexPositions);
        public delegate void WriteToFileDelegate(IntPtr file, long scanCell, long indexCell, TBuffer[] writeBuffer, long scanPositions, long indexPositions);

        /// <summary>
        /// Builds segments from x = 0 upward until all Count elements are covered, each taking the
        /// widest band GetMemorySegmentWidth allows. E.g. with Height 1000, Depth 100, 2-byte
        /// elements and a cap of 500000, one column is 200000 bytes, so a Width of 10 yields five
        /// segments 2 columns wide, each of 200000 elements.
        /// </summary>
        private void InitializeCacheSegments()
        {
            _rootSequenceSegment = null;
            SequenceSegment<TBuffer> lastSegment = null;

            long totalSize = Count;
            int remainingWidth = (int)Width;
            int x = 0;
            
            // After the loop, this holds the size of the last segment built, which becomes the end
            // index of ReadOnlySequence.
            long dataSize = totalSize;
            while (totalSize > 0)
            {
                int memorySegmentWidth = GetMemorySegmentWidth(remainingWidth);
                dataSize = memorySegmentWidth * Height * Depth;
                var cacheBufferForSegment = new TBuffer[dataSize];
                if (_rootSequenceSegment == null)
                {
                    _rootSequenceSegment = new SequenceSegment<TBuffer>(cacheBufferForSegment, x, memorySegmentWidth);
                    lastSegment = _rootSequenceSegment;
                }
                else
                {
                    lastSegment = lastSegment.Add(cacheBufferForSegment, x, memorySegmentWidth);
                }

                // The next segment's StartX is where this one ends.
                x += memorySegmentWidth;
                remainingWidth -= memorySegmentWidth;
                totalSize -= dataSize;
            }

            ReadOnlySequence = new ReadOnlySequence<TBuffer>(
                _rootSequenceSegment,
                0,
                lastSegment,
                (int) dataSize);
        }

        /// <summary>
        /// Returns all remaining columns when their byte size is below the cap, otherwise as many
        /// whole columns as fit; e.g. 200000-byte columns and a cap of 500000 give 2.
        /// </summary>
        private int GetMemorySegmentWidth(int remainingWidth)
        {
            long byteLengthOfOneY = Height * Depth * _typeSize;
            //  A segment or memory buffer of 2GB or more causes problems with the Memory allocator.
            if (remainingWidth * byteLengthOfOneY < MaxBufferCount)
            {
                return remainingWidth;
            }
            //  A memory segment or buffer of less than 2GB avoids this issue; a segment always holds at least one whole column
            return Math.Max(1, (int)(MaxBufferCount / byteLengthOfOneY));
        }

        /// <summary>
        /// Subtracts buffer lengths from the offset until the remainder is smaller than the length
        /// last checked. The comparison uses the length of the segment just passed, which matches
        /// the next one because all segments before the last share one width. E.g. lengths 200000,
        /// 200000, 100000 and offset 450000 give two steps, landing on the third segment.
        /// </summary>
        private SequenceSegment<TBuffer> GetCacheSegment(long cacheOffset)
        {
            SequenceSegment<TBuffer> segment = _rootSequenceSegment;
            long indexWithRegardToCacheSegments = cacheOffset;
            int segmentSize = segment.Buffer.Length;
            while (indexWithRegardToCacheSegments >= segmentSize && segment != null)
            {
                segmentSize = segment.Buffer.Length;
                indexWithRegardToCacheSegments -= segmentSize;
                segment = segment.NextSegment;
            }

            return segment;
        }

        #region ValidationMethods

        /// <summary>
        /// The position is checked before the offset is computed, and ValidateBuffer rejects a null
        /// buffer before ValidateWriteReadBufferOffset reads its Length.
        /// </summary>
        private void CalculateParametersAndValidateArguments(long x, long y, TBuffer[] buffer, long yPositionsToWriteRead, long writeReadBufferTotalOffset, out long cacheOffset, out long totalDataToWriteRead, string source)
        {
            ValidatePosition(x, y, yPositionsToWriteRead, source);
            cacheOffset = CalculateCacheOffset(x, y);
            totalDataToWriteRead = CalculateTotalDataForPosition(yPositionsToWriteRead);
            ValidateBuffer(buffer, yPositionsToWriteRead, totalDataToWriteRead, source);
            ValidateWriteReadBufferOffset(buffer, yPositionsToWriteRead, totalDataToWriteRead, writeReadBufferTotalOffset, source);
        }

        /// <summary>
        /// Layout is x-major, so each x holds Height cells of Depth elements; e.g. Height 4, Depth
        /// 2, x 3, y 1 gives (12 + 1) × 2 = 26.
        /// </summary>
        private long CalculateCacheOffset(long x, long y)
        {
            return (x * Height + y) * Depth;
        }

        private long CalculateTotalDataForPosition(long yPositionsToWriteRead)
        {
            return (yPositionsToWriteRead * Depth);
        }
        
        /// <summary>
        /// Enforces y + yPositions ≤ Height, so a request never runs past its column; e.g. with
        /// Height 4 and y 2, at most 2 positions are allowed.
        /// </summary>
        private void ValidatePosition(long x, long y, long yPositionsToWriteRead, string source)
        {
            if (x >= Width || x < 0)
            {
                throw new ArgumentException($"{source}: {nameof(x)} ({x}) must be between 0 and {Width - 1}");
            }

            if (y >= Height || y < 0)
            {
                throw new ArgumentException($"{source}: {nameof(y)} ({y}) must be between 0 and {Height - 1}");
            }

            if (yPositionsToWriteRead <= 0 || y + yPositionsToWriteRead > Height)
            {
                throw new ArgumentException($"{source}: {nameof(y)}+{nameof(yPositionsToWriteRead)} ({y}+{yPositionsToWriteRead}) must be greater than 0 and smaller than {nameof(Height)} ({Height})");
            }
        }

        /// <summary>
        /// The buffer must hold yPositions × Depth elements even before any offset is counted.
        /// </summary>
        private void ValidateBuffer(TBuffer[] buffer, long yPositionsToWriteRead, long totalDataToWriteRead, string source)
        {
            if (buffer == null)
            {
                throw new ArgumentException($"{source}: buffer cannot be null");
            }

            if (buffer.Length < totalDataToWriteRead) 
            {
                throw new ArgumentException($"{source}: {nameof(buffer)}.Length ({buffer.Length}) must be at least {nameof(yPositionsToWriteRead)}*{nameof(Depth)} ({yPositionsToWriteRead}*{Depth} = {totalDataToWriteRead})");
            }
        }
        
        /// <summary>
        /// The offset plus the element count must fit; e.g. a 10-element buffer with 6 elements to
        /// copy accepts offsets 0 to 4.
        /// </summary>
        private void ValidateWriteReadBufferOffset(TBuffer[] buffer, long yPositionsToWriteRead, long totalDataToWriteRead, long writeReadBufferTotalOffset, string source)
        {
            if (writeReadBufferTotalOffset < 0)
            {
                throw new ArgumentException($"{source}: {nameof(writeReadBufferTotalOffset)} can't be negative ({writeReadBufferTotalOffset})");
            }

            if (buffer.Length < (writeReadBufferTotalOffset + totalDataToWriteRead))
            {
                throw new ArgumentException($"{source}: Can't write/read {yPositionsToWriteRead} positions of data with {nameof(Depth)} ({Depth}) from/to offset position {writeReadBufferTotalOffset} with a {nameof(buffer)}.Length of {buffer.Length}");
            }
        }
        
        #endregion

        /// <summary>
        /// Uses long arithmetic; the constructor has already made each factor positive.
        /// </summary>
        private static long GetCount(long width, long height, long depth)
        {
            return width * height * depth;
        }
    }
}
