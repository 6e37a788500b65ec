/*
 * Groups C-scan point delegates by gate event type and ties them to one shared point array. Map
 * passes each delegate to the shared array, which places it and returns its range, and keeps the
 * merged range of all of them. CopyTo then copies that merged range into the caller's array. When
 * the collection is non-empty, Map must run before CopyTo, because CopyTo reads the array and
 * range that Map stored.
 */
using System;

namespace UltrasoundFoundation.Data
{
    [Serializable]
    [Obsolete("use class Minoza.DataComponent.BunchedCScanPointByEventTypeCollection")]
    public class BunchedCScanPointCollectionByEventType<TAmplitude, TPosition> : DataCollection<GateEventType, CScanPointDelegate<TAmplitude, TPosition>>, ICScanPointCollectionByEventType<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        ICScanPoint<TAmplitude, TPosition> IReadOnlyDataCollection<GateEventType, ICScanPoint<TAmplitude, TPosition>>.this[GateEventType key] { get { return this[key]; } }

        /// <summary>
        /// IEnumerable&lt;T&gt; is covariant, so the sequence of delegates converts to ICScanPoint
        /// values without any copying.
        /// </summary>
        System.Collections.Generic.IEnumerable<ICScanPoint<TAmplitude, TPosition>> IReadOnlyDataCollection<GateEventType, ICScanPoint<TAmplitude, TPosition>>.Values { get { return Values; } }

        private SharedArray<CScanPoint<TAmplitude, TPosition>> _sourceArray;
        private IndexRange _indexRange;

        public BunchedCScanPointCollectionByEventType(IUltrasoundData ultrasoundDataAccessor)
            : base(ultrasoundDataAccessor)
        {
            _indexRange = IndexRange.Empty;
        }

        public IndexRange Map(SharedArray<CScanPoint<TAmplitude, TPosition>> sourceArray)
        {
            if (Count == 0)
            {
                _sourceArray = null;
                _indexRange = IndexRange.Empty;
                return IndexRange.Empty;
            }

            _sourceArray = sourceArray;
            _indexRange = IndexRange.Empty;

            foreach (var pointsByGateEvent in Values)
            {
                // Merge mutates the field in place and spans from the lowest First to the highest
                // Last, gaps included; for example, ranges at 3 and at 5 merge into 3..5.
                _indexRange.Merge(_sourceArray.Map(pointsByGateEvent));
            }

            return _indexRange;
        }

        public void CopyTo(CScanPoint<TAmplitude, TPosition>[] destination, int destinationOffset)
        {
            if (Count == 0)
            {
                return;
            }

            _sourceArray.CopyTo(destination, destinationOffset, _indexRange);
        }

        ICScanPoint<TAmplitude, TPosition> IReadOnlyDataCollection<GateEventType, ICScanPoint<TAmplitude, TPosition>>.ElementAt(int index)
        {
            return ElementAt(index);
        }
    }
}
