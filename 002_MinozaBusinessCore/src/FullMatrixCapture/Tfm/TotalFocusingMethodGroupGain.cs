/*
 * Supplies the gain behaviour of a total focusing method group to BaseGroupGain, which calls the
 * overrides here for values, writes and read-only state. The acquisition gain is stored locally
 * and reaches the device configuration only through ProgramTotalGain, because ProgramGain and
 * ProgramSoftGain are empty. While phase coherence is enabled, the gain reads as a fixed 0, the
 * reference flag reads false and the gains are read-only. The stored values stay untouched during
 * that time.
 */
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore.Diagnostic;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal class TotalFocusingMethodGroupGain : BaseGroupGain, IInternalTotalFocusingMethodGroupGain
    {
        internal const double DefaultGainValue = 20;

        internal const double DefaultPhaseCoherenceGainValue = 0;
        
        /// <summary>
        /// Stored acquisition gain, left as-is while phase coherence is on and returned by
        /// ExtractAcquisitionGain in either mode.
        /// </summary>
        private double _acquisitionGainValue;

        private bool _hasReferenceGainValue;

        private bool _isPhaseCoherenceEnabled;

        public bool IsPhaseCoherenceEnabled => _isPhaseCoherenceEnabled;

        private TotalFocusingMethodGroupGain(
            double lowerGainBoundary,
            double upperGainBoundary,
            double gainResolution,
            INotificationLock notificationLock,
            ConfigurationParameter configurationParameter,
            GroupIdentifier groupIdentifier,
            State currentState,
            bool isPhaseCoherenceEnabled)
            : base(lowerGainBoundary, upperGainBoundary, gainResolution, notificationLock, configurationParameter, groupIdentifier, currentState)
        {
            // Runs after the base constructor: the gain starts at 20 with no reference gain.
            // SetPhaseCoherenceEnable then raises every value and read-only notification for the
            // starting mode.
            _acquisitionGainValue = DefaultGainValue;
            _hasReferenceGainValue = false;

            SetPhaseCoherenceEnable(isPhaseCoherenceEnabled);
        }

        public static TotalFocusingMethodGroupGain Create(
            double gainResolution,
            ConfigurationParameter configurationParameter,
            GroupIdentifier groupIdentifier,
            INotificationLock notificationLock,
            State currentState,
            bool isPhaseCoherenceEnabled)
        {
            // The gain range is read from the device capabilities here, and again through
            // GetGainLimits whenever the base asks for it.
            SimpleInterval<double> gainLimits = configurationParameter.DataProgramming.Capabilities.GetTfmGainLimits();

            return new TotalFocusingMethodGroupGain(
                gainLimits.LowerBoundary,
                gainLimits.UpperBoundary,
                gainResolution,
                notificationLock,
                configurationParameter,
                groupIdentifier,
                currentState,
                isPhaseCoherenceEnabled);
        }

        protected override double GetAcquisitionGain()
        {
            // With phase coherence on, the reported and programmed gain is a fixed 0 instead of
            // the stored value.
            if (_isPhaseCoherenceEnabled)
            {
                return DefaultPhaseCoherenceGainValue;
            }

            return _acquisitionGainValue;
        }

        protected override void SetAcquisitionGain(double value)
        {
            SetTotalGain(value);
        }

        protected override bool GetHasReferenceGain()
        {
            if (_isPhaseCoherenceEnabled)
            {
                return false;
            }
            return _hasReferenceGainValue;
        }

        protected override void InternalSetHasReferenceGain(bool value)
        {
            _hasReferenceGainValue = value;
        }

        /// <summary>
        /// In online programming mode the value becomes the stored acquisition gain and is
        /// programmed at once; total and adjustment gain are re-notified only when a reference gain
        /// exists. Otherwise a soft gain is computed from the value and stored, and the empty
        /// ProgramSoftGain is called.
        /// </summary>
        protected override void SetTotalGain(double value)
        {
            if (IsProgrammingModeOnline())
            {
                SetAdjustedGain(value, true);
                NotifyAcquisitionGainValueChanged();

                if (HasAReferenceGain.Value)
                {
                    NotifyTotalGainValueChanged();
                    NotifyAdjustmentGainValueChanged();
                }
            }
            else
            {
                SetSoftGainInternalAndNotifyAdjustmentGain(CalculateSoftGain(value));
                ProgramSoftGain(SoftGain.Value);
            }
        }

        /// <summary>
        /// Empty: the hardware gain for this group is sent only through ProgramTotalGain.
        /// </summary>
        protected override void ProgramGain(double gain, double deltaVt)
        {
            // Do nothing
        }

        protected override void ProgramSoftGain(double gain)
        {
            // Do nothing
        }

        protected override double GetProgrammedGain()
        {
            return GetAcquisitionGain();
        }

        /// <summary>
        /// The reference flag cannot be edited in Analysis state or while phase coherence is on.
        /// </summary>
        protected override bool HasReferenceGainReadonly()
        {
            return State == State.Analysis || _isPhaseCoherenceEnabled;
        }

        protected override bool AcquisitionGainReadonly()
        {
            return _isPhaseCoherenceEnabled;
        }

        protected override bool TotalGainReadOnly()
        {
            return _isPhaseCoherenceEnabled;
        }

        protected override bool AdjustmentGainReadOnly()
        {
            return _isPhaseCoherenceEnabled;
        }

        protected override SimpleInterval<double> GetGainLimits()
        {
            return ConfigurationParameter.DataProgramming.Capabilities.GetTfmGainLimits();
        }

        protected override bool IsPhasedCoherenceEnabled()
        {
            return _isPhaseCoherenceEnabled;
        }

        /// <summary>
        /// Restores a saved state without programming the device. The total gain is rounded to the
        /// resolution and then clipped, so 123.456 with resolution 0.1 and maximum 80 becomes 123.5
        /// and then 80. Phase coherence is applied last, so its notifications follow the restored
        /// values.
        /// </summary>
        public void ApplySetup(double totalGain, bool hasAReferenceGain, double referenceGain, bool isPhaseCoherenceEnabled)
        {
            double validatedTotalGain = Rounding.RoundToResolution(totalGain, TotalGain.Resolution);
            validatedTotalGain = Clipping.Clip(validatedTotalGain, TotalGain.Minimum, TotalGain.Maximum);
            SetAdjustedGain(validatedTotalGain, false);

            InternalSetHasReferenceGain(hasAReferenceGain);
            SetReferenceGain(referenceGain);
            SetPhaseCoherenceEnable(isPhaseCoherenceEnabled);
        }

        public double ExtractAcquisitionGain()
        {
            return _acquisitionGainValue;
        }

        public bool ExtractHasReferenceGain()
        {
            return _hasReferenceGainValue;
        }

        /// <summary>
        /// Sends the gain for this group identifier through the TFM configuration; under phase
        /// coherence that gain is 0, not the stored value.
        /// </summary>
        public void ProgramTotalGain()
        {
            double gain = GetAcquisitionGain();
            ConfigurationParameter.DataProgramming.Configuration.TotalFocusingMethod.SetGain(GroupIdentifier, gain);
        }

        private void SetAdjustedGain(double gain, bool program)
        {
            _acquisitionGainValue = gain;

            if (program)
            {
                ProgramTotalGain();
            }
        }
        
        /// <summary>
        /// Only stores the flag, because the getters and read-only checks read it on each call. The
        /// notifications let listeners fetch the changed values and states.
        /// </summary>
        public void SetPhaseCoherenceEnable(bool isPhaseCoherenceEnabled)
        {
            _isPhaseCoherenceEnabled = isPhaseCoherenceEnabled;

            NotifyHasReferenceValueChange();
            NotifyTotalGainValueChanged();
            NotifyAcquisitionGainValueChanged();
            NotifyAdjustmentGainValueChanged();
            NotifyHasReferenceValueReadonlyChange();
            NotifyAdjustmentReadonlyPropertyChanged();
            NotifyTotalGainReadonlyPropertyChanged();
            NotifyAcquisitionGainReadonlyPropertyChanged();
        }
    }
}
