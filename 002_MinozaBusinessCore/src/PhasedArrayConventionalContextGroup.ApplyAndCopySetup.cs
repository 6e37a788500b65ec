/*
 * Applies a saved group setup, or copies another group's live configuration, into this
 * phased-array or conventional group, and provides helpers for pipeline configuration, context
 * lookup and reference gain. ApplySetup and CopyConfigurationFrom follow the same frame: raise
 * _isApplyingSetup, disable state constraints, open a pipeline configuration scope and suppress
 * events, then push values in a fixed order before re-enabling events. In that order, wave type
 * and velocity come before the beams, and the sizing type comes before the per-context sizing
 * curves that depend on it. After ApplySetup, TCG or DAC calibration is cleared when the curves
 * the contexts actually hold differ from the setup's curves. CreatePipelineConfiguration combines
 * per-context beam configuration, wedge delay, velocity and probe offsets into the configuration
 * cached by UpdatePipelineConfiguration.
 */
using System;
using System.Linq;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Calibration;
using Minoza.BusinessCore.Volumetry;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Filter;
using Minoza.Model.Inspection;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Point = FoundationCLI.Geometry3D.Point;
using ModelSizingType = Minoza.Model.UltrasoundTechnology.Sizing.SizingType;
using ModelRectificationType = Minoza.Model.UltrasoundTechnology.RectificationType;
using ModelInspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using SetupPulseWidthType = Minoza.BusinessCore.Setup.Enums.PulseWidthType;
using Minoza.BusinessCore.Programming.StateConstraints;

// ReSharper disable PossibleUnintendedReferenceComparison

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup
    {
        /// <summary>
        /// Rebuilds the whole group from newSetup inside one constraint-free, event-free pass and
        /// ends by caching a fresh pipeline configuration.
        /// </summary>
        public void ApplySetup(ContextGroupSetup newSetup, InspectionType inspectionType)
        {
            // The flag is raised before validation, so a validation failure still reaches the
            // finally block that lowers it.
            _isApplyingSetup = true;
            try
            {

            // Validation runs before any value is touched, so a rejected setup leaves the group as
            // it was.
            ValidateNewAppliedSetup(newSetup);
            
            // Inside these scopes, values are assigned one by one with constraints disabled, so an
            // intermediate combination does not have to satisfy cross-parameter rules.
            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
                {
                    // Events stay suppressed until EnableAllEvents near the end of the scope, so
                    // listeners do not see the half-applied intermediate states.
                    DisableAllEvents();

                    _configParams.DataProgramming.SetGroupConnectorRelation(GroupIdentifier, ProbeAssemblyIdentifier);
                    // The technique is reset here and set again from the setup by
                    // ApplyInspectionTechnique after the sizing and filter values are in place.
                    ResetInspectionTechnique();

                    // Wave type and velocity are set before the beam branch, so beams are
                    // configured with the setup's values.
                    SetWaveTypeWithoutChoiceValue(SetupEnumsConverter.Convert(newSetup.WaveType), false);
                    Velocity.TotalVelocity.Value = newSetup.SoundVelocity;

                    // A custom beam setup takes precedence over the technology; phased-array
                    // technology uses the calculated PA beams, and any other technology falls to
                    // the conventional path.
                    if (newSetup.CustomBeamSetup != null)
                    {
                        ConfigureCustomBeamWithSetup(newSetup, _configParams.DataProgramming.Capabilities);
                    }
                    else if (newSetup.GroupTechnology == SetupEnumsConverter.Convert(Technology.PhasedArrayUltrasound))
                    {
                        ConfigurePhasedArrayBeamWithSetup(newSetup, _configParams.DataProgramming.Capabilities);
                    }
                    else
                    {
                        ConfigureConventionalBeamWithSetup(newSetup);
                    }

                    // Only an explicit value of 0 synchronizes the A-scan on crossing of gate 0;
                    // null or any other value, for example 1, uses the main bang.
                    if (newSetup.AScanSynchronization != null && newSetup.AScanSynchronization == 0)
                        _aScanSynchronizationSource.SetValue(SynchronizationSource.CreateGate(0, GateEventType.Crossing));
                    else
                        _aScanSynchronizationSource.SetValue(SynchronizationSource.CreateMainBang());

                    // The start limits are refreshed after the synchronization source changes and
                    // before ApplyAscanWindowSetup sets the window itself.
                    _beamsCollections.AScanWindow.UpdateAScanStartLimits();

                    // Conventional groups keep their wedge delay untouched;
                    // CreatePipelineConfiguration likewise treats their wedge delay as zero.
                    if (newSetup.GroupTechnology != SetupEnumsConverter.Convert(Technology.ConventionalUltrasound))
                    {
                        _wedgeDelay.SetValue(newSetup.WedgeDelay);
                    }

                    _referenceAmplitude.SetValue(newSetup.ReferenceAmplitude);
                    _rectificationType.SetValue(SetupEnumsConverter.Convert(newSetup.RectificationType));
                    _transceiverMode.SetValue(SetupEnumsConverter.Convert(newSetup.TransceiverMode));
                    // The sizing type must be set before the context setups, which are applied
                    // with the resulting Sizing.SizingType.Value.
                    _sizing.SetSizingType(SetupEnumsConverter.Convert(newSetup.SizingType));

                    _beamsCollections.ApplyContextSetups(newSetup.ContextSetups, Sizing.SizingType.Value);
                    _groupGain.ApplySetup(newSetup);

                    ApplyAscanWindowSetup(newSetup);

                    // The last argument is true only when the setup's pulse width type is Auto, so
                    // one call sets both the width and the auto/manual mode.
                    _configParams.DataProgramming.Configuration.Pulser.SetPulseWidth(GroupIdentifier,
                        newSetup.PulseWidth, newSetup.PulseWidthType == SetupPulseWidthType.Auto);
                    //Somehow pulse width notification is behind a boolean in the setPulseWidth function
                    _pulseWidth.NotifyValuePropertyChanged();
                    // The type is notified as well, because the same SetPulseWidth call decides
                    // whether the width is automatic.
                    _pulseWidthType.NotifyValuePropertyChanged();

                    _rejectionLevel.SetValue(newSetup.RejectionLevel);
                    _isVideoFilterEnabled.SetValue(newSetup.IsVideoFilterEnabled);
                    // The smoothing frequency is a plain field taken as stored, whereas
                    // CopyConfigurationFrom recalculates it.
                    _videoSmoothingFilterFrequency = newSetup.SmoothingFilter;
                    _averagingFactor.SetValue(newSetup.AveragingFactor);

                    // When the filter is limited and the requested one is not offered, the first
                    // available filter is used. The adjustment is reported with the requested and
                    // applied values. For example, a setup filter missing from AvailableValues
                    // yields AvailableValues.First() plus NotifyValueAdjusted(requested, applied).
                    var filterInfo = ConversionUtils.ConvertFilterInfoSetup(newSetup.Filter);
                    if(_filter.IsUnlimited || Filter.AvailableValues.Contains(filterInfo))
                    {
                        _filter.SetValue(filterInfo);
                    }
                    else
                    {
                        _filter.SetValue(Filter.AvailableValues.First());
                        _filter.NotifyValueAdjusted(filterInfo, Filter.Value);
                    }

                    _sizing.InternalCompliance.ApplySetup(newSetup.ComplianceSetup);

                    ApplyInspectionTechnique(newSetup);
                    
                    // A missing calibration state is replaced by a default CalibrationStateSetup,
                    // so DGS info always receives a DGS setup object.
                    _dgsInfo.ApplySetup((newSetup.CalibrationState ?? new CalibrationStateSetup()).DistanceGainSizingSetup);
                    _mergedBScanWindow.ApplySetup(newSetup.MergedBScanWindow, inspectionType);

                    // The null-conditional call skips calibration when this group has no internal
                    // calibration state.
                    CalibrationStateInternal?.ApplySetup(newSetup.CalibrationState ?? new CalibrationStateSetup());
                    // This runs after every value and context curve is applied, so it compares the
                    // setup's curves with what the contexts really hold after any limiting.
                    ClearCalibrationStateIfSetupNotApplied(newSetup);
                    
                    // DGS factors are recalculated from the DGS info and calibration just applied;
                    // S-scan DGS correction then follows the DGS-calibrated flag.
                    RecalculateDgsFactors();
                    ApplySscanDgsCorrection = CalibrationState.DistanceGainSizingCalibrated.Value;


                    // The pipeline configuration is rebuilt while still inside the scopes, after
                    // all values are final and before events are re-enabled.
                    UpdatePipelineConfiguration();
                    EnableAllEvents();
                }
            }
            }
            finally
            {
                // The flag is reset on normal completion and when an exception is thrown inside the scopes.
                _isApplyingSetup = false;
            }
        }

        /// <summary>
        /// Configures the A-scan window for TOFD first, then hands each context the probe center
        /// separation expressed in time.
        /// </summary>
        public void UpdateTofdDefaultParameters()
        {
            AScanWindow.ConfigureForTofd(this);

            var contextResults = GetConventionalProbeCenterSeparationInTime();

            _beamsCollections.UpdateTofd(contextResults);
        }

        /// <summary>
        /// Describes the A-scan sample range: the maximum is always short.MaxValue, and the minimum
        /// is short.MinValue only without rectification; any rectification gives 0, since rectified
        /// samples are not negative.
        /// </summary>
        private AscanSampleInformation GetAscanSampleInformation(RectificationType rectificationType)
        {
            var ascanSampleInformation = new AscanSampleInformation
            {
                AscanTimeResolution = DeviceCapabilities.AscanTimeResolution,
                AscanAmplitudeSampleMax = short.MaxValue,
                AscanAmplitudeSampleMin = rectificationType == ModelRectificationType.NoRectification ? short.MinValue : (short) 0,
            };
            return ascanSampleInformation;
        }

        //If setup got filtered/limited by config param, clear calibration state properties that shouldn't counts.
        private void ClearCalibrationStateIfSetupNotApplied(ContextGroupSetup expectedAppliedGroupSetup)
        {
            // TCG and DAC have curves to verify; None and DGS have nothing to compare; any other
            // sizing type throws NotSupportedException.
            switch (_sizing.SizingType.Value)
            {
                case ModelSizingType.TimeCorrectedGain:
                    ClearTcgCalibrationStateIfSetupNotApplied(expectedAppliedGroupSetup);
                    break;
                case ModelSizingType.DistanceAttenuationCorrection:
                    ClearDacCalibrationStateIfSetupNotApplied(expectedAppliedGroupSetup);
                    break;
                case ModelSizingType.None:
                case ModelSizingType.DistanceGainSizing:
                    break;
                default:
                    throw new NotSupportedException($"Invalid or unsupported sizing type {_sizing.SizingType.Value}.");
            }
        }

        private void ClearTcgCalibrationStateIfSetupNotApplied(ContextGroupSetup expectedAppliedGroupSetup)
        {
            // Contexts are looked up by each setup's ID. The first context whose extracted TCG
            // curve differs clears the whole TCG calibration and stops the loop, so one mismatch
            // is enough.
            foreach (var expectedAppliedContextSetup in expectedAppliedGroupSetup.ContextSetups)
            {
                var actualAppliedSizingCurveSetup = _beamsCollections.Contexts[expectedAppliedContextSetup.ID].ExtractTcgSetup();
                if (!AreSizingCurveSetupsEqual(expectedAppliedContextSetup.SizingCurve, actualAppliedSizingCurveSetup))
                {
                    CalibrationStateInternal.ClearTimeCorrectedGainCalibration();
                    return;
                }
            }
        }

        // analyzer disable once ParameterHidesMember high - isn't confusing in this context
        private static bool AreSizingCurveSetupsEqual(SizingCurveSetup curveSetup1, SizingCurveSetup curveSetup2)
        {
            // Two curves match only with the same section index and the same points in the same
            // order; the same points in another order count as different.
            return curveSetup1.SectionIndex == curveSetup2.SectionIndex && curveSetup1.Points.SequenceEqual(curveSetup2.Points);
        }

        /// <summary>
        /// Same pattern as the TCG check, but it reads the editable DAC curve and compares through
        /// SizingCurveSetup.Equals rather than AreSizingCurveSetupsEqual.
        /// </summary>
        private void ClearDacCalibrationStateIfSetupNotApplied(ContextGroupSetup expectedAppliedGroupSetup)
        {
            foreach (var expectedAppliedContextSetup in expectedAppliedGroupSetup.ContextSetups)
            {
                var actualAppliedSizingCurveSetup = _beamsCollections.Contexts[expectedAppliedContextSetup.ID].EditableDacCurve.ExtractSetup();
                if (!expectedAppliedContextSetup.SizingCurve.Equals(actualAppliedSizingCurveSetup))
                {
                    CalibrationStateInternal.ClearDistanceAttenuationCorrectionCalibration();
                    return;
                }
            }
        }

        /// <summary>
        /// Copy the configuration of another group for the initialization of group specific setup
        /// </summary>
        /// <param name="otherGroup">Group where we want to copy the configuration for the parameters</param>
        /// <param name="connectorFirstPulsingElement">
        /// Offset from which the group will start to count the elements (starting element).
        /// </param>
        /// <param name="connectorFirstReceivingElement">
        /// Offset from which the group will start to count the elements (ending element).
        /// </param>
        public void CopyConfigurationFrom(PhasedArrayConventionalContextGroup otherGroup,
            uint connectorFirstPulsingElement, uint connectorFirstReceivingElement)
        {
            // Mirrors ApplySetup, but every value is read from otherGroup's current state instead
            // of a stored setup.
            _isApplyingSetup = true;

            using (StateConstraintUtility.DisableConstraintsScope(_configParams))
            {
                using (_pipelineConfigScopeGenerator.GetScopeFromAccessor())
                {
                    DisableAllEvents();

                    // The other group's private wave type choice is read directly rather than
                    // going through a public wrapper.
                    _waveTypeChoice.SetValue(otherGroup._waveTypeChoice.Value);
                    Velocity.TotalVelocity.Value = otherGroup.Velocity.TotalVelocity.Value;
                    _inspectionTechnique.SetValue(otherGroup.InspectionTechnique.Value);

                    // Beam parameters are derived from the other group's, then shifted to this
                    // group's connector elements before any beam is calculated.
                    var beamGenerationParameters = _groupBeamParametersFactory.CreateCopyOf(otherGroup.BeamGenerationParameters);

                    MoveBeamsAccordingToElementOffsets(
                        connectorFirstPulsingElement, connectorFirstReceivingElement, beamGenerationParameters);

                    // For custom formation, the other group's applied law configuration is cloned
                    // under this group's identifier instead of recalculating delays; other
                    // formations calculate delays and configure the beams.
                    if (beamGenerationParameters.BeamFormationType == FormationType.Custom)
                    {
                        var otherConfigLaw = _configParams.DataProgramming.Configuration.GetAppliedLawsConfiguration(
                            otherGroup.GroupIdentifier);
                        var newGroupLaw = otherConfigLaw.CloneForGroup(GroupIdentifier);

                        Configure(newGroupLaw);
                    }
                    else
                    {
                        CalculateAndConfigureBeams(beamGenerationParameters, calculateDelays: true,
                            configure: true);
                    }

                    // As in ApplySetup, the wedge delay is copied only for non-conventional
                    // groups.
                    if (GroupTechnology != Technology.ConventionalUltrasound)
                    {
                        _wedgeDelay.SetValue(otherGroup.WedgeDelay.Value);
                    }

                    _referenceAmplitude.SetValue(otherGroup.ReferenceAmplitude.Value);
                    _rectificationType.SetValue(otherGroup.RectificationType.Value);

                    // The sizing type is set first because context setups are extracted and
                    // applied with _sizing.SizingType.Value.
                    _sizing.SetSizingType(otherGroup.Sizing.SizingType.Value);
                    _sizing.SelectedSizingPointIndex.Value = otherGroup.Sizing.SelectedSizingPointIndex.Value;

                    var contextSetups = otherGroup.Contexts.Cast<Context>()
                                                  .Select(c => c.ExtractSetup(_sizing.SizingType.Value)).ToList();
                    _beamsCollections.ApplyContextSetups(contextSetups, _sizing.SizingType.Value);

                    // Contexts are paired by index, so otherGroup must have at least ContextsCount
                    // contexts.
                    for (uint i = 0; i < ContextsCount; i++)
                    {
                        var context = _beamsCollections.Contexts[i];
                        var sourceContext = otherGroup.Contexts[(int)i];

                        context.SetDgsFactors(sourceContext.DgsInfo);
                    }

                    // Delta Vt is set before the gains. The acquisition gain is written through
                    // its BoundedValue cast, and the reference-gain flag is set before the
                    // reference gain value.
                    GroupGain.SetDeltaVt(otherGroup.DgsInfo.DeltaVt);

                    ((BoundedValue<double>)GroupGain.AcquisitionGain).SetValue(otherGroup.GroupGain.AcquisitionGain.Value);
                    GroupGain.SetHasAReferenceGain(otherGroup.GroupGain.HasAReferenceGain.Value);
                    GroupGain.SetReferenceGain(otherGroup.GroupGain.ReferenceGain.Value);

                    _transceiverMode.SetValue(otherGroup.TransceiverMode.Value);

                    // The A-scan window is copied in the time domain together with the scale
                    // factor.
                    _beamsCollections.AScanWindow.SetInTime(otherGroup.AScanWindow.StartInTime.Value,
                                                            otherGroup.AScanWindow.RangeInTime.Value,
                                                            otherGroup.AScanWindow.ScaleFactor);

                    _pulseWidth.SetValue(otherGroup.PulseWidth.Value);
                    _pulseWidthType.SetValue(otherGroup.PulseWidthType.Value);
                    _pulserFrequency.SetValue(otherGroup.PulserFrequency.Value);
                    _rejectionLevel.SetValue(otherGroup.RejectionLevel.Value);

                    _isVideoFilterEnabled.SetValue(otherGroup.IsVideoFilterEnabled.Value);
                    // The smoothing frequency is recalculated from this group's state rather than
                    // copied.
                    _videoSmoothingFilterFrequency = CalculateVideoSmoothingFilter();

                    _averagingFactor.SetValue(otherGroup.AveragingFactor.Value);
                    _aScanSynchronizationSource.SetValue(otherGroup.AScanSynchronization.Value);

                    _filter.SetValue(otherGroup.Filter.Value);

                    // Compliance is copied as an extract-then-apply round trip of the other
                    // group's setup.
                    _sizing.InternalCompliance.ApplySetup(otherGroup._sizing.InternalCompliance.ExtractSetup());

                    // if the other group isn't CalibrationState so clear their.
                    CalibrationStateInternal?.ApplySetup((otherGroup.CalibrationState as CalibrationState)?.ExtractSetup()
                        ?? new CalibrationStateSetup());

                    // DGS group info is rebuilt from the other group's four values instead of
                    // going through ApplySetup.
                    _dgsInfo = new DGSGroupInfo(
                        otherGroup._dgsInfo.ReflectorType,
                        otherGroup._dgsInfo.ReflectorDiameter,
                        otherGroup._dgsInfo.DeltaVt,
                        otherGroup._dgsInfo.RegistrationLevel);

                    // Unlike ApplySetup, events are re-enabled before the S-scan factors are
                    // updated, and the pipeline configuration is not refreshed in this method.
                    EnableAllEvents();

                    UpdateSscanFactors();
                    ApplySscanDgsCorrection = otherGroup.ApplySscanDgsCorrection;
                }
            }

            // The flag is lowered only after both scopes are left.
            _isApplyingSetup = false;
        }

        /// <summary>
        /// Only phased-array groups whose parameters expose configurable scan elements get new
        /// first pulsing and receiving elements; every other case returns without change.
        /// </summary>
        private void MoveBeamsAccordingToElementOffsets(
            uint connectorFirstPulsingElement, uint connectorFirstReceivingElement,
            ICommonBeamGenerationParameters beamParameters)
        {
            // conventional probe: nothing to do
            if (GroupTechnology != Technology.PhasedArrayUltrasound)
                return;

            var elementConfiguration =
                (beamParameters as IConfigurablePhasedArrayBeamGenerationParameters)?.ScanElements;
            if (elementConfiguration == null)
                return;

            elementConfiguration.SetConnectorFirstPulsingElement(connectorFirstPulsingElement);
            elementConfiguration.SetConnectorFirstReceivingElement(connectorFirstReceivingElement);
        }

        /// <summary>
        /// Resets the probe default positions for current probe probe. (when it is a PA or a Conventional Single) - like
        /// IndexOffset/ScanOffset/SkewAngle.
        /// uses in the "Definition" step of the configuration setup flow.
        /// </summary>
        public void ResetProbePositionings()
        {
            // Positioning is looked up for the pulser side only (the false argument); when none is
            // found, nothing is reset.
            if (_groupBeamParametersFactory.Mechanical.TryGetProbePositioning
                (ProbeAssemblyIdentifier, false, out var probePositioning))
            {
                AdjustProbePositioningToDefaultBoundaries(probePositioning);
            }
        }

        /// <summary>
        /// Finds the <see cref="IConventionalProbeAssemblyParameters"/> related to the current group
        /// </summary>
        /// <returns>Returns the <see cref="IConventionalProbeAssemblyParameters"/> related to the current group</returns>
        public virtual IConventionalProbeAssemblyParameters FindConventionalPitchCatchProbeAssemblyRelatedToGroup()
        {
            // Returns null when the mechanical provider is not the concrete Mechanical type.
            return (_groupBeamParametersFactory.Mechanical as Mechanical.Mechanical)
               ?.FindConventionalProbeAssemblyRelatedToGroup(this);
        }

        /// <summary>
        /// Returns null when no phased-array probe assembly matches ProbeAssemblyIdentifier.
        /// </summary>
        private IProbeAssemblyParameters FindPhasedArrayPitchCatchProbeAssemblyRelatedToGroup()
        {
            // from the probe assembly identifier, we find the probe assembly
            return _groupBeamParametersFactory.Mechanical
                .GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier)?.ProbeAssemblyParameters;
        }

        private void UpdatePipelineConfiguration()
        {
            // Caches the result so the current configuration does not have to be rebuilt on each
            // read.
            _currentPipelineConfiguration = CreatePipelineConfiguration();
        }

        public PhasedArrayConfiguration CreatePipelineConfiguration()
        {
            // Beam configuration is built per context index and passed whole to the positions
            // configuration below.
            var beamConfigPerContextIndex = _beamsCollections.CreateBeamConfigurationForEachContext();

            // in case of switch between pitch to conventional
            _groupBeamParametersFactory.Mechanical.TryGetProbePositioning(
                ProbeAssemblyIdentifier, ofReceiver: false, out var probePositioning);

            // The stored wedge delay is in microseconds and the positions add it to the beams'
            // delays in seconds; for example 5 µs becomes 5e-6 s. Conventional groups use zero.
            var wedgeDelaySeconds = UnitUtils.Convert(
                GroupTechnology == Technology.ConventionalUltrasound ? 0 : _configParams.DataProgramming.GetWedgeDelay(GroupIdentifier),
                UnitType.Microsecond,
                UnitType.Second);
            // The total velocity is used for both the specimen and the wedge.
            var totalVelocityMetersPerSecond = _velocity.TotalVelocity.Value;
            var velocities = new Velocities
            {
                Specimen = totalVelocityMetersPerSecond,
                Wedge = totalVelocityMetersPerSecond,
            };

            // Probe offsets become the wedge front face offset; a probe without positioning gets
            // the zero point.
            var positionsToUse = new PositionsConfiguration (wedgeDelaySeconds, 90d,  velocities, beamConfigPerContextIndex)
            {
                WedgeFrontFaceOffset = GetWedgeFrontFaceOffsetPositioning(probePositioning)
               
            };

            var phasedArrayConfig = new PhasedArrayConfiguration(positionsToUse);
            phasedArrayConfig.Specimen = _specimen;
            return phasedArrayConfig;
        }
        
        private static Point GetWedgeFrontFaceOffsetPositioning(IProbePositioning probePositioning)
        {
            // With no positioning, the origin point is returned.
            if (probePositioning == null)
            {
                return new Point();
            }
            // Scan offset becomes X and index offset becomes Y, both in millimetres, and Z is
            // zero; for example, a scan offset of 1 inch gives X = 25.4.
            var xOffset = UnitUtils.Convert(
                probePositioning.ScanOffset.Value,
                probePositioning.ScanOffset.Unit,
                UnitType.Millimeter);

            var yOffset = UnitUtils.Convert(
                probePositioning.IndexOffset.Value,
                probePositioning.IndexOffset.Unit,
                UnitType.Millimeter);

            return new Point(xOffset, yOffset,0);
        }

        /// <summary>
        /// Returns the index of the beam whose refracted angle is closest to refractedAngle. For
        /// example, beams at 40, 45 and 50 with 47 requested give differences 7, 2 and 3, so the
        /// result is 1.
        /// </summary>
        public int GetContextID(double refractedAngle)
        {
            var beams = BeamFormation.Beams.ToList();

            // for each beam - find the minimal difference between the refracted angle
            var minDiff = double.MaxValue;
            var minIndex = 0;

            for (int i = 0; i < beams.Count; i++)
            {
                var diff = Math.Abs(beams[i].RefractedAngle - refractedAngle);

                // The strict comparison keeps the first index on ties; 47.5 against 40, 45 and 50
                // gives 2.5 twice and returns 1. An empty beam list returns 0.
                if (diff < minDiff)
                {
                    minDiff = diff;
                    minIndex = i;
                }
            }

            return minIndex;
        }

        /// <summary>
        /// Update the legacy contextGroupType used by DataLayer with the appropriate value.
        /// </summary>
        public void UpdateLegacyGroupType()
        {
            var connectorType = ConnectorTechnology;
            var groupType = GroupTechnology;
            var currentConnectorType = _configParams.DataProgramming.GetConnectorType(GroupIdentifier);
            var currentGroupType = _configParams.DataProgramming.GetGroupType(GroupIdentifier);

            // The data programming layer is written only when either type actually changed.
            if (connectorType != currentConnectorType || groupType != currentGroupType)
            {
                _configParams.DataProgramming.SetConnectorAndGroupTypes(GroupIdentifier, connectorType, groupType);
            }
        }

        /// <summary>
        /// Return the last element use for the given group
        /// </summary>
        /// <returns>Return the last element use for the given group</returns>
        public int GetLastElementUsed()
        {
            // Falls back to 64 when the beam parameters are not phased-array parameters.
            return (BeamGenerationParameters as IPhasedArrayBeamGenerationParameters)?.LastUsedElement ?? 64;
        }

        public void SetToReferenceAmplitude(double currentAmplitude)
        {
            // The gain needed to bring currentAmplitude to the reference amplitude, starting from
            // the acquisition gain, becomes the new total gain.
            var newGainValue = Decibel.CalculateNewGainToTargetAmplitude(GroupGain.AcquisitionGain.Value, currentAmplitude, ReferenceAmplitude.Value);

            GroupGain.TotalGain.Value = newGainValue;
        }

        public void SetToReferenceAmplitude(double currentAmplitude, uint contextId)
        {
            var newGainValue = Decibel.CalculateNewGainToTargetAmplitude(GroupGain.AcquisitionGain.Value, currentAmplitude, ReferenceAmplitude.Value);

            // Only this context's offset changes: it is the new gain minus the acquisition gain,
            // so acquisition 20 dB and a computed 26 dB give an offset of 6 dB.
            _beamsCollections.Contexts[contextId].GainOffset.Value = newGainValue - GroupGain.AcquisitionGain.Value;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Initialisation of interpolation default Value
        /// </summary>
        public void InitializeDefaultInterpolation()
        {
            // Interpolation starts enabled for every technique except TOFD.
            InterpolationEnabled = InspectionTechnique.Value != ModelInspectionTechnique.Tofd;
        }

        public void UpdateBeamFormationPositioningProvider()
        {
            _angleCorrectedBeamFormationPositioningProvider.UpdateCache();
        }

        public void CalculateAndConfigureBeams(
            ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays)
        {
            // This overload always configures the calculated beams.
            CalculateAndConfigureBeams(
                beamGenerationParameters, calculateDelays, configure: true);
        }

        public void ConfigureBeamFormation(FormationType formationType)
        {
            // For custom formation, a default law is created from fresh custom parameters, with
            // the connector's first pulsing and receiving elements each passed decremented by one.
            if (formationType == FormationType.Custom)
            {
                var customParams = _groupBeamParametersFactory.CreateCustomBeamGenerationParameters();

                var law = LawFileConverter.CreateDefaultLawsConfiguration(
                    GroupIdentifier, customParams.Probe, customParams.ScanElements.ConnectorFirstPulsingElement - 1, customParams.ScanElements.ConnectorFirstReceivingElement - 1);

                Configure(law);
            }
            else
            {
                // The law file is cleared before the PA beams for the chosen formation are
                // calculated and configured.
                LawFile = null;

                var beamParameters = _groupBeamParametersFactory.CreatePaBeamGenerationParameters(formationType);
                CalculateAndConfigureBeams(beamParameters, calculateDelays: true);
            }
        }

        public IDistanceAmplitudeCorrectionEditor CreateDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter)
        {
            // The editable and read-only editors both report DAC changes to
            // CalibrationStateInternal and pass no point-moved reporter; they differ only in
            // isReadOnly.
            return CreateDacEditor(modelGroup, contextIndex, timeToPositionConverter, amplitudeRatioToAmplitudeConverter,
                                   CalibrationStateInternal, null, isReadOnly: false);
        }

        public IDistanceAmplitudeCorrectionEditor CreateReadOnlyDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter)
        {
            return CreateDacEditor(modelGroup, contextIndex, timeToPositionConverter, amplitudeRatioToAmplitudeConverter,
                                   CalibrationStateInternal, null, isReadOnly: true);
        }

        public IDistanceAmplitudeCorrectionEditor CreateDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            IDacChangedReporter dacChangedReporter, IPointMovedReporter pointMovedReporter)
        {
            // This overload lets the caller supply both reporters for an editable editor.
            return CreateDacEditor(modelGroup, contextIndex, timeToPositionConverter, amplitudeRatioToAmplitudeConverter,
                                   dacChangedReporter, pointMovedReporter, isReadOnly: false);
        }
    }
}
