/*
 * Keeps a phased-array or conventional ultrasound group consistent when its velocity, inspection
 * technique, beam formation or calibration changes, and sets its defaults. Velocity changes are
 * programmed into the data configuration, the A-scan window is reapplied in time, and enabled
 * phased-array gates are rescaled. Switching into or out of TOFD rewrites several shared fields
 * together: rectification, gate polarity, transceiver mode, video filter, gain and averaging.
 * Pipeline-configuration notifications use a shared nesting counter, so each "changing" call must
 * be paired with a later "changed" call. Many steps are skipped while `_isApplyingSetup` is set,
 * so values loaded from a setup are not overwritten.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using ConversionUtils = UltrasoundFoundation.ConversionUtils;
using UnitType = BaseUtil.Net.Unit.UnitType;
using Minoza.Model.File;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Volumetry;
using State = Minoza.Model.State;

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup,
        IEditableConventionalUpdater
    {
        /// <summary>
        /// Any group technology other than conventional ultrasound gets the phased-array formation
        /// types. The list is a new copy each time, so changing it leaves the capabilities
        /// untouched.
        /// </summary>
        private LocalObservableList<FormationType> GetAvailableBeamFormationTypes()
        {
            if (GroupTechnology != Technology.ConventionalUltrasound)
                return new LocalObservableList<FormationType>(DeviceCapabilities.PhasedArrayCapabilities
                    .PhasedArrayBeamFormationTypes);
            return new LocalObservableList<FormationType>(DeviceCapabilities.ConventionalCapabilities
                .ConventionalUltrasoundBeamFormationTypes);
        }

        /// <summary>
        /// Raises the value notification only when the value read before an edit differs from the
        /// current one. Repeated sets to the same value therefore stay silent.
        /// </summary>
        private static void NotifyIfChanged<T>(T previousValue, ObservableValue<T> boundedValue)
            where T : IComparable
        {
            if (!previousValue.Equals(boundedValue.Value))
                boundedValue.NotifyValuePropertyChanged();
        }

        private static void NotifyIfChanged<T>(T previousValue, ChoiceValue<T> choiceValue)
            where T : IComparable
        {
            if (!previousValue.Equals(choiceValue.Value))
                choiceValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The counter makes nested scopes report once. Depth goes 0→1, 1→2, 2→1, 1→0, and
        /// "changing" fires only on the first step while "changed" fires only on the last.
        /// </summary>
        private void NotifyPipelineConfigurationChanging()
        {
            if (_pipelineConfigScopeCounter++ == 0)
                PipelineConfigurationChanging?.Invoke(
                    _currentPipelineConfiguration,
                    _configParams.GetCurrentStoppingAcquisitionConfigurationId());
        }

        /// <summary>
        /// Needs a matching earlier `NotifyPipelineConfigurationChanging` call. Without one the
        /// counter drops below zero and later pairs never reach zero.
        /// </summary>
        public void NotifyPipelineConfigurationChanged()
        {
            if (--_pipelineConfigScopeCounter == 0)
                ForceNotifyPipelineConfigurationChanged();
        }

        /// <summary>
        /// The configuration is rebuilt before the event is raised, so handlers get the updated
        /// `_currentPipelineConfiguration`.
        /// </summary>
        public void ForceNotifyPipelineConfigurationChanged()
        {
            UpdatePipelineConfiguration();
            PipelineConfigurationChanged?.Invoke(_currentPipelineConfiguration,
                _configParams.GetCurrentStoppingAcquisitionConfigurationId());
        }

        private bool GetVideoFilterEnabled()
        {
            return AScanConfiguration.GetVideoFilterEnabled(GroupIdentifier);
        }

        /// <summary>
        /// The smoothing frequency depends on the enabled flag, so it is recomputed right after the
        /// flag is stored.
        /// </summary>
        private void SetVideoFilterEnabled(bool value)
        {
            AScanConfiguration.SetVideoFilterEnabled(GroupIdentifier, value);

            _videoSmoothingFilterFrequency = CalculateVideoSmoothingFilter();
        }

        private bool IsVideoFilterReadOnly()
        {
            // Truth table: with RF (NoRectification) the filter is read-only, and in Analysis it
            // is read-only too. It is editable only with a rectified signal outside Analysis.
            var isSoftwareSetup = _currentState == State.Analysis;
            // The video filter is editable only when rectification is not RF and the group is
            // outside the software-only state (analysis).
            return !(RectificationType.Value != Minoza.Model.UltrasoundTechnology.RectificationType.NoRectification && !isSoftwareSetup);
        }

        private bool IsFilterReadonly()
        {
            return _currentState == State.Analysis;
        }

        /// <summary>
        /// A disabled or not-yet-created filter gives 0.0. Otherwise the device smoothing value
        /// comes from the current pulser frequency.
        /// </summary>
        private double CalculateVideoSmoothingFilter()
        {
            if (_isVideoFilterEnabled?.Value ?? false)
                return AScanConfiguration.GetDeviceSmoothingFilterFromFrequency(_pulserFrequency.Value);

            return 0.0;
        }

        private void DisableAllEvents()
        {
            foreach (var gate in _beamsCollections.GateCollection.Values)
            {
                _beamsCollections.DisableGateEvents(gate);
            }
        }

        /// <summary>
        /// Unlike disabling, re-enabling runs inside a pipeline-configuration scope and a scoped
        /// beams update. Both scopes close after every gate is processed, not once per gate.
        /// </summary>
        private void EnableAllEvents()
        {
            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                using (_beamsCollections.GetScopedBeamsUpdate())
                {
                    foreach (var gate in _beamsCollections.GateCollection.Values)
                    {
                        _beamsCollections.EnableGateEvents(gate);
                    }
                }
            }
        }

        /// <summary>
        /// Without pitch-catch support the only offered mode is PulseEcho. The requested mode is
        /// applied after the list is built, so it is checked against the right list.
        /// </summary>
        private void InitializeTransceiverModes(bool canPitchCatch, TransceiverMode transceiverMode)
        {
            if (canPitchCatch)
            {
                IEnumerable<TransceiverMode> allValues = Enum.GetValues(typeof(TransceiverMode)).Cast<TransceiverMode>();
                _transceiverModes = new LocalObservableList<TransceiverMode>(allValues);
            }
            else
                 _transceiverModes = new LocalObservableList<TransceiverMode> {Minoza.Model.UltrasoundTechnology.TransceiverMode.PulseEcho};

            SetTransceiverMode(transceiverMode);
        }

        /// <summary>
        /// Gives null when the generation parameters are missing or are not the phased-array kind.
        /// </summary>
        private double? GetMinimumVelocity()
        {
            return (_beamGenerationParameters as PhasedArrayBeamGenerationParameters)?.GetMinimumVelocity();
        }

        /// <summary>
        /// Does nothing until `_velocity` exists. The window start and range are read in
        /// microseconds and turned into tenths of a nanosecond (10 µs → 100000). They are captured
        /// before the new velocity is programmed.
        /// </summary>
        private void OnVelocityChanged(double oldVelocity, double newVelocity)
        {
            if (_velocity == null)
                return;

            var startInTime = UnitUtils.Convert(
                _configParams.DataProgramming.Configuration.AScan.GetProgrammedAScanStart(GroupIdentifier),
                UnitType.Microsecond, 
                UnitType.TenthOfNanosecond);
            
            var rangeInTime = UnitUtils.Convert(
                _configParams.DataProgramming.Configuration.AScan.GetProgrammedAScanRange(GroupIdentifier),
                UnitType.Microsecond, 
                UnitType.TenthOfNanosecond);

            // The scale factor is also captured now, so the reapplied window keeps it.
            var scaleFactor = _configParams.DataProgramming.Configuration.AScan.GetScaleFactor(GroupIdentifier);

            // For conventional groups, the velocity write and the range-cache refill happen inside
            // one data-pipeline scope.
            using (GetVelocityChangedScope())
            {
                // The programmed value is the total velocity, tied to the reference context's id.
                _configParams.DataProgramming.SetVelocity(GroupIdentifier, _velocity.TotalVelocity.Value,
                    (uint)ReferenceContextId.Value);

                _configParams.DataProgramming.Configuration.AScan.FillProgrammedAScanRangeCache(GroupIdentifier);
            }

            _onVelocityChanged?.Invoke(this);

            // Reapplying the window in time keeps the displayed signal at the same nanosecond
            // positions while the depth it maps to follows the new velocity; the laws of the new
            // velocity are computed first, since the window's start limits are read from them.
            AScanWindow.SetInTime(startInTime, rangeInTime, scaleFactor);

            // When a setup is being applied, gate windows are left as the setup stored them.
            if (_isApplyingSetup) 
                return;

            ReconfigureGatesWithNewVelocity(oldVelocity, newVelocity);
        }

        /// <summary>
        /// Phased-array groups get an empty scope, so only conventional groups open a data-pipeline
        /// scope here.
        /// </summary>
        private IDisposable GetVelocityChangedScope()
        {
            if (GroupTechnology != Technology.ConventionalUltrasound)
            {
                return ScopeWrapper.Empty;
            }
            
            return _dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable);
        }

        /// <summary>
        /// Skips identical velocities and any group that is not phased array. Only enabled gates
        /// are touched.
        /// </summary>
        private void ReconfigureGatesWithNewVelocity(double oldVelocity, double newVelocity)
        {
            if (Math.Abs(oldVelocity - newVelocity) < double.Epsilon)
                return;

            if (GroupTechnology != Technology.PhasedArrayUltrasound)
                return;

            foreach (var gate in Gates)
            {
                if (gate.Value.IsEnabled.Value)
                {
                    if (gate.Value.ConfigurationType.Value == GateConfigurationType.TrueDepth)
                    {
                        // True-depth gates scale their depth window by old/new velocity. Start 10
                        // mm with 3240 → 3000 m/s becomes 10 × 3240 / 3000 = 10.8 mm.
                        var newStartInDepth = gate.Value.CscanWindow.StartInDepth.Value * oldVelocity / newVelocity;
                        var newRangeInDepth = gate.Value.CscanWindow.RangeInDepth.Value * oldVelocity / newVelocity;
                        gate.Value.CscanWindow.SetInDepth(newStartInDepth, newRangeInDepth);
                    }
                    else
                    {
                        // Other gates scale their time window by the same ratio, then cast to
                        // long, which drops the fractional part.
                        var newStartInDepth = gate.Value.CscanWindow.StartInTime.Value * oldVelocity / newVelocity;
                        var newRangeInDepth = gate.Value.CscanWindow.RangeInTime.Value * oldVelocity / newVelocity;
                        gate.Value.CscanWindow.SetInTime((long) newStartInDepth, (long) newRangeInDepth);
                    }
                }
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private void OnAScanSynchronizationSourceChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Gate synchronization sources are refreshed inside a pipeline-configuration scope,
            // whichever property raised the event.
            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                _beamsCollections.UpdateGatesSynchronizationSources();
            }
        }

        private void UpdateBeamFormation()
        {
            // The lookup result is not checked, so `probePositioning` is passed on whether or not
            // a positioning was found.
            _groupBeamParametersFactory.Mechanical.TryGetProbePositioning(ProbeAssemblyIdentifier,
                ofReceiver: false, out IProbePositioning probePositioning);
            _beamsCollections.UpdateBeamFormation(probePositioning);
        }

        private void ClearTimeCorrectedGainCalibration()
        {
            // Every context's TCG curve is cleared to null under a single data-pipeline scope.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor())
            {
                foreach (var context in ContextCollection)
                {
                    context.Value.TimeCorrectedGainCurve.Value = null;
                }
            }
        }

        private void ClearDistanceAttenuationCorrectionCalibration()
        {
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor())
            {
                foreach (var context in InternalContexts)
                {
                    context.EditableDacCurve.Clear();
                }
            }
        }

        /// <summary>
        /// For phased array, each applied law's delay (seconds) becomes the delay of the context at
        /// the same position in `ContextCollection` key order. A law delay of 2e-6 s gives 2 µs.
        /// Every law index needs a matching key.
        /// </summary>
        private void ClearWedgeDelayCalibration()
        {
            Dictionary<uint, double> delaysBySystemId;
            if (GroupTechnology == Technology.PhasedArrayUltrasound && _beamGenerationParameters != null)
            {
                // Beam delays are read-only in analysis (software only), so clearing them there is
                // refused with an exception.
                if (_currentState == State.Analysis)
                    throw new StateConstraintViolationException($"BeamDelay is {Constraint.ReadOnly} in current state");

                var laws = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(GroupIdentifier);

                var systemIds = ContextCollection.Keys.ToList();

                delaysBySystemId = new Dictionary<uint, double>();
                for (int i = 0; i < laws.LawCount; i++)
                {
                    delaysBySystemId[systemIds[i]] =
                        UnitUtils.Convert(laws.Laws[i].Delay, UnitType.Second, UnitType.Microsecond);
                }
            }
            else
            {
                // Conventional groups, and phased-array groups without generation parameters,
                // reset every context's delay to zero.
                delaysBySystemId = ContextCollection.ToDictionary(context => context.Key, context => 0.0);
            }

            // All delays are given in microseconds in one call, matching the conversion above.
            SetMultipleBeamDelays(delaysBySystemId, UnitType.Microsecond);
        }

        /// <summary>
        /// Sensitivity calibration is a per-context gain offset, so clearing it sets every offset
        /// to zero.
        /// </summary>
        private void ClearSensitivityCalibration()
        {
            foreach (var context in _beamsCollections.Contexts.Values)
            {
                context.SetGainOffset(0.0);
            }
        }

        private void ClearVelocityCalibration()
        {
            _velocity.Reset();
        }

        private void SetInspectionTechnique(InspectionTechnique newTechnique)
        {
            SetInspectionTechnique(newTechnique, false);
        }

        /// <summary>
        /// The new technique is stored before any switching, so helpers called below see it.
        /// Pitch-catch to pitch-catch unlocks the mode and then locks it again.
        /// </summary>
        private void SetInspectionTechnique(InspectionTechnique newTechnique, bool isApplyingSetup)
        {            
            var currentTechnique = _inspectionTechniqueValue;
            _inspectionTechniqueValue = newTechnique;
            // Leaving pitch-catch unlocks the transceiver mode it locked, as leaving TOFD does.
            if (currentTechnique == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.PitchCatch)
                _transceiverMode.IsReadOnly = false;
            if (newTechnique == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd)
            {
                // Outside setup loading, entering TOFD sets a longitudinal wave, applies the TOFD
                // state and defaults, then maximizes voltage.
                if (isApplyingSetup) // ONE_LINEAR_SCAN is the first switch element being set on setups. WaveType shouldn't be overwritten to Longitudinal.
                {
                    ChangeToTimeOfFlightDiffraction();
                }
                else
                {
                    SetWaveTypeLongitudinal();
                    ChangeToTimeOfFlightDiffraction();
                    SetDefaultTimeOfFlightDiffraction();
                    MaximizeVoltage();
                }
            }
            else if (currentTechnique == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd)
            {
                // Standard settings are restored only when leaving TOFD itself, not when moving
                // between other techniques.
                ComeBackFromTimeOfFlightDiffraction();
            }

            if (newTechnique == Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.PitchCatch)
            {
                _transceiverMode.Value = Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch;
                _transceiverMode.IsReadOnly = true;
            }

            // These steps run after every change, so rectification, beam spread and the video
            // filter's read-only state follow the final technique.
            UpdateRectificationTypes();
            UpdateBeamSpreadUpdaterCalculator();
            _isVideoFilterEnabled.NotifyReadOnlyPropertyChanged();

            InspectionTechniqueChanged?.Invoke(newTechnique);
        }

        private void UpdateRectificationTypes()
        {
            //Only switch to PEAK when RF is selected and PEAK is available.
            if (GroupTechnology == Technology.PhasedArrayUltrasound &&
                RectificationType.Value == Minoza.Model.UltrasoundTechnology.RectificationType.NoRectification &&
                RectificationType.AvailableValues.Contains(Minoza.Model.UltrasoundTechnology.RectificationType.Absolute))
                RectificationType.Value = Minoza.Model.UltrasoundTechnology.RectificationType.Absolute;
        }

        /// <summary>
        /// TOFD uses unrectified data with absolute gate polarity. Rectification and transceiver
        /// mode are locked, the video filter is turned off, and interpolation is disabled before
        /// TOFD is activated in the beams.
        /// </summary>
        private void ChangeToTimeOfFlightDiffraction()
        {
            SetNonRectifiedAsOnlyAvailableMode();

            _rectificationType.IsReadOnly = true;
            _referenceAmplitude.Value = GetDefaultTofdReferenceAmplitudeValue();
            _isVideoFilterEnabled.SetValue(false);
            _isVideoFilterEnabled.NotifyReadOnlyPropertyChanged();
            _transceiverMode.Value = Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch;
            _transceiverMode.IsReadOnly = true;
            InterpolationEnabled = false;

            ActivateTofdInBeamCollection();
        }

        private void ActivateTofdInBeamCollection()
        {
            var tofdDistance = GetConventionalProbeCenterSeparationInTime();
            _beamsCollections.ActivateTofd(tofdDistance);
        }

        /// <summary>
        /// Gives null while a setup is applied or when no pitch-catch probe assembly or separation
        /// is found. Otherwise the probe separation distance becomes a time in tenths of a
        /// nanosecond using the total velocity.
        /// </summary>
        private double? GetConventionalProbeCenterSeparationInTime()
        {
            if (_isApplyingSetup) 
                return null;

            var probeAssembly = FindConventionalPitchCatchProbeAssemblyRelatedToGroup();
            var separationDistance = probeAssembly?.ProbeCenterSeparation;
            if (separationDistance != null)
                return ConversionUtils.Convert(separationDistance.Value, separationDistance.Unit,
                    UnitType.TenthOfNanosecond, _velocity.TotalVelocity.Value, _velocity.TotalVelocity.Unit);
            return null;
        }

        /// <summary>
        /// Divides the default by `_factor`, for example a default of 80 with factor 2 gives 40. A
        /// zero factor, within epsilon, keeps the current reference amplitude.
        /// </summary>
        private double GetDefaultTofdReferenceAmplitudeValue()
        {
            if (Comparison.AreNotEqual(_factor, 0d, double.Epsilon))
                return DefaultTofdReferenceAmplitude / _factor;
            return _referenceAmplitude.Value;
        }

        private double GetDefaultReferenceAmplitudeValue()
        {
            if (Comparison.AreNotEqual(_factor, 0d, double.Epsilon))
                return DefaultReferenceAmplitude / _factor;
            return _referenceAmplitude.Value;
        }

        /// <summary>
        /// Wave-type setters do nothing when the choice is read-only.
        /// </summary>
        private void SetWaveTypeLongitudinal()
        {
            if (!_waveTypeChoice.IsReadOnly)
                _waveTypeChoice.Value = Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal;
        }

        private void SetWaveTypeShear()
        {
            if (!_waveTypeChoice.IsReadOnly)
                _waveTypeChoice.Value = Minoza.Model.UltrasoundTechnology.WaveType.Shear;
        }

        /// <summary>
        /// The rectification list is replaced with the TOFD list for the current sizing type, and
        /// every gate switches to absolute polarity.
        /// </summary>
        private void SetNonRectifiedAsOnlyAvailableMode()
        {
            _availableRectificationTypes.Swap(GetAvailableRectificationTypes(Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd, _sizing.SizingType.Value));
            SetGatesPolarity(GateSignalPolarity.Absolute);
        }

        private void SetGatesPolarity(GateSignalPolarity polarity)
        {
            foreach (var gate in _beamsCollections.GateCollection.Values)
            {
                gate.InternalSetSignalPolarity(polarity);
            }
        }

        /// <summary>
        /// Only near-zero beam delays, below 1e-6, get the fallback value. Calibrated delays are
        /// kept.
        /// </summary>
        private void SetDefaultTimeOfFlightDiffraction()
        {
            AveragingFactor.Value = 8;
            GroupGain.AcquisitionGain.Value = DefaultReferenceAmplitude;
            foreach (var context in ContextCollection)
            {
                const double delayValueIfNotSet = 5.4;
                const double tolerance = 0.000001;
                if (context.Value.BeamDelay < tolerance)
                    context.Value.BeamDelay = delayValueIfNotSet;
            }
        }

        /// <summary>
        /// The standard rectification list is restored before Absolute is set. Gates go back to
        /// positive polarity, locks are released, averaging goes to 1 and gain to 20, and
        /// interpolation, the video filter and shear waves are restored.
        /// </summary>
        private void ComeBackFromTimeOfFlightDiffraction()
        {
            _availableRectificationTypes.Swap(GetAvailableRectificationTypes(Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard, _sizing.SizingType.Value));
            _rectificationType.SetValue(Minoza.Model.UltrasoundTechnology.RectificationType.Absolute);
            SetGatesPolarity(GateSignalPolarity.Positive);
            _rectificationType.IsReadOnly = false;
            _averagingFactor.Value = 1;
            _transceiverMode.IsReadOnly = false;
            InterpolationEnabled = true;
            _isVideoFilterEnabled.Value = true;
            GroupGain.AcquisitionGain.Value = 20;
            SetWaveTypeShear();
            _referenceAmplitude.Value = GetDefaultReferenceAmplitudeValue();
            _beamsCollections.DeactivateTofd();
            _isVideoFilterEnabled.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Editable skew is reset to 270° for a receiver and 90° otherwise. A read-only skew is
        /// left as is.
        /// </summary>
        private static void AdjustProbePositioningToDefaultBoundaries(IProbePositioning probePositioning)
        {
            if (!probePositioning.Skew.IsReadOnly)
            {
                var skew = probePositioning.IsReceiver ? 270d : 90d;
                probePositioning.Skew.Value = skew;
            }
        }

        /// <summary>
        /// The wave type is locked when the material has no shear velocity, when the velocity's
        /// wave type is locked, or for linear-at-zero and lateral-sectorial formations.
        /// </summary>
        private bool IsWaveTypeReadOnly()
        {
            return !_specimen.GetPart().MaterialClass.HasShearVelocity.Value
                || _velocity.WaveType.IsReadOnly
                || BeamFormationType.Value == FormationType.LinearAtZero
                || BeamFormationType.Value == FormationType.LateralSectorial;
        }

        /// <summary>
        /// Returns a new list sorted by context ID, independent of dictionary order.
        /// </summary>
        private IReadOnlyList<IContext> GetIdOrderedContextList()
        {
            return _beamsCollections.Contexts.Values.OrderBy(c => c.ID).ToList();
        }

        /// <summary>
        /// The TOFD spread calculator is tied to the first context's beam positioning, so at least
        /// one context must exist. Otherwise the calculator is cleared to null.
        /// </summary>
        private void UpdateBeamSpreadUpdaterCalculator()
        {
            if (IsBeamSpreadGenerationNeeded)
            {
                _beamSpreadUpdater.SetBeamPositioning(Contexts[0].BeamPositioning);
                _beamSpreadUpdater.SetBeamSpreadCalculator(TofdBeamSpreadCalculator.CalculateSpread);
                return;
            }
            
            _beamSpreadUpdater.SetBeamSpreadCalculator(null);
        }

        /// <summary>
        /// Linear-at-zero rasters depend only on a skew change. Otherwise a reconfiguration needs
        /// acquisition state, a pipe or curved plate that is not a plate-for-pipe, and a non-axial
        /// scan.
        /// </summary>
        private bool IsBeamConfigurationNeeded(bool skewChanged)
        {
            if (IsLinearAtZeroRaster())
                return skewChanged;

            if (_currentState != State.Acquisition)
                return false;

            if (_specimen.PartType.Value != PartType.Pipe && _specimen.PartType.Value != PartType.CurvedPlate)
                return false;

            if (_specimen.IsPlateForPipe)
                return false;

            if (_specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial)
                return false;

            return skewChanged;
        }

        /// <summary>
        /// Compares with the stored formation type, so it must run before `_beamFormationType`
        /// changes. Moving to linear-at-zero enables gate I; any other change deactivates gate
        /// synchronization.
        /// </summary>
        private void UpdateGates(FormationType beamFormationType)
        {
            if (beamFormationType != _beamFormationType.Value && !_isApplyingSetup)
            {
                if (beamFormationType == FormationType.LinearAtZero)
                    _beamsCollections.EnableGateI();
                else
                    _beamsCollections.DeactivateGatesSynchronization();
            }
        }

        /// <summary>
        /// The current formation type is passed to the injected rule alongside the requested one.
        /// </summary>
        public bool CanChangeFormationTypeTo(FormationType toFormationType)
        {
            return _canChangeFormationType(BeamFormationType.Value, toFormationType);
        }
        
        /// <summary>
        /// Absolute rectification is selected only if it is offered. The wave type then gets its
        /// defaults.
        /// </summary>
        public void SetDefaultValues(ProbeConfigurationType probeConfigurationType)
        {
            //read general default value
            if (RectificationType.AvailableValues.Any(rectification => rectification == Minoza.Model.UltrasoundTechnology.RectificationType.Absolute))
                RectificationType.Value = Minoza.Model.UltrasoundTechnology.RectificationType.Absolute;

            var isDualLinearArray = probeConfigurationType == ProbeConfigurationType.DualLinearArray;
            var isULA          = probeConfigurationType == ProbeConfigurationType.SingleLinearArray;
            SetDefaultWaveType(isDualLinearArray, isULA);

            AScanWindow.SetDefaultComplianceScaleFactor();
            // The window runs 0 to 339600 tenths of a nanosecond, which is 33.96 µs.
            AScanWindow.SetInTime(0.0, 339600.0, AScanWindow.ScaleFactor);
            GroupGain.AcquisitionGain.Value = 20;

            // The video filter defaults to on except under TOFD, and only when editable.
            if (!IsVideoFilterEnabled.IsReadOnly)
                IsVideoFilterEnabled.Value = InspectionTechnique.Value != Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Tofd;

            uint[] gateIds = {GateId.I, GateId.A, GateId.B};

            foreach (uint gateId in gateIds)
            {
                var gate = Gates[gateId];
                gate.Threshold.Value = 12.5;
                gate.EventType = gateId == GateId.I ? GateEventType.Crossing : GateEventType.Peak;
                gate.CscanWindow.SetInDepth(0, 29.980);
                gate.IsEnabled.Value = gateId == GateId.A;
                gate.UpdateSignalPolarity();
            }

        }

        public void SetDefaultWaveType(bool isDualLinearArray)
        {
            SetDefaultWaveType(isDualLinearArray, true);
        }

        /// <summary>
        /// Shear is set first when offered and editable. A dual linear array then overrides it with
        /// longitudinal.
        /// </summary>
        public void SetDefaultWaveType(bool isDualLinearArray, bool callOnVelocityChanged)
        {
            if (WaveType.AvailableValues.Contains(Minoza.Model.UltrasoundTechnology.WaveType.Shear) && !WaveType.IsReadOnly)
                SetWaveTypeWithoutChoiceValue(Minoza.Model.UltrasoundTechnology.WaveType.Shear, callOnVelocityChanged);

            if (isDualLinearArray)
                SetWaveTypeWithoutChoiceValue(Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal, callOnVelocityChanged);
        }

        /// <summary>
        /// With fewer than two contexts the result is 1. Otherwise it is the primary-offset gap of
        /// the first two contexts in millimetres, so offsets 0.0006 m and 0 give 0.6 mm.
        /// </summary>
        public double GetDistanceBetweenTwoContextsInMillimeter()
        {
            if (Contexts.Count < 2)
                return 1;

            var contextZero = Contexts[0];
            return UnitUtils.Convert(
                Math.Abs(Contexts[1].BeamPositioning.BeamPrimaryOffset - contextZero.BeamPositioning.BeamPrimaryOffset),
                UnitType.Meter, UnitType.Millimeter);
        }

        /// <summary>
        /// True only when the stored formation type is linear at zero.
        /// </summary>
        public bool IsLinearAtZeroCompatible()
        {
            return _beamFormationType.Value == FormationType.LinearAtZero;
        }
    }
}
