/*
 * BunchedAScan is an A-scan that owns no sample storage: its amplitudes, positions and one status
 * entry live in SharedArray instances used by many A-scans. It keeps only the backing array and
 * the IndexRange of its slice in each. MapAmplitude, MapPosition and MapStatus hand the shared
 * array a nested mapper. The mapper's CountToMap states how many slots are wanted (PointCount, or
 * 1 for status), and its Map callback writes the array and range back into this object. Reads,
 * writes and copies shift the caller's A-scan-relative index by the range's First, so they rely on
 * the matching Map call having run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.BunchedAScan")]
    public class BunchedAScan<TAmplitude, TPosition>
        : DelegatedUltrasoundData, IAScan<TAmplitude, TPosition>, IAScanFastCopiable<TAmplitude, TPosition>
      where TAmplitude : struct
      where TPosition : struct
    {
        /// <summary>
        /// Bridges SharedArray's mapping callback to this A-scan's amplitude properties; a new
        /// instance is created on each MapAmplitude call.
        /// </summary>
        private class AmplitudeMapper : SharedArray<TAmplitude>.IMappable
        {
            #region IMappable

            public int CountToMap
            {
                get { return _ascan.PointCount; }
            }

            #endregion

            public AmplitudeMapper(BunchedAScan<TAmplitude, TPosition> ascan)
            {
                _ascan = ascan;
            }

            public void Map(TAmplitude[] sourceArray, IndexRange indexRange)
            {
                _ascan.SourceAmplitudes = sourceArray;
                _ascan.AmplitudeIndexRange = indexRange;
            }

            #region Private Attributes

            private readonly BunchedAScan<TAmplitude, TPosition> _ascan;

            #endregion
        }

        private class PositionMapper : SharedArray<TPosition>.IMappable
        {
            #region IMappable

            public int CountToMap
            {
                get { return _ascan.PointCount; }
            }

            #endregion

            public PositionMapper(BunchedAScan<TAmplitude, TPosition> ascan)
            {
                _ascan = ascan;
            }

            public void Map(TPosition[] sourceArray, IndexRange indexRange)
            {
                _ascan.SourcePositions = sourceArray;
                _ascan.PositionIndexRange = indexRange;
            }

            #region Private Attributes

            private readonly BunchedAScan<TAmplitude, TPosition> _ascan;

            #endregion
        }

        /// <summary>
        /// Status gets exactly one slot per A-scan. That is why CountToMap is 1 and the
        /// offset-based status copy accepts only offset 0 and quantity 1.
        /// </summary>
        private class StatusMapper : SharedArray<Status>.IMappable
        {
            #region IMappable

            public int CountToMap
            {
                get { return 1; }
            }

            #endregion

            public StatusMapper(BunchedAScan<TAmplitude, TPosition> ascan)
            {
                _ascan = ascan;
            }

            public void Map(Status[] sourceArray, IndexRange indexRange)
            {
                _ascan.SourceStatuses = sourceArray;
                _ascan.StatusIndexRange = indexRange;
            }

            #region Private Attributes

            private readonly BunchedAScan<TAmplitude, TPosition> _ascan;

            #endregion
        }

        #region Private Attributes

        /// <summary>
        /// Kept for the bulk CopyFrom/CopyTo calls, which go through the SharedArray rather than
        /// the raw SourceAmplitudes array.
        /// </summary>
        private SharedArray<TAmplitude> _sourceAmplitudeArray;

        private SharedArray<TPosition> _sourcePositionArray;

        private SharedArray<Status> _sourceStatusArray;

        #endregion

        #region Public Properties

        public int PointCount { get; private set; }

        /// <summary>
        /// Reads and writes this A-scan's single slot in the shared status array, so MapStatus must
        /// have run first.
        /// </summary>
        public bool IsSaturated { get { return SourceStatuses[StatusIndexRange.First].IsSaturated; }
            set { SourceStatuses[StatusIndexRange.First].IsSaturated = value;}
        }

        public IndexRange AmplitudeIndexRange { get; private set; }

        public IndexRange PositionIndexRange { get; private set; }

        public IndexRange StatusIndexRange { get; private set; }

        //the following properties are protected to allow easy extension

        protected TAmplitude[] SourceAmplitudes { get; private set; }

        protected TPosition[] SourcePositions { get; private set; }

        protected Status[] SourceStatuses { get; private set; }
        #endregion

        #region Constructor

        public BunchedAScan(int pointCount, IUltrasoundData ultrasoundDataAccessor)
            : base(ultrasoundDataAccessor)
        {
            // At least one point is required, so every A-scan asks the shared arrays for a
            // non-empty slice.
            if (pointCount <= 0)
            {
                throw new ArgumentException("AScan must at least contains 1 point.");
            }

            PointCount = pointCount;
        }
        #endregion

        #region IMappable implementation

        /// <summary>
        /// Remembers the shared array for later bulk copies, then returns whatever range
        /// SharedArray.Map reports. The owning collection gathers and merges these ranges.
        /// </summary>
        public IndexRange MapAmplitude(SharedArray<TAmplitude> sourceArray)
        {
            _sourceAmplitudeArray = sourceArray;
            return _sourceAmplitudeArray.Map(new AmplitudeMapper(this));
        }

        public IndexRange MapPosition(SharedArray<TPosition> sourceArray)
        {
            _sourcePositionArray = sourceArray;
            return _sourcePositionArray.Map(new PositionMapper(this));
        }

        public IndexRange MapStatus(SharedArray<Status> sourceArray)
        {
            _sourceStatusArray = sourceArray;
            return _sourceStatusArray.Map(new StatusMapper(this));
        }

        #endregion

        #region IScan implementation

        public TAmplitude AmplitudeAt(int index)
        {
            // The index is checked against the mapped count. For example, with AmplitudeIndexRange
            // starting at 200 with Count 50, index 3 reads shared element 203 and index 50 throws.
            if (index >= AmplitudeIndexRange.Count)
            {
                throw new ArgumentOutOfRangeException("Trying to access out of mapped area.");
            }

            return SourceAmplitudes[AmplitudeIndexRange.First + index];
        }

        public void SetAmplitudeAt(int index, TAmplitude amplitude)
        {
            if (index >= AmplitudeIndexRange.Count)
            {
                throw new ArgumentOutOfRangeException("Trying to access out of mapped area.");
            }

            SourceAmplitudes[AmplitudeIndexRange.First + index] = amplitude;
        }

        public void SetAmplitudes(TAmplitude[] amplitudes)
        {
            // Writes the caller's array into this A-scan's slice through the shared array, using
            // AmplitudeIndexRange as the target.
            _sourceAmplitudeArray.CopyFrom(amplitudes, AmplitudeIndexRange);
        }

        public int CopyToAmplitudes(TAmplitude[] destination, int destinationOffset)
        {
            _sourceAmplitudeArray.CopyTo(destination, destinationOffset, AmplitudeIndexRange);
            // Returns the slice length as the number of points copied, so a caller filling one
            // buffer from several A-scans can advance its offset.
            return AmplitudeIndexRange.Count;
        }

        public int CopyToAmplitudes(int sourceOffset, TAmplitude[] destination, int destinationOffset, int quantity)
        {
            // sourceOffset and quantity are measured in points of this A-scan. For example, offset
            // 10 and quantity 5 on a slice starting at 200 copies shared elements 210 to 214.
            if (sourceOffset < 0 || sourceOffset + quantity > AmplitudeIndexRange.Count)
            {
                throw new ArgumentOutOfRangeException("Trying to copy unmapped data.");
            }

            var rangeToCopy = IndexRange.CreateFromCount(AmplitudeIndexRange.First + sourceOffset, quantity);
            _sourceAmplitudeArray.CopyTo(destination, destinationOffset, rangeToCopy);

            return quantity;
        }

        public TPosition PositionAt(int index)
        {
            // Same offsetting as AmplitudeAt: PositionIndexRange.First plus the caller's index
            // addresses the shared position array.
            return SourcePositions[PositionIndexRange.First + index];
        }

        public void SetPositionAt(int index, TPosition position)
        {
            SourcePositions[PositionIndexRange.First + index] = position;
        }

        public void SetPositions(TPosition[] positions)
        {
            _sourcePositionArray.CopyFrom(positions, PositionIndexRange);
        }

        public int CopyToPositions(TPosition[] destination, int destinationOffset)
        {
            _sourcePositionArray.CopyTo(destination, destinationOffset, PositionIndexRange);
            return PositionIndexRange.Count;
        }

        public int CopyToPositions(int sourceOffset, TPosition[] destination, int destinationOffset, int quantity)
        {
            if (sourceOffset < 0 || sourceOffset + quantity > AmplitudeIndexRange.Count)
            {
                throw new ArgumentOutOfRangeException("Trying to copy unmapped data.");
            }

            // The copied range starts at the position slice's First shifted by sourceOffset and
            // spans quantity points.
            var rangeToCopy = IndexRange.CreateFromCount(PositionIndexRange.First + sourceOffset, quantity);
            _sourcePositionArray.CopyTo(destination, destinationOffset, rangeToCopy);

            return quantity;
        }

        public int CopyToStatus(Status [] destination, int destinationOffset)
        {
            _sourceStatusArray.CopyTo(destination, destinationOffset, StatusIndexRange);
            return StatusIndexRange.Count;
        }

        public int CopyToStatus(int sourceOffset, Status[] destination, int destinationOffset, int quantity)
        {
            // With one status slot, any other offset or quantity would reach outside this A-scan's
            // slice.
            if (sourceOffset != 0 || quantity != 1)
            {
                throw new ArgumentOutOfRangeException("Trying to copy unmapped data.");
            }
            _sourceStatusArray.CopyTo(destination, destinationOffset, StatusIndexRange);
            return 1;
        }

        #endregion
    }
}
