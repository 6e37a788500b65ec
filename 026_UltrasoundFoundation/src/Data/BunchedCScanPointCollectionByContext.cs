/*
 * BunchedCScanPointCollectionByContext keys per-gate C-scan point collections by ushort and gives
 * all of them one shared CScanPoint array sized to their combined point count. UpdateSharedMemory
 * sums the gates, allocates the array, lets each gate map its slice and keeps the merged span in
 * _indexRange. The CopyTo overloads copy that span and do nothing when there are no gates or no
 * array has been built.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Serializable]
    [Obsolete("use class Minoza.DataComponent.BunchedCScanPointCollectionContainer")]
    public class BunchedCScanPointCollectionByContext<TAmplitude, TPosition>
        : DataCollection<ushort, BunchedCScanPointCollectionByGate<TAmplitude, TPosition>>, ICScanPointCollectionByContext<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        #region ICScanPointContainer implementation

        ICScanPointCollectionByGate<TAmplitude, TPosition> IReadOnlyDataCollection<ushort, ICScanPointCollectionByGate<TAmplitude, TPosition>>.this[ushort key]
        {
            get { return this[key]; }
        }
        

        IEnumerable<ICScanPointCollectionByGate<TAmplitude, TPosition>> IReadOnlyDataCollection<ushort, ICScanPointCollectionByGate<TAmplitude, TPosition>>.Values
        {
            get { return Values; }
        }
        #endregion


        #region Public Properties

        public int TotalPointQuantity { get; private set; }

        /// <summary>
        /// Null until UpdateSharedMemory finds at least one point, and null again after Clear.
        /// </summary>
        public SharedArray<CScanPoint<TAmplitude, TPosition>> Points { get { return _pointArray; } }

        #endregion

        #region Attributes

        private SharedArray<CScanPoint<TAmplitude, TPosition>> _pointArray;

        #endregion

        #region protected attributes 

        /// <summary>
        /// Merged span covering every gate's slice; it is Empty whenever the point array is null.
        /// </summary>
        protected IndexRange _indexRange;

        #endregion 

        #region Constructors

        public BunchedCScanPointCollectionByContext(IUltrasoundData ultrasoundDataAccessor)
            : base(ultrasoundDataAccessor)
        {
            _indexRange = IndexRange.Empty;
        }

        #endregion

        #region IDataCollection overrides

        public override void Clear()
        {
            ClearSharedMemory();
            base.Clear();

        }

        #endregion

        #region Public Methods

        public void UpdateTotalPointQuantity()
        {
            TotalPointQuantity = 0;

            foreach (var trace in Values)
            {
                // Each gate sums the element counts of its event-type collections, so this total
                // is the number of CScanPoint slots to allocate.
                TotalPointQuantity += trace.GetTotalPointQuantity();
            }
        }

        public virtual void UpdateSharedMemory()
        {
            ClearSharedMemory();

            UpdateTotalPointQuantity();

            if (TotalPointQuantity == 0)
            {
                _indexRange = IndexRange.Empty;
                _pointArray = null;
                return;
            }

            _pointArray = new SharedArray<CScanPoint<TAmplitude, TPosition>>(TotalPointQuantity);

            var pointIndexRanges = new IndexRangeCollection();

            foreach (var trace in Values)
            {
                // Each gate maps its event-type collections into the same array and reports its
                // merged slice.
                pointIndexRanges.Add(trace.Map(_pointArray));
            }

            pointIndexRanges.MergeAdjacents();
            _indexRange = pointIndexRanges[0];
        }

        public virtual void CopyTo(BunchedCScanPointCollectionByContext<TAmplitude, TPosition> destination)
        {
            if (Count == 0 || _pointArray == null)
            {
                return;
            }

            // Passes this collection's span together with the destination's array, so the
            // destination needs its own shared array built with a matching layout.
            _pointArray.CopyTo(destination._pointArray, _indexRange);
        }

        public virtual void CopyTo(CScanPoint<TAmplitude, TPosition>[] destination, int destinationOffset)
        {
            if (Count == 0 || _pointArray == null)
            {
                return;
            }

            _pointArray.CopyTo(destination, destinationOffset, _indexRange);
        }

        #endregion

        #region IReadOnlyDataCollection

        ICScanPointCollectionByGate<TAmplitude, TPosition>
            IReadOnlyDataCollection<ushort, ICScanPointCollectionByGate<TAmplitude, TPosition>>.ElementAt(int index)
        {
            return ElementAt(index);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Drops the array and span; TotalPointQuantity keeps its last value until
        /// UpdateTotalPointQuantity runs.
        /// </summary>
        private void ClearSharedMemory()
        {
            _indexRange = IndexRange.Empty;
            _pointArray = null;
        }

        #endregion
    }
}
