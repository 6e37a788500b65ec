/*
 * Converts a tool setup's business and model configuration into domain Group objects. Each device
 * yields one group per context group, plus at most one total-focusing group built from its first
 * full matrix capture settings entry. ConvertDataGroups walks the devices in order and passes one
 * group counter by reference, so ids run consecutively across all devices. Each group gets a
 * technology description (conventional, phased-array, FMC or plane-wave) and a Dataset. The
 * Dataset lays out amplitude, status and firing-source storage along U, V, beam, ultrasound or W
 * axes, built from the data area and the probe positioning. Probe ids come from a caller-supplied
 * dictionary keyed by device index, connector identifier and a receiver flag, and times and
 * lengths are converted to seconds and millimetres along the way.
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
using Minoza.Domain.Setup;
using Minoza.Domain.Setup.DataEncoding;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Group;
using Minoza.Domain.Setup.Group.Ultrasound;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using AxisType = Minoza.Domain.Setup.Enums.AxisType;
using ConventionalTechnologySetup = Minoza.BusinessCore.Setup.Conventional.ConventionalTechnologySetup;
using FilterType = Minoza.Domain.Setup.Enums.FilterType;
using GatePeakType = Minoza.BusinessCore.Setup.Enums.GatePeakType;
using InspectionTechnique = Minoza.BusinessCore.Setup.Enums.InspectionTechnique;
using PhasedArrayTechnologySetup = Minoza.BusinessCore.Setup.PhasedArray.PhasedArrayTechnologySetup;
using Point = Minoza.Domain.Setup.Group.Point;
using ProbePositioningSetup = Minoza.BusinessCore.Setup.ProbePositioningSetup;
using RectificationType = Minoza.BusinessCore.Setup.Enums.RectificationType;
using SpecimenSetup = Minoza.BusinessCore.Setup.SpecimenSetup;
using Status = Minoza.Domain.Setup.Group.Status;
using WaveType = Minoza.Domain.Setup.Enums.WaveType;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    /// <summary>
    /// A static converter with no fields besides one constant. Every method builds new domain
    /// objects from its arguments alone, so the methods share no state between calls.
    /// </summary>
    public static class DataGroupsConverter
    {
        public const string DatasetPathStatus = "Normalized/Status";

        /// <summary>
        /// Entry point that returns the group list for every device in setup.Business.DeviceSetups.
        /// The business and model device lists are read at the same index, so
        /// setup.Model.DeviceSetups needs a matching entry for each business device or its indexer
        /// throws. The dictionary maps (device index, connector identifier, receiver flag) to a
        /// probe id. Lookups further down use the indexer, so a missing key raises
        /// KeyNotFoundException. historicalDataHead is passed down unchanged until it lands in the
        /// U axes as lastCellRewrited.
        /// </summary>
        public static List<Group> ConvertDataGroups(Model.Tool.Setup setup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, long? historicalDataHead)
        {
            List<Group> groups = new List<Group>();
            // One counter shared by all devices and advanced by the helper through ref. For
            // example, if device 0 has two context groups and an FMC group, they take ids 0, 1 and
            // 2, and device 1 then starts at 3.
            uint groupId = 0;
            for (int deviceIndex = 0; deviceIndex < setup.Business.DeviceSetups.Count; deviceIndex++)
            {
                BusinessCore.Setup.DeviceSetup businessDeviceSetup = setup.Business.DeviceSetups[deviceIndex];
                Model.Setup.DeviceSetup modelDeviceSetup = setup.Model.DeviceSetups[deviceIndex];

                ConvertDataGroups(setup, businessDeviceSetup, modelDeviceSetup, storeAttachedConnectorIdProbeId, historicalDataHead, deviceIndex, groups, ref groupId);
            }
            return groups;
        }

        /// <summary>
        /// Appends the groups of one device: context groups first in list order, then at most one
        /// TFM-style group. Each added group takes the current groupId and increments it after Add.
        /// The id stored in Group.id is therefore the same one that the law-file and dataset paths
        /// embed for that group.
        /// </summary>
        private static void ConvertDataGroups(Model.Tool.Setup setup,
            BusinessCore.Setup.DeviceSetup businessDeviceSetup, Model.Setup.DeviceSetup modelDeviceSetup,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            long? historicalDataHead,
            int deviceIndex,
            ICollection<Group> groups,
            ref uint groupId)
        {
            // Business context groups and model group setups are paired by position, so both lists
            // must be in the same order; a shorter model list makes the indexer throw.
            for (int groupIndex = 0; groupIndex < businessDeviceSetup.ContextGroupSetups.Count; groupIndex++)
            {
                ContextGroupSetup businessGroup = businessDeviceSetup.ContextGroupSetups[groupIndex];
                GroupSetup modelGroup = modelDeviceSetup.GroupSetups.GroupSetupList[groupIndex];

                // ut and paut are both requested for every group, but each converter returns null
                // unless GroupTechnology matches its own technology, so at most one of them is
                // set. The name prefers the user name and falls back to the automatic one. usage
                // is filled only for coupling-check formations and is null otherwise.
                Group group = new Group
                {
                    id = groupId,
                    name = modelGroup.UserName ?? modelGroup.AutoName,
                    ut = ConvertUltrasoundConventional(businessGroup, modelGroup, businessDeviceSetup, setup.Model.GeneralDisplay, setup.Business.SpecimenSetup, storeAttachedConnectorIdProbeId, deviceIndex),
                    paut = ConvertUltrasoundPhasedArray(groupId, businessGroup, modelGroup, businessDeviceSetup, setup.Model.GeneralDisplay, storeAttachedConnectorIdProbeId, setup.Model.GeneralDisplay.PercentageMode, deviceIndex),
                    usage = businessGroup.BeamFormationType == BeamFormationType.CouplingCheck ? "CouplingCheck" : null,
                    dataset = ConvertData(groupId, businessGroup, setup.Business, businessDeviceSetup, setup.Model.GeneralDisplay.PercentageMode, historicalDataHead),
                };

                groups.Add(group);

                groupId++;
            }

            // Only the first FMC settings entry is read, so a device never gets more than one
            // TFM-style group. A capture type other than FullMatrixCapture or PlaneWaveImaging
            // adds no group and leaves groupId unchanged.
            if (businessDeviceSetup.FullMatrixCaptureTechnology.SettingsSetups.Count > 0)
            {
                BusinessCore.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup settingsSetup = businessDeviceSetup.FullMatrixCaptureTechnology.SettingsSetups[0];
                // Looks up the positioning on the pulser side (receiver flag false) of the
                // settings' connector and passes it on to ConvertDataTfm.
                var probePositioningSetup = DomainConverterUtils.FindProbePositioningSetup(settingsSetup.ConnectorIdentifier, businessDeviceSetup, false);
                if (settingsSetup.MatrixCaptureType == MatrixCaptureType.FullMatrixCapture)
                {
                    Group group = new Group
                    {
                        id = groupId,
                        fmc = ConvertFullMatrixCapture(settingsSetup, businessDeviceSetup, setup.Model.GeneralDisplay, modelDeviceSetup.GroupSetups.GroupSetupList, storeAttachedConnectorIdProbeId, deviceIndex),
                        dataset = ConvertDataTfm(settingsSetup, historicalDataHead, setup.Business, businessDeviceSetup, probePositioningSetup),
                    };

                    groups.Add(group);

                    groupId++;
                }
                else if (settingsSetup.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
                {
                    List<TotalFocusingMethodContextGroupSetups> contexts = businessDeviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups;
                    // Plane-wave imaging is described from exactly one TFM context group. Zero
                    // groups or several groups throw NotSupportedException before anything is
                    // added for this device's TFM group.
                    if (contexts.Count != 1)
                    {
                        throw new NotSupportedException("More than 1 PWI group is not supported for now.");
                    }

                    TotalFocusingMethodContextGroupSetups context = contexts[0];
                    Group group = new Group
                    {
                        id = groupId,
                        planeWaveCapture = ConvertPlaneWaveCapture(settingsSetup, businessDeviceSetup, setup.Model.GeneralDisplay, modelDeviceSetup.GroupSetups.GroupSetupList, storeAttachedConnectorIdProbeId, deviceIndex, context),
                        dataset = ConvertDataTfm(settingsSetup, historicalDataHead, setup.Business, businessDeviceSetup, probePositioningSetup),
                    };

                    groups.Add(group);

                    groupId++;
                }
            }
        }

        /// <summary>
        /// Describes a conventional ultrasound group, or returns null for any other technology.
        /// ContextSetups needs at least one entry, because the refracted angle, wedge delay and TCG
        /// curve are read from element 0. The three configuration fields are kept apart by their
        /// own guards. tofd is set for time-of-flight diffraction, pulseEcho for pulse-echo mode,
        /// and pitchCatch for pitch-catch that is not TOFD.
        /// </summary>
        public static Ut ConvertUltrasoundConventional(
            ContextGroupSetup businessGroup, GroupSetup modelGroup,
            BusinessCore.Setup.DeviceSetup businessDeviceSetup,
            GeneralDisplaySetup generalDisplay,
            SpecimenSetup specimenSetup,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            int deviceIndex)
        {
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound)
            {
                return null;
            }

            // Converts tenths of nanoseconds to seconds: a programmed range of 20000 gives 2e-6 s.
            // The same value is used for ascanLength.
            double programmedAscanRange = UnitUtils.Convert((double)businessGroup.ProgrammedAScanRange, UnitType.TenthOfNanosecond, UnitType.Second);

            // Pulser voltage and polarity come from the conventional technology when the connector
            // is conventional, and otherwise from the phased-array technology. Gates always use
            // one-gate mode, so each gate has a single start and length. referenceAmplitude is
            // scaled by PercentageMode/100: 80 with a mode of 200 becomes 160. TCG is written only
            // once TCG calibration is done, and it is enabled only if the first context's sizing
            // curve has points. digitizingFrequency is a fixed constant and is not read from the
            // setup.
            Ut ut = new Ut
            {
                dataEncodingId = 0,
                tofd = ConvertTofdConfiguration(businessGroup, storeAttachedConnectorIdProbeId, businessDeviceSetup, deviceIndex),
                pulseEcho = ConvertPulseEchoConfiguration(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                pitchCatch = ConvertPitchCatchConfiguration(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                waveMode = ConvertWaveType(businessGroup.WaveType),
                velocity = businessGroup.SoundVelocity,
                refractedAngle = businessGroup.ContextSetups[0].RefractedAngle,
                ascanStart = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second),
                ascanLength = programmedAscanRange,
                digitizingFrequency = 100e6,
                highAmplitude = generalDisplay.PercentageMode,
                pulse = businessGroup.ConnectorTechnology == Technology.ConventionalUltrasound
                    ? ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.ConventionalTechnology.ProbeAssemblies, businessDeviceSetup.ConventionalTechnology, businessGroup.ConnectorIdentifier)
                    : ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors, businessDeviceSetup.PhasedArrayTechnology, businessGroup.ConnectorIdentifier),
                averagingFactor = (int)businessGroup.AveragingFactor,
                digitalBandPassFilter = ConvertFilter(businessGroup.Filter),
                gates = ConvertGates(businessGroup.ContextSetups, businessGroup.RectificationType, generalDisplay.PercentageMode, oneGateMode: true),
                gain = businessGroup.Gain,
                wedgeDelay = UnitUtils.Convert(businessGroup.ContextSetups[0].BeamDelay, UnitType.Microsecond, UnitType.Second),
                ultrasoundMode = ConvertUltrasoundMode(modelGroup.UltrasoundCorrectionType),
                referenceAmplitude = businessGroup.ReferenceAmplitude * GetThresholdFactor(generalDisplay.PercentageMode),
                calibrationStates = ConvertCalibrationStates(businessGroup),
                referenceGain = businessGroup.ReferenceGain,
                rectification = ConvertRectification(businessGroup.RectificationType),
                smoothingFilter = ConvertSmoothingFrequency(businessGroup.SmoothingFilter),
                softwareProcess = ConvertSoftwareProcess(businessGroup, modelGroup),
                tcg = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated ? new Tcg
                {
                    enabled = businessGroup.ContextSetups[0].SizingCurve.Points.Count > 0,
                    points = ConvertPoints(businessGroup.ContextSetups[0].SizingCurve)
                } : null,
                ascanCompressionFactor = businessGroup.AScanScaleFactor
            };
            return ut;
        }

        /// <summary>
        /// Describes a phased-array group, or returns null for other technologies. The probe
        /// assembly is searched only among the assemblies of the first phased-array connector.
        /// Single throws if no assembly, or more than one, has the group's connector identifier.
        /// iGroupId is used only for the law-file path. The percentageMode argument scales gate
        /// thresholds, while referenceAmplitude and highAmplitude read
        /// generalDisplay.PercentageMode directly; ConvertDataGroups passes the same value for
        /// both.
        /// </summary>
        public static PaUt ConvertUltrasoundPhasedArray(
            uint iGroupId,
            ContextGroupSetup businessGroup, GroupSetup modelGroup,
            BusinessCore.Setup.DeviceSetup businessDeviceSetup,
            GeneralDisplaySetup generalDisplay,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            double percentageMode,
            int deviceIndex)
        {
            if (businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound)
            {
                return null;
            }

            // Gates are stored as single start and length values when there is only one beam or
            // the formation is LinearAtZero. Otherwise absolute gates get per-beam start and length
            // lists.
            bool oneGateMode = businessGroup.ContextSetups.Count == 1 || businessGroup.BeamFormationType == BeamFormationType.LinearAtZero;

            PhasedArrayProbeAssemblySetup probeAssembly = businessDeviceSetup.PhasedArrayTechnology.Connectors[0].PhasedArrayProbeAssemblySetups.Single(c => c.Identifier == businessGroup.ConnectorIdentifier);

            // pulseEcho and pitchCatch exclude each other through IsPitchCatchGroup, so only one
            // of them is non-null. ascanSynchroMode keeps only the mode of the synchronization:
            // SourceGate when AScanSynchronization has a value, and None otherwise. The gate id
            // itself is dropped.
            PaUt paut = new PaUt
            {
                dataEncodingId = 0,
                pulseEcho = ConvertPhasedArrayPulseEcho(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                pitchCatch = ConvertPhasedArrayPitchCatch(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex),
                waveMode = ConvertWaveType(businessGroup.WaveType),
                velocity = businessGroup.SoundVelocity,
                focusing = ConvertFocusing(businessGroup),
                beams = ConvertBeams(businessGroup, probeAssembly),
                gates = ConvertGates(businessGroup.ContextSetups, businessGroup.RectificationType, percentageMode, oneGateMode),
                gain = businessGroup.Gain,
                wedgeDelay = UnitUtils.Convert(businessGroup.WedgeDelay, UnitType.Microsecond, UnitType.Second),
                referenceAmplitude = businessGroup.ReferenceAmplitude * GetThresholdFactor(generalDisplay.PercentageMode),
                referenceGain = businessGroup.ReferenceGain,
                pulse = ConvertPulse(businessGroup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors, businessDeviceSetup.PhasedArrayTechnology, businessGroup.ConnectorIdentifier),
                averagingFactor = (int)businessGroup.AveragingFactor,
                digitalBandPassFilter = ConvertFilter(businessGroup.Filter),
                smoothingFilter = ConvertSmoothingFrequency(businessGroup.SmoothingFilter),
                ascanSynchroMode = ConvertAscanSynchronization(businessGroup.AScanSynchronization).mode,
                highAmplitude = generalDisplay.PercentageMode,
                rectification = ConvertRectification(businessGroup.RectificationType),
                digitizingFrequency = 100e6,
                ultrasoundMode = ConvertUltrasoundMode(modelGroup.UltrasoundCorrectionType),
                calibrationStates = ConvertCalibrationStates(businessGroup),
                softwareProcess = ConvertSoftwareProcess(businessGroup, modelGroup),
                ascanCompressionFactor = businessGroup.AScanScaleFactor,
                lawFile = ConvertLawFile(iGroupId,modelGroup,businessGroup)
            };
            return paut;
        }

        /// <summary>
        /// Returns a law-file reference only when the group has a custom beam setup. The path is
        /// built from the group id, so group 4 gives /Domain/DataGroups/4/LawFile. The file name
        /// comes from the model formation setup.
        /// </summary>
        private static LawFile ConvertLawFile(uint id, GroupSetup modelGroup, ContextGroupSetup businessGroup)
        {
            if (businessGroup.CustomBeamSetup == null)
            {
                return null;
            }
            return new LawFile()
            {
                filename = modelGroup.FormationSetup.CustomFormationLawFileName,
                path = $"/Domain/DataGroups/{id}/LawFile"
            };
        }

        /// <summary>
        /// Builds the dataset layout of a conventional or phased-array group. The storage mode is
        /// chosen once from the beam formation and then drives both the A-scan and the firing
        /// source. Sparse formations get U/V-located data and may get a firing source, while full
        /// storage gets beam-indexed data. The firing source's maximum value is the number of
        /// contexts, so 61 beams give an ordinal range of 0 to 61.
        /// </summary>
        public static Dataset ConvertData(uint id, ContextGroupSetup businessGroup, BusinessCore.Setup.BusinessSetup businessSetup, BusinessCore.Setup.DeviceSetup businessDeviceSetup, double percentageMode, long? historicalDataHead)
        {
            StorageMode usage = ConvertOverwriteMode(businessGroup.BeamFormationType, businessDeviceSetup.ContextGroupSetups.Count);

            return new Dataset
            {
                storageMode = usage,
                ascan = ConvertAScan(id, businessGroup, percentageMode, businessSetup.DataAreaSetup, usage, historicalDataHead, businessDeviceSetup, businessSetup.EncodingSetup),
                firingSource = ConvertFiringSource(businessSetup, businessDeviceSetup, businessGroup,
                                  businessGroup.ContextSetups.Count, "/Domain/DataGroups/" + id + "/Datasets/1/FiringSource",
                                  historicalDataHead, usage, DataValueUnit.Ordinal),
            };
        }

        /// <summary>
        /// TFM and plane-wave groups always use sparse storage. They get one TfmData entry per TFM
        /// context group of the device, built by ConvertFmcDatasets from the device's own context
        /// list.
        /// </summary>
        public static Dataset ConvertDataTfm(FullMatrixCaptureSettingsSetup settingsSetup, long? historicalDataHead, BusinessCore.Setup.BusinessSetup businessSetup, BusinessCore.Setup.DeviceSetup businessDeviceSetup, ProbePositioningSetup probePos)
        {
            return new Dataset
            {
                storageMode = StorageMode.Sparse,
                tfms = ConvertFmcDatasets(businessDeviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups, businessSetup.DataAreaSetup, historicalDataHead, businessSetup),
            };
        }

        /// <summary>
        /// Pulse-echo phased-array configuration, returned only when the group is not pitch-catch.
        /// All three formation converters are called, but each returns null unless the beam
        /// formation type matches, so at most one formation is filled. The probe id is the
        /// pulser-side entry (flag false) of the dictionary.
        /// </summary>
        public static PaUtSpecialization ConvertPhasedArrayPulseEcho(
            ContextGroupSetup businessGroup,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            int deviceIndex)
        {
            if (IsPitchCatchGroup(businessGroup, storeAttachedConnectorIdProbeId, deviceIndex))
            {
                return null;
            }

            return new PaUtSpecialization
            {
                sectorialFormation = ConvertSectorialConfiguration(businessGroup),
                linearFormation = ConvertLinearConfiguration(businessGroup),
                compoundFormation = ConvertCompoundConfiguration(businessGroup),
                probeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)],
            };
        }

        /// <summary>
        /// Pitch-catch counterpart built from the same formation converters. The pulser probe comes
        /// from the false-flag entry and the receiver probe from the true-flag entry of the same
        /// connector on the same device.
        /// </summary>
        public static PaUtSpecialization ConvertPhasedArrayPitchCatch(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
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
                receiverProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, true)],
            };
        }

        /// <summary>
        /// A group counts as pitch-catch when a receiver-side probe is registered for its connector
        /// on this device. Coupling-check formations are always treated as pulse-echo, even when a
        /// receiver probe exists, which keeps them on the single-probe path.
        /// </summary>
        private static bool IsPitchCatchGroup(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            if (businessGroup.BeamFormationType == BeamFormationType.CouplingCheck)
            {
                return false;
            }
            return storeAttachedConnectorIdProbeId.ContainsKey((deviceIndex, businessGroup.ConnectorIdentifier, true));
        }

        /// <summary>
        /// Sectorial formation data, produced only for phased-array sectorial groups that have a
        /// sectorial setup. Element numbers are lowered by one, so FirstElement 1 gives
        /// probeFirstElementId 0. The angle range is copied as start, stop and step.
        /// </summary>
        public static Sectorial ConvertSectorialConfiguration(ContextGroupSetup businessGroup)
        {
            if (businessGroup.SectorialBeamSetup == null
                || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound
                || businessGroup.BeamFormationType != BeamFormationType.Sectorial)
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
        /// Linear formation data, shared by the Linear, LinearAtZero and CouplingCheck formations.
        /// First and last elements are lowered by one, so elements 1 to 64 become ids 0 to 63.
        /// ElementStep, aperture and the single refracted angle are copied as they are.
        /// </summary>
        public static Linear ConvertLinearConfiguration(ContextGroupSetup businessGroup)
        {
            if (businessGroup.LinearBeamSetup == null
                || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound
                || (businessGroup.BeamFormationType != BeamFormationType.Linear &&
                    businessGroup.BeamFormationType != BeamFormationType.LinearAtZero &&
                    businessGroup.BeamFormationType != BeamFormationType.CouplingCheck))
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
        /// Compound formation data. It is left out when a custom beam setup is present; in that
        /// case ConvertLawFile supplies a law-file reference for the group.
        /// </summary>
        public static Compound ConvertCompoundConfiguration(ContextGroupSetup businessGroup)
        {
            if (businessGroup.CompoundBeamSetup == null
                || businessGroup.GroupTechnology != Technology.PhasedArrayUltrasound
                || businessGroup.BeamFormationType != BeamFormationType.Compound
                || businessGroup.CustomBeamSetup != null)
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
        /// Conventional pulse-echo: a single probe id taken from the pulser-side key.
        /// </summary>
        public static Conventional ConvertPulseEchoConfiguration(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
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
        /// Conventional pitch-catch other than TOFD. TOFD groups go through
        /// ConvertTofdConfiguration, so the two methods never both return a value for one group.
        /// probeId stays null, and the pair of pulser and receiver ids is used instead.
        /// </summary>
        public static Conventional ConvertPitchCatchConfiguration(ContextGroupSetup businessGroup, Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId, int deviceIndex)
        {
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound
                || businessGroup.TransceiverMode != TransceiverMode.PitchCatch
                || businessGroup.InspectionTechnique == InspectionTechnique.TimeOfFlightDiffraction)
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
        /// TOFD configuration: pulser and receiver probe ids plus pcs. The base spacing is twice
        /// the absolute index offset of the first context. When the two probes share a scan offset,
        /// the index distance between them is added; when they share an index offset, the scan
        /// distance is added. If they differ on both axes, pcs stays 0. Example: a first-context
        /// index offset of -10, pulser index 0, receiver index 30 and equal scan offsets give
        /// spacing 20, indexDelta 30 and pcs 50.
        /// </summary>
        public static Conventional ConvertTofdConfiguration(
            ContextGroupSetup businessGroup,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            BusinessCore.Setup.DeviceSetup deviceSetup,
            int deviceIndex)
        {
            if (businessGroup.GroupTechnology != Technology.ConventionalUltrasound || businessGroup.InspectionTechnique != InspectionTechnique.TimeOfFlightDiffraction)
            {
                return null;
            }

            var connectorIdentifier = businessGroup.ConnectorIdentifier;
            var pulserPosition = DomainConverterUtils.FindProbePositioningSetup(connectorIdentifier, deviceSetup, false);
            var receiverPosition = DomainConverterUtils.FindProbePositioningSetup(connectorIdentifier, deviceSetup, true);

            var pulserReceiverSpacing = System.Math.Abs(businessGroup.ContextSetups[0].IndexOffset * 2);
            var scanDelta = System.Math.Abs(pulserPosition.ScanOffset - receiverPosition.ScanOffset);
            var indexDelta = System.Math.Abs(pulserPosition.IndexOffset - receiverPosition.IndexOffset);
            var pcs = 0d;
            if (Comparison.AreApproximatelyEqual(scanDelta, 0))
            {
                pcs = indexDelta + pulserReceiverSpacing;
            }
            else if (Comparison.AreApproximatelyEqual(indexDelta, 0))
            {
                pcs = scanDelta + pulserReceiverSpacing;
            }

            return new Conventional
            {
                pulserProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, false)],
                receiverProbeId = storeAttachedConnectorIdProbeId[(deviceIndex, businessGroup.ConnectorIdentifier, true)],
                pcs = pcs
            };
        }

        /// <summary>
        /// Amplitude value range in percent. An unrectified signal is bipolar, so a PercentageMode
        /// of 100 gives -100 to 100; every rectified type gives 0 to 100. The mode is truncated to
        /// int.
        /// </summary>
        public static DataValue ConvertAmplitudeAxis(double percentageMode, RectificationType rectificationType)
        {
            if (rectificationType == RectificationType.NoRectification)
            {
                return new DataValue
                {
                    min = (int)-percentageMode,
                    max = (int)percentageMode,
                    unit = DataValueUnit.Percentage
                };
            }
            return new DataValue
            {
                min = 0,
                max = (int)percentageMode,
                unit = DataValueUnit.Percentage
            };
        }

        /// <summary>
        /// Scans the connectors in list order, and the first one with a unipolar polarity decides
        /// the result. If every connector has another polarity, or the list is empty, the result is
        /// Actual.
        /// </summary>
        public static PulsePolarity ConvertPhasedArrayPulsePolarity(List<PhasedArrayConnectorSetup> phasedArrayConnectors, uint connectorId)
        {
            for (int i = 0; i < phasedArrayConnectors.Count; i++)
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
        /// Conventional assemblies always report Actual polarity.
        /// </summary>
        public static PulsePolarity ConvertPhasedArrayPulsePolarity(List<ConventionalProbeAssemblySetup> conventionalConnectors, uint connectorId)
        {
            return PulsePolarity.Actual;
        }

        /// <summary>
        /// Builds one Beam per context, in context order. All beams share the group's A-scan start
        /// and length, converted from tenths of nanoseconds to seconds, while the beam delay comes
        /// from each context in microseconds. Pulser element ids are taken relative to the pulser
        /// element offset. Receiver ids use the receiver offset when the assembly has a separate
        /// receiver and the group is not a coupling check, and the pulser offset otherwise.
        /// Example: element index 70 with offset 64 becomes element 6.
        /// </summary>
        public static List<Beam> ConvertBeams(ContextGroupSetup businessGroup, PhasedArrayProbeAssemblySetup probeAssembly)
        {
            List<Beam> beams = new List<Beam>();

            uint connectorOffset = probeAssembly.HasReceiver && businessGroup.BeamFormationType != BeamFormationType.CouplingCheck ? probeAssembly.ReceiverElementOffset : probeAssembly.PulserElementOffset;
            for (int iBeam = 0; iBeam < businessGroup.ContextSetups.Count; iBeam++)
            {
                ContextSetup context = businessGroup.ContextSetups[iBeam];
                beams.Add(
                    new Beam
                    {
                        id = context.ID,
                        skewAngle = context.SkewAngle,
                        refractedAngle = context.RefractedAngle,
                        ascanStart = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second),
                        ascanLength = UnitUtils.Convert((double)businessGroup.ProgrammedAScanRange, UnitType.TenthOfNanosecond, UnitType.Second),
                        beamDelay = UnitUtils.Convert(context.BeamDelay, UnitType.Microsecond, UnitType.Second),
                        gainOffset = context.GainOffset,
                        tcg = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated
                                ? new Tcg
                                {
                                    enabled = context.SizingCurve.Points.Count > 0,
                                    points = ConvertPoints(context.SizingCurve),
                                }
                                : null,
                        pulsers = ConvertPulses(context.EmitterElementOutputSetups, probeAssembly.PulserElementOffset),
                        receivers = ConvertReceives(context, connectorOffset),
                        sumGain = context.SumGain,
                    });
            }
            return beams;
        }

        /// <summary>
        /// Software processing settings for conventional and phased-array groups. Up to two
        /// thickness gate selections come from the model's thickness source. Each gate id is mapped
        /// through ConvertGateID, and a missing event type counts as Peak. Thickness limits go from
        /// micrometres to millimetres, so 12500 becomes 12.5. The result is null when there are no
        /// gate selections and SoftGain is about 0. Otherwise gain is null when it is near zero,
        /// and thickness is null when no gate was selected.
        /// </summary>
        private static SoftwareProcess ConvertSoftwareProcess(ContextGroupSetup businessGroup, GroupSetup modelGroup)
        {
            List<GateSelection> gateSelection = new List<GateSelection>();
            if (modelGroup.ThicknessSettings.ThicknessSource != null)
            {
                if (modelGroup.ThicknessSettings.ThicknessSource.FirstGateId.HasValue)
                {
                    gateSelection.Add(new GateSelection() { id = ConvertGateID(modelGroup.ThicknessSettings.ThicknessSource.FirstGateId), timeSelection = ConvertTimeDetection(modelGroup.ThicknessSettings.ThicknessSource.FirstEventType) });
                }
                if (modelGroup.ThicknessSettings.ThicknessSource.SecondGateId.HasValue)
                {
                    gateSelection.Add(new GateSelection() { id = ConvertGateID(modelGroup.ThicknessSettings.ThicknessSource.SecondGateId), timeSelection = ConvertTimeDetection(modelGroup.ThicknessSettings.ThicknessSource.SecondEventType) });
                }
            }

            var thickness = new Minoza.Domain.Setup.Group.Ultrasound.ThicknessGate()
            {
                min = UnitUtils.Convert(modelGroup.ThicknessSettings.MinimumThickness, UnitType.Micrometer, UnitType.Millimeter),
                max = UnitUtils.Convert(modelGroup.ThicknessSettings.MaximumThickness, UnitType.Micrometer, UnitType.Millimeter),
                gates = gateSelection
            };

            double? gain = Comparison.AreApproximatelyEqual(businessGroup.SoftGain, 0) ? default(double?) : businessGroup.SoftGain;
            if (gateSelection.Count > 0 || gain != null)
            {
                return new SoftwareProcess()
                {
                    gain = Comparison.AreApproximatelyEqual(businessGroup.SoftGain, 0) ? default(double?) : businessGroup.SoftGain,
                    thickness = gateSelection.Count == 0 ? null : thickness
                };
            }

            return null;
        }

        private static uint ConvertGateID(GateID? gateId)
        {
            if (gateId != null)
            {
                switch (gateId)
                {
                    case GateID.I:
                        return 0;
                    case GateID.A:
                        return 1;
                    case GateID.B:
                        return 2;
                }
            }

            return 0;
        }

        /// <summary>
        /// Unlike the conventional version, the TFM software process depends only on box gates.
        /// With no gate setups the result is null, even if SoftGain is non-zero.
        /// </summary>
        private static Minoza.Domain.Setup.Group.Ultrasound.TfmSoftwareProcess ConvertTfmSoftwareProcess(TotalFocusingMethodContextGroupSetups tfmGroup)
        {
            List<TfmBoxGate> boxGates = ConvertBoxGates(tfmGroup.GateSetups);

            if (boxGates.Count > 0)
            {
                return new Minoza.Domain.Setup.Group.Ultrasound.TfmSoftwareProcess()
                {
                    gain = Comparison.AreApproximatelyEqual(tfmGroup.SoftGain, 0) ? default(double?) : tfmGroup.SoftGain,
                    boxGates = boxGates
                };
            }

            return null;
        }

        /// <summary>
        /// Copies each box gate in list order with its own id. The index range becomes the Y
        /// imaging limits and the depth range becomes the Z imaging limits.
        /// </summary>
        private static List<TfmBoxGate> ConvertBoxGates(List<BoxGateSetup> gates)
        {
            List<TfmBoxGate> boxGates = new List<TfmBoxGate>();
            foreach (BoxGateSetup gate in gates)
            {
                boxGates.Add(new TfmBoxGate()
                {
                    id = (uint)gate.Id,
                    enabled = gate.Enabled,
                    threshold = gate.Threshold,
                    yImagingMin = gate.IndexStart,
                    yImagingMax = gate.IndexEnd,
                    zImagingMin = gate.DepthStart,
                    zImagingMax = gate.DepthEnd
                });
            }

            return boxGates;
        }

        /// <summary>
        /// Turns the display percentage mode into a multiplier: 100 gives 1 and 200 gives 2. Gate
        /// thresholds and reference amplitudes are multiplied by it, so a threshold of 40 with mode
        /// 200 becomes 80.
        /// </summary>
        private static double GetThresholdFactor(double percentageMode)
        {
            return percentageMode / 100;
        }

        /// <summary>
        /// Per-beam gate starts for one gate index, one entry per context in context order,
        /// converted from tenths of nanoseconds to seconds. Every context needs a gate at
        /// gateIndex, or the indexer throws.
        /// </summary>
        private static List<double> ConvertGateStarts(IReadOnlyList<ContextSetup> contextSetups, int gateIndex)
        {
            List<double> starts = new List<double>();
            for (int contextIndex = 0; contextIndex < contextSetups.Count; contextIndex++)
            {
                starts.Add(UnitUtils.Convert((double)contextSetups[contextIndex].GateSetups[gateIndex].Start, UnitType.TenthOfNanosecond, UnitType.Second));
            }
            return starts;
        }

        /// <summary>
        /// Same walk as ConvertGateStarts, but it reads gate widths.
        /// </summary>
        private static List<double> ConvertGateLengths(IReadOnlyList<ContextSetup> contextSetups, int gateIndex)
        {
            List<double> lengths = new List<double>();
            for (int contextIndex = 0; contextIndex < contextSetups.Count; contextIndex++)
            {
                lengths.Add(UnitUtils.Convert((double)contextSetups[contextIndex].GateSetups[gateIndex].Width, UnitType.TenthOfNanosecond, UnitType.Second));
            }
            return lengths;
        }

        /// <summary>
        /// Builds gate descriptions from the first context's gate list, in order. Names are
        /// assigned by position, so every gate past index 1 is named Gate B. Thresholds are scaled
        /// by the percentage mode. The synchronization source is looked up among the first
        /// context's gates.
        /// </summary>
        private static List<GateAttributsInCommon> ConvertGates(List<ContextSetup> contextSetups, RectificationType rectificationType, double percentageMode, bool oneGateMode)
        {
            ContextSetup context = contextSetups[0];
            List<GateAttributsInCommon> gates = new List<GateAttributsInCommon>();
            for (int iGate = 0; iGate < context.GateSetups.Count; iGate++)
            {
                GateSetup gate = context.GateSetups[iGate];

                string name;
                switch (iGate)
                {
                    case 0:
                        name = "Gate I";
                        break;
                    case 1:
                        name = "Gate A";
                        break;
                    default:
                        name = "Gate B";
                        break;
                }

                double? start = null;
                double? length = null;
                List<double> starts = null;
                List<double> lengths = null;
                // Sound-path (relative) gates always take the single-value form, whatever the beam
                // count. True-depth gates get per-context lists unless one-gate mode applies, so
                // three beams give three starts and three lengths.
                if (oneGateMode || gate.ConfigurationType == GateConfigurationType.SoundPath)
                {
                    start = UnitUtils.Convert((double)gate.Start, UnitType.TenthOfNanosecond, UnitType.Second);
                    length = UnitUtils.Convert((double)gate.Width, UnitType.TenthOfNanosecond, UnitType.Second);
                }
                else
                {
                    starts = ConvertGateStarts(contextSetups, iGate);
                    lengths = ConvertGateLengths(contextSetups, iGate);
                }

                gates.Add(
                    new GateAttributsInCommon
                    {
                        id = gate.ID,
                        name = name,
                        produceCscanData = gate.IsEnabled,
                        geometry = ConvertGatePlacement(gate.ConfigurationType),
                        peakDetection = ConvertPeakDetection(gate.PeakType),
                        timeSelection = ConvertTimeDetection(gate.EventType),
                        thresholdPolarity = ConvertThresholdPolarity(rectificationType),
                        synchronization = ConvertSynchronization(gate.SynchronizationSourceGateId, context.GateSetups),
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
        /// True-depth gates are absolute and sound-path gates are relative; any other configuration
        /// throws.
        /// </summary>
        private static GatePlacement ConvertGatePlacement(GateConfigurationType gateSetupConfigurationType)
        {
            switch (gateSetupConfigurationType)
            {
                case GateConfigurationType.TrueDepth:
                    return GatePlacement.Absolute;
                case GateConfigurationType.SoundPath:
                    return GatePlacement.Relative;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gateSetupConfigurationType), gateSetupConfigurationType, null);
            }
        }

        /// <summary>
        /// Maps rectification to threshold polarity. NoRectification and NegativeHalfWave both map
        /// to Radiofrequency, and any value not listed throws.
        /// </summary>
        private static ThresholdPolarity ConvertThresholdPolarity(RectificationType rectificationType)
        {
            switch (rectificationType)
            {
                case RectificationType.NoRectification:
                case RectificationType.NegativeHalfWave:
                    return ThresholdPolarity.Radiofrequency;
                case RectificationType.Absolute:
                    return ThresholdPolarity.FullWave;
                case RectificationType.PositiveHalfWave:
                    return ThresholdPolarity.HalfWave;
                default:
                    throw new ArgumentOutOfRangeException(nameof(rectificationType), rectificationType, null);
            }
        }

        /// <summary>
        /// A missing event type is treated as Peak, so it yields Alternative.
        /// </summary>
        private static TimeDetection ConvertTimeDetection(Model.Setup.Enums.GateEventType? gateSetupEventType)
        {
            return ConvertTimeDetection(gateSetupEventType ?? Model.Setup.Enums.GateEventType.Peak);
        }

        /// <summary>
        /// Model event types: Crossing gives Front and Peak gives Alternative; any other value
        /// throws.
        /// </summary>
        private static TimeDetection ConvertTimeDetection(Model.Setup.Enums.GateEventType gateSetupEventType)
        {
            switch (gateSetupEventType)
            {
                case Model.Setup.Enums.GateEventType.Crossing:
                    return TimeDetection.Front;
                case Model.Setup.Enums.GateEventType.Peak:
                    return TimeDetection.Alternative;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gateSetupEventType), gateSetupEventType, null);
            }
        }

        /// <summary>
        /// The same mapping for business-core event types, used for gate timing and for
        /// synchronization triggers.
        /// </summary>
        private static TimeDetection ConvertTimeDetection(BusinessCore.Setup.Enums.GateEventType gateSetupEventType)
        {
            switch (gateSetupEventType)
            {
                case BusinessCore.Setup.Enums.GateEventType.Crossing:
                    return TimeDetection.Front;
                case BusinessCore.Setup.Enums.GateEventType.Peak:
                    return TimeDetection.Alternative;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gateSetupEventType), gateSetupEventType, null);
            }
        }

        /// <summary>
        /// First peak maps to First and highest peak maps to Max; other peak types throw.
        /// </summary>
        private static PeakDetection ConvertPeakDetection(GatePeakType gateSetupPeakType)
        {
            switch (gateSetupPeakType)
            {
                case GatePeakType.First:
                    return PeakDetection.First;
                case GatePeakType.Highest:
                    return PeakDetection.Max;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gateSetupPeakType), gateSetupPeakType, null);
            }
        }

        /// <summary>
        /// Copies sizing curve points in order, mapping time to time and value to gain. A null
        /// curve gives null, while an empty curve gives an empty list.
        /// </summary>
        private static List<Point> ConvertPoints(SizingCurveSetup sizingCurve)
        {
            if (sizingCurve == null)
            {
                return null;
            }

            List<Point> points = new List<Point>();
            for (int iPoint = 0; iPoint < sizingCurve.Points.Count; iPoint++)
            {
                SizingPointSetup point = sizingCurve.Points[iPoint];
                points.Add(new Point { time = point.Time, gain = point.Value });
            }
            return points;
        }

        /// <summary>
        /// Same as ConvertPoints, but for TFM gain maps, where the point time is written as
        /// position.
        /// </summary>
        private static List<GainMapPoint> ConvertGainMapPoints(SizingCurveSetup sizingCurve)
        {
            if (sizingCurve == null)
            {
                return null;
            }

            List<GainMapPoint> points = new List<GainMapPoint>();
            for (int iPoint = 0; iPoint < sizingCurve.Points.Count; iPoint++)
            {
                SizingPointSetup point = sizingCurve.Points[iPoint];
                points.Add(new GainMapPoint { position = point.Time, gain = point.Value });
            }
            return points;
        }

        /// <summary>
        /// Emitter delays, with ids numbered by position from 0. Element ids are taken relative to
        /// the connector offset, so index 65 with offset 64 gives 1. Delays are copied unchanged.
        /// </summary>
        private static List<Pulse> ConvertPulses(IReadOnlyList<ElementOutputSetup> elements, uint connectorOffset)
        {
            List<Pulse> emittersSetup = new List<Pulse>();
            for (int i = 0; i < elements.Count; i++)
            {
                ElementOutputSetup element = elements[i];
                emittersSetup.Add(new Pulse
                {
                    id = (uint)i,
                    elementId = element.Index - connectorOffset,
                    delay = element.Delay
                });
            }
            return emittersSetup;
        }

        /// <summary>
        /// Receiver counterpart of ConvertPulses. It reads the context's receiver outputs and uses
        /// the offset chosen in ConvertBeams.
        /// </summary>
        public static List<Receive> ConvertReceives(ContextSetup context, uint connectorOffset)
        {
            List<Receive> receivers = new List<Receive>();
            for (int iOutput = 0; iOutput < context.ReceiverElementOutputSetups.Count; iOutput++)
            {
                ElementOutputSetup output = context.ReceiverElementOutputSetups[iOutput];
                receivers.Add(new Receive
                {
                    id = (uint)iOutput,
                    elementId = output.Index - connectorOffset,
                    delay = output.Delay
                });
            }
            return receivers;
        }

        /// <summary>
        /// Firing-source dataset for sparse groups, with a value range of 0 to maxValue, which
        /// callers set to the number of contexts. Its U and V axes are the same adjusted data area
        /// used by the sparse amplitude and status. That area is shifted by the first context's
        /// scan position and by the beam index range from GetBeamOffsets.
        /// </summary>
        private static FiringSourceData ConvertFiringSource(BusinessCore.Setup.BusinessSetup businessSetup, BusinessCore.Setup.DeviceSetup businessDeviceSetup, ContextGroupSetup businessGroup,
            double maxValue, string dataSetPath, 
            long? historicalDataHead, StorageMode storageMode, DataValueUnit unit)
        {
            // A firing source is written only for sparse storage, except for LateralSectorial
            // groups. When the encoding setup is present, it must also be a one-line scan inspection.
            if (storageMode != StorageMode.Sparse
                || businessGroup.BeamFormationType == BeamFormationType.LateralSectorial
                || (businessSetup.EncodingSetup != null && businessSetup.EncodingSetup.InspectionType != InspectionType.OneLineScan))
            {
                return null;
            }

            double scanOffset = GetScanOffset(businessGroup, businessDeviceSetup);
            Tuple<double, double> beamOffsets = GetBeamOffsets(businessGroup, businessDeviceSetup);

            return new FiringSourceData()
            {
                path = dataSetPath,
                dataValue = new DataValue()
                {
                    min = 0,
                    max = (int)maxValue,
                    unit = unit,
                },
                dimensions = GetAdjustedUVDimensions(businessSetup.DataAreaSetup, businessSetup.EncodingSetup.InspectionType, scanOffset, beamOffsets, historicalDataHead),
            };
        }

        /// <summary>
        /// TFM firing source. Unlike ConvertFiringSource it has no formation exclusion and no probe
        /// shift. Its dimensions follow the TFM U/V layout from GetTFMUVDimensions.
        /// </summary>
        private static FiringSourceData ConvertFiringSourceTFM(BusinessCore.Setup.BusinessSetup businessSetup,
            double maxValue, string dataSetPath,
            long? historicalDataHead,StorageMode storageMode, DataValueUnit unit, TotalFocusingMethodComputationZoneSetup computationZoneSetup, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups )
        {
            if (storageMode != StorageMode.Sparse
                || (businessSetup.EncodingSetup != null && businessSetup.EncodingSetup.InspectionType != InspectionType.OneLineScan))
            {
                return null;
            }

            return new FiringSourceData()
            {
                path = dataSetPath,
                dataValue = new DataValue()
                {
                    min = 0,
                    max = (int)maxValue,
                    unit = unit,
                },
                dimensions = GetTFMUVDimensions(businessSetup.DataAreaSetup, historicalDataHead, businessSetup.EncodingSetup.InspectionType, computationZoneSetup, tfmContextGroupSetups),
            };
        }

        /// <summary>
        /// Assembles a group's A-scan dataset: amplitude and status with matching U/V or U/beam
        /// axes, plus the group velocity and the first context's skew and refracted angles under
        /// the condition described below.
        /// </summary>
        private static Ascan ConvertAScan(uint id, ContextGroupSetup businessGroup, double percentageMode, DataAreaSetup dataArea,
            StorageMode storageMode,
            long? historicalDataHead, BusinessCore.Setup.DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            ContextSetup context = businessGroup.ContextSetups[0];

            // This flag is true for every full-storage group with a normal beam
            // formation. Velocity and angles are written per dataset only when it is false,
            // meaning sparse storage or one of the three special formations.
            bool isFullStorageNormalFormation = storageMode == StorageMode.Full &&
                               businessGroup.BeamFormationType != BeamFormationType.LinearAtZero &&
                               businessGroup.BeamFormationType != BeamFormationType.CouplingCheck &&
                               businessGroup.BeamFormationType != BeamFormationType.LateralSectorial;

            return new Ascan
            {
                amplitude = ConvertAScanAmplitude(id, businessGroup, percentageMode, dataArea, storageMode, historicalDataHead, deviceSetup, encodingSetup),
                status = ConvertStatus(id, businessGroup, dataArea, storageMode, historicalDataHead, deviceSetup, encodingSetup),
                velocity = !isFullStorageNormalFormation ? (double?)businessGroup.SoundVelocity : null,
                skewAngle = !isFullStorageNormalFormation ? (double?)context.SkewAngle : null,
                refractedAngle = !isFullStorageNormalFormation ? (double?)context.RefractedAngle : null
            };
        }

        /// <summary>
        /// Amplitude dataset with one of three layouts. The special formations (LinearAtZero,
        /// CouplingCheck, LateralSectorial) get U and V from the adjusted data area plus an
        /// ultrasound axis. Other formations get U, beam and ultrasound axes under full storage, or
        /// an empty list under sparse storage. Sampling bounds come from the group's A-scan sample
        /// information and the value range from ConvertAmplitudeAxis. The path points to dataset 0.
        /// </summary>
        private static Amplitude ConvertAScanAmplitude(uint id, ContextGroupSetup businessGroup, double percentageMode, DataAreaSetup dataArea,
            StorageMode storageMode,
            long? historicalDataHead, BusinessCore.Setup.DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            List<Dimension> dimensions;
            if (businessGroup.BeamFormationType == BeamFormationType.LinearAtZero ||
                businessGroup.BeamFormationType == BeamFormationType.CouplingCheck ||
                businessGroup.BeamFormationType == BeamFormationType.LateralSectorial)
            {
                double scanOffset = GetScanOffset(businessGroup, deviceSetup);
                Tuple<double, double> beamOffsets = GetBeamOffsets(businessGroup, deviceSetup);
                dimensions = Get3DimensionsUVUT(businessGroup, dataArea, encodingSetup.InspectionType, scanOffset, beamOffsets, historicalDataHead);
            }
            else
            {
                if (storageMode==StorageMode.Full)
                {
                    dimensions = Get3DimensionsUBeamUT(businessGroup, dataArea, historicalDataHead,deviceSetup);
                }
                else
                {
                    dimensions = new List<Dimension>(3);
                }
            }

            return new Amplitude
            {
                dataSampling = new DataSampling
                {
                    min = businessGroup.AscanSampleInformation.AscanAmplitudeSampleMin,
                    max = businessGroup.AscanSampleInformation.AscanAmplitudeSampleMax
                },
                dataValue = ConvertAmplitudeAxis(percentageMode, businessGroup.RectificationType),
                dimensions = dimensions,
                path = "/Domain/DataGroups/" + id + "/Datasets/0/Amplitude"
            };
        }

        /// <summary>
        /// Shifts the data area by the probe position before building U and V. Example: a scan
        /// range of 0 to 100000 µm with a 5 mm scan offset becomes 5000 to 105000. An index range
        /// of 0 to 20000 with beam offsets (-10, 30) mm starts at -10000. It then ends at 10000
        /// outside raster inspection, or at 30000 for raster.
        /// </summary>
        private static List<Dimension> GetAdjustedUVDimensions(DataAreaSetup dataArea, InspectionType inspectionType, double scanOffset, Tuple<double, double> beamOffsets, long? historicalDataHead)
        {
            List<Dimension> dimensions = new List<Dimension>();

            DataAreaSetup area = dataArea.Clone();
            // This value is in micrometres, matching the data-area fields, which
            // are converted to millimetres only in GetUVDimensions.
            double scanOffsetMicrometers = UnitUtils.Convert(scanOffset, UnitType.Millimeter, UnitType.Micrometer);
            area.ScanStart = area.ScanStart + scanOffsetMicrometers;
            area.ScanEnd = area.ScanEnd + scanOffsetMicrometers;
            area.IndexStart = dataArea.IndexStart + UnitUtils.Convert(beamOffsets.Item1, UnitType.Millimeter, UnitType.Micrometer);
            if (inspectionType == InspectionType.Raster)
            {
                // For a raster inspection, the index end is taken as the absolute beam maximum, not
                // shifted by the start. In every other case the original index width is kept, so
                // the cell count along V does not change.
                area.IndexEnd = UnitUtils.Convert(beamOffsets.Item2, UnitType.Millimeter, UnitType.Micrometer);
            }
            else
            {
                area.IndexEnd = area.IndexStart + (dataArea.IndexEnd - dataArea.IndexStart);
            }

            dimensions.AddRange(GetUVDimensions(area, historicalDataHead));
            return dimensions;
        }

        /// <summary>
        /// U and V from the adjusted data area, then an ultrasound axis. Its resolution is the
        /// range divided by the point count and its offset is the A-scan start. Example: a range of
        /// 20000 over 1000 points gives 20 tenths of a nanosecond, which is 2e-9 s.
        /// </summary>
        private static List<Dimension> Get3DimensionsUVUT(ContextGroupSetup businessGroup, DataAreaSetup dataArea, InspectionType inspectionType, double scanOffset, Tuple<double, double> beamOffsets, long? historicalDataHead)
        {
            List<Dimension> dimensions = GetAdjustedUVDimensions(dataArea, inspectionType, scanOffset, beamOffsets, historicalDataHead);

            dimensions.Add(ConvertUltrasoundDimension(businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanRange / businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanStart));

            return dimensions;
        }

        /// <summary>
        /// Builds the U (scan) and V (index) axes from a data area held in micrometres, converting
        /// resolution and offset to millimetres. Only U carries lastCellRewrited. Quantities come
        /// from GetQuantity, so 0 to 100000 µm at 1000 µm gives 101 cells.
        /// </summary>
        private static List<Dimension> GetUVDimensions(DataAreaSetup dataArea, long? historicalDataHead)
        {
            List<Dimension> dimensions = new List<Dimension>();

            uint scanQuantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution);
            dimensions.Add(new Dimension
            {
                axis = AxisType.U,
                quantity = scanQuantity,
                resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Micrometer, UnitType.Millimeter),
                offset = UnitUtils.Convert(dataArea.ScanStart, UnitType.Micrometer, UnitType.Millimeter),
                lastCellRewrited = historicalDataHead
            });

            uint indexQuantity = GetQuantity(dataArea.IndexStart, dataArea.IndexEnd, dataArea.IndexResolution);
            dimensions.Add(new Dimension
            {
                axis = AxisType.V,
                quantity = indexQuantity,
                resolution = UnitUtils.Convert(dataArea.IndexResolution, UnitType.Micrometer, UnitType.Millimeter),
                offset = UnitUtils.Convert(dataArea.IndexStart, UnitType.Micrometer, UnitType.Millimeter)
            });
            return dimensions;
        }

        /// <summary>
        /// Ultrasound axis. The offset stays null when no start is given, which is the case in the
        /// beam-indexed layout.
        /// </summary>
        private static Dimension ConvertUltrasoundDimension(uint pointQty, double ascanResolution, double? aScanStart = null)
        {
            double? offset = null;
            if (aScanStart != null)
            {
                offset = UnitUtils.Convert(aScanStart.Value, UnitType.TenthOfNanosecond, UnitType.Second);
            }
            return new Dimension
            {
                axis = AxisType.Ultrasound,
                quantity = pointQty,
                offset = offset,
                resolution = UnitUtils.Convert(ascanResolution, UnitType.TenthOfNanosecond, UnitType.Second),
            };
        }

        /// <summary>
        /// Full-storage layout: a U axis with no offset, followed by a beam axis. The scan start,
        /// converted to millimetres, goes into each beam's U coordinate offset instead of the axis
        /// offset.
        /// </summary>
        private static List<Dimension> GetUBeamDimensions(ContextGroupSetup businessGroup, DataAreaSetup dataArea, long? historicalDataHead, BusinessCore.Setup.DeviceSetup deviceSetup)
        {
            List<Dimension> dimensions = new List<Dimension>();

            uint scanQuantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution);
            double scanStartMm = UnitUtils.Convert(dataArea.ScanStart, UnitType.Micrometer, UnitType.Millimeter);
            dimensions.Add(new Dimension
            {
                axis = AxisType.U,
                quantity = scanQuantity,
                resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Micrometer, UnitType.Millimeter),
                lastCellRewrited = historicalDataHead
            });

            dimensions.Add(new Dimension
            {
                axis = AxisType.UBeam,
                beams = GetBeams(businessGroup, deviceSetup, scanStartMm),
            });
            return dimensions;
        }

        /// <summary>
        /// Beam layout plus an ultrasound axis without an offset; each beam carries the A-scan
        /// start as ultrasoundOffset instead.
        /// </summary>
        private static List<Dimension> Get3DimensionsUBeamUT(ContextGroupSetup businessGroup, DataAreaSetup dataArea, long? historicalDataHead,BusinessCore.Setup.DeviceSetup deviceSetup)
        {
            List<Dimension> dimensions = GetUBeamDimensions(businessGroup, dataArea, historicalDataHead, deviceSetup);
            dimensions.Add(ConvertUltrasoundDimension(businessGroup.AScanPointQuantity, businessGroup.ProgrammedAScanRange / businessGroup.AScanPointQuantity));
            return dimensions;
        }

        /// <summary>
        /// Builds one DataBeam per context, placed relative to the pulser-side probe positioning.
        /// The skew is the context skew plus the probe skew modulo 360, so 30 plus 350 gives 20.
        /// C#'s % keeps the sign of the dividend, so a negative sum stays negative. Index offsets
        /// change sign when the probe skew is 270 and then get the probe index offset added. Scan
        /// offsets are added as they are, on top of the data-area scan start.
        /// </summary>
        private static List<DataBeam> GetBeams(ContextGroupSetup businessGroup, BusinessCore.Setup.DeviceSetup deviceSetup, double baseUOffset)
        {
            var dataBeams = new List<DataBeam>(businessGroup.ContextSetups.Count);
            var probePositioning = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, false);
            // The tolerance is double.Epsilon, so only a skew equal or extremely close to 270
            // flips the index direction.
            double scanSign = Comparison.AreApproximatelyEqual(probePositioning.SkewAngle, 270, double.Epsilon) ? -1 : 1;
            foreach (var context in businessGroup.ContextSetups)
            {
                var dataBeam = new DataBeam()
                {
                    velocity = businessGroup.SoundVelocity,
                    skewAngle = (context.SkewAngle + probePositioning.SkewAngle) % 360,
                    refractedAngle = context.RefractedAngle,
                    uCoordinateOffset = baseUOffset + context.ScanOffset + probePositioning.ScanOffset,
                    vCoordinateOffset = scanSign * context.IndexOffset + probePositioning.IndexOffset,
                    ultrasoundOffset = UnitUtils.Convert((double)businessGroup.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Second),
                };

                dataBeams.Add(dataBeam);
            }

            return dataBeams;
        }

        /// <summary>
        /// Returns the pulser skew when the pulser and receiver form one of the four opposite pairs
        /// (90/270, 180/0, 270/90, 0/180). Any other pairing returns double.MaxValue.
        /// </summary>
        private static double GetProbeCenterPositionAngle(ProbePositioningSetup probePulsingPos, ProbePositioningSetup probeReceivingPos)
        {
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
        /// Midpoint of the two probes: X from their scan offsets, Y from their index offsets, and
        /// the pair angle from GetProbeCenterPositionAngle. Index offsets 10 and 50 give Y = 30.
        /// </summary>
        private static Tuple<double, double, double> GetProbeCenterPosition(ProbePositioningSetup probePulsingPos, ProbePositioningSetup probeReceivingPos)
        {
            var x = (probePulsingPos.ScanOffset + probeReceivingPos.ScanOffset) / 2;
            var y = (probePulsingPos.IndexOffset + probeReceivingPos.IndexOffset) / 2;
            var angle = GetProbeCenterPositionAngle(probePulsingPos, probeReceivingPos);

            return Tuple.Create(x, y, angle);
        }

        /// <summary>
        /// Returns the index range covered by a group's beams as (min, max). For a conventional
        /// TOFD group whose probes share a scan offset, both values are the midpoint index offset.
        /// When the probes share an index offset instead, both values are the midpoint scan offset.
        /// Otherwise the first and last contexts' index offsets are sign-flipped at probe skew 270,
        /// added to the probe index offset and ordered. Example: offsets 0 and 20, probe index 5
        /// and skew 270 give 5 and -15, returned as (-15, 5).
        /// </summary>
        private static Tuple<double, double> GetBeamOffsets(ContextGroupSetup businessGroup, BusinessCore.Setup.DeviceSetup deviceSetup)
        {
            var probePulsingPosition = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, false);

            if (businessGroup.GroupTechnology == Technology.ConventionalUltrasound &&
                businessGroup.InspectionTechnique == InspectionTechnique.TimeOfFlightDiffraction)
            {
                var probeReceivingPosition = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, true);
                var probeCenterPosition = GetProbeCenterPosition(probePulsingPosition, probeReceivingPosition);

                var scanDelta = Math.Abs(probePulsingPosition.ScanOffset - probeReceivingPosition.ScanOffset);
                var indexDelta = Math.Abs(probePulsingPosition.IndexOffset - probeReceivingPosition.IndexOffset);

                if (Comparison.AreApproximatelyEqual(scanDelta, 0))
                {
                    return Tuple.Create(probeCenterPosition.Item2, probeCenterPosition.Item2);
                }

                if (Comparison.AreApproximatelyEqual(indexDelta, 0))
                {
                    return Tuple.Create(probeCenterPosition.Item1, probeCenterPosition.Item1);
                }
            }

            double scanSign = Comparison.AreApproximatelyEqual(probePulsingPosition.SkewAngle, 270, double.Epsilon) ? -1 : 1;
            double rotatedIndexOffsetMin = scanSign * businessGroup.ContextSetups[0].IndexOffset + probePulsingPosition.IndexOffset;
            double rotatedIndexOffsetMax = scanSign * businessGroup.ContextSetups[businessGroup.ContextSetups.Count - 1].IndexOffset + probePulsingPosition.IndexOffset;
            if (rotatedIndexOffsetMin > rotatedIndexOffsetMax)
            {
                double tmp = rotatedIndexOffsetMax;
                rotatedIndexOffsetMax = rotatedIndexOffsetMin;
                rotatedIndexOffsetMin = tmp;
            }

            return Tuple.Create(rotatedIndexOffsetMin, rotatedIndexOffsetMax);
        }

        /// <summary>
        /// Scan position of the first context: its scan offset, negated when the probe skew is 270,
        /// plus the probe scan offset. Example: a context scan offset of 4, probe scan offset 10
        /// and skew 270 give 6.
        /// </summary>
        private static double GetScanOffset(ContextGroupSetup businessGroup, BusinessCore.Setup.DeviceSetup deviceSetup)
        {
            var probePulsingPosition = DomainConverterUtils.FindProbePositioningSetup(businessGroup.ConnectorIdentifier, deviceSetup, false);

            double scanSign = Comparison.AreApproximatelyEqual(probePulsingPosition.SkewAngle, 270, double.Epsilon) ? -1 : 1;
            return scanSign * businessGroup.ContextSetups[0].ScanOffset + probePulsingPosition.ScanOffset;
        }

        /// <summary>
        /// Status dataset with the same U/V or U/beam layout as the amplitude but no ultrasound
        /// axis. Its value is a bitfield, and its path sits next to the amplitude in dataset 0.
        /// </summary>
        private static Status ConvertStatus(uint id, ContextGroupSetup businessGroup, DataAreaSetup dataArea,
            StorageMode storageMode,
            long? historicalDataHead, BusinessCore.Setup.DeviceSetup deviceSetup, EncodingSetup encodingSetup)
        {
            List<Dimension> dimensions;
            if (businessGroup.BeamFormationType == BeamFormationType.LinearAtZero ||
                businessGroup.BeamFormationType == BeamFormationType.CouplingCheck ||
                businessGroup.BeamFormationType == BeamFormationType.LateralSectorial)
            {
                double scanOffset = GetScanOffset(businessGroup, deviceSetup);
                Tuple<double, double> beamOffsets = GetBeamOffsets(businessGroup, deviceSetup);
                dimensions = GetAdjustedUVDimensions(dataArea, encodingSetup.InspectionType, scanOffset, beamOffsets, historicalDataHead);
            }
            else
            {
                if (storageMode == StorageMode.Full)
                {
                    dimensions = GetUBeamDimensions(businessGroup, dataArea, historicalDataHead, deviceSetup);
                }
                else
                {
                    dimensions = new List<Dimension>(2);
                }   
            }

            return new Status
            {
                dataValue = new DataValueBitfield(),
                dimensions = dimensions,
                path = "/Domain/DataGroups/" + id + "/Datasets/0/Status"
            };
        }

        /// <summary>
        /// TFM U/V axes built from the data area and the first and last TFM contexts. Example for
        /// raster: a 0.5 mm step gives a 500 µm resolution, and first and last context offsets of
        /// -10 and 10 mm give 41 V cells through GetQuantity. Inspection types other than raster
        /// and one-line scan use the data area as cloned.
        /// </summary>
        private static List<Dimension> GetTFMUVDimensions(DataAreaSetup dataArea, long? historicalDataHead,
            InspectionType inspectionType, TotalFocusingMethodComputationZoneSetup computationZoneSetup, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            List<Dimension> dimensions = new List<Dimension>();
            
            DataAreaSetup dataAreaClone = dataArea.Clone();
            // For a raster inspection, the V axis follows the computation zone: its step becomes the
            // resolution, and the index offsets of the first and last context give the limits. For
            // one-line scan inspection, only the first context's offset shifts the existing window.
            if (inspectionType == InspectionType.Raster)
            {
                dataAreaClone.IndexResolution = UnitUtils.Convert(computationZoneSetup.IndexOffsetIntervalStep, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexStart = UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexEnd = UnitUtils.Convert(tfmContextGroupSetups.ContextSetups.Last().IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
            }
            else if (inspectionType == InspectionType.OneLineScan)
            {
                dataAreaClone.IndexStart = dataAreaClone.IndexStart + UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
                dataAreaClone.IndexEnd = dataAreaClone.IndexEnd + UnitUtils.Convert(tfmContextGroupSetups.ContextSetups[0].IndexOffset, UnitType.Millimeter, UnitType.Micrometer);
            }
            
            dimensions.AddRange(GetUVDimensions(dataAreaClone, historicalDataHead));

            return dimensions;
        }

        /// <summary>
        /// TFM amplitude layout: U and V as above, plus a W depth axis from the computation zone.
        /// The W values are used as stored, with no micrometre conversion, so a depth of 0 to 50 at
        /// step 0.5 gives 101 cells.
        /// </summary>
        private static List<Dimension> GetTfmDimensions(TotalFocusingMethodComputationZoneSetup computationZoneSetup, DataAreaSetup dataArea, long? historicalDataHead, InspectionType inspectionType, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            List<Dimension> dimensions = new List<Dimension>();

            dimensions.AddRange(GetTFMUVDimensions(dataArea, historicalDataHead, inspectionType, computationZoneSetup, tfmContextGroupSetups));

            uint depthOffsetIntervalQuantity = GetQuantity(computationZoneSetup.DepthOffsetIntervalMin, computationZoneSetup.DepthOffsetIntervalMax, computationZoneSetup.DepthOffsetIntervalStep);
            dimensions.Add(new Dimension
            {
                axis = AxisType.W,
                quantity = depthOffsetIntervalQuantity,
                resolution = computationZoneSetup.DepthOffsetIntervalStep,
                offset = computationZoneSetup.DepthOffsetIntervalMin
            });

            return dimensions;
        }

        /// <summary>
        /// TFM status uses the same U/V layout as the TFM amplitude but has no depth axis.
        /// </summary>
        private static TfmStatus ConvertTfmStatus(TotalFocusingMethodContextGroupSetups tfmContextGroupSetups, string dataSetPath, DataAreaSetup dataArea, long? historicalDataHead, InspectionType inspectionType)
        {
            List<Dimension> dimensions = new List<Dimension>(GetTFMUVDimensions(dataArea, historicalDataHead, inspectionType, tfmContextGroupSetups.ComputationZoneSetup, tfmContextGroupSetups));
            return new TfmStatus()
            {
                dataValue = new DataValueBitfieldTfm(),
                path = dataSetPath,
                dimensions = dimensions,
            };
        }

        /// <summary>
        /// TFM amplitude with fixed sampling and value ranges of 0 to 100; only the unit and path
        /// change between callers.
        /// </summary>
        private static Amplitude ConvertTfmAmplitude(TotalFocusingMethodContextGroupSetups tfmContextGroupSetups, DataValueUnit dataUnit, string dataSetPath, DataAreaSetup dataArea, long? historicalDataHead, InspectionType inspectionType)
        {
            return new Amplitude
            {
                dataSampling = new DataSampling
                {
                    min = 0,
                    max = 100
                },
                dataValue = new DataValue
                {
                    min = 0,
                    max = 100,
                    unit = dataUnit
                },
                path = dataSetPath,
                dimensions = GetTfmDimensions(tfmContextGroupSetups.ComputationZoneSetup, dataArea, historicalDataHead, inspectionType, tfmContextGroupSetups)
            };
        }

        /// <summary>
        /// Delay-and-sum TFM data: percentage amplitude, status, and a firing source with unit
        /// DbRelative. id is the position of the TFM context group. It links the data to the
        /// TfmDescription with the same id and also appears in each dataset path.
        /// </summary>
        private static TfmData ConvertTfm(uint id, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups, DataAreaSetup dataArea, long? historicalDataHead, BusinessCore.Setup.BusinessSetup businessSetup)
        {
            return new TfmData
            {
                tfmDescriptionId = id,
                firingSource = ConvertFiringSourceTFM(businessSetup ,
                    tfmContextGroupSetups.ContextSetups.Count, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/FiringSource",
                    historicalDataHead, StorageMode.Sparse, DataValueUnit.DbRelative, tfmContextGroupSetups.ComputationZoneSetup, tfmContextGroupSetups),
                amplitude = ConvertTfmAmplitude(tfmContextGroupSetups, DataValueUnit.Percentage, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/Value", dataArea, historicalDataHead, businessSetup.EncodingSetup.InspectionType),
                status = ConvertTfmStatus(tfmContextGroupSetups, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/Status", dataArea, historicalDataHead, businessSetup.EncodingSetup.InspectionType)
            };
        }

        /// <summary>
        /// Builds one TfmDescription per TFM context group, with ids counting from 0 in the same
        /// order ConvertFmcDatasets uses. The name is read from the model group at the same
        /// position, so groupSetupList needs at least as many entries as there are TFM context
        /// groups. For FMC, pulser ids are a consecutive range, so FirstPulser 8 with aperture 4
        /// gives 8, 9, 10 and 11. Plane-wave groups list beam ids 0 to BeamQuantity-1 instead.
        /// Receivers always use a consecutive range.
        /// </summary>
        private static List<TfmDescription> ConvertTfmDescription(List<TotalFocusingMethodContextGroupSetups> tfmContextGroupSetup, FullMatrixCaptureSettingsSetup fmc, GeneralDisplaySetup generalDisplay, IReadOnlyList<GroupSetup> groupSetupList)
        {
            uint id = 0;

            List<TfmDescription> tfmDescriptions = new List<TfmDescription>();
            foreach (var context in tfmContextGroupSetup)
            {
                tfmDescriptions.Add(new TfmDescription()
                {
                    id = id,
                    name = groupSetupList[(int)id].UserName ?? groupSetupList[(int)id].AutoName,
                    gain = context.Gain,
                    referenceAmplitude = context.ReferenceAmplitude * GetThresholdFactor(generalDisplay.PercentageMode),
                    referenceGain = context.ReferenceGain,
                    rectangularGrid = new RectangularGrid
                    {
                        yImagingLimits = new ImagingLimits
                        {
                            min = context.ComputationZoneSetup.IndexOffsetIntervalMin,
                            max = context.ComputationZoneSetup.IndexOffsetIntervalMax,
                            resolution = context.ComputationZoneSetup.IndexOffsetIntervalStep
                        },
                        zImagingLimits = new ImagingLimits
                        {
                            min = context.ComputationZoneSetup.DepthOffsetIntervalMin,
                            max = context.ComputationZoneSetup.DepthOffsetIntervalMax,
                            resolution = context.ComputationZoneSetup.DepthOffsetIntervalStep
                        }
                    },
                    fmcPulserIds = fmc.MatrixCaptureType != MatrixCaptureType.PlaneWaveImaging ? Enumerable.Range(context.FirstPulser, context.PulserAperture).ToList() : null,
                    fmcReceiverIds = Enumerable.Range(context.FirstReceiver, context.ReceiverAperture).ToList(),
                    planeWaveCapturePulserBeamIds = fmc.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging ? Enumerable.Range(0, context.VsaFiringLaw.BeamQuantity).Select(i => (uint)i).ToList() : null,
                    pathName = ConvertPathName(context),
                    waveSet=new WaveSets()
                    {
                        pulsings=ConvertWaveTypes(context.WaveTypesInTransmission),
                        receivings = ConvertWaveTypes(context.WaveTypesInReception)
                    },
                    digitalBandPassFilter = ConvertFilter(fmc.Filter),
                    columns = ConvertColumns(context.ContextSetups, context.IsTcgCalibrated),
                    signalSource = context.IsEnvelopeEnabled ? SignalSource.Envelope : SignalSource.Radiofrequency,
                    softwareProcess = ConvertTfmSoftwareProcess(context)
                });

                ++id;
            }

            return tfmDescriptions;

        }

        /// <summary>
        /// Maps each wave type in order; any type other than longitudinal or shear throws.
        /// </summary>
        private static List<WaveType> ConvertWaveTypes(List<BusinessCore.Setup.Enums.WaveType> waveTypes)
        {
            List<WaveType> res = new List<WaveType>();
            foreach(BusinessCore.Setup.Enums.WaveType waveType in waveTypes)
            {
                res.Add(ConvertWaveType(waveType));
            }
            return res;
        }

        /// <summary>
        /// Gain-map columns exist only when TCG is calibrated. In that case there is one column per
        /// context, identified by the context identifier, with its sizing curve written as gain-map
        /// points.
        /// </summary>
        private static List<Domain.Setup.Group.Ultrasound.Columns> ConvertColumns(List<TotalFocusingMethodContextSetup> contextSetups,
            bool isTcgCalibrated)
        {
            if (!isTcgCalibrated)
            {
                return null;
            }
            
            var columnsList = new List<Domain.Setup.Group.Ultrasound.Columns>();

            foreach (TotalFocusingMethodContextSetup gainMapSetup in contextSetups)
            {
                var column = new Domain.Setup.Group.Ultrasound.Columns()
                {
                    id = gainMapSetup.Identifier,
                    gainMap = new GainMap()
                    {
                        points = ConvertGainMapPoints(gainMapSetup.SizingCurve)
                    }
                };
                columnsList.Add(column);
            }

            return columnsList;
        }
        
        private static string ConvertPathName(TotalFocusingMethodContextGroupSetups tfmContextGroupSetups)
        {
            List<BusinessCore.Setup.Enums.WaveType> waves = tfmContextGroupSetups.WaveTypesInTransmission;
            List<BusinessCore.Setup.Enums.WaveType> receptions = tfmContextGroupSetups.WaveTypesInReception;
            // The path name gets one letter per wave type, with only Shear giving T, then a dash
            // and the reception letters when there are any, e.g. Shear, Longitudinal then Shear
            // gives "TL-T".
            string value = "";
            foreach (BusinessCore.Setup.Enums.WaveType waveType in waves)
            {
                if (waveType == BusinessCore.Setup.Enums.WaveType.Shear)
                {
                    value += "T";
                }
                else
                {
                    value += "L";
                }
            }
            // With no reception types the dash is left out. An empty transmission list with
            // receptions gives a leading dash, for example "-T".
            if (receptions.Count == 0)
            {
                return value;
            }
            value += "-";
            foreach (BusinessCore.Setup.Enums.WaveType waveType in receptions)
            {
                if (waveType == BusinessCore.Setup.Enums.WaveType.Shear)
                {
                    value += "T";
                }
                else
                {
                    value += "L";
                }
            }
            return value;
        }

        /// <summary>
        /// Same as ConvertTfm except that the amplitude unit is Unitless; ConvertFmcDatasets uses
        /// it for Pci mode.
        /// </summary>
        private static TfmData ConvertPci(uint id, TotalFocusingMethodContextGroupSetups tfmContextGroupSetups, DataAreaSetup dataArea, long? historicalDataHead, BusinessCore.Setup.BusinessSetup businessSetup)
        {
            return new TfmData
            {
                tfmDescriptionId = id,
                firingSource = ConvertFiringSourceTFM(businessSetup,
                    tfmContextGroupSetups.ContextSetups.Count, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/FiringSource",
                    historicalDataHead, StorageMode.Sparse, DataValueUnit.DbRelative, tfmContextGroupSetups.ComputationZoneSetup, tfmContextGroupSetups),
                amplitude = ConvertTfmAmplitude(tfmContextGroupSetups, DataValueUnit.Unitless, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/Value", dataArea, historicalDataHead, businessSetup.EncodingSetup.InspectionType),
                status = ConvertTfmStatus(tfmContextGroupSetups, "/Domain/DataGroups/" + id + "/Datasets/0/TFM/Status", dataArea, historicalDataHead, businessSetup.EncodingSetup.InspectionType)
            };
        }

        /// <summary>
        /// Returns null when nothing is calibrated. Otherwise it returns seven entries in a fixed
        /// order, each setting exactly one status field, including the uncalibrated ones. For
        /// example, with only velocity calibrated the list still has seven entries, one of them
        /// true.
        /// </summary>
        public static List<CalibrationStates> ConvertCalibrationStates(ContextGroupSetup businessGroup)
        {
            if (!businessGroup.CalibrationState.SensitivityCalibration.IsCalibrated &&
                !businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated &&
                !businessGroup.CalibrationState.VelocityCalibration.IsCalibrated &&
                !businessGroup.CalibrationState.WedgeDelayCalibration.IsCalibrated &&
                !businessGroup.CalibrationState.IsDacCalibrated &&
                !businessGroup.CalibrationState.DistanceGainSizingSetup.IsCalibrated &&
                !businessGroup.CalibrationState.TofdWedgeDelayCalibration.IsCalibrated)
            {
                return null;
            }

            return new List<CalibrationStates>
                {
                    new CalibrationStates
                    {
                        sensitivityCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.SensitivityCalibration.IsCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        tcgCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.TimeCorrectedGainCalibration.IsCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        velocityCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.VelocityCalibration.IsCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        wedgeDelayCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.WedgeDelayCalibration.IsCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        dacCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.IsDacCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        dgsCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.DistanceGainSizingSetup.IsCalibrated
                        }
                    },
                    new CalibrationStates
                    {
                        tofdWedgeDelayCalibration = new CalibrationStatus
                        {
                            calibrated = businessGroup.CalibrationState.TofdWedgeDelayCalibration.IsCalibrated
                        }
                    }
                };
        }

        /// <summary>
        /// Converts the pulse width from nanoseconds to seconds, so 100 ns gives 1e-7 s. The
        /// voltage is the conventional pulser voltage, and polarity from the conventional overload
        /// is always Actual.
        /// </summary>
        public static utPulse ConvertPulse(double pulseWidth, List<ConventionalProbeAssemblySetup> conventionalConnectors, ConventionalTechnologySetup conventionalTechnologySetup, uint connectorIdentifier)
        {
            return new utPulse
            {
                width = UnitUtils.Convert(pulseWidth, UnitType.Nanosecond, UnitType.Second),
                voltage = conventionalTechnologySetup.PulserVoltage,
                polarity = ConvertPhasedArrayPulsePolarity(conventionalConnectors, connectorIdentifier)
            };
        }

        /// <summary>
        /// Phased-array overload: the voltage comes from the phased-array technology and the
        /// polarity from the first unipolar connector.
        /// </summary>
        public static utPulse ConvertPulse(double pulseWidth, List<PhasedArrayConnectorSetup> phasedArrayConnectors, PhasedArrayTechnologySetup phasedArrayTechnologySetup, uint connectorIdentifier)
        {
            return new utPulse
                       {
                           width = UnitUtils.Convert(pulseWidth, UnitType.Nanosecond, UnitType.Second),
                           voltage = phasedArrayTechnologySetup.PulserVoltage,
                           polarity = ConvertPhasedArrayPulsePolarity(phasedArrayConnectors, connectorIdentifier)
                       };
        }

        /// <summary>
        /// The characteristic is always Butterworth; the type and cutoff frequencies are copied
        /// from the setup.
        /// </summary>
        public static Filter ConvertFilter(FilterSetup filter)
        {
            return new Filter
            {
                filterType = ConvertFilterType(filter.Type),
                highCutOffFrequency = filter.UpperCutoffFrequency,
                lowCutOffFrequency = filter.LowerCutoffFrequency,
                characteristic = FilterCharacteristic.Butterworth
            };
        }

        /// <summary>
        /// Maps the four business filter types one to one; any other value throws.
        /// </summary>
        public static FilterType ConvertFilterType(BusinessCore.Setup.Enums.FilterType filterType)
        {
            switch (filterType)
            {
                case BusinessCore.Setup.Enums.FilterType.BandPass:
                    return FilterType.Bandpass;
                case BusinessCore.Setup.Enums.FilterType.HighPass:
                    return FilterType.Highpass;
                case BusinessCore.Setup.Enums.FilterType.LowPass:
                    return FilterType.Lowpass;
                case BusinessCore.Setup.Enums.FilterType.Notch:
                    return FilterType.Notch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filterType), filterType, null);
            }
        }

        /// <summary>
        /// A-scan synchronization: SourceGate when a gate id is set and None otherwise. The id is
        /// kept as given.
        /// </summary>
        public static Synchronization ConvertAscanSynchronization(uint? aScanSynchronization)
        {
            return new Synchronization
            {
                mode = aScanSynchronization == null ? SynchronizationMode.None : SynchronizationMode.SourceGate,
                gateId = aScanSynchronization,
            };
        }

        /// <summary>
        /// Gate synchronization: Gate mode with the referenced gate's event type as the triggering
        /// event. Without a source gate, there is no mode other than None and no triggering event.
        /// </summary>
        public static Synchronization ConvertSynchronization(uint? synchronization, List<GateSetup> gates)
        {
            return new Synchronization
            {
                mode = synchronization == null ? SynchronizationMode.None : SynchronizationMode.Gate,
                gateId = synchronization,
                triggeringEvent = synchronization == null ? null : (TimeDetection?)ConvertTimeDetection(GetBSGateEventTypeFromID(synchronization, gates)),
            };
        }

        private static BusinessCore.Setup.Enums.GateEventType GetBSGateEventTypeFromID(uint? gateID, List<GateSetup> gates)
        {
            // An unknown or missing synchronization gate id falls back to Peak, so no
            // exception is thrown here.
            foreach (GateSetup gate in gates)
            {
                if (gate.ID == gateID)
                {
                    return gate.EventType;
                }
            }

            //By default
            return BusinessCore.Setup.Enums.GateEventType.Peak;
        }

        /// <summary>
        /// Focusing mode, distance and angle for a phased-array group. The distance comes back from
        /// GetFocusingModeAndDistance in micrometres and is converted to millimetres; a null
        /// distance stays null.
        /// </summary>
        public static Focusing ConvertFocusing(ContextGroupSetup businessGroup)
        {
            GetFocusingModeAndDistance(businessGroup, out FocusingMode? focusingMode, out double? distance, out double? angle);
            double distanceMillimeter = 0.0;
            if (distance != null)
            {
                distanceMillimeter = UnitUtils.Convert((double)distance, UnitType.Micrometer, UnitType.Millimeter);
            }
            return new Focusing
            {
                mode = focusingMode,
                distance = distance == null ? (double?)null : distanceMillimeter,
                angle = angle
            };
        }

        /// <summary>
        /// Reads focusing from the first beam setup present, checking sectorial, compound, linear
        /// and custom in that order; with none present it throws NotSupportedException. Half-path
        /// focusing converts FocusDistance from millimetres to micrometres and keeps the focus
        /// angle, so 25 mm returns as 25000 and ConvertFocusing gives 25 again. FocusDepth values
        /// pass through unchanged, and ConvertFocusing then divides them by 1000. Custom beams
        /// always use true depth. Unfocused types get mode Infinite and no distance.
        /// </summary>
        public static void GetFocusingModeAndDistance(ContextGroupSetup businessGroup, out FocusingMode? focusingMode, out double? distance, out double? angle)
        {
            focusingMode = null;
            distance = null;
            angle = null;

            FocusingDepthType? focusingType;
            if (businessGroup.SectorialBeamSetup != null)
            {
                focusingType = businessGroup.SectorialBeamSetup.FocusingDepthType;
                if (focusingType == FocusingDepthType.HalfPathFocusing)
                {
                    distance = UnitUtils.Convert(businessGroup.SectorialBeamSetup.FocusDistance, UnitType.Millimeter, UnitType.Micrometer);
                    angle = businessGroup.SectorialBeamSetup.FocusAngle;
                }
                else if (focusingType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.SectorialBeamSetup.FocusDepth;
                }
                else if (focusingType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.SectorialBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.CompoundBeamSetup != null)
            {
                focusingType = businessGroup.CompoundBeamSetup.FocusingDepthType;
                if (focusingType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.CompoundBeamSetup.FocusDepth;
                }
                else if (focusingType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.CompoundBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.LinearBeamSetup != null)
            {
                focusingType = businessGroup.LinearBeamSetup.FocusingDepthType;
                if (focusingType == FocusingDepthType.Projection)
                {
                    distance = businessGroup.LinearBeamSetup.FocusDepth;
                }
                else if (focusingType == FocusingDepthType.TrueDepthFocusing)
                {
                    distance = businessGroup.LinearBeamSetup.FocusDepth;
                }
            }
            else if (businessGroup.CustomBeamSetup != null)
            {
                focusingType = FocusingDepthType.TrueDepthFocusing;
                distance = businessGroup.CustomBeamSetup.FocusDepth;
            }
            else
            {
                throw new NotSupportedException("Beam setup is null");
            }

            if (focusingType != null)
            {
                switch (focusingType)
                {
                    case FocusingDepthType.HalfPathFocusing:
                        focusingMode = FocusingMode.OnArc;
                        break;
                    case FocusingDepthType.Projection:
                        focusingMode = FocusingMode.ProjectedDepth;
                        break;
                    case FocusingDepthType.TrueDepthFocusing:
                        focusingMode = FocusingMode.TrueDepth;
                        break;
                    case FocusingDepthType.UnfocusedFocusing:
                        focusingMode = FocusingMode.Infinite;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// A smoothing frequency near zero means no filter and gives null. Otherwise hertz become
        /// megahertz, so 5e6 gives 5.
        /// </summary>
        public static double? ConvertSmoothingFrequency(double smoothingFilter)
        {
            if (Comparison.AreApproximatelyEqual(smoothingFilter, 0))
            {
                return null;
            }
            return UnitUtils.Convert(smoothingFilter, UnitType.Hertz, UnitType.Megahertz);
        }

        /// <summary>
        /// TrueDepth gives Volumetric and HalfPath gives Monospectral. FullPath and any other value
        /// give Surface, so this method never throws.
        /// </summary>
        public static UltrasoundMode ConvertUltrasoundMode(UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            switch (ultrasoundCorrectionType)
            {
                case UltrasoundCorrectionType.TrueDepth:
                    return UltrasoundMode.Volumetric;
                case UltrasoundCorrectionType.HalfPath:
                    return UltrasoundMode.Monospectral;
                case UltrasoundCorrectionType.FullPath:
                    return UltrasoundMode.Surface;
                default:
                    return UltrasoundMode.Surface;
            }
        }

        /// <summary>
        /// NegativeHalfWave is written as Unrectified and NoRectification as Radiofrequency;
        /// unknown values throw.
        /// </summary>
        public static Domain.Setup.Enums.RectificationType ConvertRectification(BusinessCore.Setup.Enums.RectificationType rectificationType)
        {
            switch (rectificationType)
            {
                case BusinessCore.Setup.Enums.RectificationType.NegativeHalfWave:
                    return Domain.Setup.Enums.RectificationType.Unrectified;
                case BusinessCore.Setup.Enums.RectificationType.Absolute:
                    return Domain.Setup.Enums.RectificationType.Full;
                case BusinessCore.Setup.Enums.RectificationType.PositiveHalfWave:
                    return Domain.Setup.Enums.RectificationType.Half;
                case BusinessCore.Setup.Enums.RectificationType.NoRectification:
                    return Domain.Setup.Enums.RectificationType.Radiofrequency;
                default:
                    throw new ArgumentOutOfRangeException(nameof(rectificationType), rectificationType, null);
            }
        }

        /// <summary>
        /// Shear is written as Transversal; any value other than longitudinal or shear throws.
        /// </summary>
        private static Domain.Setup.Enums.WaveType ConvertWaveType(BusinessCore.Setup.Enums.WaveType waveType)
        {
            switch (waveType)
            {
                case BusinessCore.Setup.Enums.WaveType.Longitudinal:
                    return Domain.Setup.Enums.WaveType.Longitudinal;
                case BusinessCore.Setup.Enums.WaveType.Shear:
                    return Domain.Setup.Enums.WaveType.Transversal;
                default:
                    throw new ArgumentOutOfRangeException(nameof(waveType), waveType, null);
            }
        }

        /// <summary>
        /// Through transmission is written as Tofd; unknown transceiver modes throw.
        /// </summary>
        public static Domain.Setup.Enums.InspectionTechnique ConvertInspectionTechnique(TransceiverMode transceiverMode)
        {
            switch (transceiverMode)
            {
                case TransceiverMode.PulseEcho:
                    return Domain.Setup.Enums.InspectionTechnique.PulseEcho;
                case TransceiverMode.PitchCatch:
                    return Domain.Setup.Enums.InspectionTechnique.PitchCatch;
                case TransceiverMode.ThroughTransmission:
                    return Domain.Setup.Enums.InspectionTechnique.Tofd;
                default:
                    throw new ArgumentOutOfRangeException(nameof(transceiverMode), transceiverMode, null);
            }
        }

        /// <summary>
        /// FMC description. The probe comes from the pulser-side key, the pulser and receiver
        /// element lists are explicit, and it holds the TFM descriptions of every TFM context group
        /// on the device. digitizingFrequency is a fixed constant and differs from the one written
        /// for conventional and phased-array groups.
        /// </summary>
        public static FullMatrixCapture ConvertFullMatrixCapture(FullMatrixCaptureSettingsSetup settingsSetup,
            BusinessCore.Setup.DeviceSetup businessDeviceSetup, GeneralDisplaySetup generalDisplay,
            List<GroupSetup> groupSetupList,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            int deviceIndex)
        {
            uint probeId = storeAttachedConnectorIdProbeId[(deviceIndex, settingsSetup.ConnectorIdentifier, false)];
            var fullMatrixCapture = new FullMatrixCapture()
            {
                dataEncodingId = 0,
                probeId = probeId,
                pulse = ConvertPulse(settingsSetup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors, businessDeviceSetup.PhasedArrayTechnology, 0),
                pulserFrequency = settingsSetup.PulserFrequency,
                digitizingFrequency = 80e6,
                pulsers = ConvertElements(settingsSetup.Pulsers),
                receivers = ConvertElements(settingsSetup.Receivers),
                tfmDescriptions = ConvertTfmDescription(businessDeviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups, settingsSetup, generalDisplay, groupSetupList)
            };
            return fullMatrixCapture;
        }

        /// <summary>
        /// Plane-wave description. Instead of a pulser list it carries pulse beams. Their element
        /// ids are taken relative to the pulser offset of the probe assembly, which Single finds on
        /// the first phased-array connector. Receivers are listed as in the FMC case.
        /// </summary>
        private static PlaneWaveCapture ConvertPlaneWaveCapture(FullMatrixCaptureSettingsSetup settingsSetup,
            BusinessCore.Setup.DeviceSetup businessDeviceSetup, GeneralDisplaySetup generalDisplay,
            List<GroupSetup> groupSetupList, IReadOnlyDictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            int deviceIndex,
            TotalFocusingMethodContextGroupSetups context)
        {
            uint probeId = storeAttachedConnectorIdProbeId[(deviceIndex, settingsSetup.ConnectorIdentifier, false)];
            PhasedArrayProbeAssemblySetup probeAssembly = businessDeviceSetup.PhasedArrayTechnology.Connectors[0].PhasedArrayProbeAssemblySetups.Single(c => c.Identifier == settingsSetup.ConnectorIdentifier);

            return new PlaneWaveCapture()
            {
                dataEncodingId = 0,
                probeId = probeId,
                pulse = ConvertPulse(settingsSetup.PulseWidth, businessDeviceSetup.PhasedArrayTechnology.Connectors, businessDeviceSetup.PhasedArrayTechnology, settingsSetup.ConnectorIdentifier),
                pulserFrequency = settingsSetup.PulserFrequency,
                digitizingFrequency = 80e6,
                pulseBeamsFormation = ConvertPulseBeamsFormation(context, probeAssembly.PulserElementOffset),
                receivers = ConvertElements(settingsSetup.Receivers),
                tfmDescriptions = ConvertTfmDescription(businessDeviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups, settingsSetup, generalDisplay, groupSetupList)
            };
        }

        /// <summary>
        /// Plane-wave groups need exactly one transmission wave type. More than one throws
        /// NotSupportedException, and an empty list fails at index 0. The velocity is that of the
        /// first sound velocity with the same wave type, or 0 when none matches.
        /// </summary>
        private static PulseBeamsFormation ConvertPulseBeamsFormation(TotalFocusingMethodContextGroupSetups context, uint connectorOffset)
        {
            if (context.WaveTypesInTransmission.Count > 1)
            {
                throw new NotSupportedException("Only one wave type in transmission is supported for a PWI group.");
            }

            var waveTypes = context.WaveTypesInTransmission[0];
            return new PulseBeamsFormation() {
                waveMode = ConvertWaveType(waveTypes),
                velocity = ConvertVelocity(context.SoundVelocities, waveTypes),
                startAngle = context.VsaFiringLaw.AngleStart,
                stopAngle = context.VsaFiringLaw.AngleStop,
                quantityAngle = context.VsaFiringLaw.BeamQuantity,
                pulseBeams = ConvertPulseBeams(context, connectorOffset)
            };
        }

        /// <summary>
        /// Builds one pulse beam per VSA law, with ids by position. The refracted angle is computed
        /// from the firing law rather than read from each law: start -10 and step 5 give beam 2 an
        /// angle of 0.
        /// </summary>
        private static List<PulseBeam> ConvertPulseBeams(TotalFocusingMethodContextGroupSetups context, uint connectorOffset)
        {
            var pulseBeams = new List<PulseBeam>();
            var vsaFiringLaw = context.VsaFiringLaw;
            for (var i = 0; i < context.VsaLaws.Count; ++i)
            {
                var outputs = context.VsaLaws[i].ElementsOutputSetup;
                pulseBeams.Add(new PulseBeam()
                {
                    id = (uint)i,
                    refractedAngle = vsaFiringLaw.AngleStart + i * vsaFiringLaw.AngleStep,
                    pulserDelays = ConvertPulses(outputs, connectorOffset)
                });
            }

            return pulseBeams;
        }

        /// <summary>
        /// Wraps raw element numbers with positional ids; the element numbers get no offset here.
        /// </summary>
        private static List<TfmElement> ConvertElements(IReadOnlyList<int> elements)
        {
            var tfmElements = new List<TfmElement>();
            for (var i = 0; i < elements.Count; ++i)
            {
                tfmElements.Add(new TfmElement()
                {
                    id = (uint)i,
                    elementId = elements[i],
                });
            }

            return tfmElements;
        }

        /// <summary>
        /// Builds one TfmData per TFM context group, with ids from 0 in list order. Pci contexts
        /// use ConvertPci and DelayAndSum contexts use ConvertTfm. Any other mode throws, which
        /// aborts the whole group conversion.
        /// </summary>
        private static List<TfmData> ConvertFmcDatasets(
            List<TotalFocusingMethodContextGroupSetups> tfmContextGroupSetup, DataAreaSetup dataArea,
            long? historicalDataHead, BusinessCore.Setup.BusinessSetup businessSetup)
        {
            uint id = 0;
            List<TfmData> tfmDatas = new List<TfmData>(tfmContextGroupSetup.Count);

            foreach (var context in tfmContextGroupSetup)
            {
                if (context.TfmMode == TfmMode.Pci)
                {
                    tfmDatas.Add(ConvertPci(id, context, dataArea, historicalDataHead, businessSetup));
                }
                else if (context.TfmMode == TfmMode.DelayAndSum)
                {
                    tfmDatas.Add(ConvertTfm(id, context, dataArea, historicalDataHead, businessSetup));
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(context.TfmMode), context.TfmMode, null);
                }

                ++id;
            }

            return tfmDatas;
        }

        /// <summary>
        /// Uses TotalVelocity of the first matching entry; when nothing matches, the
        /// null-conditional access falls back to 0.
        /// </summary>
        private static double ConvertVelocity(List<SoundVelocitySetup> soundVelocities,
            BusinessCore.Setup.Enums.WaveType waveType)
        {
            var velocity = soundVelocities.FirstOrDefault(v => v.WaveType == waveType);
            return velocity?.TotalVelocity ?? 0;
        }

        /// <summary>
        /// Only the three special formations are stored sparsely; every other formation uses full
        /// storage.
        /// </summary>
        public static StorageMode ConvertOverwriteMode(BeamFormationType beamFormationType, int groupCount)
        {
            if (beamFormationType == BeamFormationType.LinearAtZero ||
                beamFormationType == BeamFormationType.CouplingCheck ||
                beamFormationType == BeamFormationType.LateralSectorial)
            {
                return StorageMode.Sparse;    
            }

            return StorageMode.Full;
        }

        /// <summary>
        /// Cell count over a range that includes both ends: |end - start| / resolution, rounded
        /// half away from zero, plus one. Example: 0 to 10000 at 1000 gives 11, and 0 to 1050 at
        /// 100 gives 10.5, rounded to 11, plus one, 12. A start after the end gives the same count.
        /// </summary>
        private static uint GetQuantity(double start, double end, double resolution)
        {
            return (uint)Math.Round(Math.Abs(end - start) / resolution, MidpointRounding.AwayFromZero) + 1;
        }
    }
}
