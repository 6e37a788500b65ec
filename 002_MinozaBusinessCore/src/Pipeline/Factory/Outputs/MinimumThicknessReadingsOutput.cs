/*
 * Turns the C-scan values of each acquisition cycle into position C-scans in meters, one set per
 * configured group. InitializeOutputParameters builds one OutputParameters per constructor entry,
 * and ProcessCycleData feeds every cycle through each of them. For each cycle, ProcessSingleCScan
 * checks that the needed values are present and starts a fresh bunched collection. It then looks
 * up the phased-array configuration and builds a volumetric generator for each data selection from
 * the beam that the cycle reports. A second pass fills the positions: through the generator for
 * depth readings, or by axis conversion for scan and index readings. The filled collection is then
 * added to the outgoing cycle data.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Data;
using IUltrasoundData = Minoza.DataComponent.IUltrasoundData;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Helpers.CoreDataHelpers;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Volumetry;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;
using Minoza.Model.Data;
using DataType = Minoza.Model.Data.DataType;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    internal sealed class MinimumThicknessReadingsOutput : OutputBase
    {
        /// <summary>
        /// Input for one group; InitializeOutputParameters turns each entry into one
        /// OutputParameters.
        /// </summary>
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            /// <summary>
            /// Every key here must appear in the cycle's C-scan values under
            /// OutputIndices.ContextDestinationId, or the whole cycle is skipped for this group.
            /// </summary>
            public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations;
            public MinimumThicknessOutputIndices OutputIndices;
            public int GroupDataID;
            public IDataAreaWithPlayback GlobalDataArea;
            public IDataArea GroupDataArea;
        }

        /// <summary>
        /// Working state for one group; the bunched collection is replaced and the generators are
        /// rebuilt on every cycle that passes the presence checks.
        /// </summary>
        public sealed class OutputParameters : OutputParametersBase
        {
            public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> DataSelections;
            /// <summary>
            /// Filled by ApplyUltrasoundPositionCorrection in the first loop of ProcessSingleCScan
            /// and read by the VolumeDepth branch of the second loop.
            /// </summary>
            public IDictionary<CScanDataIdentifier, VolumetricCScanDataGenerator> VolumetricCScanGenerators;
            public BunchedCScanDataCollectionByContext BunchedCScanDataCollectionByContext;
            /// <summary>
            /// Written only at the end of a fully processed cycle and compared by reference in
            /// ConfigurationIsSameAsLast.
            /// </summary>
            public PhasedArrayConfiguration LastUpdatedConfiguration;
            public MinimumThicknessOutputIndices OutputIndices;
            public int GroupDataID;
            public IDataAreaWithPlayback GlobalDataArea;
            public IDataArea GroupDataArea;
        }

        /// <summary>
        /// Rebuilt by InitializeOutputParameters; left empty when single C-scan is disabled, so
        /// ProcessCycleData then does nothing.
        /// </summary>
        private readonly List<OutputParameters> _outputParameters = new List<OutputParameters>();

        /// <summary>
        /// Target unit stays meter; SourceUnit is reassigned before each conversion because the
        /// scan and index axes can use different units.
        /// </summary>
        private readonly UnitConverter<double> _axisUnitToMeterConverter = new UnitConverter<double>(UnitType.Meter, UnitType.Meter);

        /// <summary>
        /// Exposes the live list, so entries added by a later InitializeOutputParameters call show
        /// through it.
        /// </summary>
        public IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();

            // Runs before the loop below, which reads ConfigurationObservers for each parameter's
            // ObservablePipelineConfiguration.
            AddConfigurationObservers(constructorParameters);

            _outputParameters.Clear();

            // The list has already been cleared, so a disabled setting leaves no groups to process
            // rather than stale ones.
            var singleCScanDisabled = DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableSingleCScan;
            if (singleCScanDisabled)
            {
                return;
            }

            foreach (var parameters in constructorParameters)
            {
                var outputParameters = new OutputParameters
                {
                    DataSelections = parameters.Configurations,
                    VolumetricCScanGenerators = new Dictionary<CScanDataIdentifier, VolumetricCScanDataGenerator>(),
                    PipelineConfigurations = ConfigurationObservers[parameters.ObservablePipelineConfiguration].Configurations,

                    OutputIndices = parameters.OutputIndices,
                    GroupDataID = parameters.GroupDataID,
                    GlobalDataArea = parameters.GlobalDataArea,
                    GroupDataArea = parameters.GroupDataArea
                };

                _outputParameters.Add(outputParameters);
            }
        }

        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (var outputParameters in _outputParameters)
            {
                ProcessSingleCScan(outBusinessCycleData, cycleData, outputParameters);
            }
        }

        /// <summary>
        /// Exits early, emitting nothing for this group, when the cycle has no C-scan values, lacks
        /// the context destination, or lacks any selected key. It also exits when the configuration
        /// number maps to no phased-array configuration.
        /// </summary>
        private void ProcessSingleCScan(BusinessCycleData outBusinessCycleData, ICycleData cycleData, OutputParameters outputParameters)
        {
            var cscanValues = cycleData.CScanValues;
            if (cscanValues.Count == 0)
            {
                return;
            }

            var outputIndices = outputParameters.OutputIndices;
            if (!cscanValues.ContainsKey(outputIndices.ContextDestinationId))
            {
                return;
            }

            var cscanValuesByContext = cscanValues[outputIndices.ContextDestinationId];
            if (!IsDataSelectionKeysInCScanValueCollection(outputParameters.DataSelections.Keys, cscanValuesByContext))
            {
                return;
            }

            // Runs before the configuration lookup, so a cycle skipped for an unknown
            // configuration has still replaced the collection and cleared the generators.
            InitializeOutputCScanData(cycleData, outputParameters);
            // The configuration in force when acquisition stopped decides the beams and specimen
            // used for correction.
            var configuration = GetMatchingConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);
            if (configuration == null)
            {
                return;
            }

            foreach (var readingConfig in outputParameters.DataSelections)
            {
                var key = readingConfig.Key;
                // Zone selections take their beam from the TminZ entry and other selections from
                // the Tmin entry, both read from the minimum context below.
                var beamId = readingConfig.Value.IsZone
                    ? outputIndices.TminZId
                    : outputIndices.TminId;
                // The stored value is a beam index into PositionsConfiguration.Beams, read from a
                // different context than the reading values.
                var beamIdentifier =
                    (uint)cscanValues[outputIndices.MinimumContextDestinationId][beamId].Value;

                UpdateOutputCScanData(outputParameters, key);
                // Must run for every key before the second loop, whose VolumeDepth branch indexes
                // VolumetricCScanGenerators by the same key.
                ApplyUltrasoundPositionCorrection(configuration, outputParameters, key, beamIdentifier);
            }

            // update the position of the points in the cscan
            foreach (var readingConfig in outputParameters.DataSelections)
            {
                var key = readingConfig.Key;
                var correctionType = readingConfig.Value.CorrectionType;
                switch (correctionType)
                {
                    // Depth readings go through the generator built for this key, which writes the
                    // result into the key's element of the collection.
                    case UltrasoundPositionCorrectionType.VolumeDepth:
                        {
                            outputParameters.VolumetricCScanGenerators[key].UpdateData(
                                cscanValuesByContext[key.ToUint()],
                                outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(key));
                            break;
                        }

                    case UltrasoundPositionCorrectionType.VolumeScan:
                    case UltrasoundPositionCorrectionType.VolumeIndex:
                        {
                            // Scan and index readings carry a discrete position on the global
                            // data-area axis, converted to meters below.
                            var inputDiscretePosition = (int)cscanValuesByContext[key.ToUint()].Value;
                            ComputeOutputScanIndexPosition(key, outputParameters, inputDiscretePosition, correctionType);
                            var cscanDataByUi = outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(key);
                            // The status is copied even when ComputeOutputScanIndexPosition
                            // rejected the position and left the value unset.
                            cscanDataByUi.Status = cscanValuesByContext[key.ToUint()].Status.ToBusinessStatus();
                            break;
                        }
                }
            }

            outputParameters.LastUpdatedConfiguration = configuration;
            outputParameters.BunchedCScanDataCollectionByContext.StampTimes();
            outBusinessCycleData.CScans.Add(outputParameters.BunchedCScanDataCollectionByContext);
        }

        private void ComputeOutputScanIndexPosition(CScanDataIdentifier readingKey, OutputParameters outputParameters, int inputDiscretePosition, UltrasoundPositionCorrectionType correctionType)
        {
            // VolumeScan uses the scan axis; VolumeIndex, the only other case routed here, uses
            // the index axis.
            var dataAreaAxis = correctionType == UltrasoundPositionCorrectionType.VolumeScan
            ? outputParameters.GlobalDataArea.ScanAxis
            : outputParameters.GlobalDataArea.IndexAxis;

            var outCScanData = outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(readingKey);

            var positionInAxisUnit = dataAreaAxis.ToDouble(inputDiscretePosition);
            // Out-of-range positions leave outCScanData.Value untouched rather than clamping it.
            if (!IsPositionValid(positionInAxisUnit, dataAreaAxis))
            {
                return;
            }

            // Reading value is to be translated according to data area begin start as it might be different from acquired data
            var dataAreaStartDifference = GetDataAreasStartDifference(outputParameters, correctionType);
            // For example, a group scan start of 25 and a global scan start of 10 shift a position
            // of 40 to 55, all in the axis unit.
            positionInAxisUnit += dataAreaStartDifference;

            _axisUnitToMeterConverter.SourceUnit = dataAreaAxis.Unit;
            // Conversion happens after the shift, so both the start difference and the position
            // must be in the axis unit.
            outCScanData.Value = (float)_axisUnitToMeterConverter.Convert(positionInAxisUnit);
        }

        /// <summary>
        /// Bounds are inclusive on both ends and are checked against the global axis before the
        /// group shift is applied.
        /// </summary>
        private static bool IsPositionValid(double positionInAxisUnit, IReadOnlyAxis dataAreaAxis)
        {
            // The converted value may be out of data zone, and should not be trusted
            return (positionInAxisUnit >= dataAreaAxis.Start && positionInAxisUnit <= dataAreaAxis.End);
        }

        /// <summary>
        /// Result is group start minus global start on the matching axis; it is negative when the
        /// group area begins earlier.
        /// </summary>
        private static double GetDataAreasStartDifference(OutputParameters outputParameters, UltrasoundPositionCorrectionType correctionType)
        {
            return correctionType == UltrasoundPositionCorrectionType.VolumeScan
                ? outputParameters.GroupDataArea.ScanStart.Value - outputParameters.GlobalDataArea.ScanStart.Value
                : outputParameters.GroupDataArea.IndexStart.Value - outputParameters.GlobalDataArea.IndexStart.Value;
        }

        private static void InitializeOutputCScanData(IUltrasoundData cycleData, OutputParameters outputParameters)
        {
            // A new collection per cycle, built from the cycle's own data and tagged with this
            // group's ID.
            outputParameters.BunchedCScanDataCollectionByContext = new BunchedCScanDataCollectionByContext(cycleData, UnitType.Meter, DataType.Position, outputParameters.GroupDataID);
            // Clear cache since it is possible that an old replay was made with different configs
            outputParameters.VolumetricCScanGenerators.Clear();
        }

        private static bool IsDataSelectionKeysInCScanValueCollection(IEnumerable<CScanDataIdentifier> dataSelectionKeys, ICScanValueCollection cscanValues)
        {
            // An empty key set passes, since All returns true on an empty sequence.
            return dataSelectionKeys.All(key => cscanValues.ContainsKey(key.ToUint()));
        }

        private static PhasedArrayConfiguration GetMatchingConfiguration(ulong configurationNumber, OutputParameters outputParameters)
        {
            // Returns null when the configuration number is unknown.
            // ProcessSingleCScan skips the cycle when no phased-array configuration is found.
            if (!outputParameters.PipelineConfigurations.TryGet(configurationNumber, out ConfigurationBase foundConfiguration))
            {
                return null;
            }

            // Reuses the stored configuration when the same object was used last time for the same
            // configuration number.
            if (ConfigurationIsSameAsLast(configurationNumber, outputParameters, foundConfiguration))
            {
                return outputParameters.LastUpdatedConfiguration;
            }

            // A configuration of any other type becomes null here, which also skips the cycle.
            return foundConfiguration as PhasedArrayConfiguration;
        }

        private static bool ConfigurationIsSameAsLast(ulong configurationNumber, OutputParameters outputParameters,
            ConfigurationBase foundConfiguration)
        {
            // Checks run in order, so the collection's ConfigurationNumber is read only when both
            // references are non-null.
            return outputParameters.LastUpdatedConfiguration != null
                && outputParameters.BunchedCScanDataCollectionByContext != null
                && outputParameters.BunchedCScanDataCollectionByContext.ConfigurationNumber == configurationNumber
                && ReferenceEquals(foundConfiguration, outputParameters.LastUpdatedConfiguration);
        }

        private static void UpdateOutputCScanData(
            OutputParameters outputParameters,
            CScanDataIdentifier readingKey)
        {
            // Registers the reading key in the collection before the generator and position steps
            // address it with GetConcreteElement.
            outputParameters.BunchedCScanDataCollectionByContext.Add(readingKey);
            outputParameters.BunchedCScanDataCollectionByContext.UpdateSharedMemory();
        }

        private static void ApplyUltrasoundPositionCorrection(
            PhasedArrayConfiguration configuration,
            OutputParameters outputParameters,
            CScanDataIdentifier readingKey,
            uint beamId)
        {
            var selection = outputParameters.DataSelections[readingKey];

            var beam = configuration.PositionsConfiguration.Beams[beamId];
            // Span selections use no sound-path offset; other selections use the beam delay plus
            // the wedge delay.
            var soundPathOffset = selection.IsCScanSpan
                ? 0
                : beam.Delay + configuration.PositionsConfiguration.WedgeDelay;
            var velocities = configuration.PositionsConfiguration.Velocities;
            var skewAngle = beam.Angles.Skew;
            var refractedAngle = beam.Angles.Refracted;
            var specimen = configuration.Specimen;
            // A missing specimen, or one that is not an axial pipe, falls through to the plate
            // generator.
            if (specimen != null && specimen.IsAxialPipe())
            {
                outputParameters.VolumetricCScanGenerators[readingKey] = new VolumetricPipeCScanGenerator(
                    beam.Legs,
                    specimen,
                    velocities,
                    soundPathOffset,
                    configuration.PositionsConfiguration.WedgeFrontFaceOffset,
                    selection.IsDistanceBetweenProbeFrontFaceAndGatePosition,
                    (float)skewAngle,
                    refractedAngle,
                    selection.CorrectionType);
            }
            else
            {
                // Overwrites any generator already stored for this key, so each cycle's beam and
                // configuration take effect.
                outputParameters.VolumetricCScanGenerators[readingKey] = new VolumetricPlateCScanGenerator(
                    refractedAngle,
                    skewAngle,
                    beam.Legs,
                    velocities,
                    soundPathOffset,
                    configuration.PositionsConfiguration.WedgeFrontFaceOffset,
                    selection.IsDistanceBetweenProbeFrontFaceAndGatePosition,
                    selection.CorrectionType);
            }
        }
    }
}
