/*
 * Converts a setup read as version 1.0 R36 into the 1.0 R37 classes. Convert builds the new
 * BusinessSetup and hands most sub-setups and enums to the caller's AutomaticConvertHandler,
 * passing the old value with its source and target types and casting what comes back. Context
 * groups, their contexts and their gates are instead rebuilt field by field, because each
 * context's scan and index offsets must be rebased on the probe positioning of its group's
 * connector, looked up in the old mechanical setup. The only state passed down each call chain is
 * that old mechanical setup and the handler; nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R37.Setup;
using BusinessSetupHistory.V1_0R37.Setup.Alarm;
using BusinessSetupHistory.V1_0R37.Setup.Conventional;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BusinessSetupHistory.V1_0R37.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R37.Setup.Outputs;
using BusinessSetupHistory.V1_0R37.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R37.Setup.TotalFocusingMethod;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R37
{
    /// <summary> Class that converters a setup of the given from version inside the files to a setup of a newer version </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Returns null for a null input. Version is not assigned in the initializer below, so the
        /// result keeps the CurrentVersion default from its field initializer, while
        /// CreationVersion is carried over from the old setup through the handler.
        /// </summary>
        public static Setup.BusinessSetup Convert(BusinessSetupHistory.V1_0R36.Setup.BusinessSetup setup,
            AutomaticConvertHandler automaticConvert)
        {
            if (setup == null) return null;

            // Enums such as DataStorageType are boxed into the handler and unboxed by the cast, so
            // the handler must return the exact target type or the cast throws. ConvertGroups
            // receives the old R36 mechanical setup rather than the converted one, so the rebasing
            // does not depend on MechanicalSetup being assigned later in this initializer.
            var currentSetup = new Setup.BusinessSetup
            {
                // Sub setups
                ConventionalTechnology =
                    (Setup.Conventional.ConventionalTechnologySetup)
                    automaticConvert(setup.ConventionalTechnology,
                        typeof(V1_0R36.Setup.Conventional.ConventionalTechnologySetup),
                        typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology =
                    (Setup.PhasedArray.PhasedArrayTechnologySetup)
                    automaticConvert(setup.PhasedArrayTechnology,
                        typeof(V1_0R36.Setup.PhasedArray.PhasedArrayTechnologySetup),
                        typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology =
                    (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)
                    automaticConvert(setup.FullMatrixCaptureTechnology,
                        typeof(V1_0R36.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup),
                        typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),

                ContextGroupSetups = ConvertGroups(setup.ContextGroupSetups, setup.MechanicalSetup, automaticConvert),
                SpecimenSetup = (SpecimenSetup) automaticConvert(setup.SpecimenSetup,
                    typeof(V1_0R36.Setup.SpecimenSetup), typeof(SpecimenSetup)),
                MechanicalSetup = (MechanicalSetup) automaticConvert(setup.MechanicalSetup,
                    typeof(V1_0R36.Setup.MechanicalSetup), typeof(MechanicalSetup)),

                EncodingSetup = (EncodingSetup) automaticConvert(setup.EncodingSetup,
                    typeof(V1_0R36.Setup.EncodingSetup), typeof(EncodingSetup)),
                DataAreaSetup = (DataAreaSetup) automaticConvert(setup.DataAreaSetup,
                    typeof(V1_0R36.Setup.DataAreaSetup), typeof(DataAreaSetup)),
                OutputSetup = (OutputSetup) automaticConvert(setup.OutputSetup,
                    typeof(V1_0R36.Setup.Outputs.OutputSetup), typeof(OutputSetup)),

                AcquisitionSettingsSetup =
                    (AcquisitionSettingsSetup) automaticConvert(setup.AcquisitionSettingsSetup,
                        typeof(V1_0R36.Setup.AcquisitionSettingsSetup), typeof(AcquisitionSettingsSetup)),

                DataStorageType = (DataStorageType) automaticConvert(setup.DataStorageType,
                    typeof(V1_0R36.Setup.Enums.DataStorageType), typeof(DataStorageType)),
                CreationVersion = (Setup.Version) automaticConvert(setup.CreationVersion,
                    typeof(V1_0R36.Setup.Version), typeof(Setup.Version)),
            };

            return currentSetup;
        }

        #region Filter conversion functions group and sub levels

        /// <summary>
        /// Converts each group in order, so the new list keeps the old group order, and passes the
        /// same old mechanical setup to every group.
        /// </summary>
        private static List<ContextGroupSetup> ConvertGroups(List<V1_0R36.Setup.ContextGroupSetup> setupContextGroupSetups,
            V1_0R36.Setup.MechanicalSetup mechSetup, AutomaticConvertHandler automaticConvert)
        {
            var groups = new List<ContextGroupSetup>();
            foreach (V1_0R36.Setup.ContextGroupSetup grp in setupContextGroupSetups)
            {
                groups.Add(ConvertGroup(grp, mechSetup, automaticConvert));
            }

            return groups;
        }

        /// <summary>
        /// Plain numeric and flag values are copied directly, while enums, filter, beam setups,
        /// calibration state, compliance setup and the whole alarm list go through the handler. The
        /// group's ConnectorIdentifier is handed to ConvertContexts so that every context in this
        /// group is rebased on the same probe positioning. CustomBeamSetup always starts as null in
        /// the converted group.
        /// </summary>
        private static ContextGroupSetup ConvertGroup(V1_0R36.Setup.ContextGroupSetup grp,
            BusinessSetupHistory.V1_0R36.Setup.MechanicalSetup mechSetup, AutomaticConvertHandler automaticConvert)
        {
            var ctxGroup = new ContextGroupSetup
            {
                ID = grp.ID,
                Gain = grp.Gain,
                HasAReferenceGain = grp.HasAReferenceGain,
                ReferenceGain = grp.ReferenceGain,
                SoftGain = grp.SoftGain,
                AScanStart = grp.AScanStart,
                AScanRange = grp.AScanRange,
                AScanExtraRangeType = (AscanExtraRangeType) automaticConvert(grp.AScanExtraRangeType,
                    typeof(V1_0R36.Setup.Enums.AscanExtraRangeType), typeof(AscanExtraRangeType)),
                WedgeDelay = grp.WedgeDelay,
                SoundVelocity = grp.SoundVelocity,
                PulseWidth = grp.PulseWidth,
                RejectionLevel = grp.RejectionLevel,
                ReferenceAmplitude = grp.ReferenceAmplitude,
                AScanPointQuantity = grp.AScanPointQuantity,
                IsVideoFilterEnabled = grp.IsVideoFilterEnabled,
                AveragingFactor = grp.AveragingFactor,
                TransceiverMode = (TransceiverMode) automaticConvert(grp.TransceiverMode,
                    typeof(V1_0R36.Setup.Enums.TransceiverMode), typeof(TransceiverMode)),
                RectificationType = (RectificationType) automaticConvert(grp.RectificationType,
                    typeof(V1_0R36.Setup.Enums.RectificationType), typeof(RectificationType)),
                Filter = (FilterSetup) automaticConvert(grp.Filter,
                    typeof(V1_0R36.Setup.FilterSetup), typeof(FilterSetup)),
                WaveType = (WaveType) automaticConvert(grp.WaveType,
                    typeof(V1_0R36.Setup.Enums.WaveType), typeof(WaveType)),
                GroupTechnology = (Setup.Enums.Technology) automaticConvert(grp.GroupTechnology,
                    typeof(V1_0R36.Setup.Enums.Technology), typeof(Setup.Enums.Technology)),
                ConnectorIdentifier = grp.ConnectorIdentifier,
                ConnectorTechnology = (Setup.Enums.Technology) automaticConvert(grp.ConnectorTechnology,
                    typeof(V1_0R36.Setup.Enums.Technology), typeof(Setup.Enums.Technology)),
                ContextSetups = ConvertContexts(grp.ContextSetups, mechSetup, automaticConvert, grp.ConnectorIdentifier),
                ConventionalBeamSetup =
                    (ConventionalBeamSetup) automaticConvert(grp.ConventionalBeamSetup,
                        typeof(V1_0R36.Setup.Conventional.ConventionalBeamSetup), typeof(ConventionalBeamSetup)),

                SectorialBeamSetup =
                    (SectorialBeamFormationSetup) automaticConvert(grp.SectorialBeamSetup,
                        typeof(V1_0R36.Setup.FocalLaws.SectorialBeamFormationSetup),
                        typeof(SectorialBeamFormationSetup)),

                LinearBeamSetup =
                    (LinearBeamFormationSetup) automaticConvert(grp.LinearBeamSetup,
                        typeof(V1_0R36.Setup.FocalLaws.LinearBeamFormationSetup), typeof(LinearBeamFormationSetup)),

                CompoundBeamSetup =
                    (CompoundBeamFormationSetup) automaticConvert(grp.CompoundBeamSetup,
                        typeof(V1_0R36.Setup.FocalLaws.CompoundBeamFormationSetup),
                        typeof(CompoundBeamFormationSetup)),

                CustomBeamSetup = null,

                BeamFormationType = (BeamFormationType) automaticConvert(grp.BeamFormationType,
                    typeof(V1_0R36.Setup.Enums.BeamFormationType), typeof(BeamFormationType)),

                PulseWidthType = (PulseWidthType) automaticConvert(grp.PulseWidthType,
                    typeof(V1_0R36.Setup.Enums.PulseWidthType), typeof(PulseWidthType)),
                AScanSynchronization = grp.AScanSynchronization,
                CalibrationState =
                    (Setup.Calibration.CalibrationStateSetup) automaticConvert(grp.CalibrationState,
                        typeof(V1_0R36.Setup.Calibration.CalibrationStateSetup),
                        typeof(Setup.Calibration.CalibrationStateSetup)),

                Alarms = (List<AlarmSetup>) automaticConvert(grp.Alarms,
                    typeof(List<V1_0R36.Setup.Alarm.AlarmSetup>), typeof(List<AlarmSetup>)),
                IsAutoNumberOfPoints = grp.IsAutoNumberOfPoints,

                InspectionTechnique = (InspectionTechnique) automaticConvert(grp.InspectionTechnique,
                    typeof(V1_0R36.Setup.Enums.InspectionTechnique), typeof(InspectionTechnique)),
                SmoothingFilter = grp.SmoothingFilter,
                SizingType = (SizingType) automaticConvert(grp.SizingType,
                    typeof(V1_0R36.Setup.Enums.SizingType), typeof(SizingType)),
                ComplianceSetup = (ComplianceSetup)automaticConvert(grp.ComplianceSetup,
                    typeof(V1_0R36.Setup.ComplianceSetup), typeof(ComplianceSetup))
            };
            return ctxGroup;
        }

        /// <summary>
        /// Converts each context in the group's order; groupConnectorIdentifier selects the probe
        /// positioning whose offsets are subtracted from every context.
        /// </summary>
        private static List<ContextSetup> ConvertContexts(List<V1_0R36.Setup.ContextSetup> grpContextSetups,
            V1_0R36.Setup.MechanicalSetup mechSetup, AutomaticConvertHandler automaticConvert,
            uint groupConnectorIdentifier)
        {
            var ctxs = new List<ContextSetup>();
            foreach (V1_0R36.Setup.ContextSetup ctx in grpContextSetups)
            {
                ctxs.Add(ConvertContext(ctx, mechSetup, automaticConvert, groupConnectorIdentifier));
            }

            return ctxs;
        }

        private static ContextSetup ConvertContext(V1_0R36.Setup.ContextSetup ctx,
            V1_0R36.Setup.MechanicalSetup mechSetup, AutomaticConvertHandler automaticConvert,
            uint groupConnectorIdentifier)
        {
            // EmitterElementOutputSetups and ReceiverElementOutputSetups are left null. ScanOffset
            // and IndexOffset each do their own probe lookup for the same connector, and either
            // lookup throws KeyNotFoundException when the mechanical setup has no entry for that
            // connector.
            var context = new ContextSetup
            {
                ID = ctx.ID,
                GateSetups = ConvertGates(ctx.GateSetups, automaticConvert),
                BeamDelay = ctx.BeamDelay,
                GainOffset = ctx.GainOffset,
                SumGain = ctx.SumGain,
                SumGainMode = (SumGainMode)automaticConvert(ctx.SumGainMode,
                    typeof(V1_0R36.Setup.Enums.SumGainMode), typeof(SumGainMode)),
                SkewAngle = ctx.SkewAngle,
                SizingCurve = (SizingCurveSetup) automaticConvert(ctx.SizingCurve,
                    typeof(V1_0R36.Setup.SizingCurveSetup), typeof(SizingCurveSetup)),
                EmitterElementOutputSetups = null,
                ReceiverElementOutputSetups = null,
                ScanOffset = CalculateScanOffset(ctx.ScanOffset, mechSetup, groupConnectorIdentifier),
                IndexOffset = CalculateIndexOffset(ctx.IndexOffset, mechSetup, groupConnectorIdentifier),
                RefractedAngle = ctx.RefractedAngle,
                DistanceGainSizingContextSetup = (Setup.Calibration.DistanceGainSizingContextSetup) automaticConvert(ctx.DistanceGainSizingContextSetup,
                    typeof(V1_0R36.Setup.Calibration.DistanceGainSizingContextSetup),
                    typeof(Setup.Calibration.DistanceGainSizingContextSetup))
            };
            return context;
        }

        /// <summary>
        /// Makes the context's index offset relative to its probe: an old index offset of 30 with a
        /// probe IndexOffset of 12 gives 18.
        /// </summary>
        private static double CalculateIndexOffset(double ctxIndexOffset,
            V1_0R36.Setup.MechanicalSetup mechSetup, uint groupConnectorIdentifier)
        {
            V1_0R36.Setup.ProbePositioningSetup probePositioning = GetProbePositioning(mechSetup, groupConnectorIdentifier);
            return ctxIndexOffset - probePositioning.IndexOffset;
        }

        /// <summary>
        /// Same rebasing along the scan axis; an old scan offset of 5 with a probe ScanOffset of 8
        /// gives -3, so results may be negative.
        /// </summary>
        private static double CalculateScanOffset(double ctxScanOffset,
            V1_0R36.Setup.MechanicalSetup mechSetup, uint groupConnectorIdentifier)
        {
            V1_0R36.Setup.ProbePositioningSetup probePositioning = GetProbePositioning(mechSetup, groupConnectorIdentifier);
            return ctxScanOffset - probePositioning.ScanOffset;
        }

        /// <summary>
        /// Linear search that returns the first entry whose ConnectorIdentifier matches, so with
        /// duplicate identifiers only the first one is used. With no match it throws instead of
        /// returning null, and since no caller shown here catches the exception, it propagates out
        /// of Convert.
        /// </summary>
        private static V1_0R36.Setup.ProbePositioningSetup GetProbePositioning(V1_0R36.Setup.MechanicalSetup mechSetup,
            uint groupConnectorIdentifier)
        {
            foreach (V1_0R36.Setup.ProbePositioningSetup probePositioning in mechSetup.ProbePositioningSetups)
            {
                if (probePositioning.ConnectorIdentifier == groupConnectorIdentifier)
                    return probePositioning;
            }
            throw new KeyNotFoundException(String.Format("Could not find matching {0} for connector ID {1}", "GetProbePositioning", groupConnectorIdentifier));
        }

        /// <summary>
        /// A null gate list stays null rather than becoming an empty list; entries keep their
        /// order.
        /// </summary>
        private static List<GateSetup> ConvertGates(List<V1_0R36.Setup.GateSetup> gates, AutomaticConvertHandler automaticConvert)
        {
            if (gates == null) return null;

            var gate = new List<GateSetup>();
            foreach (V1_0R36.Setup.GateSetup g in gates)
            {
                gate.Add(ConvertGate(g, automaticConvert));
            }

            return gate;
        }

        /// <summary>
        /// A null gate entry stays null inside the list. Otherwise ID, position, width, threshold,
        /// enable flag and sync source id are copied, and the three gate enums go through the
        /// handler.
        /// </summary>
        private static GateSetup ConvertGate(V1_0R36.Setup.GateSetup gate, AutomaticConvertHandler automaticConvert)
        {
            if (gate == null) return null;

            return new GateSetup
            {
                ID = gate.ID,
                Start = gate.Start,
                Threshold = gate.Threshold,
                Width = gate.Width,
                ConfigurationType = (GateConfigurationType) automaticConvert(gate.ConfigurationType,
                    typeof(V1_0R36.Setup.Enums.GateConfigurationType), typeof(GateConfigurationType)),
                EventType = (GateEventType) automaticConvert(gate.EventType,
                    typeof(V1_0R36.Setup.Enums.GateEventType), typeof(GateEventType)),
                IsEnabled = gate.IsEnabled,
                PeakType = (GatePeakType) automaticConvert(gate.PeakType,
                    typeof(V1_0R36.Setup.Enums.GatePeakType), typeof(GatePeakType)),
                SynchronizationSourceGateId = gate.SynchronizationSourceGateId
            };
        }
        #endregion
    }
}
