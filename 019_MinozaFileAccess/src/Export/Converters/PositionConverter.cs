/*
 * Converts one gate's time position into a distance. It reads the gate's C-scan entry at the index
 * equal to the gate Id and returns NaN when the status marks the position invalid; otherwise it
 * picks the crossing or peak position and passes it to the position converter together with the
 * descriptor's context Id. The data value is formatted with the scan axis unit's decimal count.
 */
using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Unit;
using Minoza.DataComponent;
using BaseUtil.Net.MemoryZone;

namespace Minoza.FileAccess.Export.Converters
{
    class PositionConverter : ConverterBase
    {
        #region Fields

        private readonly DataComponent.ProcessConfiguration.GateParameters _gate;
        private readonly Model.Tool.IPositionConverter _secondToDistance;

        #endregion

        public PositionConverter(
            DataComponent.ProcessConfiguration.GateParameters gate, Model.Tool.IPositionConverter secondToDistance,
            UnitType scanAxisUnit, UnitType indexAxisUnit)
            : base(scanAxisUnit, scanAxisUnit, indexAxisUnit)
        {
            _secondToDistance = secondToDistance;
            _gate = gate;
            Validate();
        }

        internal override float ConvertToFloat(IMemoryZone<DataComponent.RawData.CscanDescriptor> cscansDescriptor, IMemoryZone<DataComponent.RawData.RawCScan> cscansData, out uint statusMask)
        {
            ushort gateId = _gate.Id;
            DataComponent.RawData.CscanDescriptor cscanDescriptor = cscansDescriptor[gateId];
            DataComponent.RawData.RawCScan cscanData = cscansData[gateId];
            statusMask = cscanData.StatusMask;
            if (IsPositionInvalid(statusMask)) return float.NaN;
            float position = GetPosition(cscanData);
            return _secondToDistance.TimePositionToDistance(position, (int)cscanDescriptor.ContextId);
        }

        /// <summary>
        /// Crossing gates use the crossing position, and every other event type falls back to the
        /// peak position.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private float GetPosition(in DataComponent.RawData.RawCScan data)
        {
            if (_gate.EventType == GateEventType.Crossing) return data.AbsolutePositionCrossing;
            return data.AbsolutePositionPeak;
        }

        /// <summary>
        /// Runs in the constructor, so a missing converter or a gate whose data type is not
        /// Position fails before any conversion.
        /// </summary>
        private void Validate()
        {
            if (_secondToDistance == null) throw new NullReferenceException(nameof(Model.Tool.IPositionConverter));
            if (_gate.DataType != DataComponent.DataType.Position)
            {
                throw new InvalidOperationException($"Gate event type should be {DataComponent.DataType.Position} but is {_gate.EventType}");
            }
        }
    }
}
