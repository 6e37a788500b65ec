/*
 * Presents one CScanPoint element of a shared array as an ICScanPoint and forwards every property
 * read and write to that array slot. Map stores the array and takes the slot index from the
 * range's First. There is no mapped check here, so Map must be called before any accessor; until
 * then the array is null.
 */
using System;
using BaseUtil.Net.Unit;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.Data.BunchedCScanPoint")]
    public class CScanPointDelegate<TAmplitude, TPosition> : DelegatedUltrasoundData, ICScanPoint<TAmplitude, TPosition>, SharedArray<CScanPoint<TAmplitude, TPosition>>.IMappable
        where TAmplitude : struct
        where TPosition : struct
    {

        #region variables 
        CScanPoint<TAmplitude, TPosition>[] _sourcePoints;
        /// <summary>
        /// Defaults to 0, so the offset alone does not show whether the delegate has been mapped.
        /// </summary>
        int _offset;
        #endregion

        public delegate CScanPoint<TAmplitude, TPosition> ValueGetter(int offset);

        public delegate void ValueSetter(int offset, CScanPoint<TAmplitude, TPosition> value);

        #region ICScan implementation 
        public TAmplitude Amplitude
        {
            get { return _sourcePoints[_offset].Amplitude; }
            // The array element is a variable, so the struct property setter changes the stored
            // point rather than a copy of it.
            set { _sourcePoints[_offset].Amplitude = value; }
        }

        public TPosition Position
        {
            get { return _sourcePoints[_offset].Position; }
            set { _sourcePoints[_offset].Position = value; }
        }

        public bool IsDetected
        {
            get { return _sourcePoints[_offset].IsDetected; }
            set { _sourcePoints[_offset].IsDetected = value; }
        }

        public bool IsSaturated
        {
            get { return _sourcePoints[_offset].IsSaturated; }
            set { _sourcePoints[_offset].IsSaturated = value; }
        }

        public bool IsSynchronized
        {
            get { return _sourcePoints[_offset].IsSynchronized; }
            set { _sourcePoints[_offset].IsSynchronized = value; }
        }

        public bool IsOutOfRange
        {
            get { return _sourcePoints[_offset].IsOutOfRange; }
            set { _sourcePoints[_offset].IsOutOfRange = value; }
        }

        public Status Status
        {
            get { return _sourcePoints[_offset].Status; }
            set { _sourcePoints[_offset].Status = value; }
        }
        #endregion

        /// <summary>
        /// Constructor only for CScan and CScanPoint setGainTrackingPoints setGainTracking
        /// </summary>
        public CScanPointDelegate(IUltrasoundData delegatedUltrasoundData)
            : base(delegatedUltrasoundData)
        {
        }

        #region Mappable implementation 
        public int CountToMap
        {
            // Each delegate occupies one slot in the shared array.
            get { return 1; }
        }

        public void Map(CScanPoint<TAmplitude, TPosition>[] sourceArray, IndexRange indexRange)
        {
            _sourcePoints = sourceArray;
            // Only the first index is kept, since a delegate stands for a single point.
            _offset = indexRange.First;
        }
        #endregion

        #region Public methods 
        public void ResetStatus()
        {
            // Resets the status of the stored point in the shared array, so every reader of that
            // slot sees the reset.
            _sourcePoints[_offset].ResetStatus();
        }
        #endregion
    }
}
