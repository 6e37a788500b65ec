/*
 * Creates DAC calibration objects, applies DGS calibration results to this group's contexts, and
 * reconfigures beams when the probe, inspection type, setup or specimen changes. A DGS calibration
 * writes per-context info and a curve, redistributes gain between the group reference and the
 * context offsets, and records group-level reflector data in _dgsInfo. S-scan amplification
 * factors are built from that per-context info as one flat array, one block per context, and are
 * sent to the notifier only after a length check. Probe-positioning and inspection-type changes go
 * through UpdateConfiguration or the beams collection's context inversion handler. That handler is
 * given beam recalculation as a callback. Setup-driven methods first replace the beam generation
 * parameters, then either recalculate the beams or configure them from the setup's own delays.
 */
namespace Minoza.BusinessCore
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using BaseUtil.Net;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;
    using HFocalLawCalculatorCLI;
    using Minoza.BusinessCore.Calibration;
    using Minoza.BusinessCore.Calibration.Dac;
    using Minoza.BusinessCore.Calibration.Dgs;
    using Minoza.BusinessCore.Calibration.WedgeProfiler;
    using Minoza.BusinessCore.FocalLaws;
    using IBeamPositioning = Minoza.BusinessCore.FocalLaws.IBeamPositioning;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Pipeline.Configuration;
    using Minoza.BusinessCore.PhasedArray;
    using Minoza.BusinessCore.Programming;
    using Minoza.BusinessCore.Setup;
    using Minoza.BusinessCore.Setup.Enums;
    using Minoza.BusinessCore.Setup.Outputs;
    using Minoza.BusinessCore.Specimen;
    using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
    using Minoza.Model;
    using Minoza.Model.Data;
    using Minoza.Model.Display;
    using Minoza.Model.Filter;
    using Minoza.Model.UltrasoundTechnology;
    using Technology = Minoza.Model.UltrasoundTechnology.Technology;
    using WaveType = Minoza.Model.UltrasoundTechnology.WaveType;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
    using DistanceGainSizingReflectorType = Minoza.Model.UltrasoundTechnology.Sizing.Dgs.DistanceGainSizingReflectorType;

    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup
    {
        #region Dac

        /// <summary>
        /// Builds the DAC editor for one context, passing this group and its setup-changed raiser
        /// along with the capabilities chosen by technology.
        /// </summary>
        private IDistanceAmplitudeCorrectionEditor CreateDacEditor(IGroup modelGroup, int contextIndex, IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter, IDacChangedReporter dacChangedReporter, IPointMovedReporter pointMovedReporter, bool isReadOnly)
        {
            // Any connector technology other than ConventionalUltrasound takes the phased-array
            // capabilities, and only the first TCG capability entry is used.
            ITimeCorrectedGainCapabilities capabilities = (this.ConnectorTechnology != Technology.ConventionalUltrasound) ? this.DeviceCapabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities[0] : this.DeviceCapabilities.ConventionalCapabilities.TimeCorrectedGainCapabilities[0];
            return new DistanceAmplitudeCorrectionEditor(modelGroup, this, contextIndex, capabilities, timeToPositionConverter, amplitudeRatioToAmplitudeConverter, this._setupChangedEventRaiser, isReadOnly, dacChangedReporter, pointMovedReporter);
        }

        /// <summary>
        /// Unlike the other two factories, the manual calibration gets no TCG capabilities and no
        /// setup-changed raiser; it gets a context selector instead.
        /// </summary>
        public IManualDacCalibration CreateManualDacCalibration(
            IGroup modelGroup, 
            int contextIndex, 
            IUnitConverter<double> timeToPositionConverter, 
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode,
            IContextSelector calibrationContextSelector)
        {
            return new ManualDacCalibration(modelGroup, this, contextIndex, timeToPositionConverter, amplitudeRatioToAmplitudeConverter, percentageMode, calibrationContextSelector);
        }

        /// <summary>
        /// Chooses capabilities by the same rule as CreateDacEditor, then builds the calibration
        /// with the envelope grabber and the unit system.
        /// </summary>
        public IDacCalibration CreateDacCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter, double percentageMode, UnitSystem unitSystem)
        {
            ITimeCorrectedGainCapabilities capabilities = (this.ConnectorTechnology != Technology.ConventionalUltrasound) ? this.DeviceCapabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities[0] : this.DeviceCapabilities.ConventionalCapabilities.TimeCorrectedGainCapabilities[0];
            return new DacCalibration(this, envelopeGrabber, timeToPositionConverter, amplitudeRatioToAmplitudeConverter, this._setupChangedEventRaiser, capabilities, percentageMode, unitSystem);
        }
        #endregion

        #region Dgs

        /// <summary>
        /// An out-of-range context index is ignored without error; the index is unsigned, so it
        /// cannot be negative. The context info and curve are written first, then the gain is
        /// redistributed, then the group-level DGS info is replaced.
        /// </summary>
        public void ConfigureDistanceSizingCalibration(DistanceGainSizingInput input, double gainUsedForCalibration, IDistanceGainSizingOutput distanceGainSizingOutput, uint contextIndex)
        {
            if (contextIndex >= this._beamsCollections.Contexts.Count)
            {
                return;
            }

            var context = this._beamsCollections.Contexts[contextIndex];
            SetContextDgsInfo(context, input, gainUsedForCalibration, distanceGainSizingOutput);
            this.ApplyGainFromDgs(context, distanceGainSizingOutput.NewGain);
            this.SetDgsCalibrated(input);
        }

        /// <summary>
        /// Converts the output curve to amplification factors for this context and stores them
        /// together with the input measurements and the computed sensitivities. The curve is then
        /// swapped in with the same Y correction.
        /// </summary>
        private static void SetContextDgsInfo(Context context, DistanceGainSizingInput input, double gainUsedForCalibration, IDistanceGainSizingOutput distanceGainSizingOutput)
        {
            // The curve is materialised into a list because GetAmplificationFactors needs the
            // points; FullPathTimeCurve is enumerated again for the swap below.
            var points = distanceGainSizingOutput.FullPathTimeCurve().ToList();
            var correction = distanceGainSizingOutput.YCorrection;
            var amplificationFactors = context.GetAmplificationFactors(points, correction);

            var contextInfo = new DGSContextInfo(
                input.CalibrationBlockAttenuationIndBPerMeter,
                input.SpecimenAttenuationIndBPerMeter,
                input.DeltaVkIndB,
                input.EchoAmplitudeInPercent,
                input.EchoFullPathPositionInSecond,
                gainUsedForCalibration,
                distanceGainSizingOutput.CalibrationBlockSensitivityAtNearFieldIndB,
                distanceGainSizingOutput.DeltaVIndB,
                distanceGainSizingOutput.EffectiveRegistrationLevelRatio,
                distanceGainSizingOutput.SensitivityAtActualDepthOnSpecimenIndB,
                distanceGainSizingOutput.SensitivityIndB,
                distanceGainSizingOutput.SpecimenEffectiveAttenuationIndBPerMeter,
                distanceGainSizingOutput.SpecimenNearFieldInMeter,
                distanceGainSizingOutput.SpecimenWedgeEquivalentHalfPathInMeter,
                amplificationFactors);

            context.SetDgsInfo(contextInfo);
            context.SwapDistanceGainSizingCurve(distanceGainSizingOutput.FullPathTimeCurve(), distanceGainSizingOutput.YCorrection);
        }

        private void SetDgsCalibrated(DistanceGainSizingInput input)
        {
            // Group-level info is rebuilt entirely from the input, so any DeltaVt stored earlier
            // by SetDeltaVt is not kept here.
            this._dgsInfo = new DGSGroupInfo(
                input.ReflectorType,
                input.ReflectorDiameterInMeter,
                input.DeltaVIndB,
                input.RegistrationLevelInMeter);
        }

        /// <summary>
        /// Sets the gain so the calibrated context ends at newGain without lowering the other
        /// contexts. With one context, newGain simply becomes the reference. Otherwise newGain
        /// becomes a delta against the acquisition gain. Example: acquisition 40, newGain 35 gives
        /// delta -5. Each other context's offset rises by 5, the reference becomes 35, and this
        /// context's offset becomes 0. With newGain 46, the delta is 6 and becomes this context's
        /// offset.
        /// </summary>
        private void ApplyGainFromDgs(IContext context, double newGain)
        {
            if (this._beamsCollections.Contexts.Count == 1)
            {
                this.GroupGain.SetReferenceGainAndResetOffset(newGain);
                return;
            }
            
            var referenceGain = this.GroupGain.AcquisitionGain.Value;
            // From here on, newGain holds a difference from the reference rather than an absolute
            // gain.
            newGain -= referenceGain;            

            if (Comparison.IsSmallerThan(newGain, 0))
            {
                foreach (var otherContext in this._beamsCollections.Contexts.Values)
                {
                    if (otherContext.ID != context.ID)
                    {
                        // Subtracting the negative delta raises the other contexts' offsets, which
                        // keeps their total gain unchanged once the reference is lowered.
                        var otherDelta = otherContext.GainOffset.Value - newGain;
                        otherContext.GainOffset.Value = otherDelta;
                    }
                }

                var maxDelta = referenceGain + newGain;
                this.GroupGain.SetReferenceGainAndResetOffset(maxDelta);
                newGain = 0;
            }

            context.GainOffset.Value = newGain;
            // Folds the resulting total gain back into the reference and resets the group offset.
            this.GroupGain.SetReferenceGainAndResetOffset(this.GroupGain.TotalGain.Value);
        }

        /// <summary>
        /// Drops the factors without notifying when they are null or their length does not equal
        /// contexts times A-scan points. Example: 3 contexts of 256 points need exactly 768 values.
        /// </summary>
        private void NotifySscanFactorsChanged(float[] factors)
        {
            if (factors == null)
            {
                return;
            }

            var contextCount = this.Contexts.Count;
            var aScanSize = this.AScanWindow.PointsQuantity.Value;
            var expectedSize = contextCount * aScanSize;
            if (factors.Length != expectedSize)
            {
                return;
            }

            this._sscanFactorsChangedNotifier.NotifySscanFactorsChanged(this.GroupIdentifier, factors);
        }

        /// <summary>
        /// Creates the calibration from the input alone; no group state is passed to it.
        /// </summary>
        public IWedgeProfilerCalibration CreateWedgeProfilerCalibration(WedgeProfilerCalibrationInput input)
        {
            return new WedgeProfilerCalibration(input);
        }

        #endregion

        /// <summary>
        /// Recomputes DGS for an already calibrated context. The calibration-block measurements
        /// (block attenuation, DeltaVk, echo amplitude and position, calibration gain) are kept
        /// from the context's existing DgsInfo. Specimen attenuation, DeltaV and registration level
        /// come from the new input. An out-of-range index is ignored.
        /// </summary>
        public void ModifyDistanceGainSizingCalibration(DistanceGainSizingInput input, IDistanceGainSizingOutput output, uint contextIndex, bool gainUpdate) 
        {
            if (contextIndex >= this._beamsCollections.Contexts.Count)
            {
                return;
            }

            var context = this._beamsCollections.Contexts[contextIndex];

            var outputPoints = output.FullPathTimeCurve().ToList();
            var factors = context.GetAmplificationFactors(outputPoints, output.YCorrection);
            
            // Only specimen attenuation is read from the input; every other measured field comes
            // from the existing DgsInfo.
            var newContextInfo = new DGSContextInfo(
                context.DgsInfo.CalibrationBlockAttenuation,
                input.SpecimenAttenuationIndBPerMeter,
                context.DgsInfo.DeltaVk,
                context.DgsInfo.EchoAmplitude,
                context.DgsInfo.EchoPosition,
                context.DgsInfo.GainUsedForCalibration,
                output.CalibrationBlockSensitivityAtNearFieldIndB,
                output.DeltaVIndB,
                output.EffectiveRegistrationLevelRatio,
                output.SensitivityAtActualDepthOnSpecimenIndB,
                output.SensitivityIndB,
                output.SpecimenEffectiveAttenuationIndBPerMeter,
                output.SpecimenNearFieldInMeter,
                output.SpecimenWedgeEquivalentHalfPathInMeter,
                factors
            );

            context.SetDgsInfo(newContextInfo);

            // Update groupInfo separately
            var newDgsInfo = new DGSGroupInfo(this._dgsInfo.ReflectorType, this._dgsInfo.ReflectorDiameter, input.DeltaVIndB, input.RegistrationLevelInMeter);
            // Reflector type and diameter are carried over from the current group info; only
            // DeltaV and the registration level change.
            this._dgsInfo = newDgsInfo;
            
            // The swap uses the already materialised point list, the same points the amplification
            // factors were derived from.
            context.SwapDistanceGainSizingCurve(outputPoints, output.YCorrection);

            // When gainUpdate is true, the group gain is left untouched; otherwise output.NewGain
            // becomes the reference and the group offset is reset.
            if (!gainUpdate)
            {
                this.GroupGain.SetReferenceGainAndResetOffset(output.NewGain);
            }
        }

        /// <summary>
        /// Does nothing until the calibration state reports DGS as calibrated;
        /// ForceUpdateSscanFactors skips that check.
        /// </summary>
        public void UpdateSscanFactors()
        {
            if (!this.CalibrationState.DistanceGainSizingCalibrated.Value)
            {
                return;
            }

            this.ForceUpdateSscanFactors();
        }

        /// <summary>
        /// Only phased-array groups produce S-scan factors; for any other technology this returns
        /// without notifying.
        /// </summary>
        public void ForceUpdateSscanFactors()
        {
            var groupTechnology = this.GroupTechnology;
            if (groupTechnology != Technology.PhasedArrayUltrasound)
            {
                return;
            }

            var factors = this.GetSscanFactors();
            this.NotifySscanFactorsChanged(factors);
        }

        /// <summary>
        /// Keeps the group gain and the stored DGS group info in step;
        /// ClearDistanceGainSizingCalibration resets both to 0.
        /// </summary>
        public void SetDeltaVt(double deltaVt)
        {
            this.GroupGain.SetDeltaVt(deltaVt);
            this._dgsInfo.DeltaVt = deltaVt;
        }

        /// <summary>
        /// Lays out one block of A-scan-size values per context: context n fills indices n*size to
        /// (n+1)*size-1. A context without factors gets 1 in every slot. Example: 2 contexts of 4
        /// points, the second without factors, give [f0,f1,f2,f3,1,1,1,1].
        /// </summary>
        private float[] GetSscanFactors()
        {
            var contextCount = this.Contexts.Count;
            var aScanSize = this.AScanWindow.PointsQuantity.Value;
            var factors = new float[contextCount * aScanSize];
            
            for (var contextNumber = 0; contextNumber < contextCount; contextNumber++)
            {
                var startIndex = contextNumber * aScanSize;
                var contextFactors = this.Contexts[contextNumber].DgsInfo.AmplificationFactors;
                if (contextFactors != null)
                {
                    // Copies only as many values as the context holds; if there are fewer than the
                    // A-scan size, the rest of the block keeps the array's default of 0.
                    CopyFactors(contextFactors, factors, startIndex);
                }
                else
                {
                    FillArray(factors, 1, startIndex, aScanSize);
                }
            }

            return factors;
        }

        /// <summary>
        /// Writes value into quantity slots starting at startIndex; a quantity of zero writes
        /// nothing.
        /// </summary>
        private static void FillArray(IList<float> array, float value, int startIndex, int quantity)
        {
            for (var i = startIndex; i < startIndex + quantity; i++)
            {
                array[i] = value;
            }
        }

        /// <summary>
        /// Places contextFactors[i] at startIndex+i, and relies on the caller's block layout for
        /// the start position.
        /// </summary>
        private static void CopyFactors(IReadOnlyList<float> contextFactors, IList<float> factors, int startIndex)
        {
            for (var i = 0; i < contextFactors.Count; ++i)
            {
                var contextIndex = i + startIndex;
                factors[contextIndex] = contextFactors[i];
            }
        }

        /// <summary>
        /// Resets DGS on every context and for the group. Points and DGS info are always cleared.
        /// Gain offsets are reset only when sensitivity calibration is not done, so offsets from a
        /// sensitivity calibration survive. The group info goes back to an FBH reflector with zero
        /// values, DeltaVt goes to 0, and S-scan DGS correction is turned off.
        /// </summary>
        public void ClearDistanceGainSizingCalibration()
        {
            foreach (var context in this._beamsCollections.Contexts.Values)
            {
                context.ClearDistanceGainSizingPoints();
                if (!this.CalibrationState.SensitivityCalibrated.Value)
                {
                    context.ResetGainOffset();
                }
                
                context.SetDgsInfo(DGSContextInfo.MakeDefault());
            }
            this._dgsInfo = new DGSGroupInfo(DistanceGainSizingReflectorType.FBH, 0, 0, 0);
            this.GroupGain.SetDeltaVt(0);
            this.ApplySscanDgsCorrection = false;
        }

        /// <summary>
        /// Records the new state and forwards it to the gain, filters, sizing compliance, beam
        /// generation parameters and beams collection, in that order. The positioning provider is
        /// refreshed only on entering Setup or Calibration.
        /// </summary>
        public void OnStateChanged(State state)
        {
            this._currentState = state;
            this._groupGain?.OnStateChanged(state);
            this._isVideoFilterEnabled.NotifyReadOnlyPropertyChanged();
            this._filter.NotifyReadOnlyPropertyChanged();
            this._sizing.InternalCompliance.OnStateChange(state);
            if (state == State.Setup || state == State.Calibration)
            {
                this.UpdateBeamFormationPositioningProvider();
            }

            this.UpdateBeamGenerationParameterState(state);
            this._beamsCollections.OnStateChanged(state);
        }

        /// <summary>
        /// The state is forwarded only when the parameters implement the phased-array interface;
        /// other parameter types are skipped.
        /// </summary>
        private void UpdateBeamGenerationParameterState(State state)
        {
            (this._beamGenerationParameters as IPhasedArrayBeamGenerationParameters)?.OnStateChanged(state);
        }

        /// <summary>
        /// Produces one context output setup per context, in the order the contexts dictionary
        /// yields its values, under the group's wedge delay and ID.
        /// </summary>
        public ContextGroupOutputSetup ExtractOutputSetup()
        {
            var contextGroupSetup = new ContextGroupOutputSetup { WedgeDelay = this.WedgeDelay.Value, ID = this.ID };

            foreach (var context in this._beamsCollections.Contexts.Values)
            {
                var outputSetup = context.ExtractOutputSetup();
                contextGroupSetup.ContextOutputSetups.Add(outputSetup);
            }

            return contextGroupSetup;
        }

        /// <summary>
        /// Recomputes probe-dependent geometry through the parameterless OnProbePositioningChanged,
        /// then refreshes the beam spread contour only when generation is needed and an updater
        /// exists.
        /// </summary>
        public void UpdateBeamsGeometry()
        {
            this.OnProbePositioningChanged();
            if (this.IsBeamSpreadGenerationNeeded)
            {
                this._beamSpreadUpdater?.UpdateContour();
            }
        }

        /// <summary>
        /// Only a change to the property named "Skew" counts as a skew change; any other property
        /// name reconfigures without one.
        /// </summary>
        public void OnProbePositioningChanged(ProbePositioningChangeEventArgs eventArgs)
        {
            var skewChanged = eventArgs.PropertyName == "Skew";
            this.UpdateConfiguration(skewChanged);
        }

        /// <summary>
        /// Calibration is kept only when the skew changed on a linear-at-zero-raster group; every
        /// other case asks for it to be cleared. For linear groups, positioning is updated inside
        /// the inversion handler's scope. The handler is given beam recalculation and the
        /// index-axis update as callbacks. For other groups, positioning is updated first, and
        /// beams and the index axis are rebuilt only when the skew changed.
        /// </summary>
        private void UpdateConfiguration(bool skewChanged)
        {
            var isLinear = this.IsLinearAtZeroRaster();
            var clearCalibration = !(skewChanged && isLinear);
            var configureBeams = IsBeamConfigurationNeeded(skewChanged);

            if (isLinear)
            {
                using (_beamsCollections.GetContextInversionHandler(skewChanged, true, () => CalculateAndConfigureBeams(configureBeams, clearCalibration), _groupDataArea.UpdateIndexAxisWithNewProbeSkew, this._selectedContextId))
                {
                    this.UpdateBeamFormationPositioning();
                }
            }
            else
            {
                this.UpdateBeamFormationPositioning();

                if (skewChanged)
                {
                    this.CalculateAndConfigureBeams(configureBeams, clearCalibration);
                    this._groupDataArea.UpdateIndexAxisWithNewProbeSkew();
                }
            }
        }

        /// <summary>
        /// The merged B-scan is always notified. Axis inversion and beam recalculation happen only
        /// for a linear-at-zero group whose probe skew is 270 degrees, and calibration is preserved
        /// (clearCalibration false).
        /// </summary>
        public void OnInspectionTypeChanged()
        {
            this.MergedBScanWindow.OnInspectionTypeChanged();
            var axisInversionNeeded = (this.IsLinearAtZero() && this.IsProbeSkew270Degrees());
            if (!axisInversionNeeded)
            {
                return;
            }

            using (_beamsCollections.GetContextInversionHandler(true, () => CalculateAndConfigureBeams(configure: true, clearCalibration: false), null, this._selectedContextId))
            {
                this.UpdateBeamFormationPositioning();
            }
        }

        /// <summary>
        /// Stores the selected-context property that is passed to the inversion handlers in
        /// UpdateConfiguration and OnInspectionTypeChanged.
        /// </summary>
        public void SetSelectedContextIdGetter(IValueProperty<int> selectedContextId)
        {
            this._selectedContextId = selectedContextId;
        }

        /// <summary>
        /// The pitch-catch index limit is updated from the transceiver mode before the formation is
        /// rebuilt, and the positioning provider is refreshed last from the new formation.
        /// </summary>
        private void UpdateBeamFormationPositioning()
        {
            this.UpdatePitchCatchIndexPositionLimitForLegQuantity(this.TransceiverMode.Value);
            this.UpdateBeamFormation();
            this.UpdateBeamFormationPositioningProvider();
        }

        /// <summary>
        /// Recalculates from the group's current beam generation parameters, always passing true as
        /// the second argument.
        /// </summary>
        public void CalculateAndConfigureBeams(bool configure = true, bool clearCalibration = true)
        {
            CalculateAndConfigureBeams(this._beamGenerationParameters, true, configure, clearCalibration);
        }

        /// <summary>
        /// Returns null when the specimen is not a pipe; otherwise the outer radius is converted to
        /// meters before the gap is computed.
        /// </summary>
        public double? GetWedgeToSpecimenGapInMeters(double wedgeLengthInMeters, double wedgeRadiusInMeters)
        {
            if (this._specimen.Pipe == null)
            {
                return null;
            }

            var outerRadiusInMeter = UnitUtils.Convert(this._specimen.Pipe.OuterRadius.Value, this._specimen.Pipe.OuterRadius.Unit, UnitType.Meter);
            return WedgeProfilerCalculator.GetGapInMeters(outerRadiusInMeter, wedgeLengthInMeters, wedgeRadiusInMeters);
        }

        /// <summary>
        /// Rebuilds a conventional group as exactly one context. It throws for any other
        /// technology. A negative refracted angle becomes its absolute value with orientation 180;
        /// for example, -45 gives 45 at 180, and 30 gives 30 at 0. The new context is swapped in
        /// and the formation regenerated under the notification lock. Gates are then rescaled for
        /// the new angle.
        /// </summary>
        internal void UpdateConventionalContext()
        {
            if (this.GroupTechnology != Technology.ConventionalUltrasound)
            {
                throw new InvalidOperationException();
            }

            this._beamsCollections.UnsubscribeContextsEvents();
            // The data programming is told the group now has a single context before the new
            // context is created.
            this._configParams.DataProgramming.Configuration.SetContextQuantity(this.GroupIdentifier, 1);

            var newContexts = new List<Context>();
            var newBeams = new List<IBeamPositioning>();
            var conventionalBeamGenerationParameters = (ConventionalBeamGenerationParameters)this.BeamGenerationParameters;
            var refractedAngle = conventionalBeamGenerationParameters.RefractedAngle.Value;
            var unsignedRefractedAngle = Math.Abs(refractedAngle);
            var refractedAngleOrientation = refractedAngle < 0 ? 180 : 0;
            var referencePoint = conventionalBeamGenerationParameters.ReferencePoint;
            var beamPositioning = this._beamsCollections.BeamPositioningFactory.Create(this.GroupIdentifier, referencePoint, 0, unsignedRefractedAngle, refractedAngleOrientation, this._setupChangedEventRaiser);

            var context = this._beamsCollections.CreateContext(0, beamPositioning);
            
            newBeams.Add(beamPositioning);
            newContexts.Add(context);

            foreach (var c in this._beamsCollections.Contexts.Values)
            {
                c?.Dispose();
            }

            // The previous refracted angle is read before the swap, because the rescaling at the
            // end needs both the old and the new angle.
            var oldRefractedAngle = this._beamsCollections.Contexts.Values.First().BeamPositioning.RefractedAngle;

            this._beamsCollections.RayTracingAccessor.IgnoreReboundFromPipeOuterSurface = false;
            // The new single-context dictionary is keyed by context ID.
            this._beamsCollections.Contexts.Swap(newContexts.ToDictionary(c => c.ID));

            var newFormation = BeamLegsGenerator.GenerateBeamFormation(newBeams, this._specimen, this._beamsCollections.GetWorstCaseConfiguredEnd(), this._velocity.TotalVelocity.Value, 2);
            using (NotificationLock.GetLockedScope())
            {
                using (_beamsCollections.GetScopedBeamsUpdate())
                {
                    // With one context, 0 is the only valid reference context ID.
                    this._beamsCollections.ReferenceContextId.Maximum = 0;
                    this._beamsCollections.UpdateGates();
                    this.BeamFormation = new BeamFormation(newFormation);
                }
            }

            this.ReconfigureGatesWithNewRefractedAngle(oldRefractedAngle, unsignedRefractedAngle);
        }

        /// <summary>
        /// Keeps each enabled gate's C-scan window at the same sound path by scaling its depth
        /// start and range by cos(old)/cos(new). Example: old 45 and new 60 turn a start of 10 into
        /// 10/0.5*0.7071, about 14.14. The method returns early when the angles differ by less than
        /// double.Epsilon, and disabled gates are left unchanged.
        /// </summary>
        private void ReconfigureGatesWithNewRefractedAngle(double oldRefractedAngle, double newRefractedAngle)
        {           
            if (Math.Abs(oldRefractedAngle - newRefractedAngle) < double.Epsilon)
            {
                return;
            }

            foreach (var gate in this.Gates)
            {
                if (gate.Value.IsEnabled.Value)
                {
                    // Preserve the index range and adjust the depth range with the angle range
                    var adjustedDepthStart = gate.Value.CscanWindow.StartInDepth.Value / Math.Cos(AngleConversion.ConvertDegreesToRadians(newRefractedAngle)) * Math.Cos(AngleConversion.ConvertDegreesToRadians(oldRefractedAngle));
                    var adjustedDepthRange = gate.Value.CscanWindow.RangeInDepth.Value / Math.Cos(AngleConversion.ConvertDegreesToRadians(newRefractedAngle)) * Math.Cos(AngleConversion.ConvertDegreesToRadians(oldRefractedAngle));
                    gate.Value.CscanWindow.SetInDepth(adjustedDepthStart, adjustedDepthRange);
                }
            }
        }

        /// <summary>
        /// Rebuilds the custom beam parameters from the connector's first pulsing element and
        /// converts the setup into a laws configuration. Element numbers are passed reduced by one.
        /// The group is configured with that configuration, and contexts per cycle are set to the
        /// setup's context count.
        /// </summary>
        internal void ConfigureCustomBeamWithSetup(ContextGroupSetup groupSetup, IDataLayerCapabilities caps)
        {
            var connectorFirstPulsingElement = ((IConfigurablePhasedArrayBeamGenerationParameters)this._beamGenerationParameters).ScanElements.ConnectorFirstPulsingElement;
            var beamFormationParams = this.CreateBeamParametersFromFirstConnectorPulser(connectorFirstPulsingElement);
            this._beamGenerationParameters = beamFormationParams;

            var probe = ((CustomBeamGenerationParameters)this.BeamGenerationParameters).Probe;
            var configurationFromSetup = LawsConfigurationConverter.ConvertFromSetup(this.GroupIdentifier, groupSetup, probe, this._velocity.SourceMaterialVelocity.Value, beamFormationParams.ScanElements.ConnectorFirstPulsingElement - 1, beamFormationParams.ScanElements.ConnectorFirstReceivingElement - 1, caps);

            this.Configure(configurationFromSetup, true);
            this._globalDataArea.SetContextsPerCycle(groupSetup.ContextSetups.Count);
        }

        /// <summary>
        /// Picks beam parameters from the first non-null scan setup, in the order sectorial,
        /// linear, compound, and throws when none is present. The setup's own delays are used only
        /// when it carries emitter and receiver data and the debug option allows it; otherwise the
        /// beams are recalculated from the parameters.
        /// </summary>
        internal void ConfigurePhasedArrayBeamWithSetup(ContextGroupSetup groupSetup, IDataLayerCapabilities caps)
        {
            PhasedArrayBeamGenerationParameters beamParameters;            
            if (groupSetup.SectorialBeamSetup != null)
            {
                beamParameters = this.CreateBeamParametersFromSetup(groupSetup.SectorialBeamSetup);
            }
            else if (groupSetup.LinearBeamSetup != null)
            {
                beamParameters = this.CreateBeamParametersFromSetup(groupSetup.LinearBeamSetup);
            }
            else if (groupSetup.CompoundBeamSetup != null)
            {
                beamParameters = this.CreateBeamParametersFromSetup(groupSetup.CompoundBeamSetup);
            }
            else
            {
                throw new InvalidOperationException("No scan in setup");
            }

            var probe = ((PhasedArrayBeamGenerationParameters)this.BeamGenerationParameters).Probe;

            // For a LateralSectorial formation, receiving starts at the first pulsing element;
            // other formations use the first receiving element. Both are reduced by one.
            var receiveFirstElement = groupSetup.BeamFormationType == Minoza.BusinessCore.Setup.Enums.BeamFormationType.LateralSectorial ? beamParameters.ScanElements.ConnectorFirstPulsingElement - 1 : beamParameters.ScanElements.ConnectorFirstReceivingElement - 1;
            var configurationFromSetup = LawsConfigurationConverter.ConvertFromSetup(this.GroupIdentifier, groupSetup, probe, this._velocity.SourceMaterialVelocity.Value, beamParameters.ScanElements.ConnectorFirstPulsingElement - 1, receiveFirstElement, caps);

            // Both conditions fall back to calculation, and in that case the converted setup
            // configuration is discarded.
            if (!SetupContainsDelays(groupSetup) || Model.DebugOptions.UseSetupsDelays == false)
            {
                this.CalculateAndConfigureBeams(beamParameters);
                return;
            }

            this.Configure(configurationFromSetup, false, beamParameters);
        }

        /// <summary>
        /// Only the first context setup is inspected; both its emitter and receiver lists must be
        /// non-null and non-empty. LINQ First throws when ContextSetups is empty.
        /// </summary>
        private static bool SetupContainsDelays(ContextGroupSetup groupSetup)
        {
            var delaysSetup = groupSetup.ContextSetups.First().EmitterElementOutputSetups;
            var timingsSetup = groupSetup.ContextSetups.First().ReceiverElementOutputSetups;

            if(delaysSetup == null)
            {
                return false;
            }

            if(timingsSetup == null)
            {
                return false;
            }

            if (!delaysSetup.Any() || !timingsSetup.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throws when the setup has no conventional beam; otherwise it recalculates from the
        /// setup's parameters, passing false as the second argument, unlike the public overload.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1407:ArithmeticExpressionsMustDeclarePrecedence"), SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "False StyleCop warning.")]
        internal void ConfigureConventionalBeamWithSetup(ContextGroupSetup groupSetup)
        {
            if (groupSetup.ConventionalBeamSetup == null)
            {
                throw new InvalidOperationException("No scan in setup");
            }

            var conventionalBeamGenerationParameters = this.CreateBeamParametersFromSetup(groupSetup.ConventionalBeamSetup);
            this.CalculateAndConfigureBeams(conventionalBeamGenerationParameters, false);
        }

        internal void SetSpecimen(Specimen.Specimen specimen, bool updateBeamFormation = true)
        {
            // The scoped beams update is taken only when updateBeamFormation is true; using on
            // null is allowed and disposes nothing.
            using (updateBeamFormation ? this._beamsCollections.GetScopedBeamsUpdate() : null)
            {
                // The comparison runs against the previous specimen, so it must happen before
                // _specimen is replaced.
                var hasChanged = specimen.IsVelocityDifferent(this._specimen) || specimen.IsPartTypeDifferent(this._specimen) || specimen.IsMaterialDifferent(this._specimen);
                this._specimen = specimen;
                this._beamsCollections.SetSpecimen(specimen);

                if (hasChanged)
                {
                    // The velocity material is reset only when velocity, part type or material
                    // differs from the previous specimen.
                    this._velocity.SetMaterial(specimen.GetPart().MaterialClass);
                }

                // The old wave type is kept so the wave-type choice can be notified after the
                // velocity's current wave type is read.
                var waveType = this._waveType;
                this._waveType = this._velocity.WaveType.Value;
                NotifyIfChanged(waveType, this._waveTypeChoice);
                
                // The velocities collection is replaced with a single entry keyed by the current
                // wave type.
                this._velocities.Swap(new[] { new KeyValuePair<WaveType, IVelocity>(this._waveType, this._velocity) });
                this.UpdateAvailableWaveTypes();

                this._beamGenerationParameters.Specimen = specimen;
                this._beamSpreadUpdater.SetSpecimen(specimen, specimen);
                this._beamSpreadUpdater.SetWaveType(this._waveType);
            }
        }

        public void RemoveTcg()
        {
            // All contexts receive the same curve instance, a single point at (0, 0).
            var tcg = new TimeCorrectedGainCurve(0, new List<IReadOnlySizingPoint> { new SizingPoint(0, 0) }, 0);
            foreach (var context in this._beamsCollections.Contexts.Values)
            {
                context.TimeCorrectedGainCurve.Value = tcg;
            }
        }

        /// <summary>
        /// Does nothing unless disposing is true. Input and scan-resolution subscriptions are
        /// removed before the owned objects are disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            this.UnsubscribeToInputChanges();
            this.GroupGain.Dispose();
            this._globalDataArea.ScanResolution.ValueChanged -= this.OnScanResolutionChanged;
            this._groupDataArea?.Dispose();
            this._contextQuantityAllocator?.Dispose();
            this.NotificationLock?.Dispose();
            this._beamsCollections?.Dispose();
            this._beamSpreadUpdater.Dispose();
            this._sizing.Dispose();
            this._filter.Dispose();
        }

        /// <summary>
        /// Clears the flag that reports delays were changed to fit instrument limits.
        /// </summary>
        private void ResetAreReceiverDelaysAdjustedFlag()
        {
            this._areReceiverDelaysAdjustedForInstrumentLimitations.SetValue(false);
        }

        /// <summary>
        /// Each law that fails validation has its receiver delays adjusted, and the flag is set;
        /// the flag is never cleared here, so it stays true once any law was adjusted.
        /// </summary>
        private void AdjustInvalidReceiverDelays(IEnumerable<FocalLawCalculator.LawInformation> calculatorOutputInformations)
        {
            foreach (var lawInformation in calculatorOutputInformations)
            {
                if (!this.ValidateReceiverDelay(lawInformation))
                {
                    this.AdjustReceiverDelays(lawInformation);
                    this.SetAreReceiverDelaysAreAdjustedFlag();
                }
            }
        }

        /// <summary>
        /// Each law that fails emitter validation is adjusted in list order, and the adjusted flag
        /// is set for it.
        /// </summary>
        private void AdjustInvalidEmitterDelays(List<FocalLawCalculator.LawInformation> calculatorOutputInformations)
        {
            foreach (var lawInformation in calculatorOutputInformations)
            {
                if (!this.ValidateEmitterDelay(lawInformation))
                {
                    this.AdjustEmitterDelays(lawInformation);
                    this.SetAreReceiverDelaysAreAdjustedFlag();
                }
            }
        }
    }
}
