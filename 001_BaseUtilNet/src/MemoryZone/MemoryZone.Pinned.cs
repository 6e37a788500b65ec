using System;
using BaseUtil.Net.Unsafe;

namespace BaseUtil.Net.MemoryZone
{
    using Unsafe = System.Runtime.CompilerServices.Unsafe;

    public partial class MemoryZone<T>
    {
        /// <summary>
        /// Copies the Count items of this zone to a pinned destination that has room for
        /// destinationSizeInBytes bytes. Returns the count of items copied.
        /// </summary>
        public override unsafe int UnsafeCopyToPinned(byte* pinnedDestination, int destinationSizeInBytes)
        {
            if (CountInBytes > destinationSizeInBytes)
                throw new ArgumentOutOfRangeException("destinationSizeInBytes", "Not enough space on destination");

            if (Count == 0)
                return 0;

            using (var scopedHandle = new ScopedGCHandlePinned(_memory))
            {
                var sourcePointer = scopedHandle.ToPointer + MemoryFirstGlobalIndex * SizeOfItem;
                Unsafe.CopyBlockUnaligned(pinnedDestination, sourcePointer.ToPointer(), (uint)CountInBytes);
            }

            return Count;
        }

        /// <summary>
        /// Fills the Count items of this zone from a pinned source of sourceSizeInBytes bytes,
        /// which must hold at least CountInBytes. Returns the count of items copied.
        /// </summary>
        public override unsafe int UnsafeCopyFromPinned(byte* pinnedSource, int sourceSizeInBytes)
        {
            if (sourceSizeInBytes < CountInBytes)
                throw new ArgumentOutOfRangeException("sourceSizeInBytes", "Not enough data in source");

            if (Count == 0)
                return 0;

            using (var scopedHandle = new ScopedGCHandlePinned(_memory))
            {
                var destinationPointer = scopedHandle.ToPointer + MemoryFirstGlobalIndex * SizeOfItem;
                Unsafe.CopyBlockUnaligned(destinationPointer.ToPointer(), pinnedSource, (uint)CountInBytes);
            }

            return Count;
        }
    }
}
