/*
 * Describes the limits of one time-corrected gain (TCG) unit. It is built either from a hardware
 * TCG definition, with unit conversion, or from values already in the caller's units. Index 0 is
 * labelled Digital in DebugName and any other index Analog.
 */
using System;

using Minoza.BusinessCore.Calibration;

using BaseUtil.Net.Unit;

using Minoza.Model.Version;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Capabilities
{
    public class TimeCorrectedGainCapabilities : ITimeCorrectedGainCapabilities
    {
        public int Index { get; }

        public uint UniqueId { get; }

        public double PointMaximumGain { get; }

        public double PointMinimumGain { get; }

        public double HardwareMaximumGain { get; }

        public int MaximumPointQuantity { get; }

        public double MaximumSlope { get; }

        public double MinimumTimeStep { get; }

        public bool IsFirstPointTimeFixed { get; }

        public bool IsFirstPointGainFixed { get; }

        public double DelayOnMainBangMin { get; }

        public double DelayOnGate0Min { get; }

        public string DebugName { get; }

        /// <summary>
        /// Gains go from decibels to millidecibels through the converter. Time values are scaled by
        /// the nanosecond-to-second factor: the slope is divided by it, and the minimum time step
        /// is multiplied by it and by 3. hardwareMaxGain is stored unconverted.
        /// </summary>
        public TimeCorrectedGainCapabilities(int index, ITCGDefInfo tcgDef, double hardwareMaxGain)
        {
            var unitConverter = new UnitConverter<double>(UnitType.Decibel, UnitType.Millidecibel);
            double micSToNUnitFactor = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Second);

            Index = index;
            UniqueId = tcgDef.UniqueId();
            PointMaximumGain = unitConverter.Convert(tcgDef.MaxGain());
            PointMinimumGain = unitConverter.Convert(tcgDef.MinGain());
            HardwareMaximumGain = hardwareMaxGain;
            // The usable point count is the smaller of the driver and hardware limits, so 16 and
            // 32 give 16.
            MaximumPointQuantity = Math.Min(tcgDef.DriverPointsQty(), tcgDef.HardwarePointsQty());
            MaximumSlope = tcgDef.SlopeMax()/ micSToNUnitFactor;
            MinimumTimeStep = tcgDef.TimeStepMin() * 3 * micSToNUnitFactor;
            IsFirstPointTimeFixed = tcgDef.IsFirstPointTimeFixed();
            IsFirstPointGainFixed = tcgDef.IsFirstPointGainFixed();

            //GTI related additions:
            DelayOnGate0Min = tcgDef.DelayOnGate0Min();
            DelayOnMainBangMin = tcgDef.DelayOnMainBangMin();

            DebugName = (index == 0) ? "Digital" : "Analog";
        }

        /// <summary>
        /// Takes every value as given, with no unit conversion, and leaves both delay minimums at
        /// 0; the integer hardware gain is widened to double.
        /// </summary>
        public TimeCorrectedGainCapabilities(int index, uint uniqueId, double pointMaximumGain, double pointMinimumGain, int hardwareMaximumGain, int maximumPointQuantity, double maximumSlope,
        double minimumTimeStep, bool isFirstPointTimeFixed, bool isFirestPointGainFixed
        )
        {
            Index = index;
            UniqueId = uniqueId;
            PointMaximumGain = pointMaximumGain;
            PointMinimumGain = pointMinimumGain;
            HardwareMaximumGain = hardwareMaximumGain;
            MaximumPointQuantity = maximumPointQuantity;
            MaximumSlope = maximumSlope;
            MinimumTimeStep = minimumTimeStep;
            IsFirstPointTimeFixed = isFirstPointTimeFixed;
            IsFirstPointGainFixed = isFirestPointGainFixed;

            //GTI related additions:
            DelayOnGate0Min = 0;
            DelayOnMainBangMin = 0;

            DebugName = (index == 0) ? "Digital" : "Analog";
        }
    }
}
