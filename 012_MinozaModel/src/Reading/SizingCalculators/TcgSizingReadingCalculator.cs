/*
 * Sizes a C-scan reading against a time-corrected gain curve. The gain-corrected amplitude is
 * compared with the group's reference amplitude, and the status says whether the position lies
 * before the curve's last point. Full matrix capture groups use the TFM context's TCG curve, take
 * positions as is, and shift the last point by the computation zone's minimum depth offset. Other
 * groups use the business TCG curve, re-read on every Calculate, and scale positions by the base
 * factor.
 */
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Extensions;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.Model.Reading.SizingCalculators
{
    internal sealed class TcgSizingReadingCalculator : SizingReadingCalculator
    {
        private IReadOnlySizingCurve _sizingCurve;
        private readonly INumericProperty<double> _referenceAmplitude;
        private readonly IInternalGroup _group;

        protected override void UpdateSizingCurve()
        {
            if (_group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                _sizingCurve = TfmContext.Tcg;
            }
            else
            {
                _sizingCurve = BusinessContext.TimeCorrectedGainCurve.Value;
            }
        }

        public TcgSizingReadingCalculator(UnitType readingUnitType, IInternalGroup group, bool useGainCorrection)
            : base(readingUnitType, group, useGainCorrection)
        {
            // _group must be assigned before UpdateSizingCurve, because that method reads the
            // group's technology.
            _group = group;
            _referenceAmplitude = group.AmplitudeSettings.ReferenceAmplitude;
            UpdateSizingCurve();
        }

        public override void Calculate(double positionReadingValue, double cscanAmplitudePercent)
        {
            UpdateSizingCurveIfNeeded();

            cscanAmplitudePercent = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(cscanAmplitudePercent, GainCorrection);

            var positionReadingValueCurveUnit = GetCscanPositionInCurveUnit(positionReadingValue);

            ReadingValue = CalculateReadingValue(cscanAmplitudePercent, _referenceAmplitude.Value);
            // OutOfRange is the default; a missing or empty curve leaves it unchanged.
            ReadingStatus = ReadingStatus.OutOfRange;

            if (_sizingCurve != null && _sizingCurve.Points.Count > 0)
            {
                // Verify if the CScan position is before the last TCG point in the curve
                var lastPointPosition = GetLastSizingPointPosition();
                // The comparison is strict. For example, a last point at 20 shifted by a depth
                // offset of 5 gives 25, so a position of 24 is Normal and 25 is OutOfRange.
                if (positionReadingValueCurveUnit < lastPointPosition)
                {
                    ReadingStatus = ReadingStatus.Normal;
                }
            }
        }

        private double GetLastSizingPointPosition()
        {
            var lastPointPosition = _sizingCurve.Points[_sizingCurve.Points.Count - 1].Position;

            if (_group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                if (_group.BusinessGroup is ITotalFocusingMethodContextGroup fmcGroup)
                {
                    lastPointPosition += fmcGroup.ComputationZone.DepthOffsetMinimum.Value;
                }
            }

            return lastPointPosition;
        }

        private double GetCscanPositionInCurveUnit(double cscanPosition)
        {
            if (_group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                return cscanPosition;
            }

            return CscanPositionToSizingPositionFactor * cscanPosition;
        }

        private void UpdateSizingCurveIfNeeded()
        {
            // Only non-FMC groups re-read the curve here; the FMC curve stays as UpdateSizingCurve
            // last set it.
            if (_group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
            {
                _sizingCurve = BusinessContext.TimeCorrectedGainCurve.Value;
            }
        }
    }
}
