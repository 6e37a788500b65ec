/*
 * Builds multi-context C-scan envelope outputs from each acquisition cycle.
 * InitializeOutputParameters creates one OutputParameters per constructor parameter set, unless a
 * developer setting disables the feature. For each cycle, ProcessCycleData looks up the
 * configuration for the cycle's stopping-acquisition number in each output's shared pipeline
 * configurations. When that configuration object differs from the last one used, it rebuilds three
 * per-context collections: corrected envelope, uncorrected envelope and source C-scan. It then
 * writes this cycle's values into them, stamps times and appends the envelopes to the outgoing
 * cycle data. Phased-array beams go through a VolumetricPlateCScanGenerator per context, while TFM
 * contexts copy amplitudes or map a sample index to a Z position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using IUltrasoundData = Minoza.DataComponent.IUltrasoundData;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Helpers.CoreDataHelpers;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Volumetry;
using Minoza.DataComponent;
using Minoza.Model.Data;
using DataType = Minoza.Model.Data.DataType;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    /// <summary>
    /// All per-output state lives in the OutputParameters entries, and each cycle mutates it in
    /// place.
    /// </summary>
    internal sealed class MultiContextCScanEnvelopeOutput : OutputBase
    {
        /// <summary>
        /// Holds one entry per constructor parameter set, in input order. It stays empty when the
        /// feature is disabled, so ProcessCycleData then adds nothing.
        /// </summary>
        private readonly List<OutputParameters> _outputParameters = new List<OutputParameters>();

        /// <summary>
        /// Returns the live list rather than a snapshot, so a later InitializeOutputParameters call
        /// changes what callers see.
        /// </summary>
        public IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();
            // Observers are registered before the disabled check, so they exist even when no
            // outputs are built. They must also exist before the loop below, because it indexes
            // ConfigurationObservers by each parameter set's observable, and a missing key would
            // throw.
            AddConfigurationObservers(constructorParameters);
            // Clearing makes a repeated initialization replace the outputs rather than append to
            // them.
            _outputParameters.Clear();
            if (DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableMultiContextCScanEnvelope)
            {
                return;
            }
            foreach (ConstructorParameters constructorParameter in constructorParameters)
            {
                // LastUpdatedConfiguration starts as null, so the first cycle that finds a
                // configuration always triggers a rebuild. Outputs sharing one observable also
                // share its Configurations object.
                OutputParameters outputParameter = new OutputParameters
                    {
                        Envelopes = new MultiContextCScanEnvelopeData(),
                        VolumetryInfos = new Dictionary<ushort, VolumetryInfo>(),
                        Configuration = constructorParameter.Configuration,
                        EnvelopeUserId = constructorParameter.EnvelopDataId,
                        RawDataUserId = constructorParameter.RawDataId,
                        ContextIdToDataIdConverter = constructorParameter.ContextIdToDataIdConverter,
                        PipelineConfigurations = ConfigurationObservers[constructorParameter.ObservablePipelineConfiguration].Configurations,
                        GroupDataID = constructorParameter.GroupDataID
                    };
                _outputParameters.Add(outputParameter);
            }
        }

        /// <summary>
        /// Each output is handled independently. Only the outputs whose configuration is found for
        /// this cycle contribute an envelope to outBusinessCycleData.
        /// </summary>
        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (OutputParameters outputParameter in _outputParameters)
            {
                ProcessSingleMultiContextCScanEnvelope(outBusinessCycleData, cycleData, outputParameter);
            }
        }

        private static void ProcessSingleMultiContextCScanEnvelope(BusinessCycleData outBusinessCycleData, ICycleData cycleData, OutputParameters multiContextCScanEnvelopeParameters)
        {
            // The configuration is keyed by the cycle's StoppingAcquisition number.
            ConfigurationBase matchingConfiguration = GetMultiContextCScanEnvelopeMatchingConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, multiContextCScanEnvelopeParameters);
            // With no configuration for that number, this output is skipped for the cycle and adds
            // nothing to the cycle data.
            if (matchingConfiguration == null)
            {
                return;
            }
            if (matchingConfiguration is PhasedArrayConfiguration phasedArrayConfiguration)
            {
                ProcessSingleMultiContextCScanEnvelopeForPhasedArray(cycleData, multiContextCScanEnvelopeParameters, phasedArrayConfiguration);
            }
            else if (matchingConfiguration is TotalFocusingMethodConfiguration tfmConfiguration)
            {
                ProcessSingleMultiContextCScanEnvelopeForTotalFocusingMethod(cycleData, multiContextCScanEnvelopeParameters, tfmConfiguration);
            }
            // Stamping and adding run after whichever branch was taken, for any configuration that
            // was found.
            GetEnvelopeData(multiContextCScanEnvelopeParameters).StampTimes();
            outBusinessCycleData.MultiContextCScanDataEnvelopes.Add(multiContextCScanEnvelopeParameters.Envelopes);
        }

        private static void ProcessSingleMultiContextCScanEnvelopeForPhasedArray(ICycleData cycleData, OutputParameters outputParameters, PhasedArrayConfiguration phasedArrayConfiguration)
        {
            // The comparison is by reference, not by content. A new configuration object rebuilds
            // the collections even if its values are equal. The rebuild has to come before the
            // update, because the update reads the collections and VolumetryInfos that the rebuild
            // replaces.
            if (!ReferenceEquals(outputParameters.LastUpdatedConfiguration, phasedArrayConfiguration))
            {
                UpdateMultiContextCScanEnvelopePhasedArrayConfiguration(cycleData.CScanValues, phasedArrayConfiguration, cycleData, outputParameters);
                outputParameters.LastUpdatedConfiguration = phasedArrayConfiguration;
            }
            UpdateDataWithPhasedArrayConfiguration(cycleData.CScanValues, outputParameters);
        }

        private static void ProcessSingleMultiContextCScanEnvelopeForTotalFocusingMethod(ICycleData cycleData, OutputParameters outputParameters, TotalFocusingMethodConfiguration tfmConfiguration)
        {
            if (!ReferenceEquals(outputParameters.LastUpdatedConfiguration, tfmConfiguration))
            {
                UpdateMultiContextCScanEnvelopeTotalFocusingMethodConfiguration(cycleData, tfmConfiguration, outputParameters);
                outputParameters.LastUpdatedConfiguration = tfmConfiguration;
            }
            // Only Amplitude and Position are written. For any other output data type, the
            // collections keep whatever values they already held.
            switch (outputParameters.Configuration.OutputDataType)
            {
                case DataType.Amplitude:
                    UpdateAmplitudeDataWithTotalFocusingMethodConfiguration(cycleData.CScanValues, outputParameters);
                    break;
                case DataType.Position:
                    UpdatePositionDataWithTotalFocusingMethodConfiguration(cycleData.CScanValues, tfmConfiguration, outputParameters);
                    break;
            }
        }

        /// <summary>
        /// Returns null when the number is absent, which the caller treats as a skip.
        /// </summary>
        private static ConfigurationBase GetMultiContextCScanEnvelopeMatchingConfiguration(ulong configurationNumber, OutputParameters multiContextCScanEnvelopeParameters)
        {
            // The pipeline's object is always looked up, so a configuration replaced under the same
            // number is never taken from the cache.
            return !multiContextCScanEnvelopeParameters.PipelineConfigurations.TryGet(configurationNumber, out ConfigurationBase matchingConfiguration)
                ? null
                : matchingConfiguration;
        }

        /// <summary>
        /// Per-cycle phased-array update. For each context, the uncorrected envelope receives the
        /// raw envelope value and status unchanged, and the corrected envelope receives the
        /// generator's conversion of that same value. The source collection receives the
        /// generator's conversion of the raw-data value. Lookups use the data id stored in
        /// VolumetryInfo, so the context converter is not called again.
        /// </summary>
        private static void UpdateDataWithPhasedArrayConfiguration(ICScanValueCycleCollection cscans, OutputParameters multiContextCScanEnvelopeParameters)
        {
            BunchedCScanDataCollectionByContext envelopeData = GetEnvelopeData(multiContextCScanEnvelopeParameters);
            BunchedCScanDataCollectionByContext uncorrectedEnvelopeData = GetUncorrectedEnvelopeData(multiContextCScanEnvelopeParameters);
            BunchedCScanDataCollectionByContext sourceCScanData = GetSourceCScanData(multiContextCScanEnvelopeParameters);
            foreach (CScanDataIdentifier key in envelopeData.Keys)
            {
                // The key is narrowed to ushort to match the way VolumetryInfos was keyed when it
                // was rebuilt.
                VolumetryInfo volumetryInfo = multiContextCScanEnvelopeParameters.VolumetryInfos[(ushort)key.ToUint()];
                ICScanValue value = GetCScanByDataId(cscans, volumetryInfo.DataKey, multiContextCScanEnvelopeParameters.EnvelopeUserId);
                CScanDataDelegate uncorrectedEnvelope = uncorrectedEnvelopeData.GetConcreteElement(key);
                uncorrectedEnvelope.Value = value.Value;
                uncorrectedEnvelope.Status = value.Status.ToBusinessStatus();
                CScanDataDelegate envelope = envelopeData.GetConcreteElement(key);
                volumetryInfo.Generator.UpdateData(value, envelope);
                // The same data id is read with the raw-data user id, and that value goes through
                // the same generator into the source collection.
                value = GetCScanByDataId(cscans, volumetryInfo.DataKey, multiContextCScanEnvelopeParameters.RawDataUserId);
                CScanDataDelegate sourceCScan = sourceCScanData.GetConcreteElement(key);
                volumetryInfo.Generator.UpdateData(value, sourceCScan);
            }
        }

        /// <summary>
        /// Rebuilds the phased-array state. It creates three collections sharing one unit type,
        /// data type and group, adds one context per beam, replaces VolumetryInfos, and calls
        /// UpdateSharedMemory only after every key is added. Afterwards each generator's axis is
        /// set from the raw C-scan axis and the corrected collection's axis.
        /// </summary>
        [SuppressMessage("Minor Code Smell", "S1481:Unused local variables should be removed", Justification = "FuturDev")]
        private static void UpdateMultiContextCScanEnvelopePhasedArrayConfiguration(ICScanValueCycleCollection cscans, 
                                                                                    PhasedArrayConfiguration configuration,
                                                                                    IUltrasoundData cycleData, 
                                                                                    OutputParameters multiContextCScanEnvelopeParameters)
        {
            // The unit and data type follow the correction type. For example, None gives Percent
            // and Amplitude, while SoundPathTime gives Second and Position.
            GetDataAndUnitType(multiContextCScanEnvelopeParameters.Configuration.CorrectionType, out UnitType unitType, out DataType dataType);
            BunchedCScanDataCollectionByContext uncorrectedEnvelopeData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, multiContextCScanEnvelopeParameters.GroupDataID);
            BunchedCScanDataCollectionByContext envelopeData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, multiContextCScanEnvelopeParameters.GroupDataID);
            BunchedCScanDataCollectionByContext sourceCScanData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, multiContextCScanEnvelopeParameters.GroupDataID);
            // A fresh dictionary replaces the old one, so beams missing from the new configuration
            // drop out entirely.
            Dictionary<ushort, VolumetryInfo> volumetryInfos = new Dictionary<ushort, VolumetryInfo>();
            // The envelope object is pointed at the new collections before they are filled, so
            // every later getter reads these instances.
            multiContextCScanEnvelopeParameters.Envelopes.EnvelopeData = envelopeData;
            multiContextCScanEnvelopeParameters.Envelopes.SourceCScanData = sourceCScanData;
            multiContextCScanEnvelopeParameters.Envelopes.UncorrectedEnvelopeData = uncorrectedEnvelopeData;
            multiContextCScanEnvelopeParameters.VolumetryInfos = volumetryInfos;
            foreach (KeyValuePair<uint, BeamConfiguration> pair in configuration.PositionsConfiguration.Beams)
            {
                // The beam key serves as the context id, the collection identifier and the
                // VolumetryInfos key.
                ushort channelId = (ushort)pair.Key;
                CScanDataIdentifier cscanId = new CScanDataIdentifier(pair.Key);
                BeamConfiguration beamConfiguration = pair.Value;
                VolumetryInfo volumetryInfo = CreateVolumetryInfo(configuration, channelId, beamConfiguration, multiContextCScanEnvelopeParameters);
                volumetryInfos.Add(channelId, volumetryInfo);
                envelopeData.Add(cscanId);
                uncorrectedEnvelopeData.Add(cscanId);
                sourceCScanData.Add(cscanId);
            }
            // UpdateSharedMemory runs once per collection, after all contexts have been added.
            envelopeData.UpdateSharedMemory();
            uncorrectedEnvelopeData.UpdateSharedMemory();
            sourceCScanData.UpdateSharedMemory();
            foreach (CScanDataIdentifier key in envelopeData.Keys)
            {
                // The axis comes from the raw-data C-scan. The generator maps it onto the
                // corrected envelope's axis, which must be a DiscreteAxis or the cast throws.
                ICScanValue cscanValue = GetCScanByContextId(cscans, key.ToUint(), multiContextCScanEnvelopeParameters.RawDataUserId, multiContextCScanEnvelopeParameters);
                ICScanData correctedCScanData = envelopeData[key];
                volumetryInfos[(ushort)key.ToUint()].Generator.UpdateAxis(cscanValue.Axis, (DiscreteAxis)correctedCScanData.Axis);
            }
        }

        /// <summary>
        /// Converts the context id to a data id once and stores it, so per-cycle updates skip the
        /// converter. The beam delay adds the wedge delay: a beam delay of 2.0 with a wedge delay
        /// of 1.5 gives 3.5. The Point and false arguments are passed as they stand.
        /// </summary>
        private static VolumetryInfo CreateVolumetryInfo(PhasedArrayConfiguration configuration,
                                                         uint contextId,
                                                         BeamConfiguration beamConfiguration,
                                                         OutputParameters multiContextCScanEnvelopeParameters)
        {
            uint dataId = multiContextCScanEnvelopeParameters.ContextIdToDataIdConverter(contextId);
            double beamDelay = beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;
            VolumetricPlateCScanGenerator generator = new VolumetricPlateCScanGenerator(beamConfiguration.Angles.Refracted,
                                                                                         beamConfiguration.Angles.Skew,
                                                                                         beamConfiguration.Legs,
                                                                                         configuration.PositionsConfiguration.Velocities,
                                                                                         beamDelay,
                                                                                         new Point(),
                                                                                         false,
                                                                                         multiContextCScanEnvelopeParameters.Configuration.CorrectionType);
            return new VolumetryInfo { DataKey = dataId, Generator = generator };
        }

        /// <summary>
        /// Rebuilds the TFM state. Contexts come from the ContextPositions keys, and VolumetryInfos
        /// is left untouched because TFM uses no generator. After UpdateSharedMemory, each envelope
        /// axis is resized to the start and end of the raw C-scan axis.
        /// </summary>
        [SuppressMessage("Minor Code Smell", "S1481:Unused local variables should be removed", Justification = "FuturDev")]
        private static void UpdateMultiContextCScanEnvelopeTotalFocusingMethodConfiguration(ICycleData cycleData, TotalFocusingMethodConfiguration configuration, OutputParameters outputParameters)
        {
            GetDataAndUnitType(outputParameters.Configuration.CorrectionType, out UnitType unitType, out DataType dataType);
            BunchedCScanDataCollectionByContext uncorrectedEnvelopeData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, outputParameters.GroupDataID);
            BunchedCScanDataCollectionByContext envelopeData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, outputParameters.GroupDataID);
            BunchedCScanDataCollectionByContext sourceCScanData = new BunchedCScanDataCollectionByContext(cycleData, unitType, dataType, outputParameters.GroupDataID);
            outputParameters.Envelopes.EnvelopeData = envelopeData;
            outputParameters.Envelopes.SourceCScanData = sourceCScanData;
            outputParameters.Envelopes.UncorrectedEnvelopeData = uncorrectedEnvelopeData;
            foreach (uint channelId in configuration.ContextPositions.Keys)
            {
                CScanDataIdentifier cscanId = new CScanDataIdentifier(channelId);
                envelopeData.Add(cscanId);
                uncorrectedEnvelopeData.Add(cscanId);
                sourceCScanData.Add(cscanId);
            }
            envelopeData.UpdateSharedMemory();
            uncorrectedEnvelopeData.UpdateSharedMemory();
            sourceCScanData.UpdateSharedMemory();
            foreach (uint channelId in configuration.ContextPositions.Keys)
            {
                // Throws InvalidOperationException if the raw C-scan for this context is missing
                // from the cycle.
                IAxis axis = GetCScanByContextId(cycleData.CScanValues, channelId, outputParameters.RawDataUserId, outputParameters).Axis;
                CScanDataIdentifier cscanId = new CScanDataIdentifier(channelId);
                ((DiscreteAxis)envelopeData[cscanId].Axis).ResizeEnd(axis.Start, axis.End);
            }
        }

        /// <summary>
        /// In amplitude mode, the corrected and uncorrected envelopes get the same raw envelope
        /// value and status, with no correction applied. The source collection gets the raw-data
        /// value.
        /// </summary>
        private static void UpdateAmplitudeDataWithTotalFocusingMethodConfiguration(ICScanValueCycleCollection cScanValues, OutputParameters outputParameters)
        {
            BunchedCScanDataCollectionByContext envelopeData = GetEnvelopeData(outputParameters);
            BunchedCScanDataCollectionByContext uncorrectedEnvelopeData = GetUncorrectedEnvelopeData(outputParameters);
            BunchedCScanDataCollectionByContext sourceCScanData = GetSourceCScanData(outputParameters);
            foreach (CScanDataIdentifier key in envelopeData.Keys)
            {
                uint id = key.ToUint();
                ICScanValue cscanValue = GetCScanByContextId(cScanValues, id, outputParameters.EnvelopeUserId, outputParameters);
                CScanDataDelegate uncorrectedEnvelope = uncorrectedEnvelopeData.GetConcreteElement(key);
                uncorrectedEnvelope.Value = cscanValue.Value;
                uncorrectedEnvelope.Status = cscanValue.Status.ToBusinessStatus();
                CScanDataDelegate envelope = envelopeData.GetConcreteElement(key);
                envelope.Value = cscanValue.Value;
                envelope.Status = cscanValue.Status.ToBusinessStatus();
                cscanValue = GetCScanByContextId(cScanValues, id, outputParameters.RawDataUserId, outputParameters);
                CScanDataDelegate sourceCScan = sourceCScanData.GetConcreteElement(key);
                sourceCScan.Value = cscanValue.Value;
                sourceCScan.Status = cscanValue.Status.ToBusinessStatus();
            }
        }

        /// <summary>
        /// Maps an envelope sample index to a Z coordinate between the context's first and second
        /// points. For example, with FirstPoint.Z 0.0, SecondPoint.Z 0.01 and 11 positions, the
        /// step is 0.001, so index 4 gives 0.004.
        /// </summary>
        private static void UpdatePositionDataWithTotalFocusingMethodConfiguration(ICScanValueCycleCollection cScanValues, TotalFocusingMethodConfiguration tfmConfiguration, OutputParameters outputParameters)
        {
            BunchedCScanDataCollectionByContext envelopeData = GetEnvelopeData(outputParameters);
            BunchedCScanDataCollectionByContext uncorrectedEnvelopeData = GetUncorrectedEnvelopeData(outputParameters);
            BunchedCScanDataCollectionByContext sourceCScanData = GetSourceCScanData(outputParameters);
            foreach (CScanDataIdentifier key in envelopeData.Keys)
            {
                uint id = key.ToUint();
                ICScanValue cscanValue = GetCScanByContextId(cScanValues, id, outputParameters.EnvelopeUserId, outputParameters);
                double minZ = tfmConfiguration.ContextPositions[id].FirstPoint.Z;
                double stepZ = (tfmConfiguration.ContextPositions[id].SecondPoint.Z - minZ) / (tfmConfiguration.PositionCountPerContext - 1);
                // The position is computed in double and narrowed to float only when stored.
                float correctedPosition = (float)(minZ + cscanValue.Value * stepZ);
                CScanDataDelegate uncorrectedEpx = uncorrectedEnvelopeData.GetConcreteElement(key);
                uncorrectedEpx.Value = correctedPosition;
                uncorrectedEpx.Status = cscanValue.Status.ToBusinessStatus();
                CScanDataDelegate epx = envelopeData.GetConcreteElement(key);
                epx.Value = correctedPosition;
                epx.Status = cscanValue.Status.ToBusinessStatus();
                // The source collection keeps the raw-data value without any index-to-Z mapping.
                cscanValue = GetCScanByContextId(cScanValues, id, outputParameters.RawDataUserId, outputParameters);
                CScanDataDelegate sourceCScan = sourceCScanData.GetConcreteElement(key);
                sourceCScan.Value = cscanValue.Value;
                sourceCScan.Status = cscanValue.Status.ToBusinessStatus();
            }
        }

        /// <summary>
        /// These getters return the collections assigned by the most recent rebuild.
        /// </summary>
        private static BunchedCScanDataCollectionByContext GetEnvelopeData(OutputParameters multiContextCScanEnvelopeParameters)
        {
            MultiContextCScanEnvelopeData envelopeData = multiContextCScanEnvelopeParameters.Envelopes;
            return envelopeData.EnvelopeData;
        }

        private static BunchedCScanDataCollectionByContext GetUncorrectedEnvelopeData(OutputParameters multiContextCScanEnvelopeParameters)
        {
            MultiContextCScanEnvelopeData envelopeData = multiContextCScanEnvelopeParameters.Envelopes;
            return envelopeData.UncorrectedEnvelopeData;
        }

        private static BunchedCScanDataCollectionByContext GetSourceCScanData(OutputParameters multiContextCScanEnvelopeParameters)
        {
            return multiContextCScanEnvelopeParameters.Envelopes.SourceCScanData;
        }

        /// <summary>
        /// Resolves a context id to a data id through the output's converter, then performs the
        /// two-level lookup.
        /// </summary>
        private static ICScanValue GetCScanByContextId(ICScanValueCycleCollection cscans, uint contextId, uint userId, OutputParameters multiContextCScanEnvelopeParameters)
        {
            uint dataId = multiContextCScanEnvelopeParameters.ContextIdToDataIdConverter(contextId);
            return GetCScanByDataId(cscans, dataId, userId);
        }

        private static ICScanValue GetCScanByDataId(ICScanValueCycleCollection cscans, uint dataId, uint userId)
        {
            // Both levels are checked, so a missing data id or user id throws instead of returning
            // null. Callers therefore never test for null.
            if (!cscans.ContainsKey(dataId) || !cscans[dataId].ContainsKey(userId))
            {
                throw new InvalidOperationException($"Unable to find expected C-Scan");
            }
            return cscans[dataId][userId];
        }

        /// <summary>
        /// Six correction types map to Meter and Position. Any other value throws
        /// NotSupportedException, which then propagates out of the rebuild.
        /// </summary>
        private static void GetDataAndUnitType(UltrasoundPositionCorrectionType ultrasoundPositionCorrectionType, out UnitType unitType, out DataType dataType)
        {
            switch (ultrasoundPositionCorrectionType)
            {
                case UltrasoundPositionCorrectionType.None:
                    unitType = UnitType.Percent;
                    dataType = DataType.Amplitude;
                    break;
                case UltrasoundPositionCorrectionType.SoundPathTime:
                    unitType = UnitType.Second;
                    dataType = DataType.Position;
                    break;
                case UltrasoundPositionCorrectionType.HalfPathDistance:
                case UltrasoundPositionCorrectionType.AngleCorrectedDepth:
                case UltrasoundPositionCorrectionType.AngleCorrectedSurface:
                case UltrasoundPositionCorrectionType.VolumeDepth:
                case UltrasoundPositionCorrectionType.VolumeScan:
                case UltrasoundPositionCorrectionType.VolumeIndex:
                    unitType = UnitType.Meter;
                    dataType = DataType.Position;
                    break;
                default:
                    throw new NotSupportedException("Unsupported UltrasoundPositionCorrectionType");
            }
        }

        /// <summary>
        /// EnvelopDataId and RawDataId become the second-level user ids used for every C-scan
        /// lookup.
        /// </summary>
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            public Func<uint, uint> ContextIdToDataIdConverter;
            public MultiContextCScanEnvelopeConfiguration Configuration;
            public uint EnvelopDataId;
            public uint RawDataId;
            public int GroupDataID;
        }

        /// <summary>
        /// Mutable per-output state that is rebuilt whenever the configuration object changes and
        /// written to on every cycle.
        /// </summary>
        public sealed class OutputParameters : OutputParametersBase
        {
            public MultiContextCScanEnvelopeConfiguration Configuration;
            public MultiContextCScanEnvelopeData Envelopes;
            public Dictionary<ushort, VolumetryInfo> VolumetryInfos;
            /// <summary>
            /// Null until the first rebuild. It is compared by reference to decide whether to
            /// rebuild.
            /// </summary>
            public ConfigurationBase LastUpdatedConfiguration;
            public Func<uint, uint> ContextIdToDataIdConverter;
            public uint EnvelopeUserId;
            public uint RawDataUserId;
            public int GroupDataID;
        }

        /// <summary>
        /// Generator is a reference, so copies of this struct taken from the dictionary still
        /// update the same generator.
        /// </summary>
        public struct VolumetryInfo
        {
            /// <summary>
            /// An already converted data id, not a context id.
            /// </summary>
            public uint DataKey;
            public VolumetricPlateCScanGenerator Generator;
        }
    }
}
