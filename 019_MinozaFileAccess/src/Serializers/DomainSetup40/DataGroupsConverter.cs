/*
 * Builds the 4.0 domain-setup group list from a tool setup by walking each device's business and
 * model group setups side by side and turning each pair into one Group with its ultrasound
 * settings, datasets and software processes. ManageVersion must run first, because it fills the
 * static path prefix and suffixes that ConvertData and ConvertLawFile use to build dataset and
 * law-file paths. Each group gets conventional or phased-array settings depending on its
 * technology. Probe ids are looked up in a dictionary keyed by device index, connector id and a
 * receiver flag. Dataset dimensions come from the data area, shifted by probe and beam offsets,
 * and time values are converted into seconds through UnitUtils.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Domain.Setup40.Enums;
using Minoza.Domain.Setup40.Group;
using Minoza.Domain.Setup40.Process;
using Minoza.Domain.Setup.DataEncoding;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Group;
using Minoza.FileAccess.Serializers.DomainSetup;
using Minoza.Model.Setup.Enums;
using AxisType = Minoza.Domain.Setup.Enums.AxisType;
using CalibrationStates = Minoza.Domain.Setup.Group.CalibrationStates;
using CalibrationStatus = Minoza.Domain.Setup.Group.CalibrationStatus;
using Columns = Minoza.Domain.Setup.Group.Ultrasound.Columns;
using Compound = Minoza.Domain.Setup.Group.Compound;
using Conventional = Minoza.Domain.Setup.Group.Conventional;
using DataBeam = Minoza.Domain.Setup.DataEncoding.DataBeam;
using Dataset = Minoza.Domain.Setup40.Group.Dataset;
using DataValue = Minoza.Domain.Setup40.Group.DataValue;
using DataValueBitfield = Minoza.Domain.Setup40.Group.DataValueBitfield;
using DeviceSetup = Minoza.BusinessCore.Setup.DeviceSetup;
using Dimension = Minoza.Domain.Setup.DataEncoding.Dimension;
using Filter = Minoza.Domain.Setup.Group.Filter;
using FilterType = Minoza.Domain.Setup.Enums.FilterType;
using Focusing = Minoza.Domain.Setup.Group.Focusing;
using GainMap = Minoza.Domain.Setup.Group.GainMap;
using GainMapPoint = Minoza.Domain.Setup.Group.GainMapPoint;
using GateEventType = Minoza.BusinessCore.Setup.Enums.GateEventType;
using GatePeakType = Minoza.BusinessCore.Setup.Enums.GatePeakType;
using GateSetup = Minoza.BusinessCore.Setup.GateSetup;
using GainProcessParameters = Minoza.Domain.Setup40.Process.GainProcessParameters;
using Group = Minoza.Domain.Setup40.Group.Group;
using InspectionTechnique = Minoza.BusinessCore.Setup.Enums.InspectionTechnique;
using ProbePositioningSetup = Minoza.BusinessCore.Setup.ProbePositioningSetup;
using Linear = Minoza.Domain.Setup.Group.Linear;
using PaUtSpecialization = Minoza.Domain.Setup.Group.PaUtSpecialization;
using Point = Minoza.Domain.Setup.Group.Point;
using Process = Minoza.Domain.Setup40.Process.Process;
using ProcessParameters = Minoza.Domain.Setup40.Process.ProcessParameters;
using Pulse = Minoza.Domain.Setup.Group.Pulse;
using PulseBeam = Minoza.Domain.Setup.Group.PulseBeam;
using PulseBeamsFormation = Minoza.Domain.Setup.Group.PulseBeamsFormation;
using Receive = Minoza.Domain.Setup.Group.Receive;
using RectificationType = Minoza.BusinessCore.Setup.Enums.RectificationType;
using Sectorial = Minoza.Domain.Setup.Group.Sectorial;
using Setup = Minoza.Model.Tool.Setup;
using TcgSettings = Minoza.Domain.Setup.Group.Tcg;
using SetupWaveType = Minoza.BusinessCore.Setup.Enums.WaveType;
using ThicknessGateProcessParameters = Minoza.Domain.Setup40.Process.ThicknessGateProcessParameters;
using TfmElement = Minoza.Domain.Setup.Group.TfmElement;
using Ut = Minoza.Domain.Setup.Group.Ut;
using Synchronization = Minoza.Domain.Setup.Group.Synchronization;
using WaveType = Minoza.Domain.Setup.Enums.WaveType;

namespace Minoza.FileAccess.Serializers.DomainSetup40
{
    /// <summary>
    /// Convert DataGroup from BusinessSetup to DomainSetup
    /// </summary>
    public static class DataGroupsConverter
    {
        /// <summary>
        /// Path prefix for every dataset and law-file path of a group. ManageVersion sets it to one
        /// of two values, both ending in a slash. Until ManageVersion runs the field is null, and
        /// C# string concatenation treats null as empty.
        /// </summary>
        private static string GroupsPath;
        /// <summary>
        /// Suffix placed after the group id for the amplitude dataset. For example, group 3 under a
        /// non-Dev version gives "Domain/DataGroups/3/Datasets/0/Amplitude".
        /// </summary>
        private static string AscanAmplitudePath;
        /// <summary>
        /// Suffix for the status dataset path. In the non-Dev layout it shares the "/Datasets/0"
        /// segment with the amplitude path, while in the Dev layout it sits under "/Datasets/1".
        /// </summary>
        private static string AScanStatusPath;
        /// <summary>
        /// Suffix for the firing-source dataset path: "/Datasets/2" in the Dev layout and
        /// "/Datasets/1" otherwise.
        /// </summary>
        private static string AscanFiringSourcePath;

        public const string DatasetPathStatus = "Normalized/Status";

        /// <summary>
        /// Convert dataGroups
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="originalVersion"></param>
        /// <param name="historicalDataHead"></param>
        /// <returns></returns>
        public static List<Group> ConvertDataGroups(Setup setup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, string originalVersion, long? historicalDataHead)
        {
            // Determine the path version for tool 4.0 for Version 4.0-Dev.
            ManageVersion(originalVersion);

            // Group ids run across all devices, not per device. groupId is passed by reference, so
            // the inner loop continues where the previous device stopped; two devices with two
            // groups each give ids 0, 1, 2 and 3.
            var groups = new List<Group>();
            uint groupId = 0;
            for (var deviceIndex = 0; deviceIndex < setup.Business.DeviceSetups.Count; deviceIndex++)
            {
                // Business and model device setups are paired by index. Both lists must share the
                // same order, and the model list needs at least as many entries, or the indexer
                // throws.
                var businessDevice = setup.Business.DeviceSetups[deviceIndex];
                var modelDevise = setup.Model.DeviceSetups[deviceIndex];
                ConvertDataGroups(setup, businessDevice, modelDevise, storeAttachedConnectorIdProbeId, historicalDataHead, deviceIndex, groups, ref groupId);
            }
            return groups;
        }

        /// <summary>
        /// Manage version for 4.0-Dev and final
        /// </summary>
        /// <param name="originalVersion"></param>
        public static void ManageVersion(string originalVersion)
        {
            // Only the exact string "4.0.0-Dev" selects the older Groups layout; any other value,
            // including null, selects the DataGroups layout. The fields are static, so the last
            // call decides the paths for every later conversion.
            if (originalVersion == "4.0.0-Dev")
            {
                GroupsPath = "Domain/Groups/";
                AscanAmplitudePath = "/Datasets/0/AScanAmplitude";
                AScanStatusPath = "/Datasets/1/AScanStatus";
                AscanFiringSourcePath = "/Datasets/2/FiringSource";
            }
            else
            {
                GroupsPath = "Domain/DataGroups/";
                AscanAmplitudePath = "/Datasets/0/Amplitude";
                AScanStatusPath = "/Datasets/0/Status";
                AscanFiringSourcePath = "/Datasets/1/FiringSource";
            }
        }

        /// <summary>
        /// Convert dataGroups from businessSetup to DomainSetup
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="businessDeviceSetup"></param>
        /// <param name="modelDeviceSetup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceIndex"></param>
        /// <param name="groups"></param>
        /// <param name="groupId"></param>
        private static void ConvertDataGroups(Setup setup, DeviceSetup businessDeviceSetup, Model.Setup.DeviceSetup modelDeviceSetup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, long? historicalDataHead, int deviceIndex, ICollection<Group> groups, ref uint groupId)
        {
            // Business and model group setups are also paired by position. The i-th context group
            // setup must describe the same group as the i-th model group setup.
            for (var i = 0; i < businessDeviceSetup.ContextGroupSetups.Count; i++)
            {
                var bsGroup = businessDeviceSetup.ContextGroupSetups[i];
                var msGroup = modelDeviceSetup.GroupSetups.GroupSetupList[i];

                // At most one of ut and paut is filled, since each converter returns null unless
                // GroupTechnology matches its own technology; a group of any other technology gets
                // neither. The name falls back to AutoName when UserName is null.
                var group = new Group
                {
                    id = groupId,
                    name = msGroup.UserName ?? msGroup.AutoName,
                    ut = ConvertUltrasoundConventional(bsGroup, msGroup, businessDeviceSetup, setup.Model.GeneralDisplay,
                        setup.Business.SpecimenSetup, storeAttachedConnectorIdProbeId, deviceIndex),
                    paut = ConvertUltrasoundPhasedArray(groupId, bsGroup, msGroup, businessDeviceSetup,
                        setup.Model.GeneralDisplay, storeAttachedConnectorIdProbeId,
                        setup.Model.GeneralDisplay.PercentageMode, deviceIndex),
                    usage = bsGroup.BeamFormationType == BeamFormationType.CouplingCheck ? "CouplingCheck" : null,
                    datasets = ConvertData(groupId, bsGroup, setup.Business, businessDeviceSetup,
                        setup.Model.GeneralDisplay.PercentageMode, historicalDataHead),
                    processes = ConvertSoftwareProcesses(bsGroup, msGroup)
                };

                groups.Add(group);
                groupId++;
            }
        }

        /// <summary>
        /// Convert ultrasound conventional metadata
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="modelGroup"></param>
        /// <param name="businessDeviceSetup"></param>
        /// <param name="generalDisplay"></param>
        /// <param name="specimenSetup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static Ut ConvertUltrasoundConventional(ContextGroupSetup businessGroup, Model.Setup.GroupSetup modelGroup, DeviceSetup businessDeviceSetup, Model.Setup.GeneralDisplaySetup generalDisplay, SpecimenSetup specimenSetup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Only conventional groups are handled here; phased-array groups get null and are
            // handled by ConvertUltrasoundPhasedArray.
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound)
            {
                return null;
            }

            // The programmed range is stored in tenths of a nanosecond and written in seconds. For
            // example, 50 µs (500,000) becomes 5E-05 s.
            double programmAScanRange = UnitUtils.Convert((double)businessGroup.ProgrammedAScanRange, UnitType.TenthOfNanosecond, UnitType.Second);

            // Refracted angle, wedge delay and TCG curve come from the first context, so at least
            // one context is required. Wedge delay goes from microseconds to seconds, 12.5 µs
            // becoming 1.25E-05 s. Reference amplitude is scaled by PercentageMode / 100, so 80
            // with mode 200 becomes 160. Gates use one-gate mode, giving one start and length
            // each. The pulse uses conventional probe assemblies only when the connector is
            // conventional, otherwise the phased-array connectors. TCG is written only once
            // calibrated, and enabled only if the first sizing curve has points.
            var ut = new Ut
            {
                tofd = ConvertTofdConfiguration(businessGroup, storeAttachedConnectorIdProbeId, businessDeviceSetup, deviceIndex),
                pulseEcho = ConvertPulseEchoConfiguration(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                pitchCatch = ConvertPitchCatchConfiguration(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                waveMode = ConvertWaveType(businessGroup.WaveType),
                velocity = businessGroup.SoundVelocity,
                refractedAngle = businessGroup.ContextSetups[0].RefractedAngle,
                ascanStart = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second),
                ascanLength = programmAScanRange,
                digitizingFrequency = 100E6, // Input 5: hard-coded to 100.0 MHz
                highAmplitude = generalDisplay.PercentageMode,
                gates = ConvertGates(businessGroup.ContextSetups, businessGroup.RectificationType, generalDisplay.PercentageMode, true),
                gain = businessGroup.Gain,
                wedgeDelay = UnitUtils.Convert(businessGroup.ContextSetups[0].BeamDelay, UnitType.Microsecond, UnitType.Second),
                referenceAmplitude = businessGroup.ReferenceAmplitude * GetThresholdFactor(generalDisplay.PercentageMode),
                referenceGain = businessGroup.ReferenceGain,
                rectification = ConvertRectification(businessGroup.RectificationType),
                pulse = businessGroup.ConnectorTechnology == Technology.ConventionalUltrasound
                    ? ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.ConventionalTechnology.ProbeAssemblies,
                        businessDeviceSetup.ConventionalTechnology, businessGroup.ConnectorIdentifier)
                    : ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors,
                        businessDeviceSetup.PhasedArrayTechnology, businessGroup.ConnectorIdentifier),
                averagingFactor = (int)businessGroup.AveragingFactor,
                digitalBandPassFilter = ConvertFilter(businessGroup.Filter),
                ultrasoundMode = ConvertUltrasoundMode(modelGroup.UltrasoundCorrectionType),
                calibrationStates = ConvertCalibrationStates(businessGroup),
                smoothingFilter = ConvertSmoothingFrequency(businessGroup.SmoothingFilter),
                tcg = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated ? new TcgSettings
                {
                    enabled = businessGroup.ContextSetups[0].SizingCurve.Points.Count > 0,
                    points = ConvertPoints(businessGroup.ContextSetups[0].SizingCurve)
                } : null,
                ascanCompressionFactor = businessGroup.AScanScaleFactor
            };

            return ut;
        }

        /// <summary>
        /// Convert ultrasound phased array data
        /// </summary>
        /// <param name="iGroupId"></param>
        /// <param name="businessGroup"></param>
        /// <param name="modelGroup"></param>
        /// <param name="businessDeviceSetup"></param>
        /// <param name="generalDisplay"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="percentageMode"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static PaUt ConvertUltrasoundPhasedArray(uint iGroupId, ContextGroupSetup businessGroup, Model.Setup.GroupSetup modelGroup, DeviceSetup businessDeviceSetup, Model.Setup.GeneralDisplaySetup generalDisplay, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, double percentageMode, int deviceIndex)
        {
            // Only phased-array groups are handled here; conventional groups get null.
            if (businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound)
            {
                return null;
            }

            // Per-beam gate lists are skipped when the group has a single context or uses a
            // linear-at-zero formation. In those cases ConvertGates writes one start and length
            // per gate.
            var usePulserOffset = businessGroup.ContextSetups.Count == 1 ||
                                  businessGroup.BeamFormationType == BeamFormationType.LinearAtZero;

            // The probe assembly is searched only among the first phased-array connector's
            // assemblies. Single throws unless exactly one assembly has the group's connector
            // identifier.
            var phasedArray = businessDeviceSetup.PhasedArrayTechnology.Connectors[0].PhasedArrayProbeAssemblySetups.Single(c => c.Identifier == businessGroup.ConnectorIdentifier);

            // Pulse echo and pitch catch exclude each other through IsPitchCatchGroup, so one
            // specialization is null. Wedge delay comes from the group rather than the first
            // context. Gate thresholds use the percentageMode argument, while reference amplitude
            // uses the display setting. Only the mode of the A-scan synchronization is kept, and a
            // law file appears only for custom beam setups.
            var ut = new PaUt
            {
                pulseEcho = ConvertPhasedArrayPulseEcho(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                pitchCatch = ConvertPhasedArrayPitchCatch(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                waveMode = ConvertWaveType(businessGroup.WaveType),
                velocity = businessGroup.SoundVelocity,
                focusing = ConvertFocusing(businessGroup),
                beams = ConvertBeams(businessGroup, phasedArray),
                gates = ConvertGates(businessGroup.ContextSetups, businessGroup.RectificationType, percentageMode, usePulserOffset),
                gain = businessGroup.Gain,
                wedgeDelay = UnitUtils.Convert(businessGroup.WedgeDelay, UnitType.Microsecond, UnitType.Second),
                referenceAmplitude = businessGroup.ReferenceAmplitude * GetThresholdFactor(generalDisplay.PercentageMode),
                referenceGain = businessGroup.ReferenceGain,
                pulse = ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors, businessDeviceSetup.PhasedArrayTechnology, businessGroup.ConnectorIdentifier),
                averagingFactor = (int) businessGroup.AveragingFactor,
                digitalBandPassFilter = ConvertFilter(businessGroup.Filter),
                smoothingFilter = ConvertSmoothingFrequency(businessGroup.SmoothingFilter),
                ascanSynchroMode = ConvertAscanSynchronization(businessGroup.AScanSynchronization).mode,
                highAmplitude = generalDisplay.PercentageMode,
                rectification = ConvertRectification(businessGroup.RectificationType),
                digitizingFrequency = 100E6, // Input 5: hard-coded to 100.0 MHz
                ultrasoundMode = ConvertUltrasoundMode(modelGroup.UltrasoundCorrectionType),
                calibrationStates = ConvertCalibrationStates(businessGroup),
                ascanCompressionFactor = businessGroup.AScanScaleFactor,
                lawFile = ConvertLawFile(iGroupId, modelGroup, businessGroup)
            };

            return ut;
        }

        /// <summary>
        /// Get Law File Path
        /// </summary>
        /// <param name="id"></param>
        /// <param name="msGroup"></param>
        /// <param name="bsGroup"></param>
        /// <returns></returns>
        private static LawFile ConvertLawFile(uint id, Model.Setup.GroupSetup msGroup, ContextGroupSetup bsGroup)
        {
            // A law-file reference exists only for custom beam setups. The path joins GroupsPath,
            // the group id and "LawFile", and the file name comes from the model formation setup.
            if (bsGroup.CustomBeamSetup == null)
            {
                return null;
            }

            return new LawFile
            {
                filename = msGroup.FormationSetup.CustomFormationLawFileName,
                path = GroupsPath + $"/{id}/LawFile"
            };
        }

        /// <summary>
        /// Convert  data
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="businessGroup"></param>
        /// <param name="businessSetup"></param>
        /// <param name="businessDeviceSetup"></param>
        /// <param name="percentageMode"></param>
        /// <param name="historicalDataHead"></param>
        /// <returns></returns>
        public static List<Dataset> ConvertData(uint groupID, ContextGroupSetup businessGroup, BusinessSetup businessSetup, DeviceSetup businessDeviceSetup, double percentageMode, long? historicalDataHead)
        {
            // The storage mode depends only on the beam formation type. Lateral-sectorial,
            // linear-at-zero and coupling-check groups are stored sparse, and all others full. The
            // mode decides the dimension layout and whether a firing-source dataset is written.
            StorageMode storageOverWrite = ConvertOverwriteMode(businessGroup.BeamFormationType,
                businessDeviceSetup.ContextGroupSetups.Count);

            var datas = new List<Dataset>();
            // Dataset ids are fixed at 0, 1 and 2 whichever datasets are kept.
            // CreateAmplitudeDataset and CreateStatusDataset as shown always return an object, so
            // only the firing-source null check can drop a dataset.
            var amplitudeDataset = CreateAmplitudeDataset(0, businessGroup, percentageMode, businessSetup.DataAreaSetup,
                storageOverWrite, GroupsPath + groupID + AscanAmplitudePath, historicalDataHead, businessDeviceSetup,
                businessSetup.EncodingSetup);
            if (amplitudeDataset != null)
            {
                datas.Add(amplitudeDataset);
            }

            var statusDataset = CreateStatusDataset(1, businessGroup, businessSetup.DataAreaSetup, storageOverWrite,
                GroupsPath + groupID + AScanStatusPath, historicalDataHead, businessDeviceSetup,
                businessSetup.EncodingSetup);
            if (statusDataset != null)
            {
                datas.Add(statusDataset);
            }

            // The context count is passed as the maximum firing-source value, so a group with 16
            // contexts gets an ordinal range of 0 to 16.
            var firingSourceDataset = CreateFiringSourceDataset(2, businessSetup, businessDeviceSetup, businessGroup, businessGroup.ContextSetups.Count,
                GroupsPath + groupID + AscanFiringSourcePath, historicalDataHead, storageOverWrite, DataValueUnit.Ordinal);
            
            if (firingSourceDataset != null)
            {
                datas.Add(firingSourceDataset);
            }
            
            return datas;
        }

        /// <summary>
        /// Convert pulse echo phased array configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static PaUtSpecialization ConvertPhasedArrayPulseEcho(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Returns null for pitch-catch groups, so exactly one of ConvertPhasedArrayPulseEcho
            // and ConvertPhasedArrayPitchCatch yields a value. The probe id is read from the
            // pulser entry (receiver flag false); the dictionary indexer throws
            // KeyNotFoundException if that entry is missing.
            if (IsPitchCatchGroup(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex))
            {
                return null;
            }

            // All three formation converters run, but each returns null unless the beam formation
            // type matches it. Because the types are distinct, at most one formation is filled.
            return new PaUtSpecialization
            {
                sectorialFormation = ConvertSectorialConfiguration(businessGroup),
                linearFormation = ConvertLinearConfiguration(businessGroup),
                compoundFormation = ConvertCompoundConfiguration(businessGroup),
                probeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)]
            };
        }

        /// <summary>
        /// Convert  pitch catch phased array configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static PaUtSpecialization ConvertPhasedArrayPitchCatch(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Pulser and receiver probe ids come from the same connector identifier; only the
            // receiver flag in the key tells them apart.
            if (!IsPitchCatchGroup(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex))
            {
                return null;
            }

            return new PaUtSpecialization
            {
                sectorialFormation = ConvertSectorialConfiguration(businessGroup),
                linearFormation = ConvertLinearConfiguration(businessGroup),
                compoundFormation = ConvertCompoundConfiguration(businessGroup),
                pulserProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)],
                receiverProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, true)]
            };
        }

        /// <summary>
        /// Check if group is pitch catch
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        private static bool IsPitchCatchGroup(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Coupling-check groups count as pulse echo even when a receiver probe is registered.
            // Any other group is pitch catch exactly when the dictionary holds a receiver entry
            // (flag true) for its device and connector.
            if (businessGroup.BeamFormationType == BeamFormationType.CouplingCheck)
            {
                return false;
            }
            else
            {
                return storeAttachedConnectorIdProbeId.ContainsKey((deviceIndex, businessGroup.ConnectorIdentifier, true));
            }
        }

        /// <summary>
        /// Convert sectorial configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <returns></returns>
        public static Sectorial ConvertSectorialConfiguration(ContextGroupSetup businessGroup)
        {
            // Business element numbers start at 1 and are written 0-based, so FirstElement 1
            // becomes 0. The refracted-angle start, stop and step are copied unchanged.
            if (businessGroup.SectorialBeamSetup == null || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound || businessGroup.BeamFormationType != BeamFormationType.Sectorial)
            {
                return null;
            }

            return new Sectorial
            {
                probeFirstElementId = (uint)(businessGroup.SectorialBeamSetup.FirstElement - 1),
                elementAperture = businessGroup.SectorialBeamSetup.ElementAperture,
                beamRefractedAngles = new BeamRefractedAngles
                {
                    start = businessGroup.SectorialBeamSetup.FirstBeamRefractedAngle,
                    stop = businessGroup.SectorialBeamSetup.LastBeamRefractedAngle,
                    step = businessGroup.SectorialBeamSetup.BeamRefractedAngleStep
                }
            };
        }

        /// <summary>
        /// Convert linear configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <returns></returns>
        public static Linear ConvertLinearConfiguration(ContextGroupSetup businessGroup)
        {
            // A linear formation covers three beam formation types: Linear, LinearAtZero and
            // CouplingCheck. For example, FirstElement 1 and LastElement 64 become element ids 0
            // and 63.
            if (businessGroup.LinearBeamSetup == null || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound || (businessGroup.BeamFormationType != BeamFormationType.Linear && businessGroup.BeamFormationType != BeamFormationType.LinearAtZero && businessGroup.BeamFormationType != BeamFormationType.CouplingCheck))
            {
                return null;
            }

            return new Linear
            {
                probeFirstElementId = (uint)(businessGroup.LinearBeamSetup.FirstElement - 1),
                probeLastElementId = (uint)(businessGroup.LinearBeamSetup.LastElement - 1),
                elementStep = businessGroup.LinearBeamSetup.ElementStep,
                elementAperture = businessGroup.LinearBeamSetup.ElementAperture,
                beamRefractedAngle = businessGroup.LinearBeamSetup.BeamRefractedAngle
            };
        }

        /// <summary>
        /// Convert compound configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <returns></returns>
        public static Compound ConvertCompoundConfiguration(ContextGroupSetup businessGroup)
        {
            // A compound group that also has a custom beam setup gets no compound formation; it
            // gets a law-file entry from ConvertLawFile instead.
            if (businessGroup.CompoundBeamSetup == null || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound ||
                businessGroup.BeamFormationType != BeamFormationType.Compound || businessGroup.CustomBeamSetup != null)
            {
                return null;
            }

            return new Compound
            {
                probeFirstElementId = (uint)(businessGroup.CompoundBeamSetup.FirstElement - 1),
                probeLastElementId = (uint)(businessGroup.CompoundBeamSetup.LastElement - 1),
                elementAperture = businessGroup.CompoundBeamSetup.ElementAperture,
                beamRefractedAngles = new BeamRefractedAngles
                {
                    start = businessGroup.CompoundBeamSetup.FirstBeamRefractedAngle,
                    stop = businessGroup.CompoundBeamSetup.LastBeamRefractedAngle,
                    step = businessGroup.CompoundBeamSetup.BeamRefractedAngleStep
                }
            };
        }

        /// <summary>
        /// Convert pulse echo conventional configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static Conventional ConvertPulseEchoConfiguration(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Only conventional pulse-echo groups get this block, and its single probe id is the
            // pulser entry for the connector.
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound ||
                businessGroup.TransceiverMode != TransceiverMode.PulseEcho)
            {
                return null;
            }

            return new Conventional
            {
                probeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)]
            };
        }

        /// <summary>
        /// Convert pitch catch conventional configuration
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static Conventional ConvertPitchCatchConfiguration(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            // Conventional pitch-catch groups using TOFD are left to ConvertTofdConfiguration, so
            // a group yields at most one of the pitch-catch and TOFD blocks.
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound ||
                businessGroup.TransceiverMode != TransceiverMode.PitchCatch ||
                businessGroup.InspectionTechnique == InspectionTechnique.TimeOfFlightDiffraction)
            {
                return null;
            }

            return new Conventional
            {
                probeId = null,
                pulserProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)],
                receiverProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, true)]
            };
        }

        /// <summary>
        /// Convert tofd configuration of the group
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <param name="deviceSetup"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public static Conventional ConvertTofdConfiguration(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, DeviceSetup deviceSetup, int deviceIndex)
        {
            // TOFD needs both a pulsing and a receiving probe position for the connector. The
            // second FindProbePositioningSetup call passes the receiver flag to get the receiving
            // probe.
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound ||
                businessGroup.InspectionTechnique != InspectionTechnique.TimeOfFlightDiffraction)
            {
                return null;
            }

            var probePulsingPos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup);
            var probeReceivingPos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, true);
            // The first context's index offset is doubled and made positive, so an offset of -5
            // adds 10 to the probe separation.
            var wedgeDelayDistance = Math.Abs(businessGroup.ContextSetups[0].IndexOffset * 2);
            // indexOffset holds the distance between the two probes' scan offsets, and scanOffset
            // the distance between their index offsets. The pcs value is built from whichever of
            // the two is non-zero.
            var indexOffset = Math.Abs(probePulsingPos.ScanOffset - probeReceivingPos.ScanOffset);
            var scanOffset = Math.Abs(probePulsingPos.IndexOffset - probeReceivingPos.IndexOffset);
            // pcs stays 0 when both distances are non-zero. Example: equal scan offsets and index
            // offsets of -30 and 30 give indexOffset 0 and scanOffset 60. With a context index
            // offset of 5, pcs is 60 + 10 = 70.
            var pcsValue = 0.0;
            
            //Beams are on the same index axis
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(indexOffset, 0))
            {
                pcsValue = scanOffset + wedgeDelayDistance;
            }
            else if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(scanOffset, 0))
            {
                pcsValue = indexOffset + wedgeDelayDistance;
            }
            
            return new Conventional
            {
                pulserProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)],
                receiverProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, true)],
                pcs = pcsValue
            };
        }

        /// <summary>
        /// Convert amplitude axis from percentage mode and rectification mode
        /// For now it only handles percentage
        /// </summary>
        /// <param name="percentageMode"></param>
        /// <param name="rectificationType"></param>
        /// <returns></returns>
        public static DataValue ConvertAmplitudeAxis(double percentageMode, RectificationType rectificationType)
        {
            // Unrectified signals span both signs, so the range is symmetric: percentageMode 100
            // gives -100 to 100. Any rectified type gives 0 to 100. The int cast truncates, so
            // 99.9 becomes 99.
            if (rectificationType == RectificationType.NoRectification)
            {
                return new DataValue
                {
                    unit = DataValueUnit.Percentage,
                    min = (int)-percentageMode,
                    max = (int)percentageMode
                };
            }

            return new DataValue
            {
                unit = DataValueUnit.Percentage,
                min = 0,
                max = (int)percentageMode
            };
           
        }

        /// <summary>
        /// Convert phased array pulse polarity from PhasedArrayConnectorSetup list
        /// </summary>
        /// <param name="phasedArrayConnectors"></param>
        /// <param name="connectorId"></param>
        /// <returns></returns>
        public static PulsePolarity ConvertPhasedArrayPulsePolarity(List<PhasedArrayConnectorSetup> phasedArrayConnectors, uint connectorId)
        {
            // Connectors are checked in list order, and the first one with a unipolar polarity
            // decides the result. A list with no unipolar connector, or an empty list, yields
            // Actual.
            for (var i = 0; i < phasedArrayConnectors.Count; i++)
            {
                if (phasedArrayConnectors[i].PulserPolarity == PulserPolarity.UnipolarPositive)
                {
                    return PulsePolarity.Positive;
                }

                if (phasedArrayConnectors[i].PulserPolarity == PulserPolarity.UnipolarNegative)
                {
                    return PulsePolarity.Negative;
                }
            }

            return PulsePolarity.Actual;
        }

        /// <summary>
        /// Convert phased array pulse polarity from ConventionalConnector list
        /// </summary>
        /// <param name="conventionalConnectors"></param>
        /// <param name="connectorId"></param>
        /// <returns></returns>
        public static PulsePolarity ConvertPhasedArrayPulsePolarity(List<ConventionalProbeAssemblySetup> conventionalConnectors, uint connectorId)
        {
            // Conventional probe assemblies always map to Actual polarity.
            return PulsePolarity.Actual;
        }

        /// <summary>
        /// Convert beams
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="probeAssembly"></param>
        /// <returns></returns>
        public static List<Beam> ConvertBeams(ContextGroupSetup businessGroup, PhasedArrayProbeAssemblySetup probeAssembly)
        {
            var beams = new List<Beam>();
            // Receiver element ids are made relative to the receiver offset when the assembly has
            // a separate receiver. Coupling-check groups are the exception and use the pulser
            // offset for both pulsers and receivers.
            var receiveOffset = probeAssembly.HasReceiver && businessGroup.BeamFormationType != BeamFormationType.CouplingCheck
                ? probeAssembly.ReceiverElementOffset
                : probeAssembly.PulserElementOffset;

            // One beam is written per context setup. Every beam shares the group's A-scan start
            // and range in seconds, while beam delay is each context's own microsecond value.
            // Element ids are made connector-relative, so index 70 with offset 64 gives 6. Beam
            // TCG is written only when the group is TCG calibrated.
            for (var beamIndex = 0; beamIndex < businessGroup.ContextSetups.Count; beamIndex++)
            {
                var setupBeam = businessGroup.ContextSetups[beamIndex];

                beams.Add(new Beam
                {
                    id = setupBeam.ID,
                    skewAngle = setupBeam.SkewAngle,
                    refractedAngle = setupBeam.RefractedAngle,
                    ascanStart = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second),
                    ascanLength = UnitUtils.Convert((double)businessGroup.ProgrammedAScanRange, UnitType.TenthOfNanosecond, UnitType.Second),
                    beamDelay = UnitUtils.Convert(setupBeam.BeamDelay, UnitType.Microsecond, UnitType.Second),
                    gainOffset = setupBeam.GainOffset,
                    sumGain = setupBeam.SumGain,
                    pulsers = ConvertPulses(setupBeam.EmitterElementOutputSetups, probeAssembly.PulserElementOffset),
                    receivers = ConvertReceives(setupBeam, receiveOffset),
                    tcg = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated ? new TcgSettings {enabled = setupBeam.SizingCurve.Points.Count > 0, points = ConvertPoints(setupBeam.SizingCurve)} : null
                });
            }

            return beams;
        }

        /// <summary>
        /// Builds the software processes in a fixed order: a gain process when soft gain is not
        /// approximately zero, then a thickness process when the thickness source names at least
        /// one gate. Ids equal the list count at insertion, so the thickness process gets id 1
        /// after a gain process and 0 otherwise.
        /// </summary>
        private static List<Process> ConvertSoftwareProcesses(ContextGroupSetup businessGroup, Model.Setup.GroupSetup modelGroup)
        {
            var processes = new List<Process>();
            if (!Comparison.AreApproximatelyEqual(businessGroup.SoftGain, 0))
            {
                processes.Add(new Process
                {
                    id = (uint)processes.Count,
                    parameters = new GainProcessParameters {gain = businessGroup.SoftGain}
                });
            }

            // Gate selections keep the source order, first gate then second. A missing event type
            // maps to Alternative through the nullable ConvertTimeDetection overload.
            var gateSelections = new List<Domain.Setup.Group.GateSelection>();
            
            // Thickness gates are read only when a thickness source exists. If it names no gate
            // id, no thickness process is added.
            if (modelGroup.ThicknessSettings.ThicknessSource != null)
            {
                if (modelGroup.ThicknessSettings.ThicknessSource.FirstGateId.HasValue)
                {
                    gateSelections.Add(new Domain.Setup.Group.GateSelection
                    {
                        id = ConvertGateID(modelGroup.ThicknessSettings.ThicknessSource.FirstGateId),
                        timeSelection = ConvertTimeDetection(modelGroup.ThicknessSettings.ThicknessSource.FirstEventType)
                    });
                }

                if (modelGroup.ThicknessSettings.ThicknessSource.SecondGateId.HasValue)
                {
                    gateSelections.Add(new Domain.Setup.Group.GateSelection
                    {
                        id = ConvertGateID(modelGroup.ThicknessSettings.ThicknessSource.SecondGateId),
                        timeSelection = ConvertTimeDetection(modelGroup.ThicknessSettings.ThicknessSource.SecondEventType)
                    });
                }

                // Minimum and maximum thickness are micrometre values written in millimetres, so
                // 2500 becomes 2.5.
                if (gateSelections.Count != 0)
                {
                    processes.Add(new Process
                    {
                        id = (uint) processes.Count,
                        parameters = new ThicknessGateProcessParameters
                        {
                            min = UnitUtils.Convert(modelGroup.ThicknessSettings.MinimumThickness, UnitType.Micrometer, UnitType.Millimeter),
                            max = UnitUtils.Convert(modelGroup.ThicknessSettings.MaximumThickness, UnitType.Micrometer, UnitType.Millimeter),
                            gates = gateSelections
                        }
                    });
                }
            }

            return processes;
        }
        
        /// <summary>
        /// Maps gates I, A and B to 0, 1 and 2, matching the names ConvertGates gives to gate
        /// positions 0, 1 and 2. Null or any other gate id maps to 0, the same as gate I.
        /// </summary>
        private static uint ConvertGateID(GateID? gateId)
        {
            if (gateId.HasValue)
            {
                switch (gateId)
                {
                    case GateID.I:
                    {
                        return 0;
                    }
                    case GateID.A:
                    {
                        return 1;
                    }
                    case GateID.B:
                    {
                        return 2;
                    }
                }
            }
            return 0;
        }

        #region Private Methods

        /// <summary>
        /// Rescales a value given on a 100 scale to the display percentage mode. Mode 100 gives
        /// factor 1 and mode 200 gives 2, so a threshold of 40 becomes 80.
        /// </summary>
        private static double GetThresholdFactor(double percentageMode)
        {
            return percentageMode / 100;
        }

        /// <summary>
        /// Convert list of gate start values from contexts
        /// </summary>
        /// <param name="contextSetups"></param>
        /// <param name="gateIndex"></param>
        /// <returns></returns>
        private static List<double> ConvertGateStarts(IReadOnlyList<ContextSetup> contextSetups, int gateIndex)
        {
            // Collects gate gateIndex from every context, so each context must hold at least
            // gateIndex + 1 gates or the indexer throws. Starts are in tenths of a nanosecond, so
            // 20000 becomes 2E-06 s.
            var gateStarts = new List<double>();
            for (var cntxIndex = 0; cntxIndex < contextSetups.Count; cntxIndex++)
            {
                gateStarts.Add(UnitUtils.Convert((double)contextSetups[cntxIndex].GateSetups[gateIndex].Start, UnitType.TenthOfNanosecond, UnitType.Second));
            }

            return gateStarts;
        }

        /// <summary>
        /// Convert list of gate widths from contexts
        /// </summary>
        /// <param name="contextSetups"></param>
        /// <param name="gateIndex"></param>
        /// <returns></returns>
        private static List<double> ConvertGateLengths(IReadOnlyList<ContextSetup> contextSetups, int gateIndex)
        {
            // Walks the contexts like ConvertGateStarts but reads gate widths, giving one length
            // per context in seconds.
            var gateLengths = new List<double>();
            for (var cntxIndex = 0; cntxIndex < contextSetups.Count; cntxIndex++)
            {
                gateLengths.Add(UnitUtils.Convert((double)contextSetups[cntxIndex].GateSetups[gateIndex].Width, UnitType.TenthOfNanosecond, UnitType.Second));
            }

            return gateLengths;
        }

        /// <summary>
        /// Convert gates
        /// </summary>
        /// <param name="contextSetups"></param>
        /// <param name="rectificationType"></param>
        /// <param name="percentageMode"></param>
        /// <param name="oneGateMode"></param>
        /// <returns></returns>
        private static List<GateAttributsInCommon> ConvertGates(List<ContextSetup> contextSetups, RectificationType rectificationType, double percentageMode, bool oneGateMode)
        {
            // The gate count, ids, names and flags all come from the first context. Other contexts
            // contribute only their per-beam starts and lengths.
            var setupContextSetup = contextSetups[0];
            var gates = new List<GateAttributsInCommon>();
            for (var i = 0; i < setupContextSetup.GateSetups.Count; i++)
            {
                var gate = setupContextSetup.GateSetups[i];
                // Names follow gate position, not gate id: position 0 is "Gate I", 1 is "Gate A",
                // and every later position is "Gate B".
                var name = i == 0 ? "Gate I" : i == 1 ? "Gate A" : "Gate B";
                // Exactly one pair is filled per gate: a single start and length, or per-context
                // lists, never both.
                double? start = null, length = null;
                List<double> starts = null;
                List<double> lengths = null;

                // A single value is written in one-gate mode or for sound-path gates. True-depth
                // gates in multi-gate mode get one start and length per context instead.
                if (oneGateMode || gate.ConfigurationType == GateConfigurationType.SoundPath)
                {
                    start = UnitUtils.Convert((double)gate.Start, UnitType.TenthOfNanosecond, UnitType.Second);
                    length = UnitUtils.Convert((double)gate.Width, UnitType.TenthOfNanosecond, UnitType.Second);
                }
                else
                {
                    starts = ConvertGateStarts(contextSetups, i);
                    lengths = ConvertGateLengths(contextSetups, i);
                }

                // Synchronization looks up the source gate's event type among the first context's
                // gates. The threshold is scaled by the percentage mode through
                // GetThresholdFactor.
                gates.Add(new GateAttributsInCommon
                {
                    id = gate.ID,
                    name = name,
                    produceCscanData = gate.IsEnabled,
                    geometry = ConvertGatePlacement(gate.ConfigurationType),
                    peakDetection = ConvertPeakDetection(gate.PeakType),
                    timeSelection = ConvertTimeDetection(gate.EventType),
                    thresholdPolarity = ConvertThresholdPolarity(rectificationType),
                    synchronization = ConvertSynchronization(gate.SynchronizationSourceGateId, setupContextSetup.GateSetups),
                    start = start,
                    length = length,
                    starts = starts,
                    lengths = lengths,
                    threshold = gate.Threshold * GetThresholdFactor(percentageMode)
                });
            }

            return gates;
        }

        /// <summary>
        /// Convert GateSetupConfigType to gatePlacement
        /// </summary>
        /// <param name="gateSetupConfigurationType"></param>
        /// <returns></returns>
        private static GatePlacement ConvertGatePlacement(GateConfigurationType gateSetupConfigurationType)
        {
            // True-depth gates are placed relative and sound-path gates absolute; any other
            // configuration throws.
            switch (gateSetupConfigurationType)
            {
                case GateConfigurationType.TrueDepth:
                {
                    return GatePlacement.Relative;
                }
                case GateConfigurationType.SoundPath:
                {
                    return GatePlacement.Absolute;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(gateSetupConfigurationType), gateSetupConfigurationType, null);
                }
            }
        }

        /// <summary>
        /// Convert rectification type to threshold polarity
        /// </summary>
        /// <param name="rectificationType"></param>
        /// <returns></returns>
        private static ThresholdPolarity ConvertThresholdPolarity(RectificationType rectificationType)
        {
            // Unrectified and fully rectified signals use a crossing threshold, while each
            // half-wave rectification keeps its own sign.
            switch (rectificationType)
            {
                case RectificationType.NoRectification:
                case RectificationType.Absolute:
                {
                    return ThresholdPolarity.Crossing;
                }
                case RectificationType.NegativeHalfWave:
                {
                    return ThresholdPolarity.Negative;
                }
                case RectificationType.PositiveHalfWave:
                {
                    return ThresholdPolarity.Positive;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(rectificationType), rectificationType, null);
                }
            }
        }

        /// <summary>
        /// Convert TimeDetection from a nullable gate setup gateEvent
        /// timeSelection cannot be null in the output, even if timeDetection input is null it's considered as first event
        /// </summary>
        /// <param name="gateSetupEventType"></param>
        /// <returns></returns>
        private static TimeDetection ConvertTimeDetection(Model.Setup.Enums.GateEventType? gateSetupEventType)
        {
            // A null event type yields Alternative, the same result as a peak event.
            if (gateSetupEventType != null)
            {
                return ConvertTimeDetection(gateSetupEventType.Value);
            }

            return TimeDetection.Alternative;
        }
        
        /// <summary>
        /// Convert TimeDetection from GateEvent
        /// </summary>
        /// <param name="gateSetupEventType"></param>
        /// <returns></returns>
        private static TimeDetection ConvertTimeDetection(Model.Setup.Enums.GateEventType gateSetupEventType)
        {
            // Crossing maps to Front and Peak to Alternative; other values throw. This overload
            // takes the model enum used by the thickness settings.
            switch (gateSetupEventType)
            {
                case Model.Setup.Enums.GateEventType.Crossing:
                {
                    return TimeDetection.Front;
                }
                case Model.Setup.Enums.GateEventType.Peak:
                {
                    return TimeDetection.Alternative;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(gateSetupEventType), gateSetupEventType, null);
                }
            }
        }
        
        /// <summary>
        /// Applies the same mapping to the business gate event enum used by gate setups and gate
        /// synchronization.
        /// </summary>
        private static TimeDetection ConvertTimeDetection(GateEventType gateSetupEventType)
        {
            switch (gateSetupEventType)
            {
                case GateEventType.Crossing:
                {
                    return TimeDetection.Front;
                }
                case GateEventType.Peak:
                {
                    return TimeDetection.Alternative;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(gateSetupEventType), gateSetupEventType, null);
                }
            }
        }

        /// <summary>
        /// Convert PeakType
        /// </summary>
        /// <param name="gateSetupPeakType"></param>
        /// <returns></returns>
        private static PeakDetection ConvertPeakDetection(GatePeakType gateSetupPeakType)
        {
            // A first peak maps to First and a highest peak to Max; other values throw.
            switch (gateSetupPeakType)
            {
                case GatePeakType.First:
                {
                    return PeakDetection.First;
                }
                case GatePeakType.Highest:
                {
                    return PeakDetection.Max;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(gateSetupPeakType), gateSetupPeakType, null);
                }
            }
        }

        /// <summary>
        /// Convert gain point from BusinessSetup to DomainSetup
        /// </summary>
        /// <param name="sizingCurve"></param>
        /// <returns></returns>
        private static List<Point> ConvertPoints(SizingCurveSetup sizingCurve)
        {
            // A null curve gives null rather than an empty list. Each point's time and value are
            // copied unchanged as time and gain.
            if (sizingCurve == null)
            {
                return null;
            }

            var points = new List<Point>();
            for (var i = 0; i < sizingCurve.Points.Count; i++)
            {
                var point = sizingCurve.Points[i];
                points.Add(new Point
                {
                    time = point.Time,
                    gain = point.Value
                });
            }

            return points;
        }

        /// <summary>
        /// Convert gain map point from BusinessSetup to DomainSetup
        /// </summary>
        /// <param name="sizingCurve"></param>
        /// <returns></returns>
        private static List<GainMapPoint> ConvertGainMapPoints(SizingCurveSetup sizingCurve)
        {
            // Copies points like ConvertPoints, but each point's time becomes the gain-map
            // position.
            if (sizingCurve == null)
            {
                return null;
            }

            var points = new List<GainMapPoint>();
            for (var i = 0; i < sizingCurve.Points.Count; i++)
            {
                var point = sizingCurve.Points[i];
                points.Add(new GainMapPoint
                {
                    position = point.Time,
                    gain = point.Value
                });
            }

            return points;
        }

        /// <summary>
        /// Convert list of elements to pulses
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="connectorOffset"></param>
        /// <returns></returns>
        private static List<Pulse> ConvertPulses(IReadOnlyList<ElementOutputSetup> elements, uint connectorOffset)
        {
            // Pulse ids are list positions starting at 0. Element ids are made relative by
            // subtracting the connector offset, so index 66 with offset 64 becomes 2.
            var pulses = new List<Pulse>();
            for (var index = 0; index < elements.Count; index++)
            {
                var element = elements[index];
                pulses.Add(new Pulse
                {
                    id = (uint)index,
                    elementId = element.Index - connectorOffset,
                    delay = element.Delay
                });
            }

            return pulses;
        }

        /// <summary>
        /// Convert ContextSetup ElementOutputSetup to Receive
        /// </summary>
        /// <param name="context"></param>
        /// <param name="connectorOffset"></param>
        /// <returns></returns>
        public static List<Receive> ConvertReceives(ContextSetup context, uint connectorOffset)
        {
            // Receive ids are list positions. Element ids are made relative to connectorOffset,
            // which ConvertBeams sets to either the receiver or the pulser offset.
            var receives = new List<Receive>();
            for (var index = 0; index < context.ReceiverElementOutputSetups.Count; index++)
            {
                ElementOutputSetup element = context.ReceiverElementOutputSetups[index];
                receives.Add(new Receive
                {
                    id = (uint)index,
                    elementId = element.Index - connectorOffset,
                    delay = element.Delay
                });
            }

            return receives;
        }

        /// <summary>
        /// Builds the ordinal dataset that records which beam fired. Its values run from 0 to
        /// maxValue, and it has two dimensions, U and V, placed by the group's scan and beam
        /// offsets.
        /// </summary>
        private static Dataset CreateFiringSourceDataset(uint id, BusinessSetup businessSetup, DeviceSetup businessDeviceSetup, ContextGroupSetup businessGroup, double maxValue,
            string dataSetPath, long? historicalDataHead,
            StorageMode storageMode, DataValueUnit unit)
        {
            // Returns null unless storage is sparse, the beam formation is not lateral sectorial,
            // and the encoding setup's inspection type, when an encoding setup is set, is a
            // one-line scan. The first encoder's identifier becomes the data mapping id.
            if (storageMode != StorageMode.Sparse || businessGroup.BeamFormationType == BeamFormationType.LateralSectorial
                || businessSetup.EncodingSetup != null && businessSetup.EncodingSetup.InspectionType != InspectionType.OneLineScan)
            {
                return null;
            }

            // Scan and beam offsets are taken the same way as for the amplitude and status
            // datasets of sparse groups, so all three datasets share the same U and V placement.
            var scanOffset = GetScanOffset(businessGroup, businessDeviceSetup);
            var beamOffsets = GetBeamOffsets(businessGroup, businessDeviceSetup);

            return new Dataset
            {
                id = id,
                dataMappingId = businessSetup.EncodingSetup.EncoderSetups[0].Identifier,
                dataFormat = DatasetFormat.Raw, // Must be RAW, Domain Setup specs sayd it's the ultrasound data
                storageMode = storageMode,
                dataValue =
                    new DataValue {min = 0, max = (int) maxValue, unit = unit},
                path = dataSetPath,
                dimensions = GetAdjustedUVDimensions(businessSetup.DataAreaSetup, businessSetup.EncodingSetup.InspectionType,
                    scanOffset, beamOffsets, historicalDataHead)
            };
        }

        /// <summary>
        /// Create amplitudeDataset
        /// </summary>
        /// <param name="id"></param>
        /// <param name="businessGroup"></param>
        /// <param name="percentageMode"></param>
        /// <param name="dataArea"></param>
        /// <param name="storageMode"></param>
        /// <param name="dataSetPath"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceSetup"></param>
        /// <param name="encodingSetup"></param>
        /// <returns></returns>
        private static Dataset CreateAmplitudeDataset(uint id, ContextGroupSetup businessGroup, double percentageMode, DataAreaSetup dataArea, StorageMode storageMode, string dataSetPath, 
            long? historicalDataHead, DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            // The skew and refracted angles written on the dataset come from the first context
            // only.
            var beamSetup = businessGroup.ContextSetups[0];
            // Velocity, skew and refracted angle are written only for non-full storage or
            // linear-at-zero, coupling-check or lateral-sectorial groups. Within ConvertData these
            // three types are exactly the ones ConvertOverwriteMode stores sparse, so the flag
            // matches sparse storage there.
            var isAscanStorage = storageMode != StorageMode.Full || businessGroup.BeamFormationType == BeamFormationType.LinearAtZero
                                     || businessGroup.BeamFormationType == BeamFormationType.CouplingCheck
                                     || businessGroup.BeamFormationType == BeamFormationType.LateralSectorial;
            // min and max give the raw sample range of the stored amplitudes, while unitMin and
            // unitMax give the percentage range those samples stand for. With mode 100 that range
            // is -100 to 100 for unrectified signals and 0 to 100 otherwise.
            var dataValue = new DataValue
            {
                unit = DataValueUnit.Percentage,
                min = businessGroup.AscanSampleInformation.AscanAmplitudeSampleMin,
                max = businessGroup.AscanSampleInformation.AscanAmplitudeSampleMax,
                unitMin = businessGroup.RectificationType == RectificationType.NoRectification ? (int)-percentageMode : 0,
                unitMax = (int)percentageMode
            };

            var dimensions = ConvertAScanAmplitudeDimensions(businessGroup, dataArea, storageMode, historicalDataHead, deviceSetup, encodingSetup);

            // The dataset is bit-depth compressed and mapped to the first encoder of the encoding
            // setup, so EncoderSetups must hold at least one entry.
            return new Dataset
            {
                id = id,
                dataMappingId = encodingSetup.EncoderSetups[0].Identifier,
                dataFormat = DatasetFormat.BitDepthCompression,
                dataType = DataType.Amplitude,
                storageMode = storageMode,
                dataValue = dataValue,
                path = dataSetPath,
                dimensions = dimensions,
                velocity = isAscanStorage ? businessGroup.SoundVelocity : new double?(),
                skewAngle = isAscanStorage ? beamSetup.SkewAngle : new double?(),
                refractedAngle = isAscanStorage ? beamSetup.RefractedAngle : new double?()
            };
        }

        /// <summary>
        /// Convert dimensions in US units
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="dataArea"></param>
        /// <param name="storageMode"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceSetup"></param>
        /// <param name="encodingSetup"></param>
        /// <returns></returns>
        private static List<Dimension> ConvertAScanAmplitudeDimensions(ContextGroupSetup businessGroup, DataAreaSetup dataArea, StorageMode storageMode, long? historicalDataHead, DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            // Linear-at-zero, coupling-check and lateral-sectorial groups get U, V and ultrasound
            // axes placed by probe and beam offsets. Full storage gets U, per-beam and ultrasound
            // axes. Anything else gets a list with capacity 3 but no dimensions.
            if (businessGroup.BeamFormationType == BeamFormationType.LinearAtZero ||
                businessGroup.BeamFormationType == BeamFormationType.CouplingCheck ||
                businessGroup.BeamFormationType == BeamFormationType.LateralSectorial)
            {
                var scanOffset = GetScanOffset(businessGroup, deviceSetup);
                var beamOffsets = GetBeamOffsets(businessGroup, deviceSetup);
                return Get3DimensionsUVUT(businessGroup, dataArea, encodingSetup.InspectionType, scanOffset, beamOffsets, historicalDataHead);
            }
            else if (storageMode == StorageMode.Full)
            {
                return Get3DimensionsUBeamUT(businessGroup, dataArea, historicalDataHead, deviceSetup);
            }
            else
            {
                return new List<Dimension>(3);
            }
        }

        /// <summary>
        /// Adjust 3D dimensions according of FusionSetup. 
        /// </summary>
        /// <param name="dataArea"></param>
        /// <param name="inspectionType"></param>
        /// <param name="scanOffset"></param>
        /// <param name="beamOffsets"></param>
        /// <param name="historicalDataHead"></param>
        /// <returns></returns>
        private static List<Dimension> GetAdjustedUVDimensions(DataAreaSetup dataArea, InspectionType inspectionType, double scanOffset, Tuple<double, double> beamOffsets, long? historicalDataHead)
        {
            // Builds the U and V dimensions from the clone returned by Clone, so the shifts below
            // are applied to that clone rather than to dataArea.
            var dimensions = new List<Dimension>();

            var dataAreaClone = dataArea.Clone();

            // Adjust dimensions in terms of group offset
            var scanOffsetMicrometer = UnitUtils.Convert(scanOffset, UnitType.Millimeter, UnitType.Micrometer);
            // The group scan offset is in millimetres and the data area in micrometres, so an
            // offset of 12.5 mm moves both ScanStart and ScanEnd by 12500.
            dataAreaClone.ScanStart += scanOffsetMicrometer;
            dataAreaClone.ScanEnd += scanOffsetMicrometer;

            // only override the v coordinate for specialized inspection
            dataAreaClone.IndexStart = UnitUtils.Convert(beamOffsets.Item1, UnitType.Millimeter, UnitType.Micrometer);
            // For a raster inspection, V spans exactly the beam offsets. Otherwise V starts at the
            // first beam offset and keeps the original width, so an index range of 0 to 50000 µm
            // with a 10 mm start becomes 10000 to 60000.
            if (inspectionType == InspectionType.Raster)
            {
                dataAreaClone.IndexEnd = UnitUtils.Convert(beamOffsets.Item2, UnitType.Millimeter, UnitType.Micrometer);
            }
            else
            {
                dataAreaClone.IndexEnd = dataAreaClone.IndexStart + (dataArea.IndexEnd - dataArea.IndexStart);
            }

            dimensions.AddRange(GetUVDimensions(dataAreaClone, historicalDataHead));

            return dimensions;
        }

        /// <summary>
        /// Get US dimensions in U, V and UT
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="dataArea"></param>
        /// <param name="inspectionType"></param>
        /// <param name="scanOffset"></param>
        /// <param name="beamOffsets"></param>
        /// <param name="historicalDataHead"></param>
        /// <returns></returns>
        private static List<Dimension> Get3DimensionsUVUT(ContextGroupSetup businessGroup, DataAreaSetup dataArea, InspectionType inspectionType, double scanOffset, Tuple<double, double> beamOffsets, long? historicalDataHead)
        {
            // Adds the ultrasound axis after U and V. Its resolution is the programmed range
            // divided by the number of A-scan points, and its offset is the programmed A-scan
            // start.
            var dimensions = GetAdjustedUVDimensions(dataArea, inspectionType, scanOffset, beamOffsets, historicalDataHead);
            dimensions.Add(ConvertUltrasoundDimension(businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanRange / (double) businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanStart));

            return dimensions;
        }

        /// <summary>
        /// Get US U and V dimensions
        /// </summary>
        /// <param name="dataArea"></param>
        /// <param name="historicalDataHead"></param>
        /// <returns></returns>
        private static List<Dimension> GetUVDimensions(DataAreaSetup dataArea, long? historicalDataHead)
        {
            // Returns U first, then V. Both resolutions and offsets are converted from micrometres
            // to millimetres, and only U carries the historical data head as its last rewritten
            // cell.
            List<Dimension> dimensions = new List<Dimension>();

            // CScanAcquisition.U
            uint uQuantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution);
            // For example, a scan from 0 to 100000 µm at 1000 µm resolution gives 101 cells, an
            // offset of 0 mm and a resolution of 1 mm.
            dimensions.Add(new Dimension
            {
                axis = AxisType.U,
                quantity = uQuantity,
                resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Micrometer, UnitType.Millimeter),
                offset = UnitUtils.Convert(dataArea.ScanStart, UnitType.Micrometer, UnitType.Millimeter),
                lastCellRewrited = historicalDataHead
            });

            // CScanAcquisition.V
            uint vQuantity = GetQuantity(dataArea.IndexStart, dataArea.IndexEnd, dataArea.IndexResolution);
            dimensions.Add(new Dimension
            {
                axis = AxisType.V,
                quantity = vQuantity,
                resolution = UnitUtils.Convert(dataArea.IndexResolution, UnitType.Micrometer, UnitType.Millimeter),
                offset = UnitUtils.Convert(dataArea.IndexStart, UnitType.Micrometer, UnitType.Millimeter),
            });

            return dimensions;
        }

        /// <summary>
        /// Convert an ultrasound dimension
        /// </summary>
        /// <param name="pointQty"></param>
        /// <param name="ascanResolution"></param>
        /// <param name="aScanStart"></param>
        /// <returns></returns>
        private static Dimension ConvertUltrasoundDimension(uint pointQty, double ascanResolution, double? aScanStart = null)
        {
            // The ultrasound resolution is the time per sample: a range of 500000 tenths of a
            // nanosecond over 5000 points is 100 tenths, written as 1E-08 s. The offset stays null
            // when no start is passed, as in Get3DimensionsUBeamUT.
            double? aScanStartValue = null;
            if (aScanStart != null)
            {
                aScanStartValue = UnitUtils.Convert(aScanStart.Value, UnitType.TenthOfNanosecond, UnitType.Second);
            }

            return new Dimension
            {
                axis = AxisType.Ultrasound,
                quantity = pointQty,
                offset = aScanStartValue,
                resolution = UnitUtils.Convert(ascanResolution, UnitType.TenthOfNanosecond, UnitType.Second)
            };
        }

        /// <summary>
        /// Get US U and Beam dimensions
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="dataArea"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceSetup"></param>
        /// <returns></returns>
        private static List<Dimension> GetUBeamDimensions(ContextGroupSetup businessGroup, DataAreaSetup dataArea, long? historicalDataHead, DeviceSetup deviceSetup)
        {
            // Builds a U axis with no offset plus a per-beam axis. The U start, converted to
            // millimetres, is handed to GetBeams and added to each beam's U coordinate instead.
            var dimensions = new List<Dimension>();

            var uQuantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution);
            var uOffset = UnitUtils.Convert(dataArea.ScanStart, UnitType.Micrometer, UnitType.Millimeter);
            dimensions.Add(new Dimension
            {
                axis = AxisType.U,
                quantity = uQuantity,
                resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Micrometer, UnitType.Millimeter),
                lastCellRewrited = historicalDataHead
            });

            dimensions.Add(new Dimension
            {
                axis = AxisType.UBeam,
                beams = GetBeams(businessGroup, deviceSetup, uOffset)
            });

            return dimensions;
        }

        /// <summary>
        /// Get US dimensions in U, Beam and UT
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="dataArea"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceSetup"></param>
        /// <returns></returns>
        private static List<Dimension> Get3DimensionsUBeamUT(ContextGroupSetup businessGroup, DataAreaSetup dataArea, long? historicalDataHead, DeviceSetup deviceSetup)
        {
            // No A-scan start is passed, so the ultrasound axis has no offset. Each beam from
            // GetBeams carries the programmed start as its ultrasound offset instead.
            var dimensions = GetUBeamDimensions(businessGroup, dataArea, historicalDataHead, deviceSetup);
            dimensions.Add(ConvertUltrasoundDimension(businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanRange / (double)businessGroup.AScanPointQuantity));

            return dimensions;
        }

        /// <summary>
        /// Get beams for the group according to the deviceSetup
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="deviceSetup"></param>
        /// <param name="baseUOffset"></param>
        /// <returns></returns>
        private static List<DataBeam> GetBeams(ContextGroupSetup businessGroup, DeviceSetup deviceSetup, double baseUOffset)
        {
            // Describes one data beam per context, placed relative to the probe position of the
            // group's connector.
            var dataBeams = new List<DataBeam>(businessGroup.ContextSetups.Count);

            // The skew test compares the probe skew with 270 using a tolerance of double.Epsilon.
            // A match negates the context index offsets; any other skew keeps them as they are.
            var probePos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup);
            // SuperPAUTBus only handle skew 90° on US beam that are negative VSA 
            double sign = Comparison.AreApproximatelyEqual(probePos.SkewAngle, 270, double.Epsilon) ? -1 : 1;

            // Skew angles are added and wrapped at 360, so a context skew of 100 on a probe at 270
            // gives 10. The U coordinate adds the base offset and both scan offsets without the
            // sign, and only V applies it. Every beam shares the programmed A-scan start in
            // seconds.
            foreach (var context in businessGroup.ContextSetups)
            {
                dataBeams.Add(new DataBeam
                {
                    velocity = businessGroup.SoundVelocity,
                    skewAngle = (context.SkewAngle + probePos.SkewAngle) % 360,
                    refractedAngle = context.RefractedAngle,
                    uCoordinateOffset = baseUOffset + context.ScanOffset + probePos.ScanOffset,
                    vCoordinateOffset = sign * context.IndexOffset + probePos.IndexOffset,
                    ultrasoundOffset = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second)
                });
            }

            return dataBeams;
        }


        /// <summary>
        /// For usPSA skew 0 to 360°
        /// Compute the angle in degrees of the center of the probe position according to index as scan offsets
        /// </summary>
        /// <param name="probePulsingPos"></param>
        /// <param name="probeReceivingPos"></param>
        /// <returns></returns>
        private static double GetProbeCenterPositionAngle(ProbePositioningSetup probePulsingPos, ProbePositioningSetup probeReceivingPos)
        {
            // Returns the orientation of an opposed probe pair. Pulser and receiver skews of
            // 90/270, 180/0, 270/90 or 0/180 give 90, 180, 270 or 0. Any other combination returns
            // double.MaxValue.
            if (Comparison.AreApproximatelyEqual(probePulsingPos.SkewAngle, 90) && Comparison.AreApproximatelyEqual(probeReceivingPos.SkewAngle, 270))
            {
                return 90;
            }

            if (Comparison.AreApproximatelyEqual(probePulsingPos.SkewAngle, 180) && Comparison.AreApproximatelyEqual(probeReceivingPos.SkewAngle, 0))
            {
                return 180;
            }

            if (Comparison.AreApproximatelyEqual(probePulsingPos.SkewAngle, 270) && Comparison.AreApproximatelyEqual(probeReceivingPos.SkewAngle, 90))
            {
                return 270;
            }

            if (Comparison.AreApproximatelyEqual(probePulsingPos.SkewAngle, 0) && Comparison.AreApproximatelyEqual(probeReceivingPos.SkewAngle, 180))
            {
                return 0;
            }

            return double.MaxValue;
        }
        
        /// <summary>
        /// Compute the probe center positions in mm
        /// </summary>
        /// <param name="probePulsingPos"></param>
        /// <param name="probeReceivingPos"></param>
        /// <returns></returns>
        private static Tuple<double, double, double> GetProbeCenterPosition(ProbePositioningSetup probePulsingPos, ProbePositioningSetup probeReceivingPos)
        {
            // The centre is the midpoint of the two probes, so scan offsets of 0 and 40 give a U
            // centre of 20. Item3 holds the angle from GetProbeCenterPositionAngle.
            var probeCenterPositionU = (probePulsingPos.ScanOffset + probeReceivingPos.ScanOffset) / 2;
            var probeCenterPositionV = (probePulsingPos.IndexOffset + probeReceivingPos.IndexOffset) / 2;

            var probeCenterPositionAngle = GetProbeCenterPositionAngle(probePulsingPos, probeReceivingPos);

            return Tuple.Create(probeCenterPositionU, probeCenterPositionV, probeCenterPositionAngle);
        }

        /// <summary>
        /// Compute beamOffset in v axis in the deviceSetup referential
        /// Use the offset from the first and last context in the units of setup in mm
        /// beam offset computed from skews are only used for image representation and are not the beamset offsets
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="deviceSetup"></param>
        /// <returns></returns>
        private static Tuple<double, double> GetBeamOffsets(ContextGroupSetup businessGroup, DeviceSetup deviceSetup)
        {
            // Returns the V range covered by the group's beams as a start and end, with the start
            // never greater than the end.
            var probePos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup);
            double beamStartOffset;
            double beamStopOffset;

            // Specific Pitch Catch di1 compute
            if (businessGroup.GroupTechnology == Technology.ConventionalUltrasound && businessGroup.InspectionTechnique == InspectionTechnique.TimeOfFlightDiffraction)
            {
                // For TOFD, the range shrinks to one value when the probes lie on one axis. Equal
                // scan offsets give the V midpoint, and equal index offsets give the U midpoint,
                // each returned as both start and end. Probes apart on both axes fall through to
                // the context-based range below.
                var probeReceivingPos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, true);
                var probeCenterPosition = GetProbeCenterPosition(probePos, probeReceivingPos);

                var indexOffset = Math.Abs(probePos.ScanOffset - probeReceivingPos.ScanOffset);
                var scanOffset = Math.Abs(probePos.IndexOffset - probeReceivingPos.IndexOffset);

                if (Comparison.AreApproximatelyEqual(indexOffset, 0))
                {
                    return Tuple.Create(probeCenterPosition.Item2, probeCenterPosition.Item2); 
                }

                if (Comparison.AreApproximatelyEqual(scanOffset, 0))
                {
                    return Tuple.Create(probeCenterPosition.Item1, probeCenterPosition.Item1);
                }
            }

            // For all the other case
            // SuperPAUTBus only handle skew 90° on US beam that are negative VSA 
            double sign = Comparison.AreApproximatelyEqual(probePos.SkewAngle, 270, double.Epsilon) ? -1 : 1;
            // Start and end come from the first and last contexts, shifted by the probe index
            // offset. With a probe offset of 5 and context offsets of 10 and -2, the values 15 and
            // 3 are swapped into (3, 15).
            beamStartOffset = sign * businessGroup.ContextSetups[0].IndexOffset + probePos.IndexOffset;
            beamStopOffset = sign * businessGroup.ContextSetups[businessGroup.ContextSetups.Count - 1].IndexOffset + probePos.IndexOffset;
            if (beamStartOffset > beamStopOffset)
            {
                var tempOffset = beamStopOffset;
                beamStopOffset = beamStartOffset;
                beamStartOffset = tempOffset;
            }

            return Tuple.Create(beamStartOffset, beamStopOffset);
        }

        /// <summary>
        /// Get scan offset for the US dataset.
        /// Use the offset from the context in the units of setup in mm
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="deviceSetup"></param>
        /// <returns></returns>
        private static double GetScanOffset(ContextGroupSetup businessGroup, DeviceSetup deviceSetup)
        {
            // Uses the first context's scan offset, negated for a probe at skew 270, plus the
            // probe's own scan offset. Other contexts are not considered.
            var probePos = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier,
                deviceSetup);
            // SuperPAUTBus only handle skew 90° on US beam that are negative VSA 
            double sign = Comparison.AreApproximatelyEqual(probePos.SkewAngle, 270, double.Epsilon) ? -1 : 1;
            return sign * businessGroup.ContextSetups[0].ScanOffset + probePos.ScanOffset;
        }

        /// <summary>
        /// Create StatusDataset
        /// </summary>
        /// <param name="id"></param>
        /// <param name="businessGroup"></param>
        /// <param name="dataArea"></param>
        /// <param name="storageMode"></param>
        /// <param name="dataSetPath"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="deviceSetup"></param>
        /// <param name="encodingSetup"></param>
        /// <returns></returns>
        private static Dataset CreateStatusDataset(uint id, ContextGroupSetup businessGroup, DataAreaSetup dataArea, StorageMode storageMode, string dataSetPath, long? historicalDataHead, DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            // Status dimensions follow the amplitude layout without the ultrasound axis.
            // Linear-at-zero, coupling-check and lateral-sectorial groups get U and V, full
            // storage gets U and per-beam, and anything else gets an empty list with capacity 2.
            List<Dimension> dimensions;
            if (businessGroup.BeamFormationType == BeamFormationType.LinearAtZero
                || businessGroup.BeamFormationType == BeamFormationType.CouplingCheck
                || businessGroup.BeamFormationType == BeamFormationType.LateralSectorial)
            {
                var scanOffset = GetScanOffset(businessGroup, deviceSetup);
                var beamOffsets = GetBeamOffsets(businessGroup, deviceSetup);
                dimensions = GetAdjustedUVDimensions(dataArea, encodingSetup.InspectionType,
                    scanOffset, beamOffsets, historicalDataHead);
            }
            else if (storageMode == StorageMode.Full)
            {
                dimensions = GetUBeamDimensions(businessGroup, dataArea, historicalDataHead, deviceSetup);
            }
            else
            {
                dimensions = new List<Dimension>(2);
            }

            // The bitfield data value and the bit-depth compression format are fixed. The first
            // encoder of the encoding setup supplies the mapping id.
            return new Dataset
            {
                id = id,
                dataMappingId = encodingSetup.EncoderSetups[0].Identifier,
                dataFormat = DatasetFormat.BitDepthCompression, // Must be BDC, for VSA bus, status is an array of 4 booleans int8 in VSAbus, Converted into a binary in DomainSetup
                dataType = DataType.Status,
                storageMode = storageMode,
                dataValue = new DataValueBitfield(),
                path = dataSetPath,
                dimensions = dimensions
            };
        }

        /// <summary>
        /// Get the TFM-specific U V coordinates dimensions
        /// </summary>
        /// <param name="dataArea"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="inspectionType"></param>
        /// <param name="computationZoneSetup"></param>
        /// <param name="tfmContextGroupSetups"></param>
        /// <returns></returns>
        private static List<Dimension> GetTFMUVDimensions(DataAreaSetup dataArea, long? historicalDataHead, InspectionType inspectionType, TotalFocusingMethodComputationZoneSetup computationZoneSetup, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            // Builds U and V for TFM data from a clone of the data area. Raster inspections take
            // the V resolution from the index step and the V bounds from the first and last TFM
            // contexts. One-line scans shift the V range by the first context's index offset.
            // Other inspection types keep the data area unchanged.
            List<Dimension> dimensions = new List<Dimension>();

            var dataAreaClone = dataArea.Clone();
            if (inspectionType == InspectionType.Raster)
            {
                // Millimetre values are converted into micrometres to match the data area, so a
                // step of 0.5 mm becomes 500.
                dataAreaClone.IndexResolution = UnitUtils.Convert(computationZoneSetup.IndexOffsetIntervalStep, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexStart = UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexEnd = UnitUtils.Convert(tfmContextGroupSetups.ContextSetups.Last().IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
            }
            else if (inspectionType == InspectionType.OneLineScan)
            {
                dataAreaClone.IndexStart += UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexEnd += UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
            }

            dimensions.AddRange(GetUVDimensions(dataAreaClone, historicalDataHead));

            return dimensions;
        }

        /// <summary>
        /// Get TFM dimensions in U, V and T
        /// </summary>
        /// <param name="computationZoneSetup"></param>
        /// <param name="dataArea"></param>
        /// <param name="historicalDataHead"></param>
        /// <param name="inspectionType"></param>
        /// <param name="probePos"></param>
        /// <param name="tfmContextGroupSetups"></param>
        /// <returns></returns>
        private static List<Dimension> GetTfmDimensions(TotalFocusingMethodComputationZoneSetup computationZoneSetup, DataAreaSetup dataArea, long? historicalDataHead, InspectionType inspectionType, ProbePositioningSetup probePos, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            // Adds a depth axis W after U and V. Its quantity comes from GetQuantity over the
            // depth interval, so min 0, max 20 and step 0.5 give 41. Its resolution and offset are
            // copied without unit conversion.
            List<Dimension> dimensions = new List<Dimension>();

            // CScanAcquisition.U and CScanAcquisition.T
            dimensions.AddRange(GetTFMUVDimensions(dataArea, historicalDataHead, inspectionType, computationZoneSetup, tfmContextGroupSetups));

            // TFMVolumesWrittingRules.Z
            uint zQuantity = GetQuantity(computationZoneSetup.DepthOffsetIntervalMin, computationZoneSetup.DepthOffsetIntervalMax, computationZoneSetup.DepthOffsetIntervalStep);

            dimensions.Add(new Dimension
            {
                axis = AxisType.W,
                quantity = zQuantity,
                resolution = computationZoneSetup.DepthOffsetIntervalStep,
                offset = computationZoneSetup.DepthOffsetIntervalMin
            });

            return dimensions;
        }

        /// <summary>
        /// Convert waveTypes
        /// </summary>
        /// <param name="waveTypes"></param>
        /// <returns></returns>
        private static List<WaveType> ConvertWaveTypes(List<SetupWaveType> waveTypes)
        {
            // Converts each wave type in order; an unknown type makes ConvertWaveType throw.
            var output = new List<WaveType>();
            foreach (var setupWaveType in waveTypes)
            {
                output.Add(ConvertWaveType(setupWaveType));
            }

            return output;
        }

        /// <summary>
        /// Convert columns
        /// </summary>
        /// <param name="contextSetups"></param>
        /// <param name="IsTcgCalibrated"></param>
        /// <returns></returns>
        private static List<Columns> ConvertColumns(List<TotalFocusingMethodContextSetup> contextSetups,bool IsTcgCalibrated )
        {
            // Columns exist only when TCG is calibrated. Each TFM context becomes one column with
            // its identifier and a gain map built from its sizing curve; the map's points are null
            // when the curve is null.
            if (!IsTcgCalibrated)
            {
                return null;
            }

            var columns = new List<Columns>();
            foreach (var context in contextSetups)
            {
                var col = new Columns
                {
                    id = context.Identifier, gainMap = new GainMap {points = ConvertGainMapPoints(context.SizingCurve)}
                };
                columns.Add(col);
            }

            return columns;
        }

        /// <summary>
        /// Convert pathName for waveSet In Transmission and Reception
        /// </summary>
        /// <param name="tfmContextGroupSetups"></param>
        /// <returns></returns>
        private static string ConvertPathName(TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            // Builds a wave path label with one letter per wave: T for shear and L for any other
            // type. Transmission [Shear, Longitudinal] with reception [Shear] gives "TL-T". With
            // no reception waves the dash is left out and the result is "TL".
            var waveTypesInTransmission = tfmContextGroupSetups.WaveTypesInTransmission;
            var waveTypesInReception = tfmContextGroupSetups.WaveTypesInReception;

            var pathName = "";
            foreach (var waveType in waveTypesInTransmission)
            {
                if (waveType == SetupWaveType.Shear)
                    pathName += "T";
                else
                    pathName += "L";
            }

            if (waveTypesInReception.Count == 0)
                return pathName;

            pathName += "-";

            foreach (var waveType in waveTypesInReception)
            {
                if (waveType == SetupWaveType.Shear)
                    pathName += "T";
                else
                    pathName += "L";
            }

            return pathName;
        }


        /// <summary>
        /// Convert Calibration State 
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <returns></returns>
        public static List<CalibrationStates> ConvertCalibrationStates(ContextGroupSetup businessGroup)
        {
            // Returns null when none of the seven calibrations is done. Otherwise the list holds
            // seven entries in a fixed order: sensitivity, TCG, velocity, wedge delay, DAC, DGS
            // and TOFD wedge delay. Each entry sets just one of its fields.
            if (!businessGroup.CalibrationState.SensitivityCalibration.IsCalibrated && !businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated && !businessGroup.CalibrationState.VelocityCalibration.IsCalibrated && !businessGroup.CalibrationState.WedgeDelayCalibration.IsCalibrated && !businessGroup.CalibrationState.IsDacCalibrated && !businessGroup.CalibrationState.DistanceGainSizingSetup.IsCalibrated && !businessGroup.CalibrationState.TofdWedgeDelayCalibration.IsCalibrated)
            {
                return null;
            }

            return new List<CalibrationStates>
            {
                new CalibrationStates
                {
                    sensitivityCalibration =
                        new CalibrationStatus {calibrated = businessGroup.CalibrationState.SensitivityCalibration.IsCalibrated}
                },
                new CalibrationStates
                {
                    tcgCalibration =
                        new CalibrationStatus {calibrated = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated}
                },
                new CalibrationStates
                {
                    velocityCalibration =
                        new CalibrationStatus {calibrated = businessGroup.CalibrationState.VelocityCalibration.IsCalibrated}
                },
                new CalibrationStates
                {
                    wedgeDelayCalibration =
                        new CalibrationStatus {calibrated = businessGroup.CalibrationState.WedgeDelayCalibration.IsCalibrated}
                },
                new CalibrationStates
                {
                    dacCalibration = new CalibrationStatus {calibrated = businessGroup.CalibrationState.IsDacCalibrated}
                },
                new CalibrationStates
                {
                    dgsCalibration =
                        new CalibrationStatus {calibrated = businessGroup.CalibrationState.DistanceGainSizingSetup.IsCalibrated}
                },
                new CalibrationStates
                {
                    tofdWedgeDelayCalibration = new CalibrationStatus
                        {calibrated = businessGroup.CalibrationState.TofdWedgeDelayCalibration.IsCalibrated}
                }
            };
        }

        /// <summary>
        /// Convert a conventional path pulse
        /// </summary>
        /// <param name="pulseWidth"></param>
        /// <param name="conventionalConnectors"></param>
        /// <param name="conventionalTechnologySetup"></param>
        /// <param name="connectorIdentifier"></param>
        /// <returns></returns>
        public static utPulse ConvertPulse(double pulseWidth, List<ConventionalProbeAssemblySetup> conventionalConnectors, ConventionalTechnologySetup conventionalTechnologySetup, uint connectorIdentifier)
        {
            // Pulse width is converted from nanoseconds to seconds, so 100 ns becomes 1E-07 s.
            // Voltage comes from the conventional technology setup, and polarity is Actual for
            // conventional assemblies.
            return new utPulse()
            {
                width = UnitUtils.Convert(pulseWidth, UnitType.Nanosecond, UnitType.Second),
                voltage = conventionalTechnologySetup.PulserVoltage,
                polarity = ConvertPhasedArrayPulsePolarity(conventionalConnectors, connectorIdentifier)
            };
        }

        /// <summary>
        /// Convert a phased array pulse
        /// </summary>
        /// <param name="pulseWidth"></param>
        /// <param name="phasedArrayConnectors"></param>
        /// <param name="phasedArrayTechnologySetup"></param>
        /// <param name="connectorIdentifier"></param>
        /// <returns></returns>
        public static utPulse ConvertPulse(double pulseWidth,
            List<PhasedArrayConnectorSetup> phasedArrayConnectors, PhasedArrayTechnologySetup phasedArrayTechnologySetup, uint connectorIdentifier)
        {
            // Applies the same width conversion for phased-array connectors. Voltage comes from
            // the phased-array technology setup, and polarity from the first unipolar connector in
            // the list.
            return new utPulse()
            {
                width = UnitUtils.Convert(pulseWidth, UnitType.Nanosecond, UnitType.Second),
                voltage = phasedArrayTechnologySetup.PulserVoltage,
                polarity = ConvertPhasedArrayPulsePolarity(phasedArrayConnectors, connectorIdentifier)
            };
        }

        /// <summary>
        /// Convert the filter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static Filter ConvertFilter(FilterSetup filter)
        {
            // Cut-off frequencies are copied without conversion, and the characteristic is
            // Chebyshev whatever the filter type.
            return new Filter
            {
                filterType = ConvertFilterType(filter.Type),
                highCutOffFrequency = filter.UpperCutoffFrequency,
                lowCutOffFrequency = filter.LowerCutoffFrequency,
                characteristic = FilterCharacteristic.Chebyshev
            };
        }

        /// <summary>
        /// Convert the filterType
        /// </summary>
        /// <param name="filterType"></param>
        /// <returns></returns>
        public static FilterType ConvertFilterType(Minoza.BusinessCore.Setup.Enums.FilterType filterType)
        {
            // Maps the four business filter types one to one; any other value throws.
            switch (filterType)
            {
                case Minoza.BusinessCore.Setup.Enums.FilterType.None:
                {
                    return FilterType.None;
                }
                case Minoza.BusinessCore.Setup.Enums.FilterType.BandPass:
                {
                    return FilterType.Bandpass;
                }
                case Minoza.BusinessCore.Setup.Enums.FilterType.HighPass:
                {
                    return FilterType.Highpass;
                }
                case Minoza.BusinessCore.Setup.Enums.FilterType.LowPass:
                {
                    return FilterType.Lowpass;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(filterType), filterType, null);
                }
            }
        }

        /// <summary>
        /// Convert ascanSynchronization
        /// </summary>
        /// <param name="aScanSynchronization"></param>
        /// <returns></returns>
        public static Synchronization ConvertAscanSynchronization(uint? aScanSynchronization)
        {
            // A null source gate gives mode None. Any gate id, including 0, gives SourceGate with
            // that id.
            return new Synchronization
            {
                mode = aScanSynchronization == null ? SynchronizationMode.None : SynchronizationMode.SourceGate,
                gateId = aScanSynchronization
            };
        }

        /// <summary>
        /// Convert synchronization
        /// </summary>
        /// <param name="synchronization"></param>
        /// <param name="gates"></param>
        /// <returns></returns>
        public static Synchronization ConvertSynchronization(uint? synchronization, List<GateSetup> gates)
        {
            // The triggering event is filled only when a source gate id is given. It comes from
            // that gate's event type among the supplied gates.
            TimeDetection? gateSetupEventType = null;
            if (synchronization != null)
            {
                gateSetupEventType = ConvertTimeDetection(GetBSGateEventTypeFromID(synchronization, gates));
            }

            return new Synchronization
            {
                mode = synchronization == null ? SynchronizationMode.None : SynchronizationMode.Gate,
                gateId = synchronization,
                triggeringEvent = gateSetupEventType
            };
        }

        /// <summary>
        /// Returns the event type of the first gate whose ID matches. When none matches it returns
        /// Peak, which ConvertTimeDetection turns into Alternative.
        /// </summary>
        private static GateEventType GetBSGateEventTypeFromID(uint? gateID, List<GateSetup> gates)
        {
            foreach (var gate in gates)
            {
                if (gate.ID == gateID)
                {
                    return gate.EventType;
                }
            }
            return GateEventType.Peak;
        }

        /// <summary>
        /// Convert paUtFocalParameter
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <returns></returns>
        public static Focusing ConvertFocusing(ContextGroupSetup businessGroup)
        {
            // The focus distance from GetFocusingModeAndDistance is converted from micrometres to
            // millimetres, so 25000 becomes 25. A missing distance stays null rather than 0.
            GetFocusingModeAndDistance(businessGroup, out var focusingMode, out var distance, out var angle);

            var relativeDistance = 0.0;
            if (distance != null)
            {
                relativeDistance = UnitUtils.Convert(distance.Value, UnitType.Micrometer,
                    UnitType.Millimeter);
            }

            return new Focusing
            {
                mode = focusingMode,
                distance = (distance == null) ? (double?) null : relativeDistance,
                angle = angle
            };
        }

        /// <summary>
        /// Determine which focusing mode and distance are at play
        /// </summary>
        /// <param name="businessGroup"></param>
        /// <param name="focusingMode"></param>
        /// <param name="distance"></param>
        /// <param name="angle"></param>
        public static void GetFocusingModeAndDistance(ContextGroupSetup businessGroup, out FocusingMode? focusingMode, out double? distance, out double? angle)
        {
            // Beam setups are checked in a fixed priority: sectorial, then compound, then linear,
            // then custom. The first non-null setup decides, and a group with none of them throws
            // NotSupportedException.
            FocusingDepthType? focusingDepthType = null;
            focusingMode = null;
            distance = null;
            angle = null;

            if (businessGroup.SectorialBeamSetup != null)
            {
                focusingDepthType = businessGroup.SectorialBeamSetup.FocusingDepthType;
                // Half-path focusing is read only for sectorial setups, where FocusDistance is
                // multiplied by 1000 and the focus angle is kept. Compound and linear setups with
                // a half-path type still get mode OnArc, but their distance stays null.
                if (focusingDepthType == FocusingDepthType.HalfPathFocusing)
                {
                    distance = businessGroup.SectorialBeamSetup.FocusDistance * 1000; // Convert from Meter to Millimeter
                    angle = businessGroup.SectorialBeamSetup.FocusAngle;
                }
                else if (focusingDepthType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.SectorialBeamSetup.FocusDepth;
                }
                else if (focusingDepthType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.SectorialBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.CompoundBeamSetup != null)
            {
                focusingDepthType = businessGroup.CompoundBeamSetup.FocusingDepthType;
                if (focusingDepthType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.CompoundBeamSetup.FocusDepth;
                }
                else if (focusingDepthType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.CompoundBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.LinearBeamSetup != null)
            {
                focusingDepthType = businessGroup.LinearBeamSetup.FocusingDepthType;
                if (focusingDepthType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.LinearBeamSetup.FocusDepth;
                }
                else if (focusingDepthType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.LinearBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.CustomBeamSetup != null)
            {
                // Custom beam setups are treated as true-depth focusing with their own focus
                // depth.
                focusingDepthType = FocusingDepthType.TrueDepthFocusing;
                distance = businessGroup.CustomBeamSetup.FocusDepth;
            }
            else
            {
                throw new NotSupportedException("Beam setup is null");
            }

            // Unfocused setups keep a null distance and get mode Infinite. A focusing type missing
            // from the switch ends in ArgumentOutOfRangeException.
            if (focusingDepthType != null)
                switch (focusingDepthType)
                {
                    case FocusingDepthType.Projection:
                        {
                            focusingMode = FocusingMode.ProjectedDepth;
                            return;
                        }
                    case FocusingDepthType.TrueDepthFocusing:
                        {
                            focusingMode = FocusingMode.TrueDepth;
                            return;
                        }
                    case FocusingDepthType.UnfocusedFocusing:
                        {
                            focusingMode = FocusingMode.Infinite;
                            return;
                        }
                    case FocusingDepthType.HalfPathFocusing:
                        {
                            focusingMode = FocusingMode.OnArc;
                            return;
                        }
                }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Convert smoothingFilter
        /// </summary>
        /// <param name="smoothingFilter"></param>
        /// <returns></returns>
        public static double? ConvertSmoothingFrequency(double smoothingFilter)
        {
            // A smoothing filter of approximately 0 Hz gives null. Any other value is converted to
            // megahertz, so 5000000 Hz becomes 5.
            if (Comparison.AreApproximatelyEqual(smoothingFilter, 0))
            {
                return null;
            }
            else
            {
                return UnitUtils.Convert(smoothingFilter, UnitType.Hertz, UnitType.Megahertz);
            }
        }

        /// <summary>
        /// Convert the ultrasound mode.
        /// Setup 4.0 will apply compression on de ascan data in parallel with non compressed data :
        /// 0 : apply on stored data when storage mode = Ascan-image 
        /// 1 : apply on non stored data like Flaw DAC or DGS only when TFM is non stored 
        /// 2 : is unused 
        /// </summary>
        /// <param name="ultrasoundCorrectionType"></param>
        /// <returns></returns>
        public static UltrasoundMode ConvertUltrasoundMode(UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            // True depth maps to Volumetric and full path to Surface. Half path and any other
            // value map to Monospectral rather than throwing.
            switch (ultrasoundCorrectionType)
            {
                case UltrasoundCorrectionType.TrueDepth:
                {
                    return UltrasoundMode.Volumetric;
                }
                case UltrasoundCorrectionType.FullPath:
                {
                    return UltrasoundMode.Surface;
                }
                case UltrasoundCorrectionType.HalfPath:
                {
                    return UltrasoundMode.Monospectral;
                }
                default:
                {
                    return UltrasoundMode.Monospectral;
                }
            }
        }

        /// <summary>
        /// No rectification maps to Radiofrequency, absolute to Full, positive half wave to Half
        /// and negative half wave to Unrectified; other values throw.
        /// </summary>
        public static Domain.Setup.Enums.RectificationType ConvertRectification(Minoza.BusinessCore.Setup.Enums.RectificationType rectificationType)
        {
            switch (rectificationType)
            {
                case Minoza.BusinessCore.Setup.Enums.RectificationType.NoRectification:
                {
                    return Domain.Setup.Enums.RectificationType.Radiofrequency;
                }
                case Minoza.BusinessCore.Setup.Enums.RectificationType.Absolute:
                {
                    return Domain.Setup.Enums.RectificationType.Full;
                }
                case Minoza.BusinessCore.Setup.Enums.RectificationType.PositiveHalfWave:
                {
                    return Domain.Setup.Enums.RectificationType.Half;
                }
                case Minoza.BusinessCore.Setup.Enums.RectificationType.NegativeHalfWave:
                {
                    return Domain.Setup.Enums.RectificationType.Unrectified;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(rectificationType), rectificationType, null);
                }
            }
        }

        /// <summary>
        /// Longitudinal stays Longitudinal and shear becomes Transversal; other wave types throw.
        /// </summary>
        private static WaveType ConvertWaveType(SetupWaveType waveType)
        {
            switch (waveType)
            {
                case SetupWaveType.Longitudinal:
                {
                    return WaveType.Longitudinal;
                }
                case SetupWaveType.Shear:
                {
                    return WaveType.Transversal;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(waveType), waveType, null);
                }
            }
        }

        /// <summary>
        /// Convert inspectionTechnique from transceiverMode for now (should change eventually)
        /// </summary>
        /// <param name="transceiverMode"></param>
        /// <returns></returns>
        public static Domain.Setup.Enums.InspectionTechnique ConvertInspectionTechnique(TransceiverMode transceiverMode)
        {
            // Maps pulse echo and pitch catch to their namesakes and through transmission to Tofd;
            // other modes throw.
            switch (transceiverMode)
            {
                case TransceiverMode.PulseEcho:
                {
                    return Domain.Setup.Enums.InspectionTechnique.PulseEcho;
                }
                case TransceiverMode.PitchCatch:
                {
                    return Domain.Setup.Enums.InspectionTechnique.PitchCatch;
                }
                case TransceiverMode.ThroughTransmission:
                {
                    return Domain.Setup.Enums.InspectionTechnique.Tofd;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(transceiverMode), transceiverMode, null);
                }
            }
        }

        /// <summary>
        /// Set beam formation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="connectorOffset"></param>
        /// <returns></returns>
        private static PulseBeamsFormation ConvertPulseBeamsFormation(TotalFocusingMethodContextGroupSetups context, uint connectorOffset)
        {
            // Exactly one transmission wave type is expected. More than one throws
            // NotSupportedException, and an empty list makes the [0] access throw.
            if (context.WaveTypesInTransmission.Count > 1)
            {
                throw new NotSupportedException("Only one wave type in transmission is supported for a PWI group.");
            }

            var waveMode = context.WaveTypesInTransmission[0];
            // Velocity is the total velocity of the first sound-velocity entry with the
            // transmitted wave type, or 0 when none matches. Start angle, stop angle and angle
            // quantity come straight from the VSA firing law.
            return new PulseBeamsFormation
            {
                waveMode = ConvertWaveType(waveMode),
                velocity = ConvertVelocity(context.SoundVelocities, waveMode),
                startAngle = context.VsaFiringLaw.AngleStart,
                stopAngle = context.VsaFiringLaw.AngleStop,
                quantityAngle = context.VsaFiringLaw.BeamQuantity,
                pulseBeams = ConvertPulseBeams(context, connectorOffset)
            };
        }

        /// <summary>
        /// Convert all the pulseBeams
        /// </summary>
        /// <param name="context"></param>
        /// <param name="connectorOffset"></param>
        /// <returns></returns>
        private static List<PulseBeam> ConvertPulseBeams(TotalFocusingMethodContextGroupSetups context, uint connectorOffset)
        {
            // Writes one pulse beam per VSA law, each with an id equal to its position.
            var beams = new List<PulseBeam>();
            var refractedAngleRange = context.VsaFiringLaw;
            for (var i = 0; i < context.VsaLaws.Count; i++)
            {
                var vsaLaw = context.VsaLaws[i];
                var elementOutputs = vsaLaw.ElementsOutputSetup;
                // The refracted angle is derived from position, not read from the law: start -30
                // and step 2 give -20 for i = 5. Pulser delays reuse ConvertPulses, so element ids
                // become relative to connectorOffset.
                beams.Add(new PulseBeam
                {
                    id = (uint)i,
                    refractedAngle = refractedAngleRange.AngleStart + i * refractedAngleRange.AngleStep,
                    pulserDelays = ConvertPulses(elementOutputs, connectorOffset)
                });
            }

            return beams;
        }

        /// <summary>
        /// Convert elements
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        private static List<TfmElement> ConvertElements(IReadOnlyList<int> elements)
        {
            // Element ids are copied as given, and each entry's id is its position in the list.
            var tfmElements = new List<TfmElement>();
            for (var index = 0; index < elements.Count; index++)
            {
                tfmElements.Add(new TfmElement
                {
                    id = (uint)index,
                    elementId = elements[index]
                });
            }

            return tfmElements;
        }

        /// <summary>
        /// Convert velocity
        /// </summary>
        /// <param name="soundVelocities"></param>
        /// <param name="waveType"></param>
        /// <returns></returns>
        private static double ConvertVelocity(List<SoundVelocitySetup> soundVelocities, SetupWaveType waveType)
        {
            // FirstOrDefault picks the first entry with the wave type. When none exists the
            // null-conditional yields null and the result falls back to 0.
            return soundVelocities.FirstOrDefault(v => v.WaveType == waveType)?.TotalVelocity ?? 0;
        }

        /// <summary>
        /// Convert Beamformation to overwrite mode
        /// </summary>
        /// <param name="beamFormationType"></param>
        /// <param name="groupCount"></param>
        /// <returns>overwiriteMode</returns>
        public static StorageMode ConvertOverwriteMode(BeamFormationType beamFormationType, int groupCount)
        {
            // Lateral-sectorial, linear-at-zero and coupling-check formations are stored sparse,
            // and every other type full. groupCount does not change the result.
            switch (beamFormationType)
            {
                case BeamFormationType.LateralSectorial:
                case BeamFormationType.LinearAtZero:
                case BeamFormationType.CouplingCheck:
                {
                    return StorageMode.Sparse;
                }
                default:
                {
                    return StorageMode.Full;
                }
            }
        }

        /// <summary>
        /// Quantity computation based on start stop and step per 10 Nanometer linked to the UnitUtils.ConvertFromMicroMeter function
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="resolution"></param>
        /// <returns></returns>
        private static uint GetQuantity(double start, double end, double resolution)
        {
            // Counts cells including both ends: the absolute span divided by the resolution,
            // rounded with midpoints away from zero, plus one. A span of 10500 at resolution 1000
            // gives 10.5, rounded to 11, so 12 cells. Start and end may come in either order.
            return (uint)Math.Round(Math.Abs(end - start) / resolution, MidpointRounding.AwayFromZero) + 1;
        }

        #endregion
    }
}
