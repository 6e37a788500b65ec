/*
 * Converts a business setup from the V1_0R38 setup types to the V1_0R39 types. Unchanged parts go
 * through the automaticConvert delegate, and only the parts whose shape or values differ are built
 * by hand. Groups are walked down to contexts and gates; in time-of-flight diffraction groups, a
 * disabled gate with ID 1 is moved to a window derived from the probe spacing. Each such context's
 * resulting gate 1 start and width is recorded in the static GateUpdates list. The output setup is
 * converted afterwards and reads that list, so within one call the groups must be converted before
 * the output setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup;
using BusinessSetupHistory.V1_0R38.Setup.Alarm;
using BusinessSetupHistory.V1_0R38.Setup.Calibration;
using BusinessSetupHistory.V1_0R38.Setup.Conventional;
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using BusinessSetupHistory.V1_0R38.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R38.Setup.Outputs;
using BusinessSetupHistory.V1_0R38.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R38.Setup.TotalFocusingMethod;
using AcquisitionSettingsSetup = BusinessSetupHistory.V1_0R38.Setup.AcquisitionSettingsSetup;
using AlarmSetup = BusinessSetupHistory.V1_0R38.Setup.Alarm.AlarmSetup;
using AngularWeldSectionSetup = BusinessSetupHistory.V1_0R38.Setup.AngularWeldSectionSetup;
using CalibrationStateSetup = BusinessSetupHistory.V1_0R38.Setup.Calibration.CalibrationStateSetup;
using ConventionalBeamSetup = BusinessSetupHistory.V1_0R38.Setup.Conventional.ConventionalBeamSetup;
using ConventionalConnectorSetup = BusinessSetupHistory.V1_0R38.Setup.Conventional.ConventionalConnectorSetup;
using ConventionalTechnologySetup = BusinessSetupHistory.V1_0R38.Setup.Conventional.ConventionalTechnologySetup;
using CompoundBeamFormationSetup = BusinessSetupHistory.V1_0R38.Setup.FocalLaws.CompoundBeamFormationSetup;
using ComplianceSetup = BusinessSetupHistory.V1_0R38.Setup.ComplianceSetup;
using ContextGroupOutputSetup = BusinessSetupHistory.V1_0R38.Setup.Outputs.ContextGroupOutputSetup;
using ContextOutputSetup = BusinessSetupHistory.V1_0R38.Setup.Outputs.ContextOutputSetup;
using ContextGroupSetup = BusinessSetupHistory.V1_0R38.Setup.ContextGroupSetup;
using ContextSetup = BusinessSetupHistory.V1_0R38.Setup.ContextSetup;
using CustomBeamFormationSetup = BusinessSetupHistory.V1_0R38.Setup.FocalLaws.CustomBeamFormationSetup;
using DataAreaSetup = BusinessSetupHistory.V1_0R38.Setup.DataAreaSetup;
using DistanceGainSizingContextSetup = BusinessSetupHistory.V1_0R38.Setup.Calibration.DistanceGainSizingContextSetup;
using ElementOutputSetup = BusinessSetupHistory.V1_0R38.Setup.Outputs.ElementOutputSetup;
using EncodingSetup = BusinessSetupHistory.V1_0R38.Setup.EncodingSetup;
using FilterSetup = BusinessSetupHistory.V1_0R38.Setup.FilterSetup;
using FullMatrixCaptureTechnologySetup = BusinessSetupHistory.V1_0R38.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup;
using GateOutputSetup = BusinessSetupHistory.V1_0R38.Setup.Outputs.GateOutputSetup;
using GateSetup = BusinessSetupHistory.V1_0R38.Setup.GateSetup;
using LinearBeamFormationSetup = BusinessSetupHistory.V1_0R38.Setup.FocalLaws.LinearBeamFormationSetup;
using MaterialSetup = BusinessSetupHistory.V1_0R38.Setup.MaterialSetup;
using MechanicalSetup = BusinessSetupHistory.V1_0R38.Setup.MechanicalSetup;
using OutputSetup = BusinessSetupHistory.V1_0R38.Setup.Outputs.OutputSetup;
using PhasedArrayTechnologySetup = BusinessSetupHistory.V1_0R38.Setup.PhasedArray.PhasedArrayTechnologySetup;
using ProbePositioningSetup = BusinessSetupHistory.V1_0R38.Setup.ProbePositioningSetup;
using SectorialBeamFormationSetup = BusinessSetupHistory.V1_0R38.Setup.FocalLaws.SectorialBeamFormationSetup;
using SizingCurveSetup = BusinessSetupHistory.V1_0R38.Setup.SizingCurveSetup;
using SpecimenSetup = BusinessSetupHistory.V1_0R38.Setup.SpecimenSetup;
using Version = BusinessSetupHistory.V1_0R38.Setup.Version;
using WeldSetup = BusinessSetupHistory.V1_0R38.Setup.WeldSetup;
using AcquisitionSettingsSetupTarget = BusinessSetupHistory.V1_0R39.Setup.AcquisitionSettingsSetup;
using AlarmSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Alarm.AlarmSetup;
using AngularWeldSectionSetupTarget = BusinessSetupHistory.V1_0R39.Setup.AngularWeldSectionSetup;
using CalibrationStateSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Calibration.CalibrationStateSetup;
using ConventionalBeamSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Conventional.ConventionalBeamSetup;
using ConventionalConnectorSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Conventional.ConventionalConnectorSetup;
using ConventionalTechnologySetupTarget = BusinessSetupHistory.V1_0R39.Setup.Conventional.ConventionalTechnologySetup;
using CompoundBeamFormationSetupTarget = BusinessSetupHistory.V1_0R39.Setup.FocalLaws.CompoundBeamFormationSetup;
using ComplianceSetupTarget = BusinessSetupHistory.V1_0R39.Setup.ComplianceSetup;
using ContextGroupOutputSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Outputs.ContextGroupOutputSetup;
using ContextOutputSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Outputs.ContextOutputSetup;
using ContextGroupSetupTarget = BusinessSetupHistory.V1_0R39.Setup.ContextGroupSetup;
using ContextSetupTarget = BusinessSetupHistory.V1_0R39.Setup.ContextSetup;
using CustomBeamFormationSetupTarget = BusinessSetupHistory.V1_0R39.Setup.FocalLaws.CustomBeamFormationSetup;
using DataAreaSetupTarget = BusinessSetupHistory.V1_0R39.Setup.DataAreaSetup;
using DistanceGainSizingContextSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Calibration.DistanceGainSizingContextSetup;
using ElementOutputSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Outputs.ElementOutputSetup;
using EncodingSetupTarget = BusinessSetupHistory.V1_0R39.Setup.EncodingSetup;
using FilterSetupTarget = BusinessSetupHistory.V1_0R39.Setup.FilterSetup;
using FullMatrixCaptureTechnologySetupTarget = BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup;
using GateOutputSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Outputs.GateOutputSetup;
using GateSetupTarget = BusinessSetupHistory.V1_0R39.Setup.GateSetup;
using LinearBeamFormationSetupTarget = BusinessSetupHistory.V1_0R39.Setup.FocalLaws.LinearBeamFormationSetup;
using MaterialSetupTarget = BusinessSetupHistory.V1_0R39.Setup.MaterialSetup;
using MechanicalSetupTarget = BusinessSetupHistory.V1_0R39.Setup.MechanicalSetup;
using OutputSetupTarget = BusinessSetupHistory.V1_0R39.Setup.Outputs.OutputSetup;
using PhasedArrayTechnologySetupTarget = BusinessSetupHistory.V1_0R39.Setup.PhasedArray.PhasedArrayTechnologySetup;
using ProbePositioningSetupTarget = BusinessSetupHistory.V1_0R39.Setup.ProbePositioningSetup;
using SectorialBeamFormationSetupTarget = BusinessSetupHistory.V1_0R39.Setup.FocalLaws.SectorialBeamFormationSetup;
using SizingCurveSetupTarget = BusinessSetupHistory.V1_0R39.Setup.SizingCurveSetup;
using SpecimenSetupTarget = BusinessSetupHistory.V1_0R39.Setup.SpecimenSetup;
using VersionTarget = BusinessSetupHistory.V1_0R39.Setup.Version;
using WeldSetupTarget = BusinessSetupHistory.V1_0R39.Setup.WeldSetup;
using WeldSectionSetupTarget = BusinessSetupHistory.V1_0R39.Setup.WeldSectionSetup;
using BusinessSetupTarget = BusinessSetupHistory.V1_0R39.Setup.BusinessSetup;
using WeldTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.WeldType;
using WeldSymmetryTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.WeldSymmetry;
using DataStorageTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.DataStorageType;
using AscanExtraRangeTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.AscanExtraRangeType;
using TransceiverModeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.TransceiverMode;
using RectificationTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.RectificationType;
using WaveTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.WaveType;
using TechnologyTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.Technology;
using BeamFormationTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.BeamFormationType;
using PulseWidthTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.PulseWidthType;
using InspectionTechniqueTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.InspectionTechnique;
using SizingTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.SizingType;
using SumGainModeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.SumGainMode;
using GateConfigurationTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.GateConfigurationType;
using GateEventTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.GateEventType;
using GatePeakTypeTarget = BusinessSetupHistory.V1_0R39.Setup.Enums.GatePeakType;

namespace BusinessSetupHistory.V1_0R39
{
    /// <summary>
    /// All members are static, and GateUpdates is the only state. That list is shared by every call
    /// and keeps its content from the Clear at the start of one business-setup conversion until the
    /// next Clear.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Subtracted from the computed probe-to-probe time to place the start of a rebuilt
        /// diffraction gate 1. With a computed value of 200000, the gate starts at 190000.
        /// </summary>
        private const long DefaultDiffPcsAndGateStartInTofd = 10_000L;
        /// <summary>
        /// Width given to a rebuilt diffraction gate 1, whatever the computed probe-to-probe time.
        /// Through GateUpdates it also becomes the GateRange of the matching gate 1 output.
        /// </summary>
        private const long DefaultTofdGateAWidth = 40_000L;

        /// <summary>
        /// One entry per diffraction context that has a gate with ID 1, holding the group ID, then
        /// that gate's converted start, then its width. The list is filled while contexts are
        /// converted and read while the output setup is converted. A group can appear several
        /// times, and lookups take its first entry.
        /// </summary>
        private static readonly IList<Tuple<uint, long, long>> GateUpdates = new List<Tuple<uint, long, long>>();

        /// <summary>
        /// Maps a weld setup field by field. Offset and HAZ width are copied as they are, while
        /// material, weld type, symmetry and the four weld sections go through automaticConvert.
        /// </summary>
        public static WeldSetupTarget Convert(WeldSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null weld converts to null instead of throwing, so callers can pass an absent weld
            // straight through.
            if (setup == null)
            {
                return null;
            }

            // The source has one cap, which becomes the upper cap. The lower cap width and height
            // are set to zero, so a converted weld never carries a lower cap.
            return new WeldSetupTarget
            {
                Material = (MaterialSetupTarget)automaticConvert.Invoke(setup.Material, typeof(MaterialSetup), typeof(MaterialSetupTarget)),
                WeldType = (WeldTypeTarget)automaticConvert.Invoke(setup.WeldType, typeof(WeldType), typeof(WeldTypeTarget)),
                WeldSymmetry = (WeldSymmetryTarget)automaticConvert.Invoke(setup.WeldSymmetry, typeof(WeldSymmetry), typeof(WeldSymmetryTarget)),
                Offset = setup.Offset,
                HazWidth = setup.HazWidth,
                UpperCapWidth = setup.CapWidth,
                UpperCapHeight = setup.CapHeight,
                LowerCapWidth = 0,
                LowerCapHeight = 0,
                Fill = (AngularWeldSectionSetupTarget)automaticConvert.Invoke(setup.Fill, typeof(AngularWeldSectionSetup), typeof(AngularWeldSectionSetupTarget)),
                HotPass = (AngularWeldSectionSetupTarget)automaticConvert.Invoke(setup.HotPass, typeof(AngularWeldSectionSetup), typeof(AngularWeldSectionSetupTarget)),
                LandForCrossPenetration = (WeldSectionSetupTarget)automaticConvert.Invoke(setup.LandForCrossPenetration, typeof(WeldSectionSetup), typeof(WeldSectionSetupTarget)),
                Root = (AngularWeldSectionSetupTarget)automaticConvert.Invoke(setup.Root, typeof(AngularWeldSectionSetup), typeof(AngularWeldSectionSetupTarget))
            };
        }

        /// <summary>
        /// Entry point for a whole setup. It resets GateUpdates and converts the three technologies
        /// and the remaining sub-setups through automaticConvert. The context groups are built by
        /// hand so diffraction gates and index offsets can be adjusted using the mechanical and
        /// technology setups.
        /// </summary>
        public static BusinessSetupTarget Convert(BusinessSetup setup, AutomaticConvertHandler automaticConvert)
        {
            // A null setup returns null before the Clear below, so GateUpdates keeps whatever the
            // previous conversion left in it.
            if (setup == null)
            {
                return null;
            }

            // Clearing here keeps entries from an earlier conversion from applying gate values to
            // this setup's output groups that share a group ID.
            GateUpdates.Clear();

            // Object initializer assignments run in the order written, so ContextGroupSetups is
            // built, filling GateUpdates, before the OutputSetup line tests it. Moving OutputSetup
            // above ContextGroupSetups would always take the automatic path. When no diffraction
            // context recorded a gate 1, the output setup converts automatically and unchanged.
            return new BusinessSetupTarget
            {
                ConventionalTechnology = (ConventionalTechnologySetupTarget)automaticConvert.Invoke(setup.ConventionalTechnology,
                                                                                                    typeof(ConventionalTechnologySetup),
                                                                                                    typeof(ConventionalTechnologySetupTarget)),
                PhasedArrayTechnology = (PhasedArrayTechnologySetupTarget)automaticConvert.Invoke(setup.PhasedArrayTechnology,
                                                                                                  typeof(PhasedArrayTechnologySetup),
                                                                                                  typeof(PhasedArrayTechnologySetupTarget)),
                FullMatrixCaptureTechnology = (FullMatrixCaptureTechnologySetupTarget)automaticConvert.Invoke(setup.FullMatrixCaptureTechnology,
                                                                                                              typeof(FullMatrixCaptureTechnologySetup),
                                                                                                              typeof(FullMatrixCaptureTechnologySetupTarget)),
                ContextGroupSetups = ConvertGroups(setup.ContextGroupSetups,
                                                   setup.MechanicalSetup,
                                                   setup.PhasedArrayTechnology,
                                                   setup.ConventionalTechnology,
                                                   automaticConvert),
                SpecimenSetup = (SpecimenSetupTarget)automaticConvert.Invoke(setup.SpecimenSetup, typeof(SpecimenSetup), typeof(SpecimenSetupTarget)),
                MechanicalSetup = (MechanicalSetupTarget)automaticConvert.Invoke(setup.MechanicalSetup, typeof(MechanicalSetup), typeof(MechanicalSetupTarget)),
                EncodingSetup = (EncodingSetupTarget)automaticConvert.Invoke(setup.EncodingSetup, typeof(EncodingSetup), typeof(EncodingSetupTarget)),
                DataAreaSetup = (DataAreaSetupTarget)automaticConvert.Invoke(setup.DataAreaSetup, typeof(DataAreaSetup), typeof(DataAreaSetupTarget)),
                OutputSetup = GateUpdates.Any()
                                  ? ConvertOutputSetup(setup.OutputSetup, automaticConvert)
                                  : (OutputSetupTarget)automaticConvert.Invoke(setup.OutputSetup, typeof(OutputSetup), typeof(OutputSetupTarget)),
                AcquisitionSettingsSetup = (AcquisitionSettingsSetupTarget)automaticConvert.Invoke(setup.AcquisitionSettingsSetup,
                                                                                                   typeof(AcquisitionSettingsSetup),
                                                                                                   typeof(AcquisitionSettingsSetupTarget)),
                DataStorageType = (DataStorageTypeTarget)automaticConvert.Invoke(setup.DataStorageType, typeof(DataStorageType), typeof(DataStorageTypeTarget)),
                CreationVersion = (VersionTarget)automaticConvert.Invoke(setup.CreationVersion, typeof(Version), typeof(VersionTarget))
            };
        }

        /// <summary>
        /// Converts each group with the same whole-setup mechanical and technology inputs, keeping
        /// source order in the returned list. The group sequence must not be null, since Select
        /// throws on a null source.
        /// </summary>
        private static List<ContextGroupSetupTarget> ConvertGroups(IEnumerable<ContextGroupSetup> setupContextGroupSetups,
                                                                   MechanicalSetup mechSetup,
                                                                   PhasedArrayTechnologySetup paTechnologySetup,
                                                                   ConventionalTechnologySetup utTechnologySetup,
                                                                   AutomaticConvertHandler automaticConvert)
        {
            return setupContextGroupSetups.Select(group => ConvertGroup(group, mechSetup, paTechnologySetup, utTechnologySetup, automaticConvert)).ToList();
        }

        /// <summary>
        /// Copies the group's scalar values and converts its enums and nested members
        /// automatically. The hand-built part is ContextSetups, which receives the group's
        /// connector ID, sound velocity and ID, plus a flag that is true only when the inspection
        /// technique is TimeOfFlightDiffraction.
        /// </summary>
        private static ContextGroupSetupTarget ConvertGroup(ContextGroupSetup contextGroupSetup,
                                                            MechanicalSetup mechSetup,
                                                            PhasedArrayTechnologySetup paTechnologySetup,
                                                            ConventionalTechnologySetup utTechnologySetup,
                                                            AutomaticConvertHandler automaticConvert)
        {
            // InspectionTechnique itself is still converted automatically below; the diffraction
            // flag passed to ConvertContexts only changes how each context's gates are built.
            return new ContextGroupSetupTarget
            {
                ID = contextGroupSetup.ID,
                Gain = contextGroupSetup.Gain,
                HasAReferenceGain = contextGroupSetup.HasAReferenceGain,
                ReferenceGain = contextGroupSetup.ReferenceGain,
                SoftGain = contextGroupSetup.SoftGain,
                AScanStart = contextGroupSetup.AScanStart,
                AScanRange = contextGroupSetup.AScanRange,
                AScanExtraRangeType = (AscanExtraRangeTypeTarget)automaticConvert.Invoke(contextGroupSetup.AScanExtraRangeType,
                                                                                         typeof(AscanExtraRangeType),
                                                                                         typeof(AscanExtraRangeTypeTarget)),
                WedgeDelay = contextGroupSetup.WedgeDelay,
                SoundVelocity = contextGroupSetup.SoundVelocity,
                PulseWidth = contextGroupSetup.PulseWidth,
                RejectionLevel = contextGroupSetup.RejectionLevel,
                ReferenceAmplitude = contextGroupSetup.ReferenceAmplitude,
                AScanPointQuantity = contextGroupSetup.AScanPointQuantity,
                IsVideoFilterEnabled = contextGroupSetup.IsVideoFilterEnabled,
                AveragingFactor = contextGroupSetup.AveragingFactor,
                TransceiverMode = (TransceiverModeTarget)automaticConvert.Invoke(contextGroupSetup.TransceiverMode, typeof(TransceiverMode), typeof(TransceiverModeTarget)),
                RectificationType = (RectificationTypeTarget)automaticConvert.Invoke(contextGroupSetup.RectificationType, typeof(RectificationType), typeof(RectificationTypeTarget)),
                Filter = (FilterSetupTarget)automaticConvert.Invoke(contextGroupSetup.Filter, typeof(FilterSetup), typeof(FilterSetupTarget)),
                WaveType = (WaveTypeTarget)automaticConvert.Invoke(contextGroupSetup.WaveType, typeof(WaveType), typeof(WaveTypeTarget)),
                GroupTechnology = (TechnologyTarget)automaticConvert.Invoke(contextGroupSetup.GroupTechnology, typeof(Technology), typeof(TechnologyTarget)),
                ConnectorIdentifier = contextGroupSetup.ConnectorIdentifier,
                ConnectorTechnology = (TechnologyTarget)automaticConvert.Invoke(contextGroupSetup.ConnectorTechnology, typeof(Technology), typeof(TechnologyTarget)),
                ContextSetups = ConvertContexts(contextGroupSetup.ContextSetups,
                                                mechSetup,
                                                paTechnologySetup,
                                                utTechnologySetup,
                                                automaticConvert,
                                                contextGroupSetup.ConnectorIdentifier,
                                                contextGroupSetup.SoundVelocity,
                                                contextGroupSetup.InspectionTechnique == InspectionTechnique.TimeOfFlightDiffraction,
                                                contextGroupSetup.ID),
                ConventionalBeamSetup =
                    (ConventionalBeamSetupTarget)automaticConvert.Invoke(contextGroupSetup.ConventionalBeamSetup, typeof(ConventionalBeamSetup), typeof(ConventionalBeamSetupTarget)),
                SectorialBeamSetup =
                    (SectorialBeamFormationSetupTarget)automaticConvert.Invoke(contextGroupSetup.SectorialBeamSetup,
                                                                               typeof(SectorialBeamFormationSetup),
                                                                               typeof(SectorialBeamFormationSetupTarget)),
                LinearBeamSetup =
                    (LinearBeamFormationSetupTarget)automaticConvert.Invoke(contextGroupSetup.LinearBeamSetup,
                                                                            typeof(LinearBeamFormationSetup),
                                                                            typeof(LinearBeamFormationSetupTarget)),
                CompoundBeamSetup =
                    (CompoundBeamFormationSetupTarget)automaticConvert.Invoke(contextGroupSetup.CompoundBeamSetup,
                                                                              typeof(CompoundBeamFormationSetup),
                                                                              typeof(CompoundBeamFormationSetupTarget)),
                CustomBeamSetup =
                    (CustomBeamFormationSetupTarget)automaticConvert.Invoke(contextGroupSetup.CustomBeamSetup,
                                                                            typeof(CustomBeamFormationSetup),
                                                                            typeof(CustomBeamFormationSetupTarget)),
                BeamFormationType = (BeamFormationTypeTarget)automaticConvert.Invoke(contextGroupSetup.BeamFormationType,
                                                                                     typeof(BeamFormationType),
                                                                                     typeof(BeamFormationTypeTarget)),
                PulseWidthType = (PulseWidthTypeTarget)automaticConvert.Invoke(contextGroupSetup.PulseWidthType, typeof(PulseWidthType), typeof(PulseWidthTypeTarget)),
                AScanSynchronization = contextGroupSetup.AScanSynchronization,
                CalibrationState = (CalibrationStateSetupTarget)automaticConvert.Invoke(contextGroupSetup.CalibrationState,
                                                                                        typeof(CalibrationStateSetup),
                                                                                        typeof(CalibrationStateSetupTarget)),
                Alarms = (List<AlarmSetupTarget>)automaticConvert.Invoke(contextGroupSetup.Alarms, typeof(List<AlarmSetup>), typeof(List<AlarmSetupTarget>)),
                IsAutoNumberOfPoints = contextGroupSetup.IsAutoNumberOfPoints,
                InspectionTechnique = (InspectionTechniqueTarget)automaticConvert.Invoke(contextGroupSetup.InspectionTechnique,
                                                                                         typeof(InspectionTechnique),
                                                                                         typeof(InspectionTechniqueTarget)),
                SmoothingFilter = contextGroupSetup.SmoothingFilter,
                SizingType = (SizingTypeTarget)automaticConvert.Invoke(contextGroupSetup.SizingType, typeof(SizingType), typeof(SizingTypeTarget)),
                ComplianceSetup = (ComplianceSetupTarget)automaticConvert.Invoke(contextGroupSetup.ComplianceSetup, typeof(ComplianceSetup), typeof(ComplianceSetupTarget))
            };
        }

        /// <summary>
        /// Forwards the group-level values unchanged to every context, so all contexts of one group
        /// use the same connector, velocity, diffraction flag and group ID. Context order is
        /// preserved.
        /// </summary>
        private static List<ContextSetupTarget> ConvertContexts(IEnumerable<ContextSetup> groupContextSetups,
                                                                MechanicalSetup mechSetup,
                                                                PhasedArrayTechnologySetup paTechnologySetup,
                                                                ConventionalTechnologySetup utTechnologySetup,
                                                                AutomaticConvertHandler automaticConvert,
                                                                uint groupConnectorIdentifier,
                                                                double velocity,
                                                                bool isTofd,
                                                                uint groupId)
        {
            return groupContextSetups.Select(contextSetup => ConvertContext(contextSetup,
                                                                            mechSetup,
                                                                            paTechnologySetup,
                                                                            utTechnologySetup,
                                                                            automaticConvert,
                                                                            groupConnectorIdentifier,
                                                                            velocity,
                                                                            isTofd,
                                                                            groupId)
                                     ).ToList();
        }

        /// <summary>
        /// Builds one target context. Gates are the only member that depends on the diffraction
        /// flag. IndexOffset is recalculated for every context, so each group, diffraction or not,
        /// needs an emitter probe positioning for its connector in the mechanical setup, or
        /// KeyNotFoundException is thrown.
        /// </summary>
        private static ContextSetupTarget ConvertContext(ContextSetup contextSetup,
                                                         MechanicalSetup mechSetup,
                                                         PhasedArrayTechnologySetup paTechnologySetup,
                                                         ConventionalTechnologySetup utTechnologySetup,
                                                         AutomaticConvertHandler automaticConvert,
                                                         uint groupConnectorIdentifier,
                                                         double velocity,
                                                         bool isTofd,
                                                         uint groupId)
        {
            List<GateSetupTarget> gateSetups;
            // For diffraction groups, the probe-to-probe time is computed first because
            // ConvertTofdGates needs it to rebuild a disabled gate 1. The lookups behind it run
            // even when gate 1 stays as it is, so a missing connector or probe positioning throws
            // in that case too.
            if (isTofd)
            {
                // Every input here is group-level, so this value is the same for all contexts of
                // the group.
                var pcs = ComputePcs(mechSetup, paTechnologySetup, utTechnologySetup, groupConnectorIdentifier, velocity);
                gateSetups = ConvertTofdGates(contextSetup.GateSetups, automaticConvert, pcs);
                // Reads the gate with ID 1. An entry is added for every context holding that
                // gate, even when no gate was moved. So any diffraction group with such a context
                // makes GateUpdates non-empty and routes the output setup through
                // ConvertOutputSetup.
                var gateA = gateSetups.FirstOrDefault(g => g.ID == 1);
                if (gateA != null)
                {
                    // The stored start and width are the converted ones. They are copied from the
                    // source when gate 1 was enabled, or are the rebuilt values (pcs minus 10000,
                    // and 40000) when it was disabled.
                    GateUpdates.Add(new Tuple<uint, long, long>(groupId, gateA.Start, gateA.Width));
                }
            }
            else
            {
                // Non-diffraction groups keep their gates exactly as the automatic conversion
                // produces them and add nothing to GateUpdates.
                gateSetups = (List<GateSetupTarget>)automaticConvert.Invoke(contextSetup.GateSetups, typeof(List<GateSetup>), typeof(List<GateSetupTarget>));
            }
            // Apart from GateSetups and IndexOffset, every member is copied or converted
            // automatically; the context's own SkewAngle is copied and does not affect the index
            // offset.
            return new ContextSetupTarget
            {
                ID = contextSetup.ID,
                GateSetups = gateSetups,
                BeamDelay = contextSetup.BeamDelay,
                GainOffset = contextSetup.GainOffset,
                SumGain = contextSetup.SumGain,
                SumGainMode = (SumGainModeTarget)automaticConvert.Invoke(contextSetup.SumGainMode, typeof(SumGainMode), typeof(SumGainModeTarget)),
                SkewAngle = contextSetup.SkewAngle,
                SizingCurve = (SizingCurveSetupTarget)automaticConvert.Invoke(contextSetup.SizingCurve, typeof(SizingCurveSetup), typeof(SizingCurveSetupTarget)),
                EmitterElementOutputSetups =
                    (List<ElementOutputSetupTarget>)automaticConvert.Invoke(contextSetup.EmitterElementOutputSetups,
                                                                            typeof(List<ElementOutputSetup>), typeof(List<ElementOutputSetupTarget>)),
                ReceiverElementOutputSetups =
                    (List<ElementOutputSetupTarget>)automaticConvert.Invoke(contextSetup.ReceiverElementOutputSetups,
                                                                            typeof(List<ElementOutputSetup>), typeof(List<ElementOutputSetupTarget>)),
                ScanOffset = contextSetup.ScanOffset,
                IndexOffset = CalculateIndexOffset(contextSetup.IndexOffset, mechSetup, groupConnectorIdentifier),
                RefractedAngle = contextSetup.RefractedAngle,
                DistanceGainSizingContextSetup = (DistanceGainSizingContextSetupTarget)automaticConvert.Invoke(contextSetup.DistanceGainSizingContextSetup,
                                                                                                              typeof(DistanceGainSizingContextSetup),
                                                                                                              typeof(DistanceGainSizingContextSetupTarget))
            };
        }

        /// <summary>
        /// Computes a time value from the receiver index offset minus the emitter index offset,
        /// plus twice the wedge primary offset. That sum is divided by the group's sound velocity,
        /// scaled by 10^10 and truncated toward zero by the cast. For example, receiver 0.05,
        /// emitter -0.05 and wedge offset -0.01 give 0.12; 0.12 / 6000 = 2e-5; times 10^10 =
        /// 200000.
        /// </summary>
        private static long ComputePcs(MechanicalSetup mechSetup,
                                       PhasedArrayTechnologySetup paTechnologySetup,
                                       ConventionalTechnologySetup utTechnologySetup,
                                       uint groupConnectorIdentifier,
                                       double velocity)
        {
            // The connector is fetched only for its wedge offset; this throws KeyNotFoundException
            // when no connector has the group's ID.
            var connectorSetup = GetConventionalConnectorSetup(paTechnologySetup, utTechnologySetup, groupConnectorIdentifier);
            // Emitter and receiver are told apart only by the IsReceiver flag on the positioning
            // that matches the group's connector.
            var emitter = GetProbePositioning(mechSetup, groupConnectorIdentifier, false);
            var receiver = GetProbePositioning(mechSetup, groupConnectorIdentifier, true);
            // Math.Abs makes a negative primary offset add to the spacing by the same amount as a
            // positive one.
            var wedgeWidth = Math.Abs(connectorSetup.ProbePulser.Wedge.Offset.Primary);
            // The difference is receiver minus emitter, so swapping their index offsets changes
            // the sign of the spacing term and therefore the result.
            return (long)((receiver.IndexOffset - emitter.IndexOffset + 2 * wedgeWidth) / velocity * Math.Pow(10, 10));
        }

        /// <summary>
        /// Finds the conventional connector with the group's connector ID. Only the adapter of the
        /// first phased-array connector is searched, then the conventional technology's connectors;
        /// in each, the first match wins. paTechnologySetup needs at least one connector with an
        /// adapter, or the access throws before the fallback is reached.
        /// </summary>
        private static ConventionalConnectorSetup GetConventionalConnectorSetup(PhasedArrayTechnologySetup paTechnologySetup,
                                                                                ConventionalTechnologySetup utTechnologySetup,
                                                                                uint groupConnectorIdentifier)
        {
            // The ?? runs the conventional search only when the phased-array search finds nothing,
            // so a matching ID under the adapter takes precedence.
            var connectorSetup = paTechnologySetup.Connectors[0].Adapter.ConventionalConnectorSetups.FirstOrDefault(c => c.Identifier == groupConnectorIdentifier)
                                 ?? utTechnologySetup.Connectors.FirstOrDefault(c => c.Identifier == groupConnectorIdentifier);

            if (connectorSetup == null)
            {
                // When neither source has the ID, this exception ends the whole business-setup
                // conversion.
                throw new KeyNotFoundException($"Could not find matching connector for connector ID {groupConnectorIdentifier}");
            }

            return connectorSetup;
        }

        /// <summary>
        /// Keeps the gates as automatically converted unless a gate with ID 1 exists and is
        /// disabled. In that case each ID 1 gate is rebuilt with a start of pcs minus
        /// DefaultDiffPcsAndGateStartInTofd and a width of DefaultTofdGateAWidth, keeping its other
        /// values. Its IsEnabled stays false, and other gates convert automatically.
        /// </summary>
        private static List<GateSetupTarget> ConvertTofdGates(IReadOnlyCollection<GateSetup> gateSetups, AutomaticConvertHandler automaticConvert, long pcs)
        {
            // This is null when no gate has ID 1; when several do, only the first one decides.
            var isGateAEnabled = gateSetups.FirstOrDefault(g => g.ID == 1)?.IsEnabled;
            // A missing gate 1 (no value) and an enabled gate 1 both take the unchanged path, so
            // only an explicitly disabled gate 1 is moved.
            if (!isGateAEnabled.HasValue || isGateAEnabled.Value)
            {
                return (List<GateSetupTarget>)automaticConvert.Invoke(gateSetups, typeof(List<GateSetup>), typeof(List<GateSetupTarget>));
            }
            // Example: with pcs 200000, gate 1 gets start 190000 and width 40000. Every gate with
            // ID 1 is rewritten here, not only the first, and list order is kept.
            return gateSetups.Select(gateSetup =>
                gateSetup.ID == 1
                    ? new GateSetupTarget
                    {
                        ID = gateSetup.ID,
                        ConfigurationType = (GateConfigurationTypeTarget)automaticConvert.Invoke(gateSetup.ConfigurationType,
                                                                                                 typeof(GateConfigurationType),
                                                                                                 typeof(GateConfigurationTypeTarget)),
                        EventType = (GateEventTypeTarget)automaticConvert.Invoke(gateSetup.EventType, typeof(GateEventType), typeof(GateEventTypeTarget)),
                        IsEnabled = gateSetup.IsEnabled,
                        PeakType = (GatePeakTypeTarget)automaticConvert.Invoke(gateSetup.PeakType, typeof(GatePeakType), typeof(GatePeakTypeTarget)),
                        SynchronizationSourceGateId = gateSetup.SynchronizationSourceGateId,
                        Threshold = gateSetup.Threshold,
                        Start = pcs - DefaultDiffPcsAndGateStartInTofd,
                        Width = DefaultTofdGateAWidth
                    }
                    : (GateSetupTarget)automaticConvert.Invoke(gateSetup, typeof(GateSetup), typeof(GateSetupTarget))).ToList();
        }

        /// <summary>
        /// Returns the first probe positioning that matches both the connector ID and the emitter
        /// or receiver role. When none matches, it throws KeyNotFoundException, which stops the
        /// whole conversion.
        /// </summary>
        private static ProbePositioningSetup GetProbePositioning(MechanicalSetup mechSetup, uint groupConnectorIdentifier, bool isReceiver)
        {
            var positioningSettings = mechSetup.ProbePositioningSetups.FirstOrDefault(positioning =>
                                          positioning.ConnectorIdentifier == groupConnectorIdentifier && positioning.IsReceiver == isReceiver)
                                      ?? throw new KeyNotFoundException(
                                          $"Could not find matching {nameof(GetProbePositioning)} for connector ID {groupConnectorIdentifier}");
            return positioningSettings;
        }

        /// <summary>
        /// Flips the sign of a positive index offset when the emitter skew angle, truncated to int,
        /// is 270. Otherwise the offset is returned unchanged, and zero or negative offsets are
        /// never changed.
        /// </summary>
        private static double CalculateIndexOffset(double contextSetupIndexOffset, MechanicalSetup mechSetup, uint groupConnectorIdentifier)
        {
            var emitter = GetProbePositioning(mechSetup, groupConnectorIdentifier, false);
            // The cast truncates toward zero, so 270.0 and 270.9 pass while 269.9 does not. The
            // angle tested is the emitter positioning's, not the context's SkewAngle.
            if ((int)emitter.SkewAngle == 270 && contextSetupIndexOffset > 0)
            {
                // Uses the sine of the emitter's actual angle, not exactly 270. At 270 the factor
                // is -1 up to floating-point rounding, so 12.5 becomes about -12.5; at 270.5 the
                // factor is about -0.99996.
                return contextSetupIndexOffset * Math.Sin(AngleConversion.ConvertDegreesToRadians(emitter.SkewAngle));
            }

            return contextSetupIndexOffset;
        }

        /// <summary>
        /// Used only when GateUpdates has entries. It rebuilds the output group list group by
        /// group, and only ContextGroupOutputSetups is set on the new object; outputSetup and its
        /// group list must be non-null here.
        /// </summary>
        private static OutputSetupTarget ConvertOutputSetup(OutputSetup outputSetup, AutomaticConvertHandler automaticConvert)
        {
            return new OutputSetupTarget
            {
                ContextGroupOutputSetups = outputSetup.ContextGroupOutputSetups.Select(group => ConvertGroupOutputSetup(group, automaticConvert)).ToList()
            };
        }

        /// <summary>
        /// Matches each output group to GateUpdates by group ID. A group without an entry, such as
        /// a non-diffraction group, converts automatically and unchanged.
        /// </summary>
        private static ContextGroupOutputSetupTarget ConvertGroupOutputSetup(ContextGroupOutputSetup groupOutputSetup, AutomaticConvertHandler automaticConvert)
        {
            // Takes the first entry for the ID. With several diffraction contexts in one group,
            // the first context's gate 1 values are applied to every context of this output group.
            var groupGateValues = GateUpdates.FirstOrDefault(g => g.Item1 == groupOutputSetup.ID);
            return groupGateValues is null ? (ContextGroupOutputSetupTarget)automaticConvert.Invoke(groupOutputSetup, typeof(ContextGroupOutputSetup), typeof(ContextGroupOutputSetupTarget)) : ConvertGroupOutputSetup(groupOutputSetup, groupGateValues, automaticConvert);
        }

        /// <summary>
        /// Builds the output group by hand so its contexts can receive the stored gate values. ID
        /// and WedgeDelay are copied, and no other member is set.
        /// </summary>
        private static ContextGroupOutputSetupTarget ConvertGroupOutputSetup(ContextGroupOutputSetup groupOutputSetup, Tuple<uint, long, long> gateValues, AutomaticConvertHandler automaticConvert)
        {
            return new ContextGroupOutputSetupTarget
            {
                ID = groupOutputSetup.ID,
                WedgeDelay = groupOutputSetup.WedgeDelay,
                ContextOutputSetups = groupOutputSetup.ContextOutputSetups.Select(context => ConvertContextOutputSetup(context, gateValues, automaticConvert)).ToList()
            };
        }

        /// <summary>
        /// Copies the context's beam delay and the programmed and requested A-scan start and range,
        /// then routes each gate output. The output with ID 1 gets the stored values, and all
        /// others convert automatically.
        /// </summary>
        private static ContextOutputSetupTarget ConvertContextOutputSetup(ContextOutputSetup context, Tuple<uint, long, long> gateValues, AutomaticConvertHandler automaticConvert)
        {
            return new ContextOutputSetupTarget
            {
                ID = context.ID,
                BeamDelay = context.BeamDelay,
                ProgrammedAScanStart = context.ProgrammedAScanStart,
                ProgrammedAScanRange = context.ProgrammedAScanRange,
                RequestedAScanStart = context.RequestedAScanStart,
                RequestedAScanRange = context.RequestedAScanRange,
                GateOutputSetups = context.GateOutputSetups.Select(gate => gate.ID == 1 ? ConvertGateAOutputSetup(gate, gateValues, automaticConvert)
                                                                               : (GateOutputSetupTarget)automaticConvert.Invoke(gate, typeof(GateOutputSetup),
                                                                                                                        typeof(GateOutputSetupTarget))).ToList()
            };
        }

        /// <summary>
        /// Builds the gate 1 output with GateStart and GateRange taken from the stored converted
        /// gate (Item2 and Item3) instead of this output's own values. Configuration is converted
        /// automatically, and the enabled flag, soft-processing flag and threshold are copied.
        /// Example: a rebuilt gate 1 with pcs 200000 yields GateStart 190000 and GateRange 40000.
        /// </summary>
        private static GateOutputSetupTarget ConvertGateAOutputSetup(GateOutputSetup gate, Tuple<uint, long, long> gateValues, AutomaticConvertHandler automaticConvert)
        {
            return new GateOutputSetupTarget
            {
                ID = gate.ID,
                GateConfiguration = (GateConfigurationTypeTarget)automaticConvert.Invoke(gate.GateConfiguration, typeof(GateConfigurationType), typeof(GateConfigurationTypeTarget)),
                GateEnabled = gate.GateEnabled,
                GateStart = gateValues.Item2,
                GateRange = gateValues.Item3,
                SoftProcessed = gate.SoftProcessed,
                Threshold = gate.Threshold
            };
        }
    }
}
