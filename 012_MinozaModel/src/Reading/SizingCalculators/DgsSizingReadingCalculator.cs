/*
 * Computes a DGS sizing reading by comparing the C-scan amplitude with the reference gain,
 * interpolated from the distance gain sizing curve at the converted position.
 */
using BaseUtil.Net.Unit;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Reading.SizingCalculators
{
    internal sealed class DgsSizingReadingCalculator : SizingReadingCalculator
    {
        /// <summary>
        /// Kept because gain correction is applied only for Percent units.
        /// </summary>
        private readonly UnitType _readingUnitType;
        private IReadOnlySizingCurve _sizingCurve;

        public DgsSizingReadingCalculator(UnitType readingUnitType, IInternalGroup group, bool useGainCorrection) : base(readingUnitType, group, useGainCorrection)
        {
            _readingUnitType = readingUnitType;
            UpdateSizingCurve();
        }

        /// <summary>
        /// Unlike the DAC calculator, this one corrects both the amplitude and the interpolated
        /// reference, and only for Percent units. With other units both values pass through
        /// uncorrected. The status is NotApplicable whenever interpolation is not Valid.
        /// </summary>
        public override void Calculate(double positionReadingValue, double cscanAmplitudePercent)
        {
            var newPositionProbe = CscanPositionToSizingPositionFactor * positionReadingValue;
            SizingCurveInterpolationResult result = _sizingCurve.Interpolate(newPositionProbe, CurveType.Value, out double refGain);

            if (_readingUnitType == UnitType.Percent)
            {
                cscanAmplitudePercent = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(cscanAmplitudePercent, GainCorrection);

                refGain = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(refGain, GainCorrection);
            }

            ReadingValue  = CalculateReadingValue(cscanAmplitudePercent, refGain);
            ReadingStatus = result == SizingCurveInterpolationResult.Valid ? ReadingStatus.Normal : ReadingStatus.NotApplicable;
        }

        protected override void UpdateSizingCurve()
        {
            _sizingCurve = BusinessContext.DistanceGainSizing;
        }
    }
}
