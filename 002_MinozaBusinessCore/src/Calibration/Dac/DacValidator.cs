/*
 * Checks a DAC curve against the TCG hardware limits. The number of points must be between 1 and
 * MaximumPointQuantity. The first point must sit at or after DelayOnMainBangMin, with a ratio of
 * about 1. Adjacent points must be at least MinimumTimeStep apart, each ratio must lie between 0
 * and 100 divided by the reference amplitude, and the rising slope between them is capped at
 * MaximumSlope.
 */
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal sealed class DacValidator : ISizingCurveValidator
    {
        /// <summary>
        /// The first point's ratio must be approximately equal to 1.
        /// </summary>
        public const double AmplitudeRatioForFirstPoint = 1;
        public const double MinimumAmplitudeRatioForAllPoints = 0;
        /// <summary>
        /// Maximum amplitude for all points, except the first point.
        /// </summary>
        public const double MaximumAmplitudeForAllPoints = 100;

        public DacValidator(ITimeCorrectedGainCapabilities tcgCapabilities, IBoundedValue<double> businessReferenceAmplitude)
        {
            _tcgCapabilities = tcgCapabilities;
            _businessReferenceAmplitude = businessReferenceAmplitude;
        }

        /// <summary>
        /// For example, with a MaximumPointQuantity of 16, counts 1 to 16 are valid, while 0 and 17
        /// are not.
        /// </summary>
        public bool IsPointCountValid(int pointCount)
        {
            return pointCount > 0 && pointCount <= _tcgCapabilities.MaximumPointQuantity;
        }

        public bool IsFirstPointValid(double positionInSeconds, double amplitudeRatio)
        {
            return IsFirstPointPositionValid(positionInSeconds) &&
                   IsFirstPointAmplitudeRatioValid(amplitudeRatio);
        }
        public bool AreAdjacentPointsValid(double point1Position, double point1AmplitudeRatio, double point2Position, double point2AmplitudeRatio)
        {
            return AreAdjacentPointPositionsValid(point1Position, point2Position) &&
                   IsNonFirstPointAmplitudeRatioValid(point1AmplitudeRatio) &&
                   IsNonFirstPointAmplitudeRatioValid(point2AmplitudeRatio) &&
                   IsAdjacentPointsSlopeValid(point1Position, point1AmplitudeRatio, point2Position, point2AmplitudeRatio);
        }

        private bool IsFirstPointPositionValid(double positionInSeconds)
        {
            return positionInSeconds >= _tcgCapabilities.DelayOnMainBangMin;
        }
        private static bool IsFirstPointAmplitudeRatioValid(double amplitudeRatio)
        {
            return Comparison.AreApproximatelyEqual(amplitudeRatio, AmplitudeRatioForFirstPoint);
        }
        private bool AreAdjacentPointPositionsValid(double point1Position, double point2Position)
        {
            return point2Position - point1Position >= _tcgCapabilities.MinimumTimeStep;
        }

        private bool IsNonFirstPointAmplitudeRatioValid(double amplitudeRatio)
        {
            // The ratio limit scales inversely with the reference amplitude. For example, a
            // reference of 50 allows ratios up to 2.
            double maximumAmplitudeRatio = DacValidator.MaximumAmplitudeForAllPoints / _businessReferenceAmplitude.Value;
            return amplitudeRatio >= DacValidator.MinimumAmplitudeRatioForAllPoints && amplitudeRatio <= maximumAmplitudeRatio;
        }

        /// <summary>
        /// The slope is the change in ratio per second. For example, points at (1e-6, 1) and (3e-6,
        /// 2) give 5e5. Falling slopes are negative, so they always pass.
        /// </summary>
        private bool IsAdjacentPointsSlopeValid(double x1, double y1, double x2, double y2)
        {
            double slope = (y2 - y1) / (x2 - x1);
            UnitType amplitudeUnit = UnitType.DecibelPerSecond; // positions are in seconds
            double maximumSlopeInDb = UnitUtils.Convert(_tcgCapabilities.MaximumSlope, UnitType.DecibelPerSecond, amplitudeUnit);
            return slope <= maximumSlopeInDb;
        }

        private readonly ITimeCorrectedGainCapabilities _tcgCapabilities;
        private readonly IBoundedValue<double> _businessReferenceAmplitude;
    }
}
