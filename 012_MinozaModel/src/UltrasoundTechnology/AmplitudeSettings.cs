/*
 * Exposes the gain, rectification, reference-gain and reference-amplitude settings of one
 * acquisition group as UI-facing properties, each built over a value of the business group. A
 * setting works either on a phased-array/conventional group or on a total focusing method group,
 * and it can be rebound to another group later. Total and adjustment gain writes pass through a
 * setter that may run as an interruptible soft process, then replay playback so the new gain
 * shows. The reference amplitude is shown on a scale set by PercentageMode and is forced to 80
 * under distance gain sizing.
 */
using System;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;

using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Reading;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Only phased-array/conventional groups get their business events subscribed; a total focusing
    /// method group is bound without event handlers.
    /// </summary>
    internal sealed class AmplitudeSettings : IInternalAmplitudeSettings, IAmplitudeSettings, ITfmCanAutoAdjustGainUpdater, IDisposable
    {
        /// <summary>
        /// Exactly one of these two group fields is non-null: each constructor sets one, and each
        /// SwapBusinessGroup overload nulls the other.
        /// </summary>
        private IPhasedArrayConventionalContextGroup _businessPaUtGroup;
        private ITotalFocusingMethodContextGroup _businessTfmGroup;

        /// <summary>
        /// The business value behind the reference amplitude, kept so its events can be
        /// unsubscribed and its read-only state queried.
        /// </summary>
        private IBoundedValue<double> _businessReferenceAmplitude;

        /// <summary>
        /// Wrapper that shows the business reference amplitude on the percentage-mode scale and
        /// writes back through SetAmplitudeReference.
        /// </summary>
        private BoundedValue<double> _localReferenceAmplitude;
        /// <summary>
        /// Fallback source, bounded 0 to 1 percent with value 0, used only if the local reference
        /// amplitude does not exist when the property is created.
        /// </summary>
        private BoundedValue<double> _nullReferenceAmplitude;

        private double _percentageMode;

        /// <summary>
        /// Set while this class writes the business reference amplitude, so its own change event is
        /// not handled as an outside change.
        /// </summary>
        private bool _settingReferenceAmplitude;

        public ICScanDataAccessor CScanDataAccessor { get; set; }

        /// <summary>
        /// Read from the state machine singleton on each access; it decides both the interruptible
        /// gain path and whether set-to-reference retries.
        /// </summary>
        internal static bool IsInAnalysis => StateMachineAccessor.Instance.IsInAnalysisState.Value;

        internal NumericProperty<double> ReferenceAmplitudeProperty { get; private set; }

        internal double PercentageMode
        {
            get { return _percentageMode; }
            // The local reference amplitude reads PercentageMode through a converter lambda, so
            // its displayed value changes here and listeners must be told; during construction the
            // wrapper is still null and nothing is raised.
            set
            {
                _percentageMode = value;
                _localReferenceAmplitude?.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Switched only through UpdateCanAutoAdjustGain; SetToReferenceAmplitude refuses to run
        /// while it is false.
        /// </summary>
        bool _canAutoAdjustGainToReferenceAmplitude;

        public event Action CanAutoAdjustGainChanged;

        public bool CanAutoAdjustGainToReferenceAmplitude => _canAutoAdjustGainToReferenceAmplitude;
        public INumericProperty<double> TotalGain => _totalGain;
        public INumericProperty<double> SoftGain => _softGain;
        public IChoiceProperty<RectificationType> RectificationType => _rectificationType;
        public INumericProperty<double> ReferenceAmplitude => ReferenceAmplitudeProperty;
        public INumericProperty<double> ReferenceGain => _referenceGain;
        public IValueProperty<bool> IsReferenceGainActivated => _hasAReferenceGain;
        public INumericProperty<double> AdjustmentGain => _adjustmentGain;

        NumericProperty<double> _totalGain;
        NumericProperty<double> _softGain;
        NumericProperty<double> _referenceGain;
        ValueProperty<bool> _hasAReferenceGain;
        NumericProperty<double> _adjustmentGain;
        ChoiceProperty<RectificationType> _rectificationType;

        readonly IPlaybackCommandManager _playbackCommandManager;
        readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;

        IBoundedValue<double> _businessTotalGain;
        IBoundedValue<double> _businessAdjustmentGain;
        /// <summary>
        /// Scales a percent value to a fraction; with PercentageMode 100 it leaves a sample value
        /// unchanged.
        /// </summary>
        private const double Hundredth = 0.01;

        /// <summary>
        /// Increment choices for the gain spinners; the total, adjustment and soft gains share one
        /// strategy, and the reference gain has its own.
        /// </summary>
        PredefinedStrategy<double> _gainIncrementStrategy;
        PredefinedStrategy<double> _referenceGainIncrementStrategy;

        /// <summary>
        /// The order matters: the group field must be set before Initialize, so the
        /// reference-gain-activated read-only flag reflects calibration, and before
        /// InitializeReferenceAmplitude, which checks the sizing type.
        /// </summary>
        internal AmplitudeSettings(IPhasedArrayConventionalContextGroup businessContextGroup,
                                   double percentageMode, ICScanDataAccessor cScanDataAccessor,
                                   IPlaybackCommandManager playbackCommandManager,
                                   IBusinessPipelineConfigurator businessPipelineConfigurator)
        {
            PercentageMode = percentageMode;
            _businessPaUtGroup = businessContextGroup;
            // The factor passed is PercentageMode as a fraction, for example 100 gives 1 and 50
            // gives 0.5.
            _businessPaUtGroup.SetReferenceAmplitudeFactor(PercentageMode / 100);
            Initialize(businessContextGroup);
            InitializeReferenceAmplitude(businessContextGroup.ReferenceAmplitude);
            CScanDataAccessor = cScanDataAccessor;
            // Subscribes after the reference amplitude is initialized, because registration needs
            // _businessReferenceAmplitude to be set.
            RegisterBusinessUtPaGroup();
            _playbackCommandManager = playbackCommandManager;
            // Stored in a static member, so it also serves other users of InterruptibleProcess.
            InterruptibleProcess.PlaybackCommandManager = playbackCommandManager;
            _businessPipelineConfigurator = businessPipelineConfigurator;
        }

        /// <summary>
        /// Initialize runs before the group field is assigned, so here the reference-gain-activated
        /// flag is built as editable, because its read-only check only looks at a phased-array
        /// group.
        /// </summary>
        internal AmplitudeSettings(ITotalFocusingMethodContextGroup totalFocusingMethodGroup, double percentageMode,
                                   ICScanDataAccessor cScanDataAccessor, IPlaybackCommandManager playbackCommandManager,
                                   IBusinessPipelineConfigurator businessPipelineConfigurator)
        {
            PercentageMode = percentageMode;
            CScanDataAccessor = cScanDataAccessor;
            Initialize(totalFocusingMethodGroup);
            // Must be set before InitializeReferenceAmplitude so IsSizingTypeDgs sees the group
            // and can force 80 for distance gain sizing.
            _businessTfmGroup = totalFocusingMethodGroup;
            InitializeReferenceAmplitude(totalFocusingMethodGroup.ReferenceAmplitude);
            _playbackCommandManager = playbackCommandManager;
            _businessPipelineConfigurator = businessPipelineConfigurator;
        }

        /// <summary>
        /// Unsubscribes from the business group first, then disposes every owned property and
        /// strategy; the null checks allow objects that were never created.
        /// </summary>
        public void Dispose()
        {
            UnregisterBusinessPaUtGroup();
            _referenceGain?.Dispose();
            _hasAReferenceGain?.Dispose();
            _rectificationType?.Dispose();
            ReferenceAmplitudeProperty?.Dispose();
            _localReferenceAmplitude?.Dispose();
            _nullReferenceAmplitude?.Dispose();
            _totalGain?.Dispose();
            _adjustmentGain?.Dispose();
            _gainIncrementStrategy?.Dispose();
            _referenceGainIncrementStrategy?.Dispose();
            _softGain?.Dispose();
        }

        /// <summary>
        /// The stored value is written again through SetAmplitudeReference, which converts it back
        /// with the current PercentageMode, so the business value is recomputed for the new scale.
        /// </summary>
        public void AdjustAmplitudeReferenceToPercentageMode(double previousValue)
        {
            SetAmplitudeReference(previousValue);
        }

        /// <summary>
        /// The event is raised only when the flag really changes, so repeated calls with the same
        /// value are silent.
        /// </summary>
        public void UpdateCanAutoAdjustGain(bool value)
        {
            if (_canAutoAdjustGainToReferenceAmplitude == value) { return; }
            _canAutoAdjustGainToReferenceAmplitude = value;
            CanAutoAdjustGainChanged?.Invoke();
        }

        #region Initialization
        /// <summary>
        /// Builds the rectification, gain and reference gain properties, which need the same source
        /// whichever group type is used.
        /// </summary>
        private void Initialize(IContextGroup businessGroup)
        {
            InitializeRectificationType(businessGroup.RectificationType);
            InitializeGains(businessGroup.GroupGain, businessGroup);
            InitializeReferenceGain(businessGroup.GroupGain.ReferenceGain);
            InitializeReferenceGainActivated(businessGroup.GroupGain.HasAReferenceGain);
        }

        /// <summary>
        /// Hooks reference amplitude, inspection technique, rectification read-only, sizing type
        /// and the two calibration flags; it requires _businessPaUtGroup to be set.
        /// </summary>
        private void RegisterBusinessUtPaGroup()
        {
            RegisterBusinessReferenceAmplitude();
            _businessPaUtGroup.InspectionTechnique.ValueChanged += OnBusinessInspectionTechniqueValueChanged;
            _businessPaUtGroup.RectificationType.ReadOnlyChanged += OnBusinessRectificationTypeReadOnlyChanged;
            _businessPaUtGroup.Sizing.SizingType.PropertyChanged += OnBusinessSizingTypeChanged;
            _businessPaUtGroup.CalibrationState.DistanceGainSizingCalibrated.ValueChanged += OnDistanceGainSizingCalibratedValueChanged;
            _businessPaUtGroup.CalibrationState.DistanceAttenuationCorrectionCalibrated.ValueChanged += OnDistanceAttenuationCorrectionCalibratedValueChanged;
        }

        /// <summary>
        /// Safe to call with no phased-array group: the reference amplitude handlers are removed,
        /// the field is cleared, and the group handlers are skipped.
        /// </summary>
        private void UnregisterBusinessPaUtGroup()
        {
            UnregisterBusinessReferenceAmplitude();
            // Cleared so a later unregister does not detach from a business value this object has
            // already left.
            _businessReferenceAmplitude = null;
            if (_businessPaUtGroup == null)
            {
                return;
            }

            _businessPaUtGroup.InspectionTechnique.ValueChanged -= OnBusinessInspectionTechniqueValueChanged;
            _businessPaUtGroup.RectificationType.ReadOnlyChanged -= OnBusinessRectificationTypeReadOnlyChanged;
            _businessPaUtGroup.Sizing.SizingType.PropertyChanged -= OnBusinessSizingTypeChanged;
            _businessPaUtGroup.CalibrationState.DistanceGainSizingCalibrated.ValueChanged -= OnDistanceGainSizingCalibratedValueChanged;
            _businessPaUtGroup.CalibrationState.DistanceAttenuationCorrectionCalibrated.ValueChanged -= OnDistanceAttenuationCorrectionCalibratedValueChanged;
        }

        /// <summary>
        /// Either calibration flag can change whether the reference-gain-activated property may be
        /// edited.
        /// </summary>
        private void OnDistanceGainSizingCalibratedValueChanged(object sender, EventArgs e)
        {
            UpdateHasAReferenceGainReadonly();
        }

        private void OnDistanceAttenuationCorrectionCalibratedValueChanged(object sender, EventArgs e)
        {
            UpdateHasAReferenceGainReadonly();
        }

        /// <summary>
        /// Adds the gain needed to bring the current peak amplitude to the reference amplitude,
        /// retrying while the sample was clipped.
        /// </summary>
        public void SetToReferenceAmplitude()
        {
            if (!_canAutoAdjustGainToReferenceAmplitude)
            {
                throw new InvalidOperationException("Cannot set to reference as service is unavailable.");
            }
            if (CScanDataAccessor == null)
            {
                throw new InvalidOperationException(nameof(CScanDataAccessor));
            }
            // One attempt always runs; outside analysis this is the only one.
            bool retry = SetToReferenceAmplitudeOneTime();
            int count = 1;
            if (!IsInAnalysis)
            {
                return;
            }
            // In analysis, count runs 1 through 9, giving at most nine retries and ten attempts in
            // all; the loop stops early once an attempt reports no clipping or an unusable
            // reading.
            while (retry && count <= 9)
            {
                retry = SetToReferenceAmplitudeOneTime();
                count++;
            }
        }

        /// <summary>
        /// Reads one peak amplitude sample, adds the gain needed to reach the reference, waits for
        /// the soft process, and returns true when the sample used was clipped.
        /// </summary>
        private bool SetToReferenceAmplitudeOneTime()
        {
            var cScanData = CScanDataAccessor.GetCScanSample(new CScanDataIdentifier(ReadingType.PeakAmplitude));
            // For any other status nothing is changed and false is returned, so the caller stops
            // retrying.
            if (cScanData.Status != ReadingStatus.Normal &&
                cScanData.Status != ReadingStatus.OutOfRange &&
                cScanData.Status != ReadingStatus.Saturated)
            {
                return false;
            }

            // Puts the sample on the percentage-mode scale, for example a value of 40 with
            // PercentageMode 100 gives 40.
            double currentAPercent = cScanData.Value * PercentageMode * Hundredth;
            double aPercentApply = AdjustAPercentForSetToReference(currentAPercent);
            double referenceAmplitude = ReferenceAmplitudeProperty.Value;

            // Amplitude ratio in decibels: with reference 80 and adjusted value 40 the gain is 20
            // × log10(2), about 6.02 dB; a value above the reference gives a negative gain.
            double gainToSet = 20 * Math.Log10(referenceAmplitude / aPercentApply);

            // This goes through SetTotalGain, which in analysis may start an interruptible soft
            // process; the wait below lets the next sample reflect the new gain.
            _totalGain.Value += gainToSet;
            InterruptibleProcess.WaitUntilSoftProcessIsFinished();

            // retry while clipping
            return cScanData.Value <= 0f || cScanData.Value >= 100f;
        }

        /// <summary>
        /// This method adjust the A percent for the gain latency
        /// </summary>
        /// <param name="aPercentValue">A percent value </param>
        private double AdjustAPercentForSetToReference(double aPercentValue)
        {
            // The result becomes the divisor of the reference amplitude in the gain formula.
            double result = aPercentValue;

            // When no phased-array group is bound, the comparison is false and the total focusing
            // method branch is checked.
            if (_businessPaUtGroup?.InspectionTechnique.Value == InspectionTechnique.Tofd)
            {
                //current algo does not take into account negative A% value in TOFD
                result = Math.Abs(aPercentValue);
            }
            else if (_businessTfmGroup != null)
            {
                // The current soft gain is converted from decibels to an amplitude ratio and
                // applied to the sample.
                double totalLatency = UnitUtils.Convert(_softGain.Value, UnitType.Decibel, UnitType.AmplitudeRatio);
                result = aPercentValue * totalLatency;
            }

            // A value near zero would make the gain formula divide by zero, so 1 is used.
            if (Comparison.AreApproximatelyEqual(result, 0))
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Order matters: the local wrapper must exist before the property is created, so that the
        /// property wraps it rather than the fallback.
        /// </summary>
        private void InitializeReferenceAmplitude(IBoundedValue<double> businessReferenceAmplitude)
        {
            // Zero-valued percent range used only as the fallback source in
            // CreateReferenceAmplitudeProperty.
            _nullReferenceAmplitude = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                              .SetFullBoundary(0, 1)
                                              .SetValue(0)
                                              .SetUnitType(UnitType.Percent)
                                              .BuildResult();
            UpdateLocalReferenceAmplitude(businessReferenceAmplitude);
            CreateReferenceAmplitudeProperty();
        }

        /// <summary>
        /// Rebuilds the percentage-mode wrapper over a new business value; called at construction
        /// and on every group swap.
        /// </summary>
        private void UpdateLocalReferenceAmplitude(IBoundedValue<double> businessReferenceAmplitude)
        {
            _businessReferenceAmplitude = businessReferenceAmplitude;
            // Distance gain sizing requires an 80 reference; it is written before the wrapper
            // exists, so SetAmplitudeReference raises no notification here.
            if (IsSizingTypeDgs())
            {
                SetAmplitudeReference(80);
            }
            // The lambda reads PercentageMode at each conversion, so the wrapper follows later
            // changes to it without being rebuilt.
            var percentageModeUnitConverter = new PercentageModeUnitConverter(() => PercentageMode);
            // The value, bounds and resolution are all read through delegates from the business
            // value captured here, and a write goes through SetAmplitudeReference.
            _localReferenceAmplitude = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                                            .
                                            SetValue(
                                                 () => percentageModeUnitConverter.Convert(businessReferenceAmplitude.Value),
                                                 SetAmplitudeReference)
                                            .SetDelegatedBoundary(
                                                 () => percentageModeUnitConverter.Convert(businessReferenceAmplitude.Minimum),
                                                 () => percentageModeUnitConverter.Convert(businessReferenceAmplitude.Maximum)).
                                             SetDelegatedResolution(() => businessReferenceAmplitude.Resolution,
                                                                    resolution =>
                                                                    {
                                                                        // Resolution belongs to the business value; this
                                                                        // wrapper only reads it.
                                                                        throw new
                                                                            NotSupportedException("Cannot change resolution from this wrapper.");
                                                                    }).
                                             SetUnitType(businessReferenceAmplitude.Unit).
                                             SetReadOnly(IsBusinessReferenceAmplitudeReadOnly() || IsSizingTypeDgs()).
                                             BuildResult("ReferenceAmplitude_OverridenValue");
        }

        /// <summary>
        /// The choice property reads and writes the business rectification type; its read-only
        /// state is recomputed by the inspection technique and read-only handlers.
        /// </summary>
        private void InitializeRectificationType(IChoiceValue<RectificationType> businessRectificationType)
        {
            _rectificationType =
                PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<RectificationType>
                                   (DiagnosticSingleton.HandlePropertyLogging).
                                   SetSourceValue(businessRectificationType).
                                   SetReadOnly(IsRectificationTypeReadOnly()).
                                   BuildResult("RectificationType_Property");
            _rectificationType.UpdateDebugInformation(GetType().FullName, "InitializeRectificationType");
        }

        /// <summary>
        /// One pooled builder makes all three gain properties; Reset clears its previous
        /// configuration before each new property is built.
        /// </summary>
        private void InitializeGains(IGroupGain businessGroupGain, IContextGroup group)
        {
            // TotalGain
            var gainPropertyBuilderPool = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>
                (DiagnosticSingleton.HandlePropertyLogging);

            // Increment choices in decibels; the builder's notification lock is shared with the
            // strategy.
            _gainIncrementStrategy = new PredefinedStrategy<double>(new[] {0.1, 0.5, 1.0, 2.0, 6.0}, gainPropertyBuilderPool.NotificationLock);
            
            _businessTotalGain = businessGroupGain.TotalGain;
            // SetTotalGain is used in place of a direct write, so each change can run as a soft
            // process and trigger a playback replay.
            _totalGain = gainPropertyBuilderPool.
                SetSourceValue(_businessTotalGain).SetDelegatedSetter(SetTotalGain, false)
                .SetUnit(UnitType.Decibel).SetIncrementPreDefined( _gainIncrementStrategy).SetDecimalDigits(1)
                .SetReadonly(false)
                .BuildResult("TotalGain");
            _totalGain.UpdateDebugInformation(GetType().FullName, "InitializeGains");
            // Selects the 1 dB step as the starting increment.
            _totalGain.IncrementsChoice.Value = 1.0;

            // Adjustment Gain
            _businessAdjustmentGain = businessGroupGain.AdjustmentGain;
            // Configured like total gain, but writes go to the business adjustment gain.
            _adjustmentGain = gainPropertyBuilderPool.Reset().SetSourceValue(_businessAdjustmentGain)
                                            .SetDelegatedSetter(SetAdjustmentGain, false)
                                            .SetUnit(UnitType.Decibel).SetIncrementPreDefined( _gainIncrementStrategy)
                                            .SetDecimalDigits(1)
                                            .SetReadonly(false)
                                            .BuildResult("AdjustmentGain");
            _adjustmentGain.UpdateDebugInformation(GetType().FullName, "InitializeGains");
            _adjustmentGain.IncrementsChoice.Value = 1.0;

            // SoftGain
            _softGain = gainPropertyBuilderPool.Reset().SetSourceValue(group.GroupGain.SoftGain)
                                                    .SetUnit(UnitType.Decibel).SetIncrementPreDefined( _gainIncrementStrategy)
                                                    .BuildResult("SoftGain");
            // Soft gain gets no delegated setter or read-only setting, so it goes to its source
            // directly.
            _softGain.UpdateDebugInformation(GetType().FullName, "InitializeGains");
        }
        #endregion Initialization

        /// <summary>
        /// In analysis the write runs as a named soft process; otherwise it happens at once on the
        /// calling thread.
        /// </summary>
        private void SetTotalGain(double value)
        {
            if (UseInterruptibleProcess())
            {
                InterruptibleProcess.LaunchSoftProcess("SetTotalGain", () => { SetBusinessGain(value, _businessTotalGain); });
            }
            else
            {
                SetBusinessGain(value, _businessTotalGain);
            }
        }

        private void SetAdjustmentGain(double value)
        {
            if (UseInterruptibleProcess())
            {
                InterruptibleProcess.LaunchSoftProcess("SetAdjustmentGain", () => { SetBusinessGain(value, _businessAdjustmentGain); });
            }
            else
            {
                SetBusinessGain(value, _businessAdjustmentGain);
            }
        }

        public void WaitUntilSoftGainIsFinished()
        {
            InterruptibleProcess.WaitUntilSoftProcessIsFinished();
        }

        /// <summary>
        /// Equal values are skipped, so no playback replay happens when nothing changes.
        /// </summary>
        private void SetBusinessGain(double value, IObservableValue<double> businessGain)
        {
            var originalValue = businessGain.Value;
            if(!value.Equals(originalValue))
            {
                businessGain.Value = value;
                // Must follow the write, because the configurator reads the soft gain back from
                // the business group.
                ConfigureSoftGainInBoxGateConfigurator();

                // A total focusing method group replays only at the current data cursor; a
                // phased-array group replays everything, passing false to the C-scan soft
                // processing.
                if (_businessTfmGroup != null)
                {
                    _playbackCommandManager.PlayAtCurrentDataCursor();
                }
                else if (_businessPaUtGroup != null)
                {
                    _playbackCommandManager.PlayAllWithCScanSoftProcessing(false);
                }
            }
        }

        /// <summary>
        /// Pushes the current soft gain into the box gate data configurator of the bound total
        /// focusing method group; it does nothing without a configurator or such a group.
        /// </summary>
        private void ConfigureSoftGainInBoxGateConfigurator()
        {
            if(_businessPipelineConfigurator == null)
            {
                return;
            }

            if(_businessTfmGroup == null)
            {
                return;
            }

            double softGainValue = _businessTfmGroup.GroupGain.SoftGain.Value;
            var boxGateConfigurator = _businessPipelineConfigurator.GetBoxGateDataConfigurator(_businessTfmGroup.ID);
            boxGateConfigurator.SetSoftGain(softGainValue);
        }
        
        /// <summary>
        /// Rebinds every property to a new phased-array/conventional group without recreating them,
        /// so holders of the public properties keep their references.
        /// </summary>
        internal void SwapBusinessGroup(IPhasedArrayConventionalContextGroup businessGroup)
        {
            if (businessGroup == null)
            {
                throw new ArgumentNullException(nameof(businessGroup));
            }
            // Must run before the field changes so handlers are removed from the old group, not
            // the new one.
            UnregisterBusinessPaUtGroup();
            _businessPaUtGroup = businessGroup;
            _businessTfmGroup = null;
            // Runs after the field switch so the sizing check and the read-only state use the new
            // group.
            UpdateLocalReferenceAmplitude(businessGroup.ReferenceAmplitude);
            // The public property stays the same object; only its source is replaced with the new
            // wrapper.
            ReferenceAmplitudeProperty.BoundedValue = _localReferenceAmplitude;
            Update(businessGroup);
            // Restores the event subscriptions, now on the new group.
            RegisterBusinessUtPaGroup();
        }

        /// <summary>
        /// Like the phased-array overload, but the new group's events are not subscribed.
        /// </summary>
        internal void SwapBusinessGroup(ITotalFocusingMethodContextGroup businessGroup)
        {
            if (businessGroup == null)
            {
                throw new ArgumentNullException(nameof(businessGroup));
            }
            UnregisterBusinessPaUtGroup();
            _businessPaUtGroup = null;
            _businessTfmGroup = businessGroup;
            UpdateLocalReferenceAmplitude(businessGroup.ReferenceAmplitude);
            ReferenceAmplitudeProperty.BoundedValue = _localReferenceAmplitude;
            Update(businessGroup);
        }

        /// <summary>
        /// Points each existing property at the matching value of the new group.
        /// </summary>
        private void Update(IContextGroup businessGroup)
        {
            _rectificationType.ChoiceValue = businessGroup.RectificationType;

            _referenceGain.BoundedValue = businessGroup.GroupGain.ReferenceGain;

            _hasAReferenceGain.ObservableValue = businessGroup.GroupGain.HasAReferenceGain;

            // The cached business gains are replaced too, because SetTotalGain and
            // SetAdjustmentGain write through these fields, not through the properties.
            _businessAdjustmentGain = businessGroup.GroupGain.AdjustmentGain;
            _adjustmentGain.BoundedValue = _businessAdjustmentGain;

            _businessTotalGain = businessGroup.GroupGain.TotalGain;
            _totalGain.BoundedValue = _businessTotalGain;

            _softGain.BoundedValue = businessGroup.GroupGain.SoftGain;
}

        /// <summary>
        /// Uses its own builder and increment strategy with the same steps as the other gains,
        /// starting at 1 dB.
        /// </summary>
        private void InitializeReferenceGain(IBoundedValue<double> referenceGain)
        {
            var referenceGainPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(
                DiagnosticSingleton.HandlePropertyLogging);

            _referenceGainIncrementStrategy = new PredefinedStrategy<double>(
                new[] { 0.1, 0.5, 1.0, 2.0, 6.0 },
                referenceGainPropertyBuilder.NotificationLock);

            _referenceGain =
                referenceGainPropertyBuilder.
                                SetSourceValue(referenceGain).
                                SetUnit(UnitType.Decibel).
                                SetIncrementPreDefined(_referenceGainIncrementStrategy).
                                SetDecimalDigits(1).
                                BuildResult("ReferenceGain");
            _referenceGain.UpdateDebugInformation(GetType().FullName, "InitializeReferenceGain");
            _referenceGain.IncrementsChoice.Value = 1.0;
        }

        /// <summary>
        /// Called once from Initialize; if the property already exists it is only given a new
        /// source.
        /// </summary>
        private void InitializeReferenceGainActivated(IObservableValue<bool> hasAReferenceGain)
        {
            if (_hasAReferenceGain != null)
            {
                _hasAReferenceGain.ObservableValue = hasAReferenceGain;
            }
            else
            {
                _hasAReferenceGain =
                    PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(
                        DiagnosticSingleton.HandlePropertyLogging).
                        SetSourceValue(hasAReferenceGain).
                        SetReadOnly(IsHasReferenceGainReadonly()).
                        BuildResult("IsReferenceGainActivated");
                _hasAReferenceGain.UpdateDebugInformation(GetType().FullName, "InitializeReferenceGainActivated");
            }
        }

        /// <summary>
        /// Always read-only without a phased-array group; otherwise read-only when the business
        /// says so, or for conventional ultrasound with a technique other than Standard, since
        /// &amp;&amp; binds tighter than ||.
        /// </summary>
        public bool IsRectificationTypeReadOnly()
        {
            return _businessPaUtGroup == null || _businessPaUtGroup.RectificationType.IsReadOnly ||
                   _businessPaUtGroup.GroupTechnology == Technology.ConventionalUltrasound &&
                   _businessPaUtGroup.InspectionTechnique.Value != InspectionTechnique.Standard;
        }

        /// <summary>
        /// Goes through the property, so its read-only state and logging apply to this call too.
        /// </summary>
        public void SetIsReferenceGainActivated(bool value)
        {
            _hasAReferenceGain.SetValue(value);
        }

        /// <summary>
        /// Unit steps of 0.1, 1 and 10 are offered, with 1 selected and one decimal digit.
        /// </summary>
        private void CreateReferenceAmplitudeProperty()
        {
            var localReferenceValue = _localReferenceAmplitude ?? _nullReferenceAmplitude;
            ReferenceAmplitudeProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(localReferenceValue)
                .SetUnit(localReferenceValue.Unit)
                .AddUnitParameters(
                    localReferenceValue.Unit,
                    new[] { 0.1, 1.0, 10.0 },
                    1.0, 1).BuildResult("ReferenceAmplitude_Property");
            ReferenceAmplitudeProperty.UpdateDebugInformation(GetType().FullName, "CreateReferenceAmplitudeProperty");
        }

        /// <summary>
        /// Returns early when nothing is bound, for example after an earlier unregister cleared the
        /// field.
        /// </summary>
        private void UnregisterBusinessReferenceAmplitude()
        {
            if (_businessReferenceAmplitude == null)
            {
                return;
            }
            _businessReferenceAmplitude.ValueChanged -= OnBusinessReferenceAmplitudeChanged;
            _businessReferenceAmplitude.ReadOnlyChanged -= OnBusinessReferenceAmplitudeReadOnlyChanged;
        }

        /// <summary>
        /// Requires _businessReferenceAmplitude to be non-null.
        /// </summary>
        private void RegisterBusinessReferenceAmplitude()
        {
            _businessReferenceAmplitude.ValueChanged += OnBusinessReferenceAmplitudeChanged;
            _businessReferenceAmplitude.ReadOnlyChanged += OnBusinessReferenceAmplitudeReadOnlyChanged;
        }

        /// <summary>
        /// Editing stays blocked under distance gain sizing even when the business value becomes
        /// writable.
        /// </summary>
        private void OnBusinessReferenceAmplitudeReadOnlyChanged(object sender, EventArgs e)
        {
            _localReferenceAmplitude.IsReadOnly = IsBusinessReferenceAmplitudeReadOnly() || IsSizingTypeDgs();
        }

        /// <summary>
        /// Relays outside changes of the business reference amplitude to the wrapper's listeners.
        /// </summary>
        private void OnBusinessReferenceAmplitudeChanged(object o, EventArgs eventArgs)
        {
            // Ignores the echo of this class's own write; SetAmplitudeReference notifies on its
            // own.
            if (_settingReferenceAmplitude)
            {
                return;
            }

            // Under distance gain sizing an outside change that does not convert to exactly 80,
            // within double.Epsilon, throws; only a phased-array group is subscribed here, so the
            // field it reads is set.
            if (IsSizingTypeDgs() &&
                Comparison.AreNotEqual(new PercentageModeUnitConverter(() => PercentageMode)
                        .Convert(_businessPaUtGroup.ReferenceAmplitude.Value), 80, double.Epsilon))
            {
                throw new InvalidOperationException("DGS sizing mode should fix the Reference Amplitude to 80%");
            }

            _localReferenceAmplitude.NotifyValuePropertyChanged();
        }

        private bool IsBusinessReferenceAmplitudeReadOnly()
        {
            return _businessReferenceAmplitude.IsReadOnly;
        }

        /// <summary>
        /// Checks the phased-array group first, then the total focusing method group; false when
        /// neither is bound.
        /// </summary>
        private bool IsSizingTypeDgs()
        {
            if (_businessPaUtGroup != null)
            {
                return _businessPaUtGroup.Sizing.SizingType.Value == SizingType.DistanceGainSizing;
            }
            return _businessTfmGroup != null && _businessTfmGroup.Sizing.SizingType.Value == SizingType.DistanceGainSizing;
        }

        /// <summary>
        /// Always false for a total focusing method group, so neither calibration flag can lock
        /// reference gain activation there.
        /// </summary>
        private bool IsCalibratedDac()
        {
            return _businessPaUtGroup != null && _businessPaUtGroup.CalibrationState.DistanceAttenuationCorrectionCalibrated.Value;
        }

        private bool IsCalibratedDgs()
        {
            return _businessPaUtGroup != null && _businessPaUtGroup.CalibrationState.DistanceGainSizingCalibrated.Value;
        }

        private void OnBusinessInspectionTechniqueValueChanged(object sender, EventArgs e)
        {
            _rectificationType.IsReadOnly = IsRectificationTypeReadOnly();
        }

        private void OnBusinessRectificationTypeReadOnlyChanged(object sender, EventArgs e)
        {
            _rectificationType.IsReadOnly = IsRectificationTypeReadOnly();
        }

        private void OnBusinessSizingTypeChanged(object sender, EventArgs e)
        {
            if (IsSizingTypeDgs())
            {
                SetAmplitudeReference(80);
            }
            _localReferenceAmplitude.IsReadOnly = IsBusinessReferenceAmplitudeReadOnly() || IsSizingTypeDgs();
        }

        private bool IsHasReferenceGainReadonly()
        {
            return IsCalibratedDgs() || IsCalibratedDac();
        }

        private void UpdateHasAReferenceGainReadonly()
        {
            _hasAReferenceGain.IsReadOnly = IsHasReferenceGainReadonly();
        }

        /// <summary>
        /// Converts a percentage-mode value back to the business scale and writes it, unless the
        /// business value is read-only.
        /// </summary>
        private void SetAmplitudeReference(double amplitudeReference)
        {
            var percentageConverter = new PercentageModeUnitConverter(() => PercentageMode);
            if (_businessReferenceAmplitude.IsReadOnly)
            {
                return;
            }
            
            // The flag brackets the write so OnBusinessReferenceAmplitudeChanged skips the
            // resulting event.
            _settingReferenceAmplitude = true;
            _businessReferenceAmplitude.Value = percentageConverter.ConvertBack(amplitudeReference);
            _settingReferenceAmplitude = false;
            // Null during the first build of the wrapper, when nothing can be listening yet.
            _localReferenceAmplitude?.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The debug option overrides the analysis state, so gain writes stay synchronous even in
        /// analysis.
        /// </summary>
        private static bool UseInterruptibleProcess()
        {
            if (DebugOptions.DisableInterruptibleProcess)
            {
                return false;
            }
            return IsInAnalysis;
        }
    }
}
