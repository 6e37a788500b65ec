/*
 * Turns the current C-scan amplitude sample for one reading type into a reading. The amplitude is
 * rescaled through the percentage-mode property. An OutOfRange sample status is reported as
 * Normal, and a Saturated sample gets the shared saturation background colour. Two static helpers
 * cover decibel conversion and status validation.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanAmplitudeReadingAccessor : CScanReadingAccessor
    {
        /// <summary>
        /// The percent mode.
        /// </summary>
        protected IValueProperty<double> PercentMode
        {
            get;
        }

        internal CScanAmplitudeReadingAccessor(Model.UltrasoundTechnology.ICScanDataAccessor cscanDataAccessor, ReadingType readingType, IValueProperty<double> percentMode)
            : base(cscanDataAccessor, readingType)
        {
            PercentMode = percentMode;
        }
        
        public override ReadingValue GetReadingValue()
        {
            // Each access to CScan requests a sample from the data accessor again, so status,
            // value and colour here come from three separate requests.
            return new ReadingValue
            { 
                Status = CScan.Status == ReadingStatus.OutOfRange ? ReadingStatus.Normal : CScan.Status,
                Value = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(CScan.Value, PercentMode.Value),
                BackgroundColor = CScan.Status == ReadingStatus.Saturated ? SaturationBackgroundColor : UltrasoundColors.Transparent
            };
        }

        /// <summary>
        /// Amplitude ratio in decibels: amplitude 50 against reference 100 gives 20 × log10(0.5) ≈
        /// −6.02 dB, and equal values give 0 dB.
        /// </summary>
        internal static double ComputeReadingValueDecibel(double cscanAmplitudeValue, double referenceAmplitude)
        {
            return 20 * Math.Log10(cscanAmplitudeValue / referenceAmplitude);
        }

        /// <summary>
        /// An approximately zero value yields NotApplicable before the sample status is looked at,
        /// so it wins even over Saturated; OutOfRange then maps to Normal, and every other status
        /// passes through unchanged.
        /// </summary>
        protected static ReadingStatus GetReadingStatus(ReadingStatus cScanDataStatus, double valueToValidate)
        {
            if (Comparison.AreApproximatelyEqual(valueToValidate, 0))
            {
                return ReadingStatus.NotApplicable;
            }
            if (cScanDataStatus == ReadingStatus.OutOfRange)
            {
                return ReadingStatus.Normal;
            }
            return cScanDataStatus;
        }
    }
}
