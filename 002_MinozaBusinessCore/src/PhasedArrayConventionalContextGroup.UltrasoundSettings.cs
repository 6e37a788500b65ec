/*
 * Builds the observable ultrasound settings of a phased-array or conventional group: wedge delay,
 * pulse width and its type, pulser frequency, rejection level, averaging, transceiver mode,
 * rectification, video filter, beam formation type and A-scan synchronization.
 * InitializeUltrasoundSettings must run before any of these values is read, because each value
 * holds the private getter and setter pair defined below. Those pairs read and write the group's
 * entry in the data programming or A-scan configuration through GroupIdentifier. Several setters
 * are wrapped in calibration-state wrappers and pipeline scope generators, so a write is batched
 * into a configuration scope. Some setters then cascade into gates, the A-scan window, the ray
 * tracer and sizing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.RayTracing;
using Minoza.Model;
using Minoza.Model.Events;
using Minoza.Model.Filter;
using FormationType = Minoza.Model.UltrasoundTechnology.FormationType;
using PulseWidthType = Minoza.Model.UltrasoundTechnology.PulseWidthType;
using RectificationType = Minoza.Model.UltrasoundTechnology.RectificationType;
using SingleElement = Minoza.Model.UltrasoundTechnology.SingleElement;
using Technology = Minoza.Model.UltrasoundTechnology.Technology;
using TransceiverMode = Minoza.Model.UltrasoundTechnology.TransceiverMode;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup
    {
        private void InitializeUltrasoundSettings()
        {
            const string initialContext = nameof(PhasedArrayConventionalContextGroup);
            // One builder is shared by the four bounded doubles; each use starts with Reset() so
            // boundaries, read-only flags and units from the previous value do not carry over.
            var valueInitializer = new BoundedValueBuilder<double>(initialContext)
            {
                NotificationLock = NotificationLock
            };

            // The write path nests SetWedgeDelay inside the backup-and-compare generator, which is
            // then wrapped in a data pipeline scope. The wrapper ties the value to the calibration
            // state for the WedgeDelay and DistanceGainSizing calibration types.
            _wedgeDelayCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper<double>(
                CalibrationStateInternal,
                GetWedgeDelay,
                _dataPipelineScopeableFactory.CreateScopeGenerator<double>(
                    (Action<double>)_backupAndCompareGenerator.CreateScopeGenerator<double>(SetWedgeDelay, true, ID), false),
                NotificationLock,
                CalibrationType.WedgeDelay,
                CalibrationType.DistanceGainSizing);

            // Limits are passed as delegates, so the capabilities are queried again each time the
            // bounds are read rather than captured once here.
            _wedgeDelay = valueInitializer
                .Reset()
                .SetDelegatedBoundary(() =>
                    _configParams.DataProgramming.Capabilities.GetWedgeDelayLimits(GroupIdentifier).LowerBoundary,
                    () =>
                        _configParams.DataProgramming.Capabilities.GetWedgeDelayLimits(GroupIdentifier).UpperBoundary)
                .SetValue(_wedgeDelayCalibrationStateWrapper)
                .SetReadOnly(GroupTechnology == Technology.ConventionalUltrasound)
                .SetUnitType(UnitType.Microsecond)
                .BuildResult("WedgeDelay");

            // Conventional groups are already made read-only through SetReadOnly above, and
            // GetWedgeDelay returns 0 for them. Only other technologies get the state-constraint
            // rule.
            if (GroupTechnology != Technology.ConventionalUltrasound)
            {
                StateConstraints.SetReadOnlyFor(_wedgeDelay, ConstraintField.GroupWedgeDelay);
            }

            // The raw setter is wrapped in a pipeline scope, then in backup-and-compare, and then
            // in a second pipeline scope. Only DistanceGainSizing is tied to this value's
            // calibration state.
            _pulseWidthCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper<double>(
                CalibrationStateInternal,
                GetPulseWidth,
                _dataPipelineScopeableFactory.CreateScopeGenerator<double>(
                    (Action<double>)_backupAndCompareGenerator.CreateScopeGenerator<double>(
                        _dataPipelineScopeableFactory.CreateScopeGenerator<double>(SetPulseWidth, false), true, ID), false),
                NotificationLock,
                CalibrationType.DistanceGainSizing);
            _pulseWidth = valueInitializer
                .Reset()
                .SetDelegatedBoundary(() =>
                        _configParams.DataProgramming.Capabilities.GetPulseWidthLimits(GroupIdentifier).LowerBoundary,
                    () =>
                        _configParams.DataProgramming.Capabilities.GetPulseWidthLimits(GroupIdentifier).UpperBoundary
                )
                .SetValue(_pulseWidthCalibrationStateWrapper)
                .SetUnitType(UnitType.Nanosecond)
                .BuildResult("PulseWidth");
            StateConstraints.SetReadOnlyFor(_pulseWidth, ConstraintField.PhasedArrayTechnology);

            _pulserFrequency = valueInitializer
                .Reset()
                .SetDelegatedBoundary(
                    () =>
                        _configParams.DataProgramming.Capabilities.GetPulserFrequencyLimits(GroupIdentifier)
                            .LowerBoundary,
                    () =>
                        _configParams.DataProgramming.Capabilities.GetPulserFrequencyLimits(GroupIdentifier)
                            .UpperBoundary)
                .SetValue(GetPulserFrequency, _dataPipelineScopeableFactory.CreateScopeGenerator<double>(SetPulserFrequency, false))
                .SetUnitType(UnitType.Megahertz)
                .BuildResult("PulserFrequency");
            StateConstraints.SetReadOnlyFor(_pulserFrequency, ConstraintField.PhasedArrayTechnology);

            _rejectionLevel = valueInitializer
                .Reset()
                .SetDelegatedBoundary(
                    () =>
                        _configParams.DataProgramming.Capabilities.GetRejectionLevelLimits(GroupIdentifier)
                            .LowerBoundary,
                    () =>
                        _configParams.DataProgramming.Capabilities.GetRejectionLevelLimits(GroupIdentifier)
                            .UpperBoundary)
                .SetValue(GetRejectionLevel, SetRejectionLevel)
                .SetUnitType(UnitType.Voltage)
                .BuildResult("RejectionLevel");
            StateConstraints.SetReadOnlyFor(_rejectionLevel, ConstraintField.GroupRejectLevel);

            // The available factors are computed once from the capability maximum at build time
            // and stored as a local list.
            _averagingFactor = new ChoiceValueBuilder<uint>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GetAveragingFactor, _dataPipelineScopeableFactory.CreateScopeGenerator<uint>(SetAveragingFactor, false))
                .SetAvailableItemsLocal(GetAvailableAveragingFactors())
                .BuildResult("AveragingFactor");
            StateConstraints.SetReadOnlyFor(_averagingFactor, ConstraintField.GroupAveraging);

            // No calibration types are passed here, unlike the wedge delay and pulse width
            // wrappers.
            _transceiverModeCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper<TransceiverMode>(
                CalibrationStateInternal,
                GetTransceiverMode,
                _dataPipelineScopeableFactory.CreateScopeGenerator<TransceiverMode>(SetTransceiverMode, false),
                NotificationLock);
            _transceiverMode = new ChoiceValueBuilder<TransceiverMode>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(_transceiverModeCalibrationStateWrapper)
                .SetAvailableItemsExternal(_transceiverModes)
                .BuildResult("TransceiverMode");

            _rectificationType = new ChoiceValueBuilder<RectificationType>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GetRectificationType, _dataPipelineScopeableFactory.CreateScopeGenerator<RectificationType>(SetRectificationType, false))
                .SetAvailableItemsExternal(_availableRectificationTypes)
                .BuildResult("RectificationType");
            StateConstraints.SetReadOnlyFor(_rectificationType, ConstraintField.GroupRectifier);
            // The beams collections receive the same observable instance, so they see
            // rectification changes made through it.
            _beamsCollections.RectificationType = _rectificationType;

            _isVideoFilterEnabled = new ObservableValueBuilder<bool>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GetVideoFilterEnabled, SetVideoFilterEnabled)
                .SetReadOnly(IsVideoFilterReadOnly)
                .BuildResult("IsVideoFilterEnabled");
            // Starts at 0 and is recomputed only when the pulser frequency is set.
            _videoSmoothingFilterFrequency = 0;
            // Offers the conventional or phased-array digital filter list depending on the
            // connector technology. When the device is not set to adjust to its capabilities, the
            // choice is unlimited.
            _filter = new ChoiceValueBuilder<FilterInfo>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GetFilter, SetFilter)
                .SetReadOnly(IsFilterReadonly)
                .SetAvailableItemsLocal(ConnectorTechnology == Technology.ConventionalUltrasound
                    ? DeviceCapabilities.ConventionalCapabilities.DigitalFilters
                    : DeviceCapabilities.PhasedArrayCapabilities.UTTechnologyCapabilities.DigitalFilters)
                .SetUnlimited(!DeviceCapabilities.AdjustToDeviceCapabilities)
                .BuildResult("Filter");

            // Read-only with no setter. It is derived from BeamGenerationParameters when present.
            _beamFormationType = new ChoiceValueBuilder<FormationType>(initialContext)
                {
                    NotificationLock = NotificationLock
                }
                .SetValue(
                    () =>
                    {
                        var beamGenerationParameters = BeamGenerationParameters;

                        if (beamGenerationParameters != null)
                        {
                            return beamGenerationParameters.BeamFormationType;
                        }

                        // The fallback without beam generation parameters is Linear for
                        // conventional groups and Sectorial for any other technology.
                        return GroupTechnology == Technology.ConventionalUltrasound
                            ? FormationType.Linear
                            : FormationType.Sectorial;
                    },
                    false)
                .SetReadOnly(true)
                .SetAvailableItemsExternal(GetAvailableBeamFormationTypes())
                .BuildResult("BeamFormationType");

            _pulseWidthTypeCalibrationStateWrapper = CalibrationStateWrapper.CreateWrapper<PulseWidthType>(
                CalibrationStateInternal,
                GetPulseWidthType,
                _dataPipelineScopeableFactory.CreateScopeGenerator<PulseWidthType>(SetPulseWidthType, false),
                NotificationLock,
                CalibrationType.DistanceGainSizing);
            // Every PulseWidthType member is offered. Writes go through the wrapper, which scopes
            // SetPulseWidthType in the data pipeline.
            _pulseWidthType = new ChoiceValueBuilder<PulseWidthType>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetAvailableItemsLocal(Enum.GetValues(typeof(PulseWidthType)).Cast<PulseWidthType>())
                .SetValue(_pulseWidthTypeCalibrationStateWrapper)
                .BuildResult("PulseWidthType");

            // The synchronization manager takes the shared lock, calibration state, gate
            // collection and contexts. Its availability is decided lazily by the
            // _canHaveAScanSynchro delegate evaluated on this group.
            _aScanSynchronizationManager = new AScanSynchronization(GroupIdentifier,
                () => _canHaveAScanSynchro(this),
                _configParams,
                _backupAndCompareGenerator,
                CalibrationStateInternal,
                NotificationLock,
                _dataPipelineScopeableFactory,
                _beamsCollections.Contexts,
                _beamsCollections.GateCollection);
            _aScanSynchronizationSource = _aScanSynchronizationManager.Source;
            // Changes to the synchronization source are forwarded to
            // OnAScanSynchronizationSourceChanged for the lifetime of this group.
            _aScanSynchronizationSource.PropertyChanged += OnAScanSynchronizationSourceChanged;
            // Generator and law-generation availability are fixed at build time, true only for
            // phased-array groups.
            IsGeneratorAvailable = new ObservableValueBuilder<bool>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GroupTechnology == Technology.PhasedArrayUltrasound)
                .SetReadOnly(true)
                .BuildResult("IsGeneratorAvailable");
            _isLawGenerationSupported = new ObservableValueBuilder<bool>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(GroupTechnology == Technology.PhasedArrayUltrasound)
                .SetReadOnly(true)
                .BuildResult("IsLawGenerationSupported");
            _areReceiverDelaysAdjustedForInstrumentLimitations = new ObservableValueBuilder<bool>(initialContext)
            {
                NotificationLock = NotificationLock
            }
                .SetValue(false)
                .SetReadOnly(true)
                .BuildResult("AreDelaysAdjustedForInstrumentLimitations");

            // A freshly initialized group starts with no beam calculation errors and its delays
            // marked current.
            CalculationBeamErrors = null;
            AreDelaysUpToDate = true;
        }

        private double GetWedgeDelay()
        {
            return GroupTechnology != Technology.ConventionalUltrasound
                ? _configParams.DataProgramming.GetWedgeDelay(GroupIdentifier)
                : 0.0;
        }

        /// <summary>
        /// Gates synchronized on the main bang keep their position across a wedge delay change.
        /// Their start and width are saved before the delay is written and reapplied after. Both
        /// steps are skipped while a setup is being applied.
        /// </summary>
        private void SetWedgeDelay(double delay)
        {
            // Both scopes enclose the whole change, so the delay, window and gate updates are
            // applied as one batch.
            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                using (_beamsCollections.GetScopedBeamsUpdate())
                {
                    if (!_isApplyingSetup)
                    {
                        foreach (var gate in _beamsCollections.GateCollection.Values.Where(g => g.SynchronizationSource.Value.IsMainBang))
                        {
                            gate.SaveStartAndWidth();
                        }
                    }
                    _configParams.DataProgramming.SetWedgeDelay(GroupIdentifier, delay);

                    // Re-sends the window's own current start, range and scale, so the window is
                    // recomputed against the new delay.
                    AScanWindow.SetInTime(AScanWindow.StartInTime.Value, AScanWindow.RangeInTime.Value, AScanWindow.ScaleFactor);

                    if (!_isApplyingSetup)
                    {
                        foreach (var gate in _beamsCollections.GateCollection.Values.Where(g => g.SynchronizationSource.Value.IsMainBang))
                        {
                            gate.ReApplyStartAndWidth();
                        }
                    }

                }
            }
            // Runs after both scopes are disposed, so the start limits are derived from the
            // committed configuration.
            _beamsCollections.AScanWindow.UpdateAScanStartLimits();
        }

        private double GetRejectionLevel()
        {
            return AScanConfiguration.GetRejectionLevel(GroupIdentifier);
        }

        private void SetRejectionLevel(double level)
        {
            AScanConfiguration.SetRejectionLevel(GroupIdentifier, level);
        }

        private double GetPulseWidth()
        {
            return _configParams.DataProgramming.Configuration.Pulser.GetPulseWidth(GroupIdentifier);
        }

        /// <summary>
        /// Passes false for the flag that SetPulseWidthType sets to true for Auto and false for
        /// Custom.
        /// </summary>
        private void SetPulseWidth(double width)
        {
            _configParams.DataProgramming.Configuration.Pulser.SetPulseWidth(GroupIdentifier, width, false);
        }

        private double GetPulserFrequency()
        {
            return _configParams.DataProgramming.Configuration.Pulser.GetPulserFrequency(GroupIdentifier);
        }

        /// <summary>
        /// Writing the frequency also refreshes the video smoothing filter frequency. Listeners to
        /// ProbeFrequencyChanged then receive the probe assembly identifier, in that order, so they
        /// see the new filter value.
        /// </summary>
        private void SetPulserFrequency(double frequency)
        {
            _configParams.DataProgramming.Configuration.Pulser.SetPulserFrequency(GroupIdentifier, frequency);
            _videoSmoothingFilterFrequency = CalculateVideoSmoothingFilter();
            ProbeFrequencyChanged?.Invoke(ProbeAssemblyIdentifier);
        }

        private uint GetAveragingFactor()
        {
            return AScanConfiguration.GetAveragingFactor(GroupIdentifier);
        }

        private void SetAveragingFactor(uint value)
        {
            AScanConfiguration.SetAveragingFactor(GroupIdentifier, value);
        }

        private LocalObservableList<uint> GetAvailableAveragingFactors()
        {
            return GetAvailableAveragingFactors(_configParams.DataProgramming.Capabilities.GetMaximalAveragingFactor(GroupIdentifier));
        }

        /// <summary>
        /// Returns the powers of two from 1 up to the maximum. For example, a maximum of 10 gives
        /// 1, 2, 4, 8, and a maximum of 0 gives an empty list.
        /// </summary>
        private static LocalObservableList<uint> GetAvailableAveragingFactors(uint maximalAveragingFactor)
        {
            var availableAveragingFactors = new LocalObservableList<uint>();
            for (uint i = 1; i <= maximalAveragingFactor; i *= 2)
            {
                availableAveragingFactors.Add(i);
            }
            return availableAveragingFactors;
        }

        /// <summary>
        /// Conventional connectors store the mode per UT channel, resolved from this group, instead
        /// of per group identifier.
        /// </summary>
        private TransceiverMode GetTransceiverMode()
        {
            return ConnectorTechnology == Technology.ConventionalUltrasound
                ? _configParams.DataProgramming.GetTransceiverModeUt(
                    Capabilities.ConventionalConnectorCapabilities.GetChannelUTFromGroup(this))
                : _configParams.DataProgramming.GetTransceiverMode(GroupIdentifier);
        }

        private void SetTransceiverMode(TransceiverMode value)
        {
            if (ConnectorTechnology == Technology.ConventionalUltrasound)
            {
                _configParams.DataProgramming.SetTransceiverModeUt(value,
                    Capabilities.ConventionalConnectorCapabilities.GetChannelUTFromGroup(this));
            }
            else
            {
                _configParams.DataProgramming.SetTransceiverMode(GroupIdentifier, value);
            }

            // The limits are recomputed before TransceiverModeChanged fires, so handlers see the
            // updated ray-tracing limit and A-scan scaling.
            UpdatePitchCatchIndexPositionLimitForLegQuantity(value);
            TransceiverModeChanged?.Invoke(this);
        }

        /// <summary>
        /// Every call first resets the A-scan leg scaling to 1 and clears the pitch-catch index
        /// limit. Leaving pitch-catch therefore removes any limit set earlier, and only a
        /// pitch-catch mode sets new ones.
        /// </summary>
        private void UpdatePitchCatchIndexPositionLimitForLegQuantity(TransceiverMode transceiverMode)
        {
            _beamsCollections.SetAScanRangeScalingForLegsDisplay(1);

            var rayTracingAccessor = _beamsCollections.RayTracingAccessor;
            rayTracingAccessor.SetIndexPositionLimitForPitchCatch(null);

            if (IsPitchCatch(transceiverMode))
            {
                double wedgeLength = _beamGenerationParameters.Probe.Wedge.Length;
                var pcProbeAssemblyParameter = FindPitchCatchProbeAssemblyRelatedToGroup();
                // A missing assembly or separation gives 0. The separation is scaled down by 1000
                // before it is summed with the other offsets.
                double probeCenterSeparation = (pcProbeAssemblyParameter?.ProbeCenterSeparation?.Value).GetValueOrDefault() / 1000;
                double probeOffset = (pcProbeAssemblyParameter?.IndexOffset!.Value).GetValueOrDefault();
                double originIndexOffset = _specimen.GetOriginIndexOffsetInMeter();
                double totalIndexOffset = probeOffset + originIndexOffset;
                // The limit is the wedge length plus the offsets plus half the center separation.
                // For example, wedge 0.05, total offset 0.01 and separation 0.04 give 0.05 + 0.01
                // + 0.02 = 0.08.
                double limit = wedgeLength + totalIndexOffset + probeCenterSeparation / 2;
                limit = AdjustPcPaIndexPositionLimitIfNeeded(limit);

                rayTracingAccessor.SetIndexPositionLimitForPitchCatch(limit);
                AdjustAScanWindowRangeIfNeeded(wedgeLength, probeCenterSeparation);
            }
        }

        /// <summary>
        /// Phased-array groups count as pitch-catch whenever the mode is PitchCatch. Conventional
        /// groups count only when they are not TOFD.
        /// </summary>
        private bool IsPitchCatch(TransceiverMode transceiverMode)
        {
            return transceiverMode == Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch &&
                   (GroupTechnology == Technology.PhasedArrayUltrasound || !IsTofd);
        }

        private IProbeAssemblyParameters FindPitchCatchProbeAssemblyRelatedToGroup()
        {
            if (GroupTechnology == Technology.PhasedArrayUltrasound)
            {
                return FindPhasedArrayPitchCatchProbeAssemblyRelatedToGroup();
            }
            return FindConventionalPitchCatchProbeAssemblyRelatedToGroup();
        }

        /// <summary>
        /// For an axial specimen, the flat limit is treated as an arc and replaced by
        /// diameter·sin(limit/diameter). For example, an outer radius of 100 gives diameter 0.2,
        /// and 0.2·sin(0.08/0.2) ≈ 0.0779. Non-axial specimens keep the limit unchanged.
        /// </summary>
        private double AdjustPcPaIndexPositionLimitIfNeeded(double limit)
        {
            if (!_specimen.IsAxial())
            {
                return limit;
            }
            double diameter = 2 * _specimen.GetOuterRadius() / 1000;
            return diameter * Math.Sin(limit / diameter);
        }

        /// <summary>
        /// Only in the Setup state with at least one context, the A-scan range must cover twice the
        /// wedge length plus the separation. For example, a depth range of 60 gives 0.06 against a
        /// minimum of 2·0.05 + 0.04 = 0.14, so the scaling becomes 0.14 / 0.06 ≈ 2.33.
        /// </summary>
        private void AdjustAScanWindowRangeIfNeeded(double wedgeLength, double pcs)
        {
            if (_currentState == State.Setup && _beamsCollections.Contexts.Count > 0)
            {
                double rangeValue = _beamsCollections.AScanWindow.RangeInDepth / 1000;
                double minimalRange = 2 * wedgeLength + pcs;

                if (rangeValue < minimalRange)
                {
                    _beamsCollections.SetAScanRangeScalingForLegsDisplay(minimalRange / rangeValue);
                }
            }
        }

        private RectificationType GetRectificationType()
        {
            return AScanConfiguration.GetRectification(GroupIdentifier);
        }

        /// <summary>
        /// Both scopes batch the rectification write with the gate polarity updates that depend on
        /// it.
        /// </summary>
        private void SetRectificationType(RectificationType value)
        {
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(_dataPipelineScopeableFactory.IsClearable))
            using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
            {
                // The old value is captured before the write because the video filter's state can
                // change with rectification. NotifyIfChanged compares against this snapshot after
                // the read-only flag has been re-notified.
                var isVideoFilterEnabledOldValue = _isVideoFilterEnabled.Value;

                AScanConfiguration.SetRectification(GroupIdentifier, value);

                foreach (var gate in Gates)
                {
                    gate.Value.UpdateSignalPolarity();
                }

                _isVideoFilterEnabled.NotifyReadOnlyPropertyChanged();

                // Sizing, when present, is given the rectification read back through the
                // observable after the write.
                _sizing?.UpdateRectificationType(_rectificationType.Value);
                NotifyIfChanged(isVideoFilterEnabledOldValue, _isVideoFilterEnabled);
            }
        }

        private static IEnumerable<RectificationType> GetAvailableRectificationTypes
        (
            SingleElement.InspectionTechnique inspectionTechnique,
            Minoza.Model.UltrasoundTechnology.Sizing.SizingType sizingType)
        {
            // LAMB inspection allows only RF rectification; any other combination allows all types
            // (the model has no Delta 6 dB sizing, whose types excluded RF).
            if (inspectionTechnique == SingleElement.InspectionTechnique.Tofd)
            {
                return new[] {Minoza.Model.UltrasoundTechnology.RectificationType.NoRectification};
            }
            // Any other technique gets every enum member, ordered by underlying value as
            // Enum.GetValues returns them.
            return Enum.GetValues(typeof(RectificationType)).Cast<RectificationType>();
        }

        private FilterInfo GetFilter()
        {
            return AScanConfiguration.GetVideoFilter(GroupIdentifier);
        }

        private void SetFilter(FilterInfo value)
        {
            AScanConfiguration.SetVideoFilter(GroupIdentifier, value);
        }

        private void SetBeamFormationTypeInLegacy(FormationType beamFormationType)
        {
            _configParams.DataProgramming.SetBeamFormationType(GroupIdentifier, beamFormationType);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the test reads as (phased-array parameters
        /// with a receiver and a formation other than Compound) or (conventional parameters with a
        /// technique other than Standard).
        /// </summary>
        private void UpdateTransceiverModeFromBeamGenerationParameters(ICommonBeamGenerationParameters beamGenerationParameters)
        {
            // Pitch-catch is chosen for phased-array parameters that have a receiver and a
            // formation other than Compound, and for conventional parameters in TOFD or
            // pitch-catch. Every other case falls back to pulse-echo. Both paths go through
            // SetTransceiverMode, so the index limits are recomputed either way.
            if (beamGenerationParameters is IPhasedArrayBeamGenerationParameters paParameters && paParameters.HasReceiver && BeamFormationType.Value != FormationType.Compound
                || beamGenerationParameters is IConventionalBeamGenerationParameters && _inspectionTechniqueValue != SingleElement.InspectionTechnique.Standard)
            {
                SetTransceiverMode(Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch);
            }
            else
            {
                SetTransceiverMode(Minoza.Model.UltrasoundTechnology.TransceiverMode.PulseEcho);
            }
        }

        /// <summary>
        /// Sizing is not updated for TotalFocusingMethod, and nothing happens when no sizing
        /// exists.
        /// </summary>
        private void UpdateAvailableSizingTypesIfNeeded(FormationType formationType)
        {
            if (formationType != FormationType.TotalFocusingMethod)
            {
                _sizing?.UpdateFormationType(formationType);
            }
        }

        /// <summary>
        /// The type is not stored separately. It is read back from the pulser's automatic flag for
        /// the group.
        /// </summary>
        private PulseWidthType GetPulseWidthType()
        {
            return _configParams.DataProgramming.Configuration.Pulser.GetPulseWidthIsAutomatic(GroupIdentifier) ? Minoza.Model.UltrasoundTechnology.PulseWidthType.Auto : Minoza.Model.UltrasoundTechnology.PulseWidthType.Custom;
        }

        /// <summary>
        /// Both branches re-send the current pulse width and change only the flag. Auto raises a
        /// value change on the pulse width so its readers re-query it. Custom raises the change on
        /// the pulse width type instead.
        /// </summary>
        private void SetPulseWidthType(PulseWidthType pulseWidthType)
        {
            if (pulseWidthType == Minoza.Model.UltrasoundTechnology.PulseWidthType.Auto)
            {
                _configParams.DataProgramming.Configuration.Pulser.SetPulseWidth(GroupIdentifier, _pulseWidth.Value, true);
                _pulseWidth.NotifyValuePropertyChanged();
            }
            else
            {
                _configParams.DataProgramming.Configuration.Pulser.SetPulseWidth(GroupIdentifier, _pulseWidth.Value, false);
                _pulseWidthType.NotifyValuePropertyChanged();
            }
        }
    }
}
