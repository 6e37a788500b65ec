/*
 * Turns each cycle's per-context CScan readings into position-typed CScan collections for the
 * business cycle output. InitializeOutputParameters builds one OutputParameters per constructor
 * entry, and ProcessCycleData then runs ProcessSingleCScan for each of them every cycle. Each
 * OutputParameters keeps state across cycles: the last context id and configuration applied, its
 * CScan collection and, for phased array, one volumetric generator per data selection. When the
 * context or configuration changes, the collection and generators are rebuilt. Otherwise readings
 * are written into the existing collection, phased-array values through the generators and TFM
 * values through local geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using IUltrasoundData = Minoza.DataComponent.IUltrasoundData;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Volumetry;
using Minoza.DataComponent;
using Minoza.Model.Data;
using DataType = Minoza.Model.Data.DataType;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    /// <summary>
    /// SingleContextCScanOutput creates CScans for valid contexts of the BusinessCycleData.
    /// To fill the CScans it stores the specific ContextTrackers related to these CScans in order
    /// to detect if a context has a CScan reading for the current cycle.
    /// </summary>
    internal sealed class SingleContextCScanOutput : OutputBase
    {
        /// <summary>
        /// Holds one entry per constructor parameter set; InitializeOutputParameters fills it and
        /// ProcessCycleData walks it in order. It stays empty when single CScans are disabled.
        /// </summary>
        private readonly List<OutputParameters> _outputParameters = new List<OutputParameters>();

        #region Public Methods
        /// <summary>
        /// Input for one output: the data selections to produce, the context and row id converters,
        /// optional trackers, and the range of data-layer context ids this output may read from.
        /// </summary>
        public sealed class ConstructorParameters : OutputBase.ConstructorParametersBase
        {
            public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> Configurations;
            public IContextIdConverter ContextIdConverter;
            public IRowIdConverter RowIdConverter;
            public ContextTracker ContextTracker;
            public ContextTracker TfmColumnTracker;
            public Tuple<uint, uint> DataLayerValidIdRange;
            public int GroupDataID;
            public uint TfmColumnTrackingDestinationId;
        }

        /// <summary>
        /// Per-output state that persists between cycles. The LastUpdated fields and the CScan
        /// collection are replaced only when the data-layer context or the matched configuration
        /// changes.
        /// </summary>
        internal sealed class OutputParameters : OutputBase.OutputParametersBase
        {
            public ContextTracker ContextTracker;
            public ContextTracker TfmColumnTracker;
            public IReadOnlyDictionary<CScanDataIdentifier, DataSelection> DataSelections;
            public IDictionary<CScanDataIdentifier, VolumetricCScanDataGenerator> VolumetricCScanGenerators;
            public BunchedCScanDataCollectionByContext BunchedCScanDataCollectionByContext;
            public uint LastUpdatedContextId;
            public PhasedArrayConfiguration LastUpdatedConfiguration;
            public TotalFocusingMethodConfiguration LastUpdatedTotalFocusingMethodConfiguration;
            /// <summary>
            /// Overwritten each cycle by FindDestinationId with the context id chosen from that
            /// cycle's readings.
            /// </summary>
            public uint DataLayerContextId;
            public Tuple<uint, uint> DataLayerValidIdRange;
            public IContextIdConverter ContextIdConverter;
            public IRowIdConverter RowIdConverter;
            public int GroupDataId;
            public uint TfmColumnTrackingDestinationId;
        }
        #endregion Public Methods

        #region Internal methods
        /// <summary>
        /// Exposes the same list instance that processing uses, as a read-only view.
        /// </summary>
        internal IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();

            // Observers are registered even when single CScans are disabled. The loop below reads
            // each entry's configurations from ConfigurationObservers, so this call must come
            // first.
            AddConfigurationObservers(constructorParameters);

            // Clearing makes a repeated call replace the previous outputs instead of appending to
            // them.
            _outputParameters.Clear();

            // The developer setting is read only here, so a change takes effect at the next
            // initialization. When it is set, the list stays empty and ProcessCycleData does
            // nothing.
            if (DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableSingleCScan)
            {
                return;
            }

            foreach (var constructor in constructorParameters)
            {
                // Minimum-thickness readings are filtered out of DataSelections, so those
                // identifiers never get a collection element or a generator. The generator
                // dictionary starts empty and is filled when a phased-array configuration is first
                // applied.
                OutputParameters output = new OutputParameters
                {
                    ContextTracker = constructor.ContextTracker,
                    TfmColumnTracker = constructor.TfmColumnTracker,
                    DataSelections = MinimumThicknessReadingsFilter.FilterOutMinimumThicknessReadings(constructor.Configurations),
                    ContextIdConverter = constructor.ContextIdConverter,
                    RowIdConverter = constructor.RowIdConverter,
                    VolumetricCScanGenerators = new Dictionary<CScanDataIdentifier, VolumetricCScanDataGenerator>(),
                    PipelineConfigurations = ConfigurationObservers[constructor.ObservablePipelineConfiguration].Configurations,
                    DataLayerValidIdRange = constructor.DataLayerValidIdRange,
                    GroupDataId = constructor.GroupDataID,
                    TfmColumnTrackingDestinationId = constructor.TfmColumnTrackingDestinationId
                };
                _outputParameters.Add(output);
            }
        }

        /// <summary>
        /// Each output is processed independently against the same cycle data and may add one
        /// collection to outBusinessCycleData.CScans.
        /// </summary>
        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (var outputParameters in _outputParameters)
            {
                ProcessSingleCScan(outBusinessCycleData, cycleData, outputParameters);
            }
        }
        #endregion Internal methods

        #region Private method
        /// <summary>
        /// Skips the cycle when there are no readings, no key in the valid id range, no readings
        /// for that key, or no phased-array or TFM configuration for the configuration number that
        /// stopped acquisition. Otherwise it updates the trackers, rebuilds state if the context or
        /// configuration changed, writes the readings and adds the time-stamped collection to the
        /// output.
        /// </summary>
        private static void ProcessSingleCScan(BusinessCycleData outBusinessCycleData, ICycleData cycleData, OutputParameters outputParameters)
        {
            var cscanDatasByContext = cycleData.CScanValues;
            if (cscanDatasByContext.Count == 0)
            {
                return;
            }

            // FindDestinationId writes the chosen context id straight into DataLayerContextId, and
            // every later step in this method reads it from there.
            if (!FindDestinationId(outputParameters.DataLayerValidIdRange, cscanDatasByContext.Keys, out outputParameters.DataLayerContextId))
            {
                return;
            }

            var cscanDatas = cscanDatasByContext[outputParameters.DataLayerContextId];
            if (cscanDatas == null)
            {
                DiagnosticSingleton.Instance.Logger.LogWarning(
                        $"{nameof(BusinessCycleOutputs)}: Couldn't get CScan Data with context Id: {outputParameters.DataLayerContextId}",
                        nameof(ProcessSingleCScan));
                return;
            }

            // Both lookups fetch the configuration stored for the number that stopped acquisition
            // and cast it to the phased-array or TFM type. When neither cast succeeds, the cycle
            // produces no CScan.
            var phasedArrayConfiguration = GetSingleContextCScanMatchingPhasedArrayConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);
            var totalFocusingMethodConfiguration = GetSingleContextCScanMatchingTotalFocusingMethodConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);
            if (phasedArrayConfiguration == null && totalFocusingMethodConfiguration == null)
            {
                return;
            }

            // Tells the optional context tracker which context produced readings this cycle;
            // nothing happens when no tracker was supplied.
            outputParameters.ContextTracker?.ProcessCycle(outputParameters.DataLayerContextId);

            if (outputParameters.TfmColumnTracker != null)
            {
                // The column id is the value of the reading stored under
                // TfmColumnTrackingDestinationId in the chosen context, cast to uint.
                uint columnId = (uint)cscanDatasByContext[outputParameters.DataLayerContextId][outputParameters.TfmColumnTrackingDestinationId].Value;
                outputParameters.TfmColumnTracker.ProcessCycle(columnId);
            }

            // A rebuild happens only when the context id or the configuration object changes,
            // compared by reference, so cycles that share both keep the same generators and
            // collection. Phased array is checked before TFM.
            if (phasedArrayConfiguration != null &&
                (outputParameters.LastUpdatedContextId != outputParameters.DataLayerContextId ||
                    outputParameters.LastUpdatedConfiguration != phasedArrayConfiguration))
            {
                UpdateSingleContextCScanConfiguration(phasedArrayConfiguration, cycleData, outputParameters);
                outputParameters.LastUpdatedContextId = outputParameters.DataLayerContextId;
                outputParameters.LastUpdatedConfiguration = phasedArrayConfiguration;
            }
            else if (totalFocusingMethodConfiguration != null &&
                     (outputParameters.LastUpdatedContextId != outputParameters.DataLayerContextId ||
                      outputParameters.LastUpdatedTotalFocusingMethodConfiguration != totalFocusingMethodConfiguration))
            {
                // The TFM rebuild creates a fresh collection but no generators, because TFM values
                // are computed in ProcessTfmReadings.
                UpdateSingleContextCScanTotalFocusingMethodConfiguration(cycleData, outputParameters);
                outputParameters.LastUpdatedContextId = outputParameters.DataLayerContextId;
                outputParameters.LastUpdatedTotalFocusingMethodConfiguration = totalFocusingMethodConfiguration;
            }

            // Each of these calls returns at once when its configuration is null, so only the
            // matched technology writes values.
            ProcessPhasedArrayReadings(outputParameters, phasedArrayConfiguration, cscanDatas);
            ProcessTfmReadings(outputParameters, cscanDatas, totalFocusingMethodConfiguration);

            // The collection stored in outputParameters is stamped and added on every processed
            // cycle, including cycles that did not rebuild it.
            outputParameters.BunchedCScanDataCollectionByContext.StampTimes();
            outBusinessCycleData.CScans.Add(outputParameters.BunchedCScanDataCollectionByContext);
        }

        private static void ProcessPhasedArrayReadings(OutputParameters outputParameters, PhasedArrayConfiguration phasedArrayConfiguration, ICScanValueCollection cscanDatas)
        {
            if (phasedArrayConfiguration == null)
            {
                return;
            }


            foreach (var key in outputParameters.DataSelections.Keys)
            {
                // Every DataSelections key needs a generator here, and
                // UpdateSingleContextCScanConfiguration creates one per key whenever a
                // phased-array configuration is applied. The generator converts the raw reading
                // into that key's collection element.
                outputParameters.VolumetricCScanGenerators[key].UpdateData(cscanDatas[key.ToUint()], outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(key));
                // For amplitude readings with absolute gate polarity, the generator's value is
                // replaced by the absolute value of the raw reading; for example, -42 becomes 42.
                if (outputParameters.DataSelections[key].IsAmplitude && outputParameters.DataSelections[key].GateSignalPolarity == GateSignalPolarity.Absolute)
                {
                    // Negative amplitudes for unset polarity
                    outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(key).Value = Math.Abs(cscanDatas[key.ToUint()].Value);
                }
            }
        }

        private static void ProcessTfmReadings(OutputParameters outputParameters, ICScanValueCollection cscanDatas, TotalFocusingMethodConfiguration totalFocusingMethodConfiguration)
        {
            if (totalFocusingMethodConfiguration == null)
            {
                return;
            }

            // Keys with no reading in this cycle keep the element value left from an earlier
            // cycle.
            foreach (var key in outputParameters.DataSelections.Keys)
            {
                var cscanData = outputParameters.BunchedCScanDataCollectionByContext.GetConcreteElement(key);
                uint encodedCScanDataId = key.ToUint();

                if (cscanDatas.ContainsKey(encodedCScanDataId))
                {
                    var cscanValue = cscanDatas[key.ToUint()];
                    // Amplitude values are copied as read. Index and depth readings hold a context
                    // id or a row id, which are turned into positions. Any other non-amplitude
                    // correction type throws.
                    if (outputParameters.DataSelections[key].IsAmplitude)
                    {
                        cscanData.Value = cscanValue.Value;
                        cscanData.IsSaturated = cscanValue.Status.IsSaturated;
                        cscanData.IsDetected = cscanValue.Status.IsDetected;
                        cscanData.IsNoData = cscanValue.Status.IsNoData;
                    }
                    else if (outputParameters.DataSelections[key].CorrectionType == UltrasoundPositionCorrectionType.VolumeIndex)
                    {
                        // The value is computed here; the saturation, detection and no-data
                        // flags are copied from the reading.
                        cscanData.Value = ComputeIPercentMax(outputParameters, totalFocusingMethodConfiguration, cscanDatas, key);
                        cscanData.IsSaturated = cscanValue.Status.IsSaturated;
                        cscanData.IsDetected = cscanValue.Status.IsDetected;
                        cscanData.IsNoData = cscanValue.Status.IsNoData;
                    }
                    else if (outputParameters.DataSelections[key].CorrectionType == UltrasoundPositionCorrectionType.VolumeDepth)
                    {
                        cscanData.Value = ComputeDPercentMax(outputParameters, totalFocusingMethodConfiguration, cscanDatas, key);
                        cscanData.IsSaturated = cscanValue.Status.IsSaturated;
                        cscanData.IsDetected = cscanValue.Status.IsDetected;
                        cscanData.IsNoData = cscanValue.Status.IsNoData;
                    }
                    else
                    {
                        throw new NotSupportedException("This type of reading does not exist in TFM.");
                    }
                }
            }
        }

        /// <summary>
        /// The reading's value is a data-component context id, converted to a virtual context whose
        /// two stored points define a line in the Y-Z plane. For a non-axial-pipe specimen, or a
        /// line with no positive Z extent, the result is the first point's Y.
        /// </summary>
        private static float ComputeIPercentMax(OutputParameters outputParameters, TotalFocusingMethodConfiguration config, ICScanValueCollection cscanDatas, CScanDataIdentifier key)
        {
            uint virtualPhasedArrayContextId = outputParameters.ContextIdConverter.FromDataComponent((uint)cscanDatas[key.ToUint()].Value).ContextId;
            double Yfirst = config.ContextPositions[virtualPhasedArrayContextId].FirstPoint.Y;
            double Zfirst = config.ContextPositions[virtualPhasedArrayContextId].FirstPoint.Z;
            double Ylast = config.ContextPositions[virtualPhasedArrayContextId].SecondPoint.Y;
            double Zlast = config.ContextPositions[virtualPhasedArrayContextId].SecondPoint.Z;

            double theta = Yfirst;

            if (config.Specimen.IsAxialPipe() && Zlast - Zfirst > double.Epsilon)
            {
                var dout = config.Specimen.Pipe.OuterRadius.ValueIn(UnitType.Millimeter);
                // Takes the angle of the line from the Z axis, scales it by the outer radius in
                // millimetres and negates it. For example, points (0,0) and (5,5) on a 100 mm
                // radius give -atan(1)*100, about -78.5.
                theta = -Math.Atan((Ylast - Yfirst) / (Zlast - Zfirst)) * dout;
            }

            return (float)theta;
        }

        /// <summary>
        /// Converts a row id reading into a depth position. On axial pipes it uses the virtual
        /// column chosen by the VolumeIndex reading; on other specimens it uses the Z span of the
        /// first context.
        /// </summary>
        private static float ComputeDPercentMax(OutputParameters outputParameters, TotalFocusingMethodConfiguration config, ICScanValueCollection cscanDatas, CScanDataIdentifier key)
        {
            if (config.Specimen.IsAxialPipe())
            {
                var rowId = outputParameters.RowIdConverter.FromDataComponent((uint)cscanDatas[key.ToUint()].Value);
                uint virtualColumnId = 0;

                // The last VolumeIndex selection in enumeration order decides the column; if there
                // is none, column 0 is used.
                foreach (var currentKey in outputParameters.DataSelections.Keys)
                {
                    if (outputParameters.DataSelections[currentKey].CorrectionType == UltrasoundPositionCorrectionType.VolumeIndex)
                    {
                        var context = outputParameters.ContextIdConverter.FromDataComponent((uint)cscanDatas[currentKey.ToUint()].Value);
                        virtualColumnId = context.ContextId;
                    }
                }

                var outerRadius = config.Specimen.Pipe.OuterRadius.ValueIn(UnitType.Millimeter);

                var virtualColumnFirstPointY = config.ContextPositions[virtualColumnId].FirstPoint.Y;
                var virtualColumnFirstPointZ = config.ContextPositions[virtualColumnId].FirstPoint.Z;
                var virtualColumnLastPointY = config.ContextPositions[virtualColumnId].SecondPoint.Y;
                var virtualColumnLastPointZ = config.ContextPositions[virtualColumnId].SecondPoint.Z;

                var geometryRotationAngle = 0.0;   // We assume the whole geometry is set up in zero degree rotation on the pipe.

                // This is the distance in the Y-Z plane from the point (0, outer radius) to the
                // column's first point. Subtracting it from the outer radius gives that point's
                // offset from the outer skin.
                var virtualColumnPositionOnOuterSkin = Math.Sqrt(
                    (geometryRotationAngle - virtualColumnFirstPointY) * (geometryRotationAngle - virtualColumnFirstPointY) +
                    (outerRadius - virtualColumnFirstPointZ) * (outerRadius - virtualColumnFirstPointZ));

                var rowOffsetFromOuterSkin = outerRadius - virtualColumnPositionOnOuterSkin;

                // Rows are spaced evenly over the column's Z span, with PositionCountPerContext
                // positions counting both ends.
                var rowShiftAmount = (virtualColumnLastPointZ - virtualColumnFirstPointZ) / (config.PositionCountPerContext - 1);

                var rowShift = rowId.RowId * rowShiftAmount;

                var rowPositionProjectionYOnVirtualColumn = virtualColumnFirstPointY;
                var rowPositionProjectionZOnVirtualColumn = virtualColumnFirstPointZ + rowShift;

                // When the column has a positive Z extent, Y is interpolated in proportion to the
                // Z shift; otherwise Y stays at the first point.
                if (virtualColumnLastPointZ - virtualColumnFirstPointZ > double.Epsilon)
                {
                    rowPositionProjectionYOnVirtualColumn = virtualColumnFirstPointY + (rowShift / (virtualColumnLastPointZ - virtualColumnFirstPointZ) * (virtualColumnLastPointY - virtualColumnFirstPointY));
                }

                var rowPositionProjectionPositionOnOuterSkin = Math.Sqrt(
                    (rowPositionProjectionYOnVirtualColumn - virtualColumnFirstPointY) * (rowPositionProjectionYOnVirtualColumn - virtualColumnFirstPointY) +
                    (rowPositionProjectionZOnVirtualColumn - virtualColumnFirstPointZ) * (rowPositionProjectionZOnVirtualColumn - virtualColumnFirstPointZ));

                // Worked example: outer radius 100, column from (0,10) to (0,50), 5 positions, row
                // 3. The skin distance is 90, so the offset is 10; the shift is 40/4*3 = 30, the
                // projected distance is 30, and the result is 40.
                return (float)(rowOffsetFromOuterSkin + rowPositionProjectionPositionOnOuterSkin);
            }
            else
            {
                var rowId = outputParameters.RowIdConverter.FromDataComponent((uint)cscanDatas[key.ToUint()].Value);
                var rowsFirstPointZ = config.ContextPositions.First().Value.FirstPoint.Z;
                var rowsLastPointZ = config.ContextPositions.First().Value.SecondPoint.Z;
                var rowShift = (rowsLastPointZ - rowsFirstPointZ) / (config.PositionCountPerContext - 1);
                // For example, Z from 10 to 40 with 4 positions gives a row shift of 10, so row 2
                // maps to 30.
                var theta = rowsFirstPointZ + rowId.RowId * rowShift;
                return (float)theta;
            }
        }

        /// <summary>
        /// Returns the last applied configuration when the stored one is the same object and the
        /// current collection was built for the same configuration number. Otherwise it returns the
        /// stored configuration cast to phased array, or null when none is stored or it is another
        /// type.
        /// </summary>
        private static PhasedArrayConfiguration GetSingleContextCScanMatchingPhasedArrayConfiguration(ulong configurationNumber,
            OutputParameters outputParameters)
        {
            ConfigurationBase foundConfiguration;
            if (!outputParameters.PipelineConfigurations.TryGet(configurationNumber, out foundConfiguration))
            {
                return null;
            }

            if (SingleContextCScanConfigurationIsSameAsLast(configurationNumber, outputParameters, foundConfiguration))
            {
                return outputParameters.LastUpdatedConfiguration;
            }

            return foundConfiguration as PhasedArrayConfiguration;
        }

        /// <summary>
        /// True only when a configuration was already applied, a collection exists, that collection
        /// carries this configuration number, and the stored configuration is the same object.
        /// </summary>
        private static bool SingleContextCScanConfigurationIsSameAsLast(ulong configurationNumber, OutputParameters outputParameters, ConfigurationBase foundConfiguration)
        {
            return outputParameters.LastUpdatedConfiguration != null &&
                   outputParameters.BunchedCScanDataCollectionByContext != null &&
                   outputParameters.BunchedCScanDataCollectionByContext.ConfigurationNumber == configurationNumber &&
                   foundConfiguration == outputParameters.LastUpdatedConfiguration;
        }

        /// <summary>
        /// Returns null when no configuration is stored for the number or when it is not a TFM
        /// configuration.
        /// </summary>
        private static TotalFocusingMethodConfiguration GetSingleContextCScanMatchingTotalFocusingMethodConfiguration(ulong configurationNumber, OutputParameters outputParameters)
        {
            ConfigurationBase foundConfiguration;
            if (!outputParameters.PipelineConfigurations.TryGet(configurationNumber, out foundConfiguration))
            {
                return null;
            }

            return foundConfiguration as TotalFocusingMethodConfiguration;
        }

        /// <summary>
        /// Rebuilds the collection with one element per data selection, then creates one volumetric
        /// generator per selection from the current context's beam. Axial-pipe specimens get a pipe
        /// generator; all others, including a null specimen, get a plate generator.
        /// </summary>
        private static void UpdateSingleContextCScanConfiguration(PhasedArrayConfiguration configuration, IUltrasoundData cycleData, OutputParameters outputParameters)
        {
            // The data-layer context id is converted to the beam id that indexes the beam list.
            uint beamId = outputParameters.ContextIdConverter.FromDataComponent(outputParameters.DataLayerContextId).ContextId;
            BeamConfiguration beamConfiguration = configuration.PositionsConfiguration.Beams[beamId];

            outputParameters.VolumetricCScanGenerators.Clear();
            outputParameters.BunchedCScanDataCollectionByContext = new BunchedCScanDataCollectionByContext(cycleData, UnitType.Millimeter, DataType.Position, outputParameters.GroupDataId);

            foreach (var key in outputParameters.DataSelections.Keys)
            {
                outputParameters.BunchedCScanDataCollectionByContext.Add(key);
            }

            // Shared memory is updated after all keys are added, so it covers the full element
            // set.
            outputParameters.BunchedCScanDataCollectionByContext.UpdateSharedMemory();

            foreach (var scanDataconfiguration in outputParameters.DataSelections)
            {
                var identifier = scanDataconfiguration.Key;
                var scanData = scanDataconfiguration.Value;
                // Span and water-position readings use no gate delay; all others use the beam
                // delay plus the wedge delay.
                double gateDelay = scanData.IsCScanSpan || scanData.IsGateWaterPosition
                    ? 0
                    : beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;
                // Water-position readings use 1480 for both the wedge and the specimen velocity,
                // so they do not depend on the configured velocities.
                var velocities = scanData.IsGateWaterPosition
                    ? new Velocities { Wedge = 1480, Specimen = 1480 }
                    : configuration.PositionsConfiguration.Velocities;

                if (configuration.Specimen != null && configuration.Specimen.IsAxialPipe())
                {
                    outputParameters.VolumetricCScanGenerators[identifier] = new VolumetricPipeCScanGenerator(
                        beamConfiguration.Legs, configuration.Specimen, velocities, gateDelay,
                        configuration.PositionsConfiguration.WedgeFrontFaceOffset, scanData.IsDistanceBetweenProbeFrontFaceAndGatePosition,
                        (float)beamConfiguration.Angles.Skew,
                        beamConfiguration.Angles.Refracted, scanData.CorrectionType);
                }
                else //isAxial plate
                {
                    outputParameters.VolumetricCScanGenerators[identifier] =
                        new VolumetricPlateCScanGenerator(beamConfiguration.Angles.Refracted,
                            beamConfiguration.Angles.Skew, beamConfiguration.Legs, velocities, gateDelay,
                            configuration.PositionsConfiguration.WedgeFrontFaceOffset, scanData.IsDistanceBetweenProbeFrontFaceAndGatePosition,
                            scanData.CorrectionType);
                }
            }
        }

        /// <summary>
        /// Performs the same collection rebuild as the phased-array path but creates no generators,
        /// because TFM values are computed directly in ProcessTfmReadings.
        /// </summary>
        private static void UpdateSingleContextCScanTotalFocusingMethodConfiguration(IUltrasoundData cycleData, OutputParameters outputParameters)
        {
            outputParameters.VolumetricCScanGenerators.Clear();
            outputParameters.BunchedCScanDataCollectionByContext = new BunchedCScanDataCollectionByContext(cycleData, UnitType.Millimeter, DataType.Position, outputParameters.GroupDataId);

            foreach (var key in outputParameters.DataSelections.Keys)
            {
                outputParameters.BunchedCScanDataCollectionByContext.Add(key);
            }
            outputParameters.BunchedCScanDataCollectionByContext.UpdateSharedMemory();
        }
        #endregion Private methods
    }
}
