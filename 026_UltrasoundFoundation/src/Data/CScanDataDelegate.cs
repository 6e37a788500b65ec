/*
 * Presents one CScanData element of a shared array as an ICScanData, so reads and writes go
 * straight to that array slot. It starts unmapped. Map stores the array and the slot index, and
 * until then the checked accessors throw InvalidOperationException. The unit type given at
 * construction builds the Axis, and the data type decides which validity flag IsValid reports.
 */
using System;
using BaseUtil.Net.Unit;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.Data.BunchedCScan")]
    public class CScanDataDelegate : DelegatedUltrasoundData, ICScanData, SharedArray<CScanData>.IMappable

    {
        #region Variables 
        private CScanData[] _cscanDatas;
        private int _offset;

        /// <summary>
        /// Any offset at or below this counts as unmapped; a Map call with a range starting at 0 is
        /// enough to map the delegate.
        /// </summary>
        private const int UnmappedIndex = -1;
        #endregion

        #region ICscan implementation 
        public bool IsDetected
        {
            get
            { 
                CheckMapped();
                return _cscanDatas[_offset].Status.IsDetected;
            }
            set
            {
                CheckMapped();
                // Writes into the array element itself rather than a copy, so every holder of the
                // shared array sees the change.
                _cscanDatas[_offset].Status.IsDetected = value;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Status.IsSynchronized;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Status.IsSynchronized = value;
            }
        }

        public bool IsSaturated
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Status.IsSaturated;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Status.IsSaturated = value;
            }
        }

        public bool IsOutOfRange
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Status.IsOutOfRange;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Status.IsOutOfRange = value;
            }
        }

        public bool IsValid
        {
            get
            {
                // Reads through Status, so it also throws while unmapped; an Amplitude delegate
                // reports amplitude validity, and any other data type reports position validity.
                return Type == DataType.Amplitude ? Status.IsAmplitudeValid : Status.IsPositionValid;
            }
        }

        public float Value
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Value;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Value = value;
            }
        }

        public Status Status
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Status;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Status = value;
            }
        }

        public IAxis Axis { get; } 

        public DataType Type { get; } 
        #endregion

        /// <summary>
        /// Constructor only for CScan and CScanPoint setGainTrackingPoints setGainTracking
        /// </summary>
        public CScanDataDelegate(IUltrasoundData delegatedUltrasoundData, UnitType unitType, DataType dataType)
            : base(delegatedUltrasoundData)
        {
            // Only these unit types are accepted; any other throws NotSupportedException before
            // any field is set.
            switch (unitType)
            {
                case UnitType.Millimeter:
                case UnitType.Meter:
                case UnitType.Inch:
                case UnitType.Microsecond:
                case UnitType.Decibel:
                case UnitType.Percent:
                case UnitType.None:
                    break;

                default:
                    throw new NotSupportedException(string.Format("Unsupported UnitType {0}", unitType));
            }

            // Starts unmapped so that the checked accessors refuse to touch the array before Map
            // is called.
            _offset = UnmappedIndex;
            Axis = new Axis(unitType, float.MaxValue, float.MinValue);
            Type = dataType;
        }

        #region Mappable implementation 
        public int CountToMap
        {
            get
            {
                // Each delegate takes exactly one slot in the shared array.
                return 1;
            }
        }

        public void Map(CScanData[] sourceArray, IndexRange indexRange)
        {
            _cscanDatas = sourceArray;
            // Only First is kept; the rest of the range is ignored because a single element is
            // mapped.
            _offset = indexRange.First;
        }
        #endregion

        #region Public methods 
        public void ResetStatus()
        {
            // Resets the slot inside the shared array, so the reset is visible to everyone holding
            // that array.
            _cscanDatas[_offset].ResetStatus();
        }

        public void CombineStatuses(Status status)
        {
            // Detected and synchronized stay true only if both statuses have them; saturated and
            // out of range become true if either status has them. For example, detected true with
            // an incoming false gives false, and saturated false with an incoming true gives true.
            IsDetected &= status.IsDetected;
            IsSaturated |= status.IsSaturated;
            IsSynchronized &= status.IsSynchronized;
            IsOutOfRange |= status.IsOutOfRange;
        }
        #endregion

        private bool IsMapped
        {
            get
            {
                return _offset > UnmappedIndex;
            }
        }

        private void CheckMapped()
        {
            if (!IsMapped)
            {
                throw new InvalidOperationException("CScanDelegate is not mapped.");
            }
        }
    }
}
