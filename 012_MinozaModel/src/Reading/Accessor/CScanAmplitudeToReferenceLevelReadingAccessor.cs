/*
 * Reports a C-scan amplitude against the reference amplitude from the amplitude settings, either
 * as a plain difference or in decibels. The difference form is used for the percent destination
 * types and the decibel form for all others. The adjustment gain correction and the reference
 * amplitude are cached and refreshed by property-change handlers. Soft gain is optional and read
 * live on each reading. The base class receives the source reading type, while the destination
 * type only selects the formula.
 */
using BaseUtil.Net.Value.Presentation;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanAmplitudeToReferenceLevelReadingAccessor : CScanAmplitudeReadingAccessor
    {
        #region Nested Classes
        /// <summary>
        /// Shared signature of the percent difference and the base decibel computation, so the
        /// formula can be picked once and called without branching.
        /// </summary>
        private delegate double ComputeReadingValue(double cScanAmplitudeValue, double referenceAmplitude);
        #endregion

        #region Private Members
        private readonly IAmplitudeSettings _amplitudeSettings;
        private readonly bool _addSoftGain;
        private double _referenceAmplitude;
        private double _gainCorrection;
        /// <summary>
        /// Assigned once in the constructor from the destination reading type and never reassigned.
        /// </summary>
        private readonly ComputeReadingValue _computeReadingValueMethod;
        #endregion

        #region Constructors
        internal CScanAmplitudeToReferenceLevelReadingAccessor(ICScanDataAccessor cscanDataAccessor, ReadingType destinationReadingType, ReadingType sourceReadingType, IValueProperty<double> percentMode,
            IAmplitudeSettings amplitudeSettings, bool addSoftGain)
            :base(cscanDataAccessor, sourceReadingType, percentMode)
        {
            _amplitudeSettings = amplitudeSettings;
            _addSoftGain = addSoftGain;

            // The two percent destination types use plain subtraction. Any other destination type
            // falls through to ComputeReadingValueDecibel.
            if(destinationReadingType == ReadingType.CScanAmplitudeToReferenceLevelPercent || destinationReadingType == ReadingType.CScanAmplitudePercentSoftGain )
            {
                _computeReadingValueMethod = new ComputeReadingValue(ComputeReadingValuePercent);
            }
            else
            {
                _computeReadingValueMethod = new ComputeReadingValue(ComputeReadingValueDecibel);
            }

            _amplitudeSettings.IsReferenceGainActivated.PropertyChanged += AdjustmentGainPropertyChanged;
            _amplitudeSettings.AdjustmentGain.PropertyChanged += AdjustmentGainPropertyChanged;
            _amplitudeSettings.ReferenceAmplitude.PropertyChanged += ReferenceAmplitudePropertyChanged;

            // The caches must hold values before the first reading, since the handlers only fire
            // on later changes.
            UpdateGainCorrection();
            UpdateReferenceAmplitude();
        }

        #endregion

        #region Public Methods
        public override ReadingValue GetReadingValue()
        {
            // This is 0 when soft gain was not enabled at construction.
            double amplitudeSoftGainValue = GetSoftGainValue();

            var cscanData = CScan;
            double cScanAmplitudeValue = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(cscanData.Value, PercentMode.Value);
            cScanAmplitudeValue = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(cScanAmplitudeValue, _gainCorrection);
            // Soft gain is passed negated after the adjustment-gain correction, so it is removed
            // from the corrected amplitude.
            cScanAmplitudeValue = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(cScanAmplitudeValue, -amplitudeSoftGainValue);

            var readingValue = new ReadingValue();
            // The status uses the corrected amplitude itself, not its relation to the reference.
            readingValue.Status = GetReadingStatus(CScan.Status, cScanAmplitudeValue);
            readingValue.Value = _computeReadingValueMethod(cScanAmplitudeValue, _referenceAmplitude);
            readingValue.BackgroundColor = CScan.Status == ReadingStatus.Saturated ? ReadingAccessor.SaturationBackgroundColor : UltrasoundColors.Transparent;
            return readingValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _amplitudeSettings.IsReferenceGainActivated.PropertyChanged -= AdjustmentGainPropertyChanged;
                _amplitudeSettings.AdjustmentGain.PropertyChanged -= AdjustmentGainPropertyChanged;
                _amplitudeSettings.ReferenceAmplitude.PropertyChanged -= ReferenceAmplitudePropertyChanged;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private/Protected methods
        private void AdjustmentGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes of either gain property recompute the correction. Other
            // notifications are skipped.
            if (e.PropertyName != nameof(IReadOnlyValueProperty<double>.Value))
            {
                return;
            }

            UpdateGainCorrection();
        }

        private void UpdateGainCorrection()
        {
            var isReferenceGainActivated = _amplitudeSettings.IsReferenceGainActivated.Value;
            var adjustmentGain = _amplitudeSettings.AdjustmentGain.Value;
            _gainCorrection = ReadingCalculationsUtils.GetGainCorrection(isReferenceGainActivated, adjustmentGain);
        }

        private void ReferenceAmplitudePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same filter as for the gain properties: only Value changes refresh the cached
            // reference.
            if (e.PropertyName != nameof(IReadOnlyValueProperty<double>.Value))
            {
                return;
            }

            UpdateReferenceAmplitude();
        }

        private void UpdateReferenceAmplitude()
        {
            _referenceAmplitude = _amplitudeSettings.ReferenceAmplitude.Value;
        }

        /// <summary>
        /// Plain subtraction with no clamp. For example, an amplitude of 80 against a reference of
        /// 50 gives 30, and 40 against 50 gives -10.
        /// </summary>
        internal static double ComputeReadingValuePercent(double cscanAmplitudeValue, double referenceAmplitude)
        {
            return cscanAmplitudeValue - referenceAmplitude;
        }

        /// <summary>
        /// The soft gain is read from the settings on every call, so changes apply at the next
        /// reading without any handler.
        /// </summary>
        public double GetSoftGainValue()
        {
            if (!_addSoftGain)
                return 0;
            return _amplitudeSettings.SoftGain.Value;
        }

        #endregion
    }
}
