namespace Minoza.RAWCycleDataFile.RawCycleFile
{
    using System;

    /// <summary>
    /// Counts cycles aka (RAWCycle).  Organizes them into bunches of fixed size.
    ///   - Number of cycles --> total2By2AccumulatedCount
    ///   - Number of cycles currently in the bunch -->  recordsIndex2By2
    ///   - Ideal size of each bunch --> recordsQuantity2By2
    /// </summary>
    public class CycleBunchCounter
    {
        /// <summary>
        /// Only the public setter checks the bunch is between cycles; ForceBunchCompletion writes
        /// the field directly to bypass that.
        /// </summary>
        long _cycleQuantityInBunch;

        public long TotalPositionsToPlay { get; private set; }
        public long TotalPlayedCount { get; private set; }

        /// <summary>
        /// id aka index of the patch
        /// </summary>
        public long CycleBunchId { get; private set; }

        /// <summary>
        /// Position within bunch aka (recordsIndex2By2)
        /// </summary>
        public long CycleIndexInBunch { get; private set; }

        /// <summary>
        /// Current size of the bunch aka recordsQuantity2By2; 
        /// This value is calculated at the time that a bunch is started and cannot 
        ///    be changed until it is completed;  the setter will throw an exception
        ///    if it is changed in the middle of a bunch.
        /// </summary>
        public long CycleQuantityInBunch
        {
            get { return this._cycleQuantityInBunch; }
            set {
                if (this.CycleIndexInBunch != 0) {
                    throw new InvalidOperationException("Bunch must be completed");
                }
                _cycleQuantityInBunch = value;
            }
        }

        /// <summary>
        /// The target number of cycles in a bunch; 
        /// CycleQuantityInBunch may be fewer if number of total cycles to play for a request
        ///   is not divisible by BunchIdealSize
        /// </summary>
        public long BunchIdealSize { get; private set; }

        /// <summary>
        /// Does a currently active bunch contain enough cycles to be considered complete?
        /// </summary>
        public bool BunchIsCompleted { get { return CycleIndexInBunch + 1 == CycleQuantityInBunch || CycleQuantityInBunch == 0; } }

        /// <summary>
        /// True when the current bunch contains BunchIdealSize cycles.
        /// </summary>
        public bool BunchHasIdealSize { get { return CycleQuantityInBunch == this.BunchIdealSize; } }


        public CycleBunchCounter(long totalPositionsToPlay, long bunchIdealSize)
        {
            this.TotalPlayedCount = 0;

            this.TotalPositionsToPlay = totalPositionsToPlay;
            this.CycleBunchId = 0;
            this.CycleIndexInBunch = 0;
            this.BunchIdealSize = bunchIdealSize;            
            UpdateCycleQuantityInBunch();
        }

        /// <summary>
        /// Useful to know when a file has to be open.
        /// </summary>
        public bool IncrementTotalPlayedCount()
        {
            // Returns true when the cycle just counted closed its bunch; the next bunch size is
            // then the smaller of the ideal size and what remains.
            ++this.TotalPlayedCount;
            ++this.CycleIndexInBunch;
            if (this.CycleIndexInBunch >= this.CycleQuantityInBunch) {
                // We restart the index to 0 and we increment the bunch Id
                this.CycleIndexInBunch = 0;
                ++this.CycleBunchId;

                UpdateCycleQuantityInBunch();
                return true;
            }
            return false;
        }

        public void ForceBunchCompletion()
        {
           // Makes the current index the last one of the bunch, so the next increment closes it
           // and BunchIsCompleted is already true.
           _cycleQuantityInBunch = CycleIndexInBunch + 1;
        }

        void UpdateCycleQuantityInBunch()
        {
            var rem = this.RemainingPositionsToPlay();
            // Zero once everything is played, which BunchIsCompleted treats as complete.
            CycleQuantityInBunch = Math.Min(this.BunchIdealSize, rem);
        }

        long RemainingPositionsToPlay()
        {
            return this.TotalPositionsToPlay - this.TotalPlayedCount;
        }
        long RemainingCyclesInBunch()
        {
            return this.CycleQuantityInBunch - this.CycleIndexInBunch;
        }
    }
}
