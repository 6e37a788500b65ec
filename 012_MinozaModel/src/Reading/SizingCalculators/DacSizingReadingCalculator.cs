/*
 * Computes a DAC sizing reading by comparing the gain-corrected C-scan amplitude with a reference
 * amplitude, taken from the distance amplitude correction curve at the converted position.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Reading.SizingCalculators
{
    internal sealed class DacSizingReadingCalculator : SizingReadingCalculator
    {
        /// <summary>
        /// Replaced by UpdateSizingCurve, which the constructor calls and the base calls again
        /// whenever the business context changes.
        /// </summary>
        private IReadOnlySizingCurve _sizingCurve;
        private readonly INumericProperty<double> _referenceAmplitude;

        public DacSizingReadingCalculator(BaseUtil.Net.Unit.UnitType readingUnitType, IInternalGroup group, bool useGainCorrection) :
            base(readingUnitType, group, useGainCorrection)
        {
            _referenceAmplitude = group.AmplitudeSettings.ReferenceAmplitude;
            UpdateSizingCurve();
        }

        /// <summary>
        /// The position is scaled by the base conversion factor, and the curve is interpolated for
        /// the current curve type. The curve amplitude is then multiplied by the reference
        /// amplitude. For example, a curve amplitude of 0.8 and a reference of 80 give 64; with
        /// Percent units and a corrected amplitude of 70, the reading is 6. The value is set even
        /// when interpolation is not Valid, but the status is then NotApplicable.
        /// </summary>
        public override void Calculate(double positionReadingValue, double cscanAmplitudePercent)
        {
            cscanAmplitudePercent = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(cscanAmplitudePercent, GainCorrection);

            var newPositionProbe = CscanPositionToSizingPositionFactor * positionReadingValue;
            SizingCurveInterpolationResult result = _sizingCurve.Interpolate(newPositionProbe, CurveType.Value, out double newPositionAmplitude);
            double refAmplitudePercent = newPositionAmplitude * _referenceAmplitude.Value;

            ReadingValue  = CalculateReadingValue(cscanAmplitudePercent, refAmplitudePercent);
            ReadingStatus = result == SizingCurveInterpolationResult.Valid ? ReadingStatus.Normal : ReadingStatus.NotApplicable;
        }

        protected override void UpdateSizingCurve()
        {
            _sizingCurve = BusinessContext.DistanceAmplitudeCorrection;
        }
    }
}
