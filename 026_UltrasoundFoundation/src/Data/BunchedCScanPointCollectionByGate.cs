/*
 * BunchedCScanPointCollectionByGate groups, by ushort key, the event-type point collections of one
 * gate and maps them into a shared CScanPoint array supplied by the context collection. Map passes
 * that array to each event-type collection in enumeration order, merges the ranges they report and
 * keeps element 0 as this gate's IndexRange, which CopyTo then uses. The point count is recomputed
 * from the children on every read.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{ 
    [Serializable]
    [Obsolete("use class Minoza.DataComponent.data.BunchedCScanPointByGateCollection")]
    public class BunchedCScanPointCollectionByGate<TAmplitude, TPosition>
        : DataCollection<ushort, BunchedCScanPointCollectionByEventType<TAmplitude, TPosition>>, ICScanPointCollectionByGate<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        #region ICScanPointCollectionByGate implementation

        /// <summary>
        /// Empty until Map runs with at least one event-type collection, and reset to Empty when
        /// Map finds none.
        /// </summary>
        public IndexRange IndexRange { get; private set; }

        public int TotalPointQuantity { get { return GetTotalPointQuantity(); } }

        ICScanPointCollectionByEventType<TAmplitude, TPosition> IReadOnlyDataCollection<ushort, ICScanPointCollectionByEventType<TAmplitude, TPosition>>.this[ushort key]
        {
            get { return this[key]; }
        }


        IEnumerable<ICScanPointCollectionByEventType<TAmplitude, TPosition>> IReadOnlyDataCollection<ushort, ICScanPointCollectionByEventType<TAmplitude, TPosition>>.Values
        {
            get { return Values; }
        }
        #endregion

        #region Private Attributes

        /// <summary>
        /// Set by Map; while it is null, CopyTo returns without copying.
        /// </summary>
        private SharedArray<CScanPoint<TAmplitude, TPosition>> _sourceArray;
        #endregion

        #region Constructors

        public BunchedCScanPointCollectionByGate(IUltrasoundData ultrasoundDataAccessor)
            : base(ultrasoundDataAccessor)
        {
            IndexRange = IndexRange.Empty;
        }

        #endregion

        #region IMappable implementation

        public IndexRange Map(SharedArray<CScanPoint<TAmplitude, TPosition>> sourceArray)
        {
            // A gate with no event-type collections takes no slice: it returns Empty and forgets
            // any earlier array.
            if (Count == 0)
            {
                _sourceArray = null;
                IndexRange = IndexRange.Empty;
                return IndexRange.Empty;
            }

            _sourceArray = sourceArray;
            var tempIndexRanges = new IndexRangeCollection();

            foreach (var pointProcessState in Values)
            {
                tempIndexRanges.Add(pointProcessState.Map(_sourceArray));
            }

            tempIndexRanges.MergeAdjacents();
            IndexRange = tempIndexRanges[0];

            return IndexRange;
        }
        #endregion

        #region Public Methods
        public int GetTotalPointQuantity()
        {
            var tempCount = 0;
            foreach (var pointProcessState in Values)
            {
                // Each event-type collection contributes its element count.
                tempCount += pointProcessState.Count;
            }

            return tempCount;
        }

        public void CopyTo(CScanPoint<TAmplitude, TPosition>[] destination, int destinationOffset)
        {
            if (Count == 0 || _sourceArray == null)
            {
                return;
            }

            // Copies only this gate's merged slice of the shared array into the caller's array,
            // starting at destinationOffset.
            _sourceArray.CopyTo(destination, destinationOffset, IndexRange);
        }
        #endregion

        #region IReadOnlyDataCollection

        ICScanPointCollectionByEventType<TAmplitude, TPosition>
            IReadOnlyDataCollection<ushort, ICScanPointCollectionByEventType<TAmplitude, TPosition>>.ElementAt(int index)
        {
            return ElementAt(index);
        }

        #endregion
    }
}
