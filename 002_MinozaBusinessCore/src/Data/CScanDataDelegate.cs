/*
 * Gives a single C-scan sample a property-based view onto one slot of a shared CScanData array, so
 * many delegates can read and write one block of storage. The constructor accepts only a fixed set
 * of axis units and leaves the delegate unmapped. Map must then hand it the array and its slot.
 * Until then, every value, status and ToData access throws InvalidOperationException. The axis
 * unit, data type, gate values and correction type are kept on the delegate itself, not in the
 * shared array.
 */
using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.MemoryZone;
using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore.Data
{
    public class CScanDataDelegate : DelegatedDataComponentUltrasoundData, 
        ICScanData, IUltrasoundData, SharedArray<CScanData>.IMappable, IMutableCScanData
    {
        /// <summary>
        /// Each status flag reads or writes the Status of the mapped element directly in the shared
        /// array, so a write is visible through anything else holding that array.
        /// </summary>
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

        public bool IsNoData
        {
            get
            {
                CheckMapped();
                return _cscanDatas[_offset].Status.IsNoData;
            }
            set
            {
                CheckMapped();
                _cscanDatas[_offset].Status.IsNoData = value;
            }
        }

        /// <summary>
        /// For Amplitude data, validity comes from IsAmplitudeValid. For every other data type it
        /// comes from IsPositionValid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                CheckMapped();
                return (Type != Minoza.Model.Data.DataType.Amplitude) ?
                    _cscanDatas[_offset].Status.IsPositionValid :
                    _cscanDatas[_offset].Status.IsAmplitudeValid;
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

        public CScanDataStatus Status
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

        public IReadOnlyAxis Axis { get; }

        public float GateStart { get; internal set; }

        public float GateRange { get; internal set; }

        public float GateThreshold { get; internal set; }

        public  Minoza.Model.UltrasoundTechnology.UltrasoundPositionCorrectionType CorrectionType { get; internal set; }

        public Minoza.Model.Data.DataType Type { get; }

        public CScanDataDelegate(IUltrasoundData delegatedUltrasoundData, 
            UnitType unitType, Minoza.Model.Data.DataType dataType)
            : base(delegatedUltrasoundData)
        {
            // The switch only lets the listed units through. Any other UnitType throws before an
            // axis is created, so no delegate carries an unlisted unit.
            switch (unitType)
            {
                case UnitType.Second:
                case UnitType.Meter:
                case UnitType.Millimeter:
                case UnitType.Microsecond:
                case UnitType.Percent:
                case UnitType.Inch:
                case UnitType.None:
                    break;
                default:
                    throw new NotSupportedException("Unsupported UnitType unitType");
            }
            // Starting at UnmappedIndex (-1) makes IsMapped false, so accessors fail loudly
            // instead of indexing a null array.
            _offset = UnmappedIndex;
            Axis = new DiscreteAxis(unitType);
            Type = dataType;
        }

        /// <summary>
        /// Returns the whole element at the mapped slot, so callers get value and status together
        /// from one read.
        /// </summary>
        public CScanData ToData()
        {
            CheckMapped();
            return _cscanDatas[_offset];
        }

        #region IMappable Members

        /// <summary>
        /// The delegate asks for exactly one element of the shared array.
        /// </summary>
        public int CountToMap
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Only the first index of the range is used, which matches CountToMap of 1. Calling Map
        /// again re-points the delegate to the new array and slot.
        /// </summary>
        public void Map(CScanData[] sourceArray, IndexRange indexRange)
        {
            _cscanDatas = sourceArray;
            _offset = indexRange.First;
        }

        #endregion

        #region Private Methods

        private bool IsMapped
        {
            get
            {
                // Any offset of zero or more counts as mapped. For example, a range starting at 0
                // maps the first element, while a negative First would leave the delegate
                // unmapped.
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

        /// <summary>
        /// The array and offset are set together by Map. The offset alone decides whether the
        /// delegate is mapped.
        /// </summary>
        private CScanData[] _cscanDatas;
        private int _offset;
        private const int UnmappedIndex = -1;
        #endregion
    }
}
