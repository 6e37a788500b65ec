/*
 * Derives a thickness from two position gates of the same cell. It checks each gate's status in
 * turn, subtracts the first gate's time position from the second's and converts that interval to a
 * length. The result is formatted with the scan axis unit's decimal count, and only the data zone
 * is read, not the descriptors.
 */
using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Unit;
using BaseUtil.Net.MemoryZone;

namespace Minoza.FileAccess.Export.Converters
{
    class ThicknessConverter : ConverterBase
    {
        #region Fields

        private readonly DataComponent.ProcessConfiguration.GateParameters _firstGate;
        private readonly DataComponent.ProcessConfiguration.GateParameters _secondGate;
        private readonly Model.Tool.IPositionConverter _secondToDistance;

        #endregion

        public ThicknessConverter(
            DataComponent.ProcessConfiguration.GateParameters firstGate, DataComponent.ProcessConfiguration.GateParameters secondGate,
            Model.Tool.IPositionConverter secondToDistance,
            UnitType scanAxisUnit, UnitType indexAxisUnit)
            : base(scanAxisUnit, scanAxisUnit, indexAxisUnit)
        {
            _secondToDistance = secondToDistance;
            _firstGate = firstGate;
            _secondGate = secondGate;
            Validate();
        }

        internal override float ConvertToFloat(IMemoryZone<DataComponent.RawData.CscanDescriptor> cscansDescriptor, IMemoryZone<DataComponent.RawData.RawCScan> cscansData, out uint statusMask)
        {
            DataComponent.RawData.RawCScan firstGateData = cscansData[_firstGate.Id];

            // The first gate is checked first, so when both gates are invalid the reported status
            // is the first gate's mask alone.
            if (IsPositionInvalid(firstGateData.StatusMask))
            {
                statusMask = firstGateData.StatusMask;
                return float.NaN;
            }

            DataComponent.RawData.RawCScan secondGateData = cscansData[_secondGate.Id];
            if (IsPositionInvalid(secondGateData.StatusMask))
            {
                statusMask = secondGateData.StatusMask;
                return float.NaN;
            }
            // When both gates are valid the masks are merged, so the status carries flags from
            // either gate.
            statusMask = firstGateData.StatusMask | secondGateData.StatusMask;

            float position = GetPosition(_firstGate, firstGateData);

            // Example: a first gate at 2.0 and a second at 5.5 give an interval of 3.5. No
            // ordering is enforced, so a second gate earlier than the first gives a negative
            // interval.
            float interval = GetPosition(_secondGate, secondGateData) - position;
            return _secondToDistance.TimeIntervalToLength(interval);
        }

        /// <summary>
        /// Each gate chooses crossing or peak on its own, so the two ends of the interval can use
        /// different event types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static float GetPosition(in DataComponent.ProcessConfiguration.GateParameters gate, in DataComponent.RawData.RawCScan data)
        {
            if (gate.EventType == DataComponent.GateEventType.Crossing) return data.AbsolutePositionCrossing;
            return data.AbsolutePositionPeak;
        }

        private void Validate()
        {
            if (_secondToDistance == null) throw new NullReferenceException(nameof(Model.Tool.IPositionConverter));
            if (_firstGate.DataType != DataComponent.DataType.Position)
            {
                throw new InvalidOperationException($"Gate data type should be {DataComponent.DataType.Position} but is {_firstGate.DataType}");
            }
            if (_secondGate.DataType != DataComponent.DataType.Position)
            {
                throw new InvalidOperationException($"Gate data type should be {DataComponent.DataType.Position} but is {_secondGate.DataType}");
            }
            // Two gates with the same Id would read the same C-scan entry.
            if (_firstGate.Id == _secondGate.Id)
            {
                throw new InvalidOperationException($"First and second gate Id are the same {_secondGate.Id}");
            }
        }
    }
}
