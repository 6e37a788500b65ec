/*
 * Part of the phased-array/conventional context group that recalculates distance-gain-sizing (DGS)
 * results per context, runs beam calculation and configuration, and decides when focal laws must
 * be reversed. DGS recalculation is all-or-nothing: GetAllDgsOutputs returns either one valid
 * output per context or null, and its callers accept or apply outputs only in the first case. Beam
 * calculation stores its errors and stops before focalization points or device configuration
 * whenever any error is reported.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Linq;
using UnitType = BaseUtil.Net.Unit.UnitType;
using UnitUtils = BaseUtil.Net.Unit.UnitUtils;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup
    {
        /// <summary>
        /// Outputs follow the order of the dictionary's Values, and each context receives its
        /// position in that order as its index. The first null or erroneous output makes the method
        /// return null and drop the outputs already computed.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<IDistanceGainSizingOutput> GetAllDgsOutputs()
        {
            var contextDgsOutputs = new List<IDistanceGainSizingOutput>();

            var contexts = _beamsCollections.Contexts.Values.ToList();

            for (var i = 0; i < _beamsCollections.Contexts.Count; i++)
            {
                var contextDgsOutput = contexts[i].RecalculateDgs(_calibrationService, this, (uint)i);

                if ((contextDgsOutput == null) || contextDgsOutput.HasError())
                {
                    return null;
                }

                contextDgsOutputs.Add(contextDgsOutput);
            }

            return contextDgsOutputs;
        }

        public void RecalculateDgs()
        {
            // With no DGS calibration in place there is nothing to recalculate.
            if (!CalibrationState.DistanceGainSizingCalibrated.Value)
            {
                return;
            }

            var distanceGainSizingOutputs = GetAllDgsOutputs();

            if (distanceGainSizingOutputs != null)
            {
                foreach (var contextDgsOutput in distanceGainSizingOutputs)
                {
                    // Accept runs only after every context has succeeded, so no context ends up
                    // with a newly accepted result while another one failed.
                    contextDgsOutput.Accept();
                }

                UpdateSscanFactors();
            }
            else
            {
                // On any failure the group's DGS data and the calibration state are both cleared.
                ClearDistanceGainSizingCalibration();
                CalibrationState.ClearDistanceGainSizingCalibration();
            }
        }

        /// <summary>
        /// Unlike RecalculateDgs, this does not accept the outputs; each output only refreshes the
        /// s-scan factors of its context, and a failure leaves the calibration untouched.
        /// </summary>
        private void RecalculateDgsFactors()
        {
            if (!CalibrationState.DistanceGainSizingCalibrated.Value)
            {
                return;
            }

            var distanceGainSizingOutputs = GetAllDgsOutputs();

            if (distanceGainSizingOutputs != null)
            {
                foreach (var contextDgsOutput in distanceGainSizingOutputs)
                {
                    // ContextIndex is used as a key into Contexts, so it must name an existing
                    // context key.
                    _beamsCollections.Contexts[contextDgsOutput.ContextIndex].UpdateSscanFactors(contextDgsOutput);
                }

                UpdateSscanFactors();
            }
        }

        public void AcceptDgsCalibration()
        {
            CalibrationStateInternal.SetDistanceGainSizingCalibrated(true);
        }

        private void OnScanResolutionChanged(object sender, EventArgs e)
        {
            // The resolution is converted to micrometres before it reaches the beam collections;
            // for example, 1 mm becomes 1000.
            double scanOffsetResolution = UnitUtils.Convert(_globalDataArea.ScanResolution.Value, _globalDataArea.ScanResolution.Unit, UnitType.Micrometer);
            _beamsCollections.UpdateScanOffsetResolution(scanOffsetResolution);
        }

        public void SetBeamCalculationErrors(IList<DelayCalculatorError> calculationBeamResults)
        {
            CalculationBeamErrors = calculationBeamResults;
        }

        public void ClearBeamCalculationErrors()
        {
            CalculationBeamErrors?.Clear();
        }

        private void CalculateAndConfigureBeams(ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays = true, bool configure = true, bool clearCalibration = true)
        {
            // The new result replaces any earlier error list, even when it is empty.
            CalculationBeamErrors = _beamGenerator.Calculate(beamGenerationParameters, calculateDelays);

            // A null or empty list means success; any error returns before focalization points are
            // copied or the beams are configured.
            if (CalculationBeamErrors?.Any() == true)
            {
                return;
            }

            _beamsCollections.FocalizationPoints = _beamGenerator.FocalizationPoints;

            if (configure == true)
            {
                // Configuring changes phased-array settings, so the current state constraints are
                // checked for that field before the generator configures anything.
                StateConstraintUtility.ValidateMutable(_configParams.DataProgramming.Capabilities.Constraints, ConstraintField.PhasedArrayTechnology);
                _beamGenerator.Configure(beamGenerationParameters, this, clearCalibration);
            }
        }

        private void OnProbePositioningChanged()
        {
            OnProbePositioningChanged(ProbePositioningChangeEventArgs.Empty);
        }

        public void UpdateConventionalFormation()
        {
            if (!(_beamGenerationParameters is IConventionalBeamGenerationParameters conventionalBeamGenerationParameters))
            {
                return;
            }

            // The refracted angle and the reference point come from the first context; First
            // throws InvalidOperationException when there are no contexts. Delays are not
            // recalculated because calculateDelays is false.
            conventionalBeamGenerationParameters.RefractedAngle.Value = _beamsCollections.Contexts.Values.First().BeamPositioning.RefractedAngle;
            conventionalBeamGenerationParameters.ReferencePoint = _beamsCollections.Contexts.Values.First().BeamPositioning.BeamPrimaryOffset;
            CalculateAndConfigureBeams(_beamGenerationParameters, calculateDelays: false);
            UpdateBeamFormationPositioning();
        }

        private bool IsProbeSkew270Degrees()
        {
            return SkewUtils.IsSkew270(BeamGenerationParameters.ProbePositioning.Skew.Value);
        }

        private bool ShouldReverseLaws()
        {
            // The null check comes first because IsProbeSkew270Degrees reads Skew from
            // ProbePositioning.
            return BeamGenerationParameters.ProbePositioning != null && IsProbeSkew270Degrees() && IsLinearAtZeroRaster();
        }

        private bool IsLinearAtZero()
        {
            return BeamGenerationParameters.BeamFormationType == FormationType.Conventional;
        }

        private bool IsLinearAtZeroRaster()
        {
            var isWeldInspection = _inspectionTypeAccessor() == InspectionType.Raster;
            return IsLinearAtZero() && isWeldInspection;
        }

        private static void ReverseLaws(ref LawsConfiguration lawsConfiguration)
        {
            // Laws A, B, C become C, B, A; every other field is copied as is, and the caller's
            // variable is set to the new configuration through ref.
            var reversedLaws = lawsConfiguration.Laws.Reverse().ToList();
            lawsConfiguration = new LawsConfiguration(lawsConfiguration.GroupId,
                                                      lawsConfiguration.Probe,
                                                      lawsConfiguration.FormationType,
                                                      lawsConfiguration.ElementsPerLaw,
                                                      lawsConfiguration.MaterialVelocity,
                                                      reversedLaws,
                                                      lawsConfiguration.PulserElementOffset,
                                                      lawsConfiguration.ReceiverElementOffset);
        }
    }
}
