using System.Collections.Generic;
using BaseUtil.Net.Unit;
using UltrasoundFoundation.Unit;

namespace Minoza.Model.Tool
{
    internal class SecondToDistanceConverter : IPositionConverter
    {
        private readonly UltrasoundUnitConverter<double> _unitConverter;
        private readonly double _wedgeDelay;
        private readonly Dictionary<int, double> _beamDelays;

        public SecondToDistanceConverter(UltrasoundUnitConverter<double> converter, double wedgeDelay, Dictionary<int, double> beamDelays)
        {
            // Mutates the caller's converter: its source unit is forced to seconds.
            AdjustSourceUnitIfNeeded(converter);

            this._unitConverter = converter;
            this._wedgeDelay = wedgeDelay;
            this._beamDelays = beamDelays;
        }

        /// <summary>
        /// The gate positions are echo times in seconds; the converter takes them through the
        /// velocity to the displayed distance/depth unit.
        /// </summary>
        private static void AdjustSourceUnitIfNeeded(IUnitConverter<double> converter)
        {
            if (converter.SourceUnit == UnitType.Second)
            {
                return;
            }

            converter.SourceUnit = UnitType.Second;
        }

        public float TimePositionToDistance(float timePositionInSecond, int contextId)
        {
            // Wedge delay and the per-context beam delay are removed before conversion; an unknown
            // contextId throws KeyNotFoundException.
            double timeInSecond = timePositionInSecond - (_wedgeDelay + _beamDelays[contextId]);

            return (float)_unitConverter.Convert(timeInSecond);
        }

        /// <summary>
        /// Intervals are converted without delay subtraction, since offsets cancel out in a length.
        /// </summary>
        public float TimeIntervalToLength(float timeIntervalInSecond)
        {
            return (float)_unitConverter.Convert(timeIntervalInSecond);
        }

        public void SetAngle(double angle)
        {
            _unitConverter.Angle = angle;
        }
    }
}
