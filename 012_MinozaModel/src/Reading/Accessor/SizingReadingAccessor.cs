/*
 * Feeds the C-scan position and an amplitude into a pluggable sizing calculator and reports its
 * result. The position and its status come from the base class. The amplitude comes from an owned
 * CScanAmplitudeReadingAccessor, which uses the soft-gain amplitude type for two destination
 * types. When a soft-gain source is supplied, that gain is also taken out of the amplitude. The
 * calculator may be null, in which case the reading is not applicable with a value of 0.
 */
using System.Diagnostics.CodeAnalysis;
using Minoza.Model.Reading.SizingCalculators;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Display.Colors;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    internal class SizingReadingAccessor : CScanPositionReadingAccessor
    {
        #region Private Members
        private readonly CScanAmplitudeReadingAccessor _cscanAmplitudeReading;
        private readonly ISizingReadingCalculator _sizingReadingCalculator;
        private readonly IReadOnlyValueProperty<double> _softGainAccessor;
        #endregion

        #region Constructors
        /// <summary> Constructor </summary>
        /// <param name="sizingReadingCalculator"> An instance of ISizingReadingCalculator specialized class to perform final computation.</param>
        public SizingReadingAccessor(ICScanDataAccessor cScanDataAccessor, ISizingReadingCalculator sizingReadingCalculator, ReadingType sourceReadingType, ReadingType destinationReadingType, IValueProperty<double> percentMode, IReadOnlyValueProperty<double> softGainAccessor)
            :base(cScanDataAccessor, sourceReadingType, null, null)
        {
            _sizingReadingCalculator = sizingReadingCalculator;
            _softGainAccessor = softGainAccessor;
            // The readonly field is assigned through the out parameter, which is allowed because
            // this runs inside the constructor.
            InitializeCScanAmplitudeReading(destinationReadingType, cScanDataAccessor, percentMode, out _cscanAmplitudeReading);
        }
        #endregion

        #region Public Methods
        public override ReadingValue GetReadingValue()
        {
            // The amplitude is read on every call, even when the position status later skips the
            // calculation.
            var cscanAmplitude = GetCscanAmplitude();

            float cscanPos = CScan.Value;
            ReadingStatus status = CScan.Status;
            // Only normal or saturated positions run the calculator. Any other position status is
            // returned as-is.
            if(status == ReadingStatus.Normal || status == ReadingStatus.Saturated)
            {
                _sizingReadingCalculator?.Calculate(cscanPos, cscanAmplitude);
                // The status comes from the calculator after Calculate runs, and a null calculator
                // gives NotApplicable.
                status = _sizingReadingCalculator?.ReadingStatus ?? ReadingStatus.NotApplicable;
            }

            return new ReadingValue
            {
                Status = status,
                Value = _sizingReadingCalculator?.ReadingValue ?? 0,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
        #endregion

        #region Protected/Virtuals Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both objects are owned by this accessor, so both are disposed with it. The
                // calculator is null-checked first.
                _cscanAmplitudeReading.Dispose();
                _sizingReadingCalculator?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private methods

        private double GetCscanAmplitude()
        {
            double amplitude = _cscanAmplitudeReading.GetReadingValue().Value;
            if(_softGainAccessor != null)
            {
                var softGainValue = _softGainAccessor.Value;
                // Soft gain is passed negated after reading the amplitude, so it is removed from
                // the value given to the calculator.
                amplitude = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(amplitude, -softGainValue);
            }
            return amplitude;
        }

        private static void InitializeCScanAmplitudeReading(ReadingType readingType, ICScanDataAccessor cscanDataAccessor, IValueProperty<double> percentMode, out CScanAmplitudeReadingAccessor cscanPositionReading)
        {
            // CScanSizingCurveFloatingSG and CScanNormalizedSensitivitySoftGain read the
            // CScanAmplitudeSoftGain type. Any other destination type reads plain CScanAmplitude.
            cscanPositionReading = readingType == ReadingType.CScanSizingCurveFloatingSG || readingType == ReadingType.CScanNormalizedSensitivitySoftGain
                ? new CScanAmplitudeReadingAccessor(cscanDataAccessor, ReadingType.CScanAmplitudeSoftGain, percentMode)
                : new CScanAmplitudeReadingAccessor(cscanDataAccessor, ReadingType.CScanAmplitude, percentMode);
        }
        #endregion
    }

}
