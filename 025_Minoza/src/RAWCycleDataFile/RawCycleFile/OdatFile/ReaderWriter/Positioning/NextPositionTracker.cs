/*
 * Tracks writes into a fixed-capacity ring of positions, deriving count, head and tail from a
 * running total that derived classes keep.
 */
using Minoza.DataComponent;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal abstract class NextPositionTracker
    {
        public long Capacity { get; private set; }

        protected NextPositionTracker(long capacity)
        {
            Capacity = capacity;
        }

        public void SetCapacity(long capacity)
        {
            Capacity = capacity;
            // Changing capacity also resets the position, since head and tail are computed from
            // it.
            ResetPosition();
        }

        public long Count()
        {
            long totalCount = TotalCount();
            // Capped at capacity: after 23 writes into 10 slots, Count is 10.
            return (totalCount < Capacity) ? totalCount : Capacity;
        }

        public virtual long HeadScanPosition()
        {
            // Zero capacity returns 0 before any modulo by zero can happen.
            if (Capacity == 0)
            {
                return 0;
            }

            // Before wrapping, the head is the total itself: capacity 10 with 7 written gives 7.
            return HasWrappedAround() ? TotalCount() % Capacity : TotalCount();
        }

        public virtual long TailScanPosition()
        {
            if (Capacity == 0)
            {
                return 0;
            }

            if (!HasWrappedAround())
            {
                return 0;
            }

            // After wrapping, the tail is the head slot, which holds the oldest record. With
            // capacity 10 and 23 records written, tail is 3.
            return TotalCount() % Capacity;
        }

        public abstract Position NextPositionToWrite();
        public abstract void ResetPosition();
        protected abstract long TotalCount();

        protected bool HasWrappedAround()
        {
            // Counts as wrapped once the total reaches capacity, so at exactly 10 of 10 the head
            // is back at 0.
            return TotalCount() >= Capacity;
        }
    }
}
