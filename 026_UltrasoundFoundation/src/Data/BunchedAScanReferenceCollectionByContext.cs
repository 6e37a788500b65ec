/*
 * Presents a second view over scans whose data lives in another collection's shared amplitude,
 * position and status storage, and copies that data out on demand. UpdateSharedMemory gathers each
 * scan's non-empty index ranges into three range collections, calls MergeAdjacents on each and
 * refreshes the point total. The parameterless and array Copy overloads then read the source
 * collection through those stored ranges. Overloads taking an explicit IndexRange pass it straight
 * to the source without consulting the stored ranges. UpdateSharedMemory must run after scans are
 * added or changed, or the copies follow ranges gathered earlier.
 */
using System;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.Data.BunchedAScanContainerReference")]
    public class BunchedAScanReferenceCollectionByContext<TAmplitude, TPosition> : BunchedAScanCollectionByContext<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        #region Fields

        /// <summary>
        /// Ranges into the source collection's storage, one collection per kind of data, rebuilt
        /// from scratch by each UpdateSharedMemory call.
        /// </summary>
        protected readonly IndexRangeCollection _amplitudeIndexes;
        protected readonly IndexRangeCollection _positionIndexes;
        protected readonly IndexRangeCollection _statusesIndexes;
        /// <summary>
        /// The collection whose storage holds the data; every copy reads from it, never from this
        /// object's own storage.
        /// </summary>
        BunchedAScanCollectionByContext<TAmplitude, TPosition> _sourceCollection;

        #endregion

        #region Constructor

        /// <summary>
        /// The source goes to the base constructor before the null check below runs, so the check
        /// guards only this class's own use of it.
        /// </summary>
        public BunchedAScanReferenceCollectionByContext(BunchedAScanCollectionByContext<TAmplitude, TPosition> sourceCollection)
            : base(sourceCollection)
        {
            if (sourceCollection == null)
            {
                throw new ArgumentNullException();
            }

            _amplitudeIndexes = new IndexRangeCollection();
            _positionIndexes = new IndexRangeCollection();
            _statusesIndexes = new IndexRangeCollection();
            _sourceCollection = sourceCollection;
        }

        #endregion

        #region Overriden methods

        public override void UpdateSharedMemory()
        {
            // Clearing first means an empty collection ends with no ranges rather than keeping
            // those of an earlier call.
            _amplitudeIndexes.Clear();
            _positionIndexes.Clear();
            _statusesIndexes.Clear();

            // With no scans, the ranges stay empty and the point total is not recomputed.
            if (Count == 0)
            {
                return;
            }

            foreach (var scan in Values)
            {
                var amplitudeRange = scan.AmplitudeIndexRange;
                if (!amplitudeRange.IsEmpty)
                {
                    _amplitudeIndexes.Add(amplitudeRange);
                }

                var positionRange = scan.PositionIndexRange;
                if (!positionRange.IsEmpty)
                {
                    _positionIndexes.Add(positionRange);
                }

                var statusRange = scan.StatusIndexRange;
                if (!statusRange.IsEmpty)
                {
                    _statusesIndexes.Add(statusRange);
                }
            }

            // Merging runs only once every scan's ranges are in, so it sees the complete set.
            _amplitudeIndexes.MergeAdjacents();
            _positionIndexes.MergeAdjacents();
            _statusesIndexes.MergeAdjacents();

            UpdateTotalPointQuantity();
        }

        public override int CopyToAmplitudes(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            // Each copy checks this collection's Count, not the source's, so an empty view copies
            // nothing even when the source holds data.
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.CopyToAmplitudes(destination, _amplitudeIndexes);
        }

        public override int CopyToAmplitudes(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            // The caller's range is used as given, without reference to the ranges gathered by
            // UpdateSharedMemory.
            return _sourceCollection.CopyToAmplitudes(destination, indexRange);
        }

        public override int CopyToAmplitudes(TAmplitude[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            // Reads straight from the source's amplitude storage using the ranges gathered by
            // UpdateSharedMemory, writing from destinationOffset onward.
            return _sourceCollection.Amplitudes.CopyTo(destination, destinationOffset, _amplitudeIndexes);
        }

        public override int CopyToPositions(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.CopyToPositions(destination, _positionIndexes);
        }

        public override int CopyToPositions(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.CopyToPositions(destination, indexRange);
        }

        public override int CopyToPositions(TPosition[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.Positions.CopyTo(destination, destinationOffset, _positionIndexes);
        }

        public override int CopyToStatus(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.CopyToStatus(destination, _statusesIndexes);
        }

        public override int CopyToStatus(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.CopyToStatus(destination, indexRange);
        }

        public override int CopyToStatus(Status[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            return _sourceCollection.Statuses.CopyTo(destination, destinationOffset, _statusesIndexes);
        }
        #endregion
    }
}
