/*
 * Reports the raw C-scan amplitude multiplied by a soft-gain factor, capped at 800. The factor
 * comes from converting the current soft gain on each call. A status of signal-not-detected is
 * reported as normal, and saturation keeps its highlight background.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using System;
using System.Diagnostics.CodeAnalysis;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal sealed class CScanAmplitudeWithSoftGainReadingAccessor : CScanReadingAccessor
    {
        #region Private Members
        private readonly IReadOnlyValueProperty<double> _softGainAccessor;
        /// <summary>
        /// Built from the AmplitudeRatio and Decibel unit types. Its output for the soft gain is
        /// used as a multiplier on the amplitude.
        /// </summary>
        private readonly UnitConverter<double> _decibelsToAmplitudeRatioConverter = new UnitConverter<double>(UnitType.AmplitudeRatio, UnitType.Decibel);
        #endregion

        public CScanAmplitudeWithSoftGainReadingAccessor(ICScanDataAccessor cScanDataAccessor, ReadingType readingType, IReadOnlyValueProperty<double> softGainAccessor)
            :base(cScanDataAccessor, readingType)
        {
            // A null soft-gain source is rejected at construction, so GetReadingValue never has to
            // check for it.
            _softGainAccessor = softGainAccessor ?? throw new ArgumentNullException(nameof(softGainAccessor));
        }

        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = CScan.Status == ReadingStatus.SignalNotDetected ? ReadingStatus.Normal : CScan.Status,
                Value = ApplySoftGain(CScan.Value),
                BackgroundColor = CScan.Status == ReadingStatus.Saturated ? ReadingAccessor.SaturationBackgroundColor : UltrasoundColors.Transparent
            };
        }

        #region Private methods

        private double ApplySoftGain(double amplitudeValue)
        {
            var softGain = _decibelsToAmplitudeRatioConverter.Convert(_softGainAccessor.Value);
            // The product is capped at 800. For example, if the converted factor were 2, an
            // amplitude of 500 would give 1000 and be reported as 800.
            return Math.Min(800, amplitudeValue * softGain);
        }
        #endregion
    }
}
