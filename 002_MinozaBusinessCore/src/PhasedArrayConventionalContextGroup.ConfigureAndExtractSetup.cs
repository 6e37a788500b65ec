/*
 * Builds a group's beam contexts from focal-law calculator output, from a ready laws
 * configuration, or from single-element conventional parameters, and snapshots, compares and
 * checks the group's setup. Each Configure overload first fixes the context count, then changes
 * the group inside a data pipeline scope: it swaps the beam generation parameters, rebuilds the
 * contexts, sets the global data area mode and raises the formation events. Once the scope is
 * closed, it updates A-scan synchronization sources and raises the setup-changed event.
 * ExtractSetup copies the group, its contexts and its beam parameters into a ContextGroupSetup.
 * CompareSetupAndRaise and VerifyAdjustmentsInCalibrationState later check live values against
 * such a setup, raising change notifications or marking calibration as lost.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Calibration;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup
    {
        #region IPhasedArrayContextGroup Implementation

        /// <summary>
        /// Configures the group from calculator output: delays are corrected, the contexts are
        /// resized to one per law, and the laws are converted with zero-based first pulsing and
        /// receiving element indices; gates are restored unless a setup is being applied.
        /// </summary>
        public void Configure(IPhasedArrayBeamGenerationParameters beamGenerationParameters, FocalLawCalculator.InputInformations calculatorInputInformations, List<FocalLawCalculator.LawInformation> calculatorOutputInformations)
        {
            // Any pending beam-calculation error stops the whole reconfiguration. The errors stay
            // set, because the reset near the end of this method is never reached.
            if (CalculationBeamErrors != null && CalculationBeamErrors.Any())
            {
                return;
            }
            ValidateBeamGenerationParametersType(beamGenerationParameters);

            // The flag is cleared before the delay steps, so the check below sees only what this
            // call's receiver adjustment did.
            ResetAreReceiverDelaysAdjustedFlag();

            // Delays are corrected in the calculator output before conversion, so the converted
            // laws carry the adjusted values.
            AdjustInvalidEmitterDelays(calculatorOutputInformations);
            AdjustInvalidReceiverDelays(calculatorOutputInformations);

            // The beam delay is reworked only when the receiver step reported that it changed
            // receiver delays.
            if (_areReceiverDelaysAdjustedForInstrumentLimitations.Value)
            {
                AdjustInvalidBeamDelay(calculatorOutputInformations);
            }

            // One context per calculated law, so 61 laws give 61 contexts; the count is settled
            // before the contexts are rebuilt inside the scope.
            ValidateAndAdjustContextQuantity((uint)calculatorOutputInformations.Count);

            // Every group state change and the events below run while this pipeline scope,
            // obtained with the IsClearable accessor, is open.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable))
            {
                BeamGenerationParameters = beamGenerationParameters;
                // Rebounds from the pipe outer surface are taken into account only for sectorial
                // formation; every other formation ignores them.
                _beamsCollections.RayTracingAccessor.IgnoreReboundFromPipeOuterSurface = BeamGenerationParameters.BeamFormationType != FormationType.Sectorial;
                // Gate start and width are read before the contexts are replaced, so
                // ReconfigureGateStartAndWidth can reapply them to the new contexts.
                double[] existingGateStart = GateStartBefore();
                double[] existingGateWidth = GateWidthBefore();
                _beamsCollections.FocalizationPoints = _beamGenerator.FocalizationPoints;

                ScanElements scanElements = ((PhasedArrayBeamGenerationParameters)beamGenerationParameters).ScanElements;
                // Connector element numbers are turned into zero-based indices by subtracting one.
                // Lateral sectorial receives from the pulsing element, so a first pulsing element
                // of 5 gives index 4 for both pulsing and receiving.
                uint firstReceivingElementIndexInAScan = BeamFormationType.Value == FormationType.LateralSectorial ? scanElements.ConnectorFirstPulsingElement - 1 : scanElements.ConnectorFirstReceivingElement - 1;
                var lawsConfiguration = LawsConfigurationConverter.ConvertFromCalculator(GroupIdentifier, calculatorInputInformations, calculatorOutputInformations, beamGenerationParameters.Probe, scanElements.ConnectorFirstPulsingElement - 1, firstReceivingElementIndexInAScan);

                // Reversal happens before UpdateContexts, so the contexts are built from the laws
                // in reversed order.
                if (ShouldReverseLaws())
                {
                    ReverseLaws(ref lawsConfiguration);
                }

                _beamsCollections.UpdateContexts(lawsConfiguration);
                // Passes false here, while the laws-based overload passes true.
                _mergedBScanWindow.OnBeamFormationChanged(false);

                // Linear formation uses linear-at-zero mode, configured from the calculator laws.
                // Every other formation passes the current context count to the non-linear mode.
                if (BeamGenerationParameters.BeamFormationType is FormationType.Linear)
                {
                    _globalDataArea.SetLinearAtZeroMode();
                    ConfigureLinearAtZeroGroup(calculatorOutputInformations);
                }
                else
                {
                    _globalDataArea.SetNonLinearAtZeroMode(Contexts.Count);
                }

                // Lateral sectorial always forces a shear wave type.
                if (BeamGenerationParameters.BeamFormationType == FormationType.LateralSectorial)
                {
                    _waveTypeChoice.SetValue(Minoza.Model.UltrasoundTechnology.WaveType.Shear);
                }

                LawFormationConfigurationChanged?.Invoke(this, EventArgs.Empty);
                IsGeneratorAvailable.SetValue(true);

                ContextQuantityChanged?.Invoke(this, EventArgs.Empty);

                // Gate reconfiguration is skipped while a setup is being applied.
                if (!_isApplyingSetup)
                {
                    ReconfigureGateStartAndWidth(existingGateStart, existingGateWidth);
                }
            }

            // These notifications run after the pipeline scope has closed.
            _mergedBScanWindow.NotifyContextRangeChanged();

            _aScanSynchronizationManager?.UpdateAvailableSynchronizationSources();

            _waveTypeChoice.NotifyReadOnlyPropertyChanged();

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
            // Errors are cleared only on this successful path.
            CalculationBeamErrors = null;

            // Scan and beam offset handlers are attached to the contexts that now exist.
            RegisterToScanOffsets();
            RegisterToBeamOffsets();
        }

        /// <summary>
        /// Configures the group from an existing laws configuration, with no delay adjustment,
        /// error check or law reversal. With isCustom, custom parameters are built from the current
        /// connector first elements. Otherwise beamParameters is required, and null throws
        /// InvalidOperationException after the context count has already been adjusted and LawFile
        /// cleared.
        /// </summary>
        public void Configure(LawsConfiguration laws, bool isCustom = true, IPhasedArrayBeamGenerationParameters beamParameters = null)
        {
            ValidateAndAdjustContextQuantity((uint)laws.LawCount);

            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable))
            {
                // The first elements are read from the group's current parameters field, not from
                // the beamParameters argument, and that field must implement the configurable
                // interface for the cast.
                uint pulseFirstElement = ((IConfigurablePhasedArrayBeamGenerationParameters)_beamGenerationParameters).ScanElements.ConnectorFirstPulsingElement;
                uint receiveFirstElement = ((IConfigurablePhasedArrayBeamGenerationParameters)_beamGenerationParameters).ScanElements.ConnectorFirstReceivingElement;

                if (isCustom)
                {
                    var customParameters = _groupBeamParametersFactory.CreateCustomBeamGenerationParameters(pulseFirstElement, receiveFirstElement, laws);
                    BeamGenerationParameters = customParameters;
                    // Custom laws always ignore rebounds from the pipe outer surface.
                    _beamsCollections.RayTracingAccessor.IgnoreReboundFromPipeOuterSurface = true;
                }
                else
                {
                    // The custom branch leaves LawFile, the global data area mode and the wave
                    // type untouched; only this branch clears LawFile.
                    LawFile = null;
                    BeamGenerationParameters = beamParameters ?? throw new InvalidOperationException();

                    if (BeamGenerationParameters.BeamFormationType is FormationType.Linear)
                    {
                        _globalDataArea.SetLinearAtZeroMode();
                        ConfigureLinearAtZeroGroup(laws);
                    }
                    else
                    {
                        // The context count here comes from the laws' count, since the contexts
                        // have not been rebuilt yet.
                        _globalDataArea.SetNonLinearAtZeroMode(laws.LawCount);
                    }

                    if (BeamGenerationParameters.BeamFormationType == FormationType.LateralSectorial)
                    {
                        _waveTypeChoice.SetValue(Minoza.Model.UltrasoundTechnology.WaveType.Shear);
                    }
                }

                // Gate values are captured after the parameters swap but before UpdateContexts
                // replaces the contexts.
                double[] existingGateStart = GateStartBefore();
                double[] existingGateWidth = GateWidthBefore();

                _beamsCollections.UpdateContexts(laws);
                _mergedBScanWindow.OnBeamFormationChanged(true);

                LawFormationConfigurationChanged?.Invoke(this, EventArgs.Empty);
                IsGeneratorAvailable.SetValue(true);
                ContextQuantityChanged?.Invoke(this, EventArgs.Empty);

                if (!_isApplyingSetup)
                {
                    ReconfigureGateStartAndWidth(existingGateStart, existingGateWidth);
                }
            }

            _aScanSynchronizationManager?.UpdateAvailableSynchronizationSources();

            _waveTypeChoice.NotifyReadOnlyPropertyChanged();

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
            RegisterToScanOffsets();
            RegisterToBeamOffsets();
        }

        /// <summary>
        /// Returns the context collection's minimum index offset only when the data area has the
        /// offset active and the formation is linear; otherwise it returns 0.
        /// </summary>
        public double GetFirstBeamToZeroIndexOffset()
        {
            if (!_globalDataArea.IsFirstBeamToZeroIndexOffsetActive)
            {
                return 0;
            }

            return BeamFormationType.Value == FormationType.Linear ? ContextCollection.MinimumIndexOffset : 0;
        }

        /// <summary>
        /// Handlers are subscribed only when the beam positioning scan offset is editable.
        /// </summary>
        private void RegisterToScanOffsets()
        {
            if (CanEditBeamPositioningScanOffset())
            {
                foreach (var context in _beamsCollections.Contexts.Values)
                {
                    context.BeamPositioning.ScanOffsetChanged += OnScanOffsetValueChanged;
                }
            }
        }

        /// <summary>
        /// Forwards a context's scan offset change to group listeners inside a pipeline scope.
        /// </summary>
        private void OnScanOffsetValueChanged()
        {
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable))
            {
                ScanOffsetChanged?.Invoke();
            }
        }

        /// <summary>
        /// Conventional configuration always uses exactly one context and one context per cycle.
        /// Its scope uses the accessor without the IsClearable argument, unlike the phased array
        /// overloads.
        /// </summary>
        public void Configure(IConventionalBeamGenerationParameters beamGenerationParameters)
        {
            ValidateAndAdjustContextQuantity(1);
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor())
            {
                BeamGenerationParameters = beamGenerationParameters;
                UpdateConventionalContext();
                LawFormationConfigurationChanged?.Invoke(this, EventArgs.Empty);
                IsGeneratorAvailable.SetValue(true);
                _globalDataArea.SetContextsPerCycle(1);
            }
            _aScanSynchronizationManager?.UpdateAvailableSynchronizationSources();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// The interface entry rejects the call when the state constraints forbid setting beam
        /// delays; the public method below skips that check.
        /// </summary>
        void IPhasedArrayConventionalContextGroup.SetMultipleBeamDelays(IReadOnlyDictionary<uint, double> beamDelaysDictionary, UnitType unitOfDelays)
        {
            StateConstraintUtility.ValidateMutable(StateConstraints, ConstraintField.GroupSetMultipleBeamDelays);
            SetMultipleBeamDelays(beamDelaysDictionary, unitOfDelays);
        }

        public void SetMultipleBeamDelays(IReadOnlyDictionary<uint, double> beamDelaysDictionary, UnitType unitOfDelays)
        {
            _beamsCollections.SetMultipleBeamDelays(beamDelaysDictionary, unitOfDelays);
        }

        public void ZeroAllBeamDelays()
        {
            // The C-scan window of the second gate keeps its depth start and range while the beam
            // delays are zeroed, because both are read before zeroing and written back after.
            ICscanWindow cscanWindow = Gates[1].CscanWindow;
            var topSurface = cscanWindow.StartInDepth.Value;
            _beamsCollections.ZeroAllBeamDelays();
            cscanWindow.SetInDepth(topSurface, cscanWindow.RangeInDepth.Value);
        }

        #endregion

        #region Setup related

        /// <summary>
        /// Builds a new setup snapshot from live group values, the contexts ordered by ID,
        /// whichever beam parameters type is active, and the applied calculator laws.
        /// </summary>
        public ContextGroupSetup ExtractSetup()
        {
            var setup = new ContextGroupSetup();

            var filter = _filter.Value;
            var aScanWindow = _beamsCollections.AScanWindow;
            // This may be null; ConvertToSetup runs only when it is not.
            var calculatorLaw = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(GroupIdentifier);

            setup.ID = ID;
            setup.GroupTechnology = SetupEnumsConverter.Convert(GroupTechnology);
            setup.ConnectorIdentifier = ProbeAssemblyIdentifier.Identifier;
            setup.ConnectorTechnology = SetupEnumsConverter.Convert(ConnectorTechnology);
            setup.Gain = GroupGain.AcquisitionGain.Value;
            setup.HasAReferenceGain = GroupGain.HasAReferenceGain.Value;
            setup.ReferenceGain = GroupGain.ReferenceGain.Value;
            setup.SoftGain = GroupGain.SoftGain.Value;
            setup.AScanPointQuantity = (uint)aScanWindow.PointsQuantity.Value;
            // The casts to uint and long drop any fractional part, so 1234.7 is stored as 1234.
            // The programmed start and range keep their full double value.
            setup.AScanScaleFactor = (uint)aScanWindow.ScaleFactor;
            setup.TransceiverMode = SetupEnumsConverter.Convert(TransceiverMode.Value);
            setup.InspectionTechnique = SetupEnumsConverter.Convert(InspectionTechnique.Value);
            setup.AScanStart = (long)aScanWindow.StartInTime.Value;
            setup.ProgrammedAScanStart = aScanWindow.ProgrammedStartInTime.Value;
            setup.ProgrammedAScanRange = aScanWindow.ProgrammedRangeInTime.Value;
            setup.AScanRange = (long)aScanWindow.RangeInTime.Value;
            // Conventional groups always store a wedge delay of 0.
            setup.WedgeDelay = setup.GroupTechnology == Setup.Enums.Technology.ConventionalUltrasound ? 0 : WedgeDelay.Value;
            setup.WaveType = SetupEnumsConverter.Convert(_waveTypeChoice.Value);
            setup.PulseWidth = PulseWidth.Value;
            setup.RejectionLevel = RejectionLevel.Value;
            setup.IsVideoFilterEnabled = IsVideoFilterEnabled.Value;
            setup.SmoothingFilter = _videoSmoothingFilterFrequency;
            setup.AveragingFactor = AveragingFactor.Value;
            setup.RectificationType = SetupEnumsConverter.Convert(RectificationType.Value);
            setup.Filter.Type = SetupEnumsConverter.Convert(filter.Type);
            setup.Filter.LowerCutoffFrequency = filter.LowerCutoffFrequency;
            setup.Filter.UpperCutoffFrequency = filter.UpperCutoffFrequency;
            setup.Filter.CenterFreq = filter.CenterFreq;
            setup.Filter.HasTofdCustomization = filter.HasTofdCustomization;
            // A custom formation is stored as the formation type of the applied calculator laws
            // instead of Custom.
            setup.BeamFormationType = SetupEnumsConverter.Convert(BeamFormationType.Value == FormationType.Custom ? calculatorLaw.FormationType : BeamFormationType.Value);
            setup.PulseWidthType = SetupEnumsConverter.Convert(PulseWidthType.Value);
            setup.SoundVelocity = _velocity.TotalVelocity.Value;
            // Stays null when the group has no A-scan synchronization source.
            setup.AScanSynchronization = _aScanSynchronizationSource?.Value.GateId;
            setup.ReferenceAmplitude = _referenceAmplitude.Value;
            setup.SizingType = SetupEnumsConverter.Convert(_sizing.SizingType.Value);
            setup.ComplianceSetup = _sizing.InternalCompliance.ExtractSetup();
            setup.AscanSampleInformation = GetAscanSampleInformation(_rectificationType.Value);
            setup.MergedBScanWindow = _mergedBScanWindow.ExtractSetup();

            // Ordering by ID gives ContextSetups a stable order, and CompareSetupAndRaise pairs
            // contexts with setups by this position.
            foreach (var context in _beamsCollections.Contexts.Values.OrderBy(c => c.ID))
            {
                var contextSetup = context.ExtractSetup(_sizing.SizingType.Value);
                setup.ContextSetups.Add(contextSetup);
            }


            // At most one of the five beam setups is filled in, matching the runtime type of the
            // beam parameters.
            if (BeamGenerationParameters is ConventionalBeamGenerationParameters conventionalBeamGenerationParameters)
            {
                setup.ConventionalBeamSetup = conventionalBeamGenerationParameters.ExtractSetup();
            }
            else if (BeamGenerationParameters is SectorialBeamGenerationParameters sectorialBeamGenerationParameters)
            {
                setup.SectorialBeamSetup = sectorialBeamGenerationParameters.ExtractSetup();
            }
            else if (BeamGenerationParameters is LinearBeamGenerationParameters linearBeamGenerationParameters)
            {
                setup.LinearBeamSetup = linearBeamGenerationParameters.ExtractSetup();
            }
            else if (BeamGenerationParameters is CompoundBeamGenerationParameters compoundBeamGenerationParameters)
            {
                setup.CompoundBeamSetup = compoundBeamGenerationParameters.ExtractSetup();
            }
            else if (BeamGenerationParameters is CustomBeamGenerationParameters customBeamGenerationParameters)
            {
                setup.CustomBeamSetup = customBeamGenerationParameters.ExtractSetup();
                // The focus depth comes from the first applied law, multiplied by 1000, so 0.025
                // becomes 25.
                setup.CustomBeamSetup.FocusDepth = calculatorLaw.Laws[0].FocusingDepth * 1000.0;
            }

            if (calculatorLaw != null)
            {
                // Passed by ref, so the conversion can write into the setup or replace it.
                LawsConfigurationConverter.ConvertToSetup(calculatorLaw, ref setup);
            }

            // When the group has no calibration state, a default one is stored so the DGS step
            // below has somewhere to write.
            setup.CalibrationState = CalibrationStateInternal?.ExtractSetup() ?? new CalibrationStateSetup();

            // DGS information is written into the calibration state's sub-setup, so this must
            // follow the assignment above.
            _dgsInfo.ExtractSetup(setup.CalibrationState.DistanceGainSizingSetup);

            return setup;
        }

        /// <summary>
        /// Leaves every value unchanged and raises a change notification on each property whose
        /// live value differs from the backup. Doubles go through AreNotEqual, while enums, flags
        /// and counts use direct comparison.
        /// </summary>
        public void CompareSetupAndRaise(ContextGroupSetup backup)
        {
            // BasicSetupValidate runs first, before any notification is raised.
            BasicSetupValidate(backup);

            if (AreNotEqual(GroupGain.AcquisitionGain.Value, backup.Gain))
            {
                ((BoundedValue<double>)GroupGain.AcquisitionGain).NotifyValuePropertyChanged();
            }

            // Conventional groups compare a wedge delay of 0, as ExtractSetup stores it.
            if (AreNotEqual(GroupTechnology == Technology.ConventionalUltrasound ? 0 : WedgeDelay.Value, backup.WedgeDelay))
            {
                _wedgeDelay.NotifyValuePropertyChanged();
            }

            if (AreNotEqual(PulseWidth.Value, backup.PulseWidth))
            {
                _pulseWidth.NotifyValuePropertyChanged();
            }

            if (PulseWidthType.Value != SetupEnumsConverter.Convert(backup.PulseWidthType))
            {
                _pulseWidthType.NotifyValuePropertyChanged();
            }

            if (AreNotEqual(RejectionLevel.Value, backup.RejectionLevel))
            {
                _rejectionLevel.NotifyValuePropertyChanged();
            }

            // The A-scan window compares its own start, range and point values against the backup.
            _beamsCollections.AScanWindow.CompareSetupAndRaise(backup);

            if (IsVideoFilterEnabled.Value != backup.IsVideoFilterEnabled)
            {
                _isVideoFilterEnabled.NotifyValuePropertyChanged();
            }

            if (AveragingFactor.Value != backup.AveragingFactor)
            {
                _averagingFactor.NotifyValuePropertyChanged();
            }

            if (TransceiverMode.Value != SetupEnumsConverter.Convert(backup.TransceiverMode))
            {
                _transceiverMode.NotifyValuePropertyChanged();
            }

            if (RectificationType.Value != SetupEnumsConverter.Convert(backup.RectificationType))
            {
                _rectificationType.NotifyValuePropertyChanged();
            }

            if (InspectionTechnique.Value != SetupEnumsConverter.Convert(backup.InspectionTechnique))
            {
                _inspectionTechnique.NotifyValuePropertyChanged();
            }

            var filter = _filter.Value;

            // Any difference in filter type or either cutoff frequency raises a single filter
            // notification.
            if (filter.Type != SetupEnumsConverter.Convert(backup.Filter.Type) || AreNotEqual(filter.LowerCutoffFrequency, backup.Filter.LowerCutoffFrequency)
                                                  || AreNotEqual(filter.UpperCutoffFrequency, backup.Filter.UpperCutoffFrequency))
            {
                _filter.NotifyValuePropertyChanged();
            }

            if (BeamFormationType.Value != SetupEnumsConverter.Convert(backup.BeamFormationType))
            {
                _beamFormationType.NotifyValuePropertyChanged();
            }

            // The synchronization comparison is skipped when the group has no synchronization
            // source.
            if (_aScanSynchronizationSource is not null)
            {
                var currentSynchSource = _aScanSynchronizationSource.Value.GateId;
                var backupSynchSource = backup.AScanSynchronization;

                // A gate id and a null backup value compare as different, so the notification
                // fires.
                if (!(currentSynchSource == backupSynchSource))
                    _aScanSynchronizationSource.NotifyValuePropertyChanged();
            }

            if (AreNotEqual(ReferenceAmplitude.Value, backup.ReferenceAmplitude))
            {
                _referenceAmplitude.NotifyValuePropertyChanged();
            }

            // The velocity object compares and notifies on its own.
            _velocity.CompareVelocityAndNotify(backup.SoundVelocity);

            // The _waveType field is compared here, not _waveTypeChoice.Value.
            if (_waveType != SetupEnumsConverter.Convert(backup.WaveType))
            {
                _waveTypeChoice.NotifyValuePropertyChanged();
            }

            // Contexts ordered by ID are paired with backup setups by position up to the shorter
            // count; any extra contexts or setups are ignored.
            var backupContexts = _beamsCollections.Contexts.Values.OrderBy(c => c.ID).ToList();

            for (var i = 0; i < backupContexts.Count && i < backup.ContextSetups.Count; i++)
            {
                backupContexts[i].CompareSetupAndRaise(backup.ContextSetups[i]);
            }

            // Only the branch for the current parameters type runs, and only when the backup holds
            // the matching beam setup.
            if (BeamGenerationParameters is ConventionalBeamGenerationParameters conventionalBeamGenerationParameters && backup.ConventionalBeamSetup != null)
            {
                conventionalBeamGenerationParameters.CompareSetupAndRaise(backup.ConventionalBeamSetup);
            }
            else if (BeamGenerationParameters is SectorialBeamGenerationParameters sectorialBeamGenerationParameters && backup.SectorialBeamSetup != null)
            {
                sectorialBeamGenerationParameters.CompareSetupAndRaise(backup.SectorialBeamSetup);
            }
            else if (BeamGenerationParameters is LinearBeamGenerationParameters linearBeamGenerationParameters && backup.LinearBeamSetup != null)
            {
                linearBeamGenerationParameters.CompareSetupAndRaise(backup.LinearBeamSetup);
            }
            else if (BeamGenerationParameters is CompoundBeamGenerationParameters compoundBeamGenerationParameters && backup.CompoundBeamSetup != null)
            {
                compoundBeamGenerationParameters.CompareSetupAndRaise(backup.CompoundBeamSetup);
            }
            else if (BeamGenerationParameters is CustomBeamGenerationParameters customBeamGenerationParameters && backup.CustomBeamSetup != null)
            {
                customBeamGenerationParameters.CompareSetupAndRaise(backup.CustomBeamSetup);
            }

            // A null backup calibration state is compared against a fresh default one.
            CalibrationStateInternal?.CompareSetupAndRaise(backup.CalibrationState ?? new CalibrationStateSetup());
        }

        /// <summary>
        /// Marks each calibration part uncalibrated where the setup value differs from the live
        /// value; a missing wrapper means nothing is marked for that part.
        /// </summary>
        public void VerifyAdjustmentsInCalibrationState(ContextGroupSetup setup)
        {
            // Doubles are compared approximately, so tiny floating differences do not reset
            // calibration.
            if (!Comparison.AreApproximatelyEqual(setup.WedgeDelay, _wedgeDelay.Value))
            {
                _wedgeDelayCalibrationStateWrapper?.SetUncalibrated();
            }

            if (setup.TransceiverMode != SetupEnumsConverter.Convert(_transceiverMode.Value))
            {
                _transceiverModeCalibrationStateWrapper?.SetUncalibrated();
            }

            if (setup.PulseWidthType != SetupEnumsConverter.Convert(_pulseWidthType.Value))
            {
                _pulseWidthTypeCalibrationStateWrapper?.SetUncalibrated();
            }

            if (!Comparison.AreApproximatelyEqual(setup.PulseWidth, _pulseWidth.Value))
            {
                _pulseWidthCalibrationStateWrapper?.SetUncalibrated();
            }

            // The velocity object does its own calibration check.
            _velocity.VerifyAdjustmentsInCalibrationState(setup.SoundVelocity);

            if (_waveType != SetupEnumsConverter.Convert(setup.WaveType))
            {
                _waveTypeCalibrationStateWrapper?.SetUncalibrated();
            }

            // Unlike CompareSetupAndRaise, contexts are matched by ID here. ToDictionary throws
            // ArgumentException on duplicate setup IDs, and contexts with no matching setup are
            // skipped.
            var backupSetupsDictionary = setup.ContextSetups.ToDictionary(s => s.ID);
            foreach (var context in _beamsCollections.Contexts.Values)
            {
                if (backupSetupsDictionary.TryGetValue(context.ID, out var backupSetup))
                {
                    context.VerifyAdjustmentsInCalibrationState(backupSetup);
                }
            }
        }

        #endregion
    }
}
