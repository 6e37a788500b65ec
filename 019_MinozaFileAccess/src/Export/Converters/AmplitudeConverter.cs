/*
 * Turns one gate's raw C-scan peak into an amplitude percentage scaled by a fixed multiplier. It
 * returns NaN when the gate's status flags mark the amplitude invalid, so the base class writes a
 * status code instead of a number. The constructor validates the multiplier and the gate's data
 * type, so a bad configuration fails at construction rather than during conversion.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.MemoryZone;

namespace Minoza.FileAccess.Export.Converters
{
    class AmplitudeConverter : ConverterBase
    {
        #region Fields

        private readonly DataComponent.ProcessConfiguration.GateParameters _gate;
        private readonly int _amplitudeMultiplier;

        #endregion

        public AmplitudeConverter(DataComponent.ProcessConfiguration.GateParameters gate, int amplitudeMultiplier, UnitType scanAxisUnit, UnitType indexAxisUnit)
            : base(UnitType.Percent, scanAxisUnit, indexAxisUnit)
        {
            _amplitudeMultiplier = amplitudeMultiplier;
            _gate = gate;
            Validate();
        }

        internal override float ConvertToFloat(IMemoryZone<DataComponent.RawData.CscanDescriptor> cscansDescriptor, IMemoryZone<DataComponent.RawData.RawCScan> cscansData, out uint statusMask)
        {
            // The gate Id is used directly as the index into both the descriptor zone and the data
            // zone.
            ushort gateId = _gate.Id;
            DataComponent.RawData.CscanDescriptor cscanDescriptor = cscansDescriptor[gateId];
            DataComponent.RawData.RawCScan cscanData = cscansData[gateId];
            statusMask = cscanData.StatusMask;
            if (IsAmplitudeInvalid(statusMask)) return float.NaN;
            return ConvertAmplitudeToPercent(ref cscanDescriptor, ref cscanData);
        }

        /// <summary>
        /// Maps the peak linearly from the sample range onto the amplitude value range, clamps it
        /// to that value range, then applies the multiplier. Example: with samples 0..255, values
        /// 0..100 and a peak of 128, the ratio is 128/255 ≈ 0.502, which gives 50.2 percent, or
        /// 100.4 with a multiplier of 2.
        /// </summary>
        private float ConvertAmplitudeToPercent(ref DataComponent.RawData.CscanDescriptor descriptor, ref DataComponent.RawData.RawCScan data)
        {
            // Sample are max 8 or 16 bit
            float sampleRange = descriptor.AmplitudeSampleMax - descriptor.AmplitudeSampleMin;
            float value = (data.Peak - descriptor.AmplitudeSampleMin) / sampleRange; // In [0..1]
            float amplitudeRange = descriptor.AmplitudeValueMax - descriptor.AmplitudeValueMin;
            float amplitudePercent = Math.Max(Math.Min((value * amplitudeRange) + descriptor.AmplitudeValueMin, descriptor.AmplitudeValueMax), descriptor.AmplitudeValueMin);
            return amplitudePercent * _amplitudeMultiplier;
        }

        private void Validate()
        {
            // Only multipliers 1, 2 and 8 pass; any other value throws NotSupportedException.
            switch (_amplitudeMultiplier)
            {
                case 1:
                case 2:
                case 8:
                    // OK
                    break;

                default:
                    throw new NotSupportedException($"Invalid amplitude multiplier {_amplitudeMultiplier}");
            }
            if (_gate.DataType != DataComponent.DataType.Amplitude)
            {
                throw new InvalidOperationException($"Gate event type should be {DataComponent.DataType.Amplitude} but is {_gate.EventType}");
            }
        }
    }
}
