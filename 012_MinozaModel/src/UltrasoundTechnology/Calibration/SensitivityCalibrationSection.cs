/*
 * Runs sensitivity calibration for one section and keeps the gain offset tied to the selected
 * context. The constructor checks and stores its collaborators, builds the observable section
 * flags, and subscribes to compensation gain, general gain and context selection changes; Leave
 * detaches those handlers before the base leaves. Calibrating fills the shared business inputs
 * with the reference amplitude, context ids, a grabbed envelope and a C-scan sample, then hands
 * them to the calibration service. A valid result is applied, the section is flagged calibrated,
 * the section callback fires and the envelope line is cleared.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.ComponentModel;

using System.Collections.Generic;
using Minoza.Model.Layout;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal sealed class SensitivityCalibrationSection : SensitivityWedgeDelaySectionBase, ISensitivityCalibrationSection, IDisposable
    {
        /// <summary>
        /// Holds the service result from the latest calibration attempt, valid or not; it stays
        /// null until one runs and keeps its previous value if the computation throws.
        /// </summary>
        public ISensitivityCalibrationResult LastCalibratedResults { get; private set; }
        /// <summary>
        /// Starts false and only a valid calibration sets it true; nothing in this class sets it
        /// back to false.
        /// </summary>
        public IValueProperty<bool> IsCalibrated { get; }
        public IValueProperty<bool> CanCalibrate { get; }

        /// <summary>
        /// Reads and writes the gain offset of whichever context is currently selected, so its
        /// value follows the context choice.
        /// </summary>
        public INumericProperty<double> GainOffset
        {
            get
            {
                return (_gainOffset);
            }
        }

        /// <summary>
        /// Only businessInputs, the compensation inputs, the acquisition controller and
        /// clearEnvelope are null-checked; onSectionCalibrated may be null because it is invoked
        /// with a null-conditional call.
        /// </summary>
        public SensitivityCalibrationSection(
            INumericProperty<double> referenceAmplitude,
            Func<double> businessReferenceAmplitude,
            INumericProperty<double> generalGain,
            IGate gateA,
            ICalibrationService calibrationService,
            ISensitivityCalibrationInputs businessInputs,
            IContextCollection contexts,
            ICalibrationAcquisitionController calibrationAcquisitionControlller,
            ICompensationGainInputs businessCompensationGainInputs,
            INumericProperty<double> ascanStart,
            INumericProperty<double> ascanRange,
            CScanDataIdentifier referenceAmplitudeGateSourceDataId,
            Action clearEnvelope,
            Action onSectionCalibrated,
            int sectionIndex,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            uint groupId) : base(referenceAmplitude, businessReferenceAmplitude, calibrationAcquisitionControlller, calibrationService, contexts, generalGain, gateA, businessCompensationGainInputs, ascanStart, ascanRange, referenceAmplitudeGateSourceDataId, sectionIndex, businessPipelineConfigurator, groupId)
        {
            if (businessInputs == null)
                throw new ArgumentNullException("businessInputs");

            if (businessCompensationGainInputs == null)
                throw new ArgumentNullException("businessCompensationGainInputs");

            if (calibrationAcquisitionControlller == null)
                throw new ArgumentNullException("calibrationAcquisitionControlller");
            if (clearEnvelope == null)
                throw new ArgumentNullException("clearEnvelope");

            _businessInputs = businessInputs;
            _calibrationAcquisitionController = calibrationAcquisitionControlller;
            _businessCompensationGainInputs = businessCompensationGainInputs;
            _clearEnvelope = clearEnvelope;
            _onSectionCalibrated = onSectionCalibrated;
            // Both section flags start true and are built on writable values.
            this.IsFirstSection = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetValue(true).SetReadOnly(false).BuildResult(string.Format("{0}_Value", this.IsFirstSection))).BuildResult("IsFirstSection_Property");
            this.IsLastSection = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetValue(true).SetReadOnly(false).BuildResult(string.Format("{0}_Value", this.IsLastSection))).BuildResult("IsLastSection_Property");
            this.IsCalibrated = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetValue(false).SetReadOnly(false).BuildResult("IsCalibrated_Value")).BuildResult("IsCalibrated_Property");
            this.CanCalibrate = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, ".ctor").SetValue(true).SetReadOnly(false).BuildResult("CanCalibrate_Value")).BuildResult("CanCalibrate_Property");
            _contexts = contexts;
            // The gain offset accessors read _contexts, so this runs after _contexts is stored.
            _gainOffset = CreateGainOffsetProperty();

            UpdateAvailabilityAndReadOnly(false);
            // Each of these three subscriptions is removed again in Leave.
            CompensationGain.PropertyChanged += OnCompensationGainPropertyChanged;
            GeneralGain.PropertyChanged += OnGainPropertyChanged;
            _contexts.ContextSelector.Contexts.PropertyChanged += OnContextChoicePropertyChanged;
        }
        
        public void Dispose() { }

        /// <summary>
        /// Calibrates every context id the base reports for this section.
        /// </summary>
        public SensitivityCalibrationResult Calibrate()
        {
            var ids = GetSectionContextIds();
            return CalibrateContexts(ids);
        }
        /// <summary>
        /// An empty sequence is not rejected here; it goes to the calibration service as is.
        /// </summary>
        public SensitivityCalibrationResult Calibrate(IEnumerable<UInt32> contextIds)
        {
            if (contextIds == null)
                throw new ArgumentNullException("contextIds");

            return CalibrateContexts(contextIds);
        }

        /// <summary>
        /// Unsubscribes the same three handlers attached in the constructor before letting the base
        /// leave.
        /// </summary>
        public override void Leave()
        {
            CompensationGain.PropertyChanged -= OnCompensationGainPropertyChanged;
            GeneralGain.PropertyChanged -= OnGainPropertyChanged;
             _contexts.ContextSelector.Contexts.PropertyChanged -= OnContextChoicePropertyChanged;
            base.Leave();
        }

        /// <summary>
        /// Stores the flag that the gain offset property reads through IsGainOffsetReadonly, then
        /// raises a notification so bound views pick up the new read-only state.
        /// </summary>
        public void SetGainOffsetReadOnly(bool isReadOnly)
        {
            _isGainOffsetReadonly = isReadOnly;
            _gainOffset.NotifyIsReadonlyPropertyChanged();
        }

        SimpleNumericProperty<double> CreateGainOffsetProperty()
        {
            // Gain offset values are in decibels.
            var parameters = new UnitParameters<double>(UnitType.Decibel, new[] { 0.1, 0.5, 1.0, 2, 6 }, 1.0, 1);
            // The lambdas look up the selected context on every call, so switching contexts
            // redirects reads, writes and the min/max bounds without rebuilding the property.
            return new SimpleNumericProperty<double>(() => _contexts.ContextSelector.Contexts.Value.GainOffset,
                                                     value => _contexts.ContextSelector.Contexts.Value.GainOffset = value,
                                                     () => _contexts.ContextSelector.Contexts.Value.GainOffsetMinimum,
                                                     () => _contexts.ContextSelector.Contexts.Value.GainOffsetMaximum,
                                                     IsGainOffsetReadonly,
                                                     parameters);
        }
        bool IsGainOffsetReadonly()
        {
            return _isGainOffsetReadonly;
        }

        /// <summary>
        /// The four inputs are written before the service call because the service reads them from
        /// the shared _businessInputs object.
        /// </summary>
        SensitivityCalibrationResult CalibrateContexts(IEnumerable<UInt32> contextIds)
        {
            // These capture steps sit outside the try, so an exception from grabbing the envelope
            // or the C-scan sample reaches the caller instead of result.LastError.
            _businessInputs.ReferenceAmplitude.Value = GetReferenceAmplitude();
            _businessInputs.ContextIds = contextIds;
            _businessInputs.AmplitudeEnvelope = _calibrationAcquisitionController.GrabEnvelope();
            _businessInputs.CScanAmplitudeValue.Value = _calibrationAcquisitionController.GetCScanSample(ReferenceAmplitudeGateSourceDataId).Value;

            SensitivityCalibrationResult result = new SensitivityCalibrationResult();
            try
            {
                LastCalibratedResults = CalibrationService.ComputeCalibration(_businessInputs);
                if (LastCalibratedResults.IsValid)
                {
                    // Only a valid result is applied; an invalid one is kept in
                    // LastCalibratedResults but leaves IsCalibrated unchanged.
                    LastCalibratedResults.Apply(null);
                    IsCalibrated.Value = true;
                    // The section callback runs before the envelope line is cleared.
                    _onSectionCalibrated?.Invoke();
                    _clearEnvelope();//force to remove envelope line
                }



                // For example, a service result with IsValid false yields ResultType.Invalid with
                // LastError left unset.
                result.Type = LastCalibratedResults.IsValid ? SensitivityCalibrationResult.ResultType.Valid : SensitivityCalibrationResult.ResultType.Invalid;

            }
            catch (Exception ex)
            {
                // Any exception from the service, Apply, the callback or clearEnvelope is captured
                // here; if it came after IsCalibrated was set, the flag stays true even though the
                // result reports Invalid.
                result.LastError = ex;
                result.Type = SensitivityCalibrationResult.ResultType.Invalid;
            }

            return result;
        }

        /// <summary>
        /// Only a change of the general gain value clears the envelope; other property
        /// notifications are ignored.
        /// </summary>
        void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;

                _clearEnvelope();//force to remove envelope line
        }
        /// <summary>
        /// A compensation gain change recomputes with the compensation inputs; an invalid result is
        /// dropped silently and an exception propagates to whoever raised the change.
        /// </summary>
        private void OnCompensationGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;

            var results = CalibrationService.ComputeCalibration(_businessCompensationGainInputs);
            if (results.IsValid)
            {
                results.Apply(null);
                _clearEnvelope();//force to remove envelope line

            }
        }

        /// <summary>
        /// After the selected context changes, all GainOffset notifications are raised because its
        /// value and bounds now come from another context.
        /// </summary>
        void OnContextChoicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
                return;

            _gainOffset.NotifyAllPropertyChanged();
        }

        readonly SimpleNumericProperty<double> _gainOffset;
        readonly ICalibrationAcquisitionController _calibrationAcquisitionController;
        readonly ISensitivityCalibrationInputs _businessInputs;
        readonly ICompensationGainInputs _businessCompensationGainInputs;
        readonly Action _clearEnvelope;
        readonly Action _onSectionCalibrated;
        readonly IContextCollection _contexts;
        /// <summary>
        /// Defaults to false, so the gain offset is editable until SetGainOffsetReadOnly(true) is
        /// called.
        /// </summary>
        bool _isGainOffsetReadonly;
    }

}
