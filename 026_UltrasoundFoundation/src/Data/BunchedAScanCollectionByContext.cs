/*
 * BunchedAScanCollectionByContext keys BunchedAScan objects by ushort and packs their data into
 * three shared arrays owned by the collection. Amplitudes and positions are sized to the sum of
 * all PointCount values, and statuses get one slot per A-scan. UpdateSharedMemory allocates these
 * arrays, maps every A-scan into them in enumeration order and keeps one merged IndexRange per
 * array for whole-collection copies. Because the arrays are sized only there, it has to run again
 * after A-scans are added or removed. The copy methods move the whole span, caller-chosen ranges
 * or a run of consecutive A-scans, returning 0 when the collection holds no A-scans.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.Data.BunchedAScanCollection")]
    public class BunchedAScanCollectionByContext<TAmplitude, TPosition>
        : DataCollection<ushort, BunchedAScan<TAmplitude, TPosition>>, IAScanCollectionByContext<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        #region IAScanCollection implementation

        /// <summary>
        /// These explicit interface members hand out the stored BunchedAScan entries typed as
        /// IAScan, so the collection can be used through the read-only interface.
        /// </summary>
        IAScan<TAmplitude, TPosition> IReadOnlyDataCollection<ushort, IAScan<TAmplitude, TPosition>>.this[ushort key]
        {
            get { return this[key]; }
        }

        IEnumerable<IAScan<TAmplitude, TPosition>> IReadOnlyDataCollection<ushort, IAScan<TAmplitude, TPosition>>.Values
        {
            get { return Values; }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Holds the sum computed at the last UpdateTotalPointQuantity or UpdateSharedMemory call;
        /// Clear resets it to 0.
        /// </summary>
        public int TotalPointQuantity { get; private set; }

        public SharedArray<TAmplitude> Amplitudes { get; private set; }

        public SharedArray<TPosition> Positions { get; private set; }

        public SharedArray<Status> Statuses { get; private set; }

        #endregion

        #region Protected Attributes

        /// <summary>
        /// Merged span of all A-scan slices in the amplitude array. It stays Empty until
        /// UpdateSharedMemory maps at least one point, and the overloads without a range argument
        /// use it.
        /// </summary>
        protected IndexRange _amplitudeIndexRange;

        protected IndexRange _positionIndexRange;

        protected IndexRange _statusIndexRange;

        #endregion

        #region Contructors
        public BunchedAScanCollectionByContext(IUltrasoundData ultrasoundDataAccessor)
            : base(ultrasoundDataAccessor)
        {
            _amplitudeIndexRange = IndexRange.Empty;
            _positionIndexRange = IndexRange.Empty;
            _statusIndexRange = IndexRange.Empty;
        }
        #endregion

        #region IDataCollection overrides

        public override void Clear()
        {
            // Releasing the shared arrays and resetting the ranges first returns the shared-memory
            // state to that of a freshly constructed collection.
            ClearSharedMemory();
            base.Clear();
        }

        #endregion

        #region Public Methods

        public void UpdateTotalPointQuantity()
        {
            TotalPointQuantity = 0;

            foreach (var ascan in Values)
            {
                TotalPointQuantity += ascan.PointCount;
            }
        }

        public virtual void UpdateSharedMemory()
        {
            // Starting from a cleared state means that when the early return below is taken, the
            // arrays are null and the ranges Empty.
            ClearSharedMemory();

            UpdateTotalPointQuantity();

            if (TotalPointQuantity == 0)
            {
                return;
            }

            Amplitudes = new SharedArray<TAmplitude>(TotalPointQuantity);

            var amplitudeIndexRanges = new IndexRangeCollection();

            Positions = new SharedArray<TPosition>(TotalPointQuantity);

            var positionIndexRanges = new IndexRangeCollection();

            // Statuses has one slot per A-scan, matching StatusMapper's CountToMap of 1.
            Statuses = new SharedArray<Status>(Count);

            var statusIndexRanges = new IndexRangeCollection();

            // Each A-scan takes its slices in enumeration order. For example, A-scans of 100 and
            // 50 points need a 150-element amplitude array and a 2-element status array.
            foreach (var ascan in Values)
            {
                amplitudeIndexRanges.Add(ascan.MapAmplitude(Amplitudes));

                positionIndexRanges.Add(ascan.MapPosition(Positions));

                statusIndexRanges.Add(ascan.MapStatus(Statuses));
            }

            // After adjacent ranges are merged, element 0 of the result becomes the collection's
            // span for the whole-collection copies.
            amplitudeIndexRanges.MergeAdjacents();
            _amplitudeIndexRange = amplitudeIndexRanges[0];

            positionIndexRanges.MergeAdjacents();
            _positionIndexRange = positionIndexRanges[0];

            statusIndexRanges.MergeAdjacents();
            _statusIndexRange = statusIndexRanges[0];
        }

        /// <summary>
        /// Delegates to the single-range overload with the collection's merged amplitude span; the
        /// destination's own Amplitudes array receives the data.
        /// </summary>
        public virtual int CopyToAmplitudes(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0)
            {
                return 0;
            }

            return CopyToAmplitudes(destination, _amplitudeIndexRange);
        }

        public virtual int CopyToAmplitudes(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRangeCollection indexRanges)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Amplitudes.CopyTo(destination.Amplitudes, indexRanges);
        }

        public virtual int CopyToAmplitudes(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Amplitudes.CopyTo(destination.Amplitudes, indexRange);
        }

        public virtual int CopyToAmplitudes(TAmplitude[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Amplitudes.CopyTo(destination, destinationOffset, _amplitudeIndexRange);
        }

        public int CopyToAmplitudes(int sourceOffset, TAmplitude[] destination, int destinationOffset, int quantity)
        {
            if (Count == 0)
            {
                return 0;
            }

            // sourceOffset and quantity count A-scans, not points: the range runs from the first
            // chosen A-scan's First to the last chosen one's Last. For example, with three
            // 100-point A-scans at 0–99, 100–199 and 200–299, sourceOffset 1 and quantity 2 copies
            // elements 100 to 299.
            var firstIndex = ElementAt(sourceOffset).AmplitudeIndexRange.First;
            var lastIndex = ElementAt(sourceOffset + quantity - 1).AmplitudeIndexRange.Last;
            var rangeToCopy = new IndexRange(firstIndex, lastIndex);

            return Amplitudes.CopyTo(destination, destinationOffset, rangeToCopy);
        }

        public virtual int CopyToPositions(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0)
            {
                return 0;
            }

            return CopyToPositions(destination, _positionIndexRange);
        }

        public virtual int CopyToPositions(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRangeCollection indexRanges)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Positions.CopyTo(destination.Positions, indexRanges);
        }

        public virtual int CopyToPositions(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Positions.CopyTo(destination.Positions, indexRange);
        }

        public virtual int CopyToPositions(TPosition[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Positions.CopyTo(destination, destinationOffset, _positionIndexRange);
        }

        public int CopyToPositions(int sourceOffset, TPosition[] destination, int destinationOffset, int quantity)
        {
            if (Count == 0)
            {
                return 0;
            }

            // Same A-scan-based range as for amplitudes, taken from the position slices.
            var firstIndex = ElementAt(sourceOffset).PositionIndexRange.First;
            var lastIndex = ElementAt(sourceOffset + quantity - 1).PositionIndexRange.Last;
            var rangeToCopy = new IndexRange(firstIndex, lastIndex);

            return Positions.CopyTo(destination, destinationOffset, rangeToCopy);
        }

        public virtual int CopyToStatus(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0)
            {
                return 0;
            }

            return CopyToStatus(destination, _statusIndexRange);
        }

        public virtual int CopyToStatus(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRangeCollection indexRanges)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Statuses.CopyTo(destination.Statuses, indexRanges);
        }

        public virtual int CopyToStatus(BunchedAScanCollectionByContext<TAmplitude, TPosition> destination, IndexRange indexRange)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Statuses.CopyTo(destination.Statuses, indexRange);
        }

        public virtual int CopyToStatus(Status [] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return 0;
            }

            return Statuses.CopyTo(destination, destinationOffset, _statusIndexRange);
        }

        public int CopyToStatus(int sourceOffset, Status[] destination, int destinationOffset, int quantity)
        {
            if (Count == 0)
            {
                return 0;
            }

            // The range runs from the first chosen A-scan's status slot to the last chosen one's,
            // each A-scan owning a single slot.
            var firstIndex = ElementAt(sourceOffset).StatusIndexRange.First;
            var lastIndex = ElementAt(sourceOffset + quantity - 1).StatusIndexRange.Last;
            var rangeToCopy = new IndexRange(firstIndex, lastIndex);

            return Statuses.CopyTo(destination, destinationOffset, rangeToCopy);
        }
        #endregion

        #region IReadOnlyDataCollection

        IAScan<TAmplitude, TPosition> IReadOnlyDataCollection<ushort, IAScan<TAmplitude, TPosition>>.ElementAt(
            int index)
        {
            return ElementAt(index);
        }

        #endregion

        #region Private Metods

        /// <summary>
        /// Resets everything UpdateSharedMemory builds, including TotalPointQuantity, so both Clear
        /// and a re-map start from scratch.
        /// </summary>
        private void ClearSharedMemory()
        {
            TotalPointQuantity = 0;

            Amplitudes = null;
            _amplitudeIndexRange = IndexRange.Empty;

            Positions = null;
            _positionIndexRange = IndexRange.Empty;

            Statuses = null;
            _statusIndexRange = IndexRange.Empty;
        }

        #endregion
    }
}
