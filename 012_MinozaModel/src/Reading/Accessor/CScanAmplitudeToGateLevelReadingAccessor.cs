/*
 * Turns a C-scan amplitude into a decibel reading relative to a gate level. The gate level comes
 * from one of two sources, chosen by the constructor: a bounded gate-level value, or a box gate's
 * threshold. Only the box-gate form also subtracts the current soft gain from each amplitude. The
 * gate level percent and the gain correction are cached in fields, filled once at construction and
 * then refreshed by change handlers. GetReadingValue only reads these caches, and Dispose detaches
 * every handler that was attached.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;


namespace Minoza.Model.Reading.Accessor
{
    internal class CScanAmplitudeToGateLevelReadingAccessor : CScanAmplitudeReadingAccessor
    {
        #region Private Members
        /// <summary>
        /// Set only by the gate-level constructor and null otherwise, which is why Dispose checks
        /// it before unsubscribing.
        /// </summary>
        private readonly IBoundedValue<double> _gateLevel;
        /// <summary>
        /// Set only by the box-gate constructor and null when the gate-level constructor is used.
        /// </summary>
        private readonly IBoxGate _boxGate;
        /// <summary>
        /// Gate level expressed with the percent mode that was current at the last update. It is
        /// refreshed only by the constructors and the gate change handlers, not on each reading.
        /// </summary>
        private double _gateLevelPercent ;
        /// <summary>
        /// Cached result of GetGainCorrection for the reference-gain flag and the adjustment gain.
        /// It is applied to every amplitude in GetReadingValue.
        /// </summary>
        private double _gainCorrection;
        private readonly IAmplitudeSettings _amplitudeSettings;
        /// <summary>
        /// True only for box-gate instances. When true, the live soft gain is removed from each
        /// amplitude before the reading is built.
        /// </summary>
        private readonly bool _addSoftGain;
        #endregion // Private Members

        #region Constructors

        internal CScanAmplitudeToGateLevelReadingAccessor(ICScanDataAccessor cScanDataAccessor, ReadingType readingType, IValueProperty<double> percentMode, IBoundedValue<double> gateLevel, IAmplitudeSettings amplitudeSettings)
            : base(cScanDataAccessor, readingType, percentMode)
        {
            _gateLevel = gateLevel;
            _gateLevel.ValueChanged += OnGateLevelValueChanged;

            _amplitudeSettings = amplitudeSettings;
            _amplitudeSettings.IsReferenceGainActivated.PropertyChanged += AdjustmentGainPropertyChanged;
            _amplitudeSettings.AdjustmentGain.PropertyChanged += AdjustmentGainPropertyChanged;

            _addSoftGain = false;

            // Both caches must be filled here because GetReadingValue reads them directly, and the
            // handlers only run on later changes.
            UpdateGainCorrection();
            UpdateGateLevelPercent();
        }

        internal CScanAmplitudeToGateLevelReadingAccessor(ICScanDataAccessor cScanDataAccessor, ReadingType readingType, IValueProperty<double> percentMode, IBoxGate boxGate, IAmplitudeSettings amplitudeSettings)
            :base(cScanDataAccessor, readingType, percentMode)
        {
            _boxGate = boxGate;
            _boxGate.Changed += OnBoxGateChanged;

            _amplitudeSettings = amplitudeSettings;
            _amplitudeSettings.IsReferenceGainActivated.PropertyChanged += AdjustmentGainPropertyChanged;
            _amplitudeSettings.AdjustmentGain.PropertyChanged += AdjustmentGainPropertyChanged;

            UpdateGainCorrection();
            UpdateBoxGateLevelPercent();
            // Set after the caches are filled. Neither update reads this flag, so the order has no
            // effect here.
            _addSoftGain = true;
        }
        #endregion // Constructors

        #region Public Methods

        public override ReadingValue GetReadingValue()
        {
            // Get the reading
            var cscanData = CScan;
            // The raw C-scan value is first mapped through the percent mode, then corrected by the
            // cached adjustment gain.
            double amplitudeValue = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(cscanData.Value, PercentMode.Value);

            amplitudeValue = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(amplitudeValue, _gainCorrection);

            double amplitudeSoftGainValue;
            if (_addSoftGain)
            {
                amplitudeSoftGainValue = _amplitudeSettings.SoftGain.Value;
                // Soft gain is read live, not cached, and passed negated so that it is taken out
                // of the amplitude.
                amplitudeValue = ReadingCalculationsUtils.ApplyGainCorrectionToCScanAmplitude(amplitudeValue, -amplitudeSoftGainValue);
            }

            var readingValue = new ReadingValue();
            // The status is judged on the amplitude scaled by the gate level percent, while the
            // value passes the two separately to the decibel computation.
            readingValue.Status = GetReadingStatus(CScan.Status, _gateLevelPercent * amplitudeValue);
            readingValue.Value = ComputeReadingValueDecibel(amplitudeValue, _gateLevelPercent);
            readingValue.BackgroundColor = CScan.Status == ReadingStatus.Saturated ? ReadingAccessor.SaturationBackgroundColor : UltrasoundColors.Transparent;
            return readingValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only one gate source exists, depending on which constructor ran, so each is
                // null-checked before its handler is removed.
                if (_gateLevel != null)
                {
                    _gateLevel.ValueChanged -= OnGateLevelValueChanged;
                }
                if (_boxGate != null)
                {
                    _boxGate.Changed -= OnBoxGateChanged;
                }
                _amplitudeSettings.IsReferenceGainActivated.PropertyChanged -= AdjustmentGainPropertyChanged;
                _amplitudeSettings.AdjustmentGain.PropertyChanged -= AdjustmentGainPropertyChanged;
            }

            base.Dispose(disposing);
        }
        #endregion // Public Methods

        #region Private Methods

        private void OnBoxGateChanged()
        {
            UpdateBoxGateLevelPercent();
        }

        private void OnGateLevelValueChanged(object sender, System.EventArgs e)
        {
            UpdateGateLevelPercent();
        }

        private void UpdateBoxGateLevelPercent()
        {
            _gateLevelPercent = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(_boxGate.Threshold, PercentMode.Value);
        }

        private void UpdateGateLevelPercent()
        {
            _gateLevelPercent = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(_gateLevel.Value, PercentMode.Value);
        }

        private void AdjustmentGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of the Value property trigger a recomputation. Any other property
            // notification is ignored.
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
        #endregion // Private Methods
    }
}
