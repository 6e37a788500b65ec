/*
 * Turns each cycle's C-scan gate data into gate synchronization results on a BusinessCycleData.
 * InitializeOutputParameters builds one OutputParameters entry per constructor parameter set. It
 * copies that set's inputs, attaches the configurations held by the configuration observers, and
 * builds a first GateWindow list from the gate ids. ProcessCycleData then runs each entry in turn.
 * It chooses the data-layer context id and finds the phased-array configuration for the cycle.
 * When the context, the configuration or the gate ids change, it rebuilds the gate windows and the
 * volumetric generator. It then fills the windows and crossing positions and copies them out. Each
 * entry's cached state carries over from one cycle to the next.
 */
namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    using BaseUtil.Net.Extensions;
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.Pipeline.Configuration;
    using Minoza.BusinessCore.Volumetry;
    using Minoza.DataComponent;
    using Minoza.Model.UltrasoundTechnology;
    using System;
    using System.Collections.Generic;

    internal sealed class GateSynchronizationOutput : OutputBase
    {
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            public IThreadSafeGateWindowList ThreadSafeGateWindowList;

            public UltrasoundPositionCorrectionType CorrectionType;

            public IContextIdConverter ContextIdConverter;

            public Tuple<uint, uint> DataLayerValidIdRange;

            public int GroupDataId;
        }

        /// <summary>
        /// Per-entry state, cleared and refilled by InitializeOutputParameters and exposed through
        /// GetOutputParameters as the base type.
        /// </summary>
        private readonly List<OutputParameters> _outputParameters = new List<OutputParameters>();

        /// <summary>
        /// Per-entry working state: the copied inputs plus values that persist between cycles, such
        /// as the chosen context id, the current generator, and the context id and configuration
        /// that generator was built for.
        /// </summary>
        private sealed class OutputParameters : OutputParametersBase
        {
            public IThreadSafeGateWindowList ThreadSafeGateWindowList;

            public UltrasoundPositionCorrectionType CorrectionType;

            public IContextIdConverter ContextIdConverter;

            public Tuple<uint, uint> DataLayerValidIdRange;

            public int GroupDataId;

            /// <summary>
            /// Written through the out argument of FindDestinationId on every cycle that has C-scan
            /// points, then compared with LastUpdatedContextId to detect a change of context.
            /// </summary>
            public uint DataLayerContextId;

            public List<GateWindow> GateWindows;

            /// <summary>
            /// Starts empty and is filled through ref by the gate window list, both at
            /// initialization and on each cycle's change check.
            /// </summary>
            public List<ushort> GateIds = new List<ushort>();

            public float AbsoluteICrossingPosition;

            public float AbsoluteICrossingPositionInSeconds;

            public float AbsoluteAscanStartInSeconds;

            public float AbsoluteAscanRangeInSeconds;

            public float AbsoluteIStartPositionInSeconds;

            public float AbsoluteIEndPositionInSeconds;

            public VolumetricCScanDataGenerator VolumetricDataGenerator;

            /// <summary>
            /// Both start at their defaults. The configuration that reaches the change check is
            /// never null, so the first processed cycle always rebuilds the windows and the
            /// generator.
            /// </summary>
            public uint LastUpdatedContextId;

            public PhasedArrayConfiguration LastUpdatedConfiguration;
        }

        public IReadOnlyList<OutputParametersBase> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();

            // Observers are added before the entries are built because each entry looks up its
            // configurations in ConfigurationObservers by its observable configuration.
            AddConfigurationObservers(constructorParameters);

            // Clearing makes a repeated call replace the previous entries instead of appending to
            // them.
            _outputParameters.Clear();
            foreach (ConstructorParameters constructorPrm in constructorParameters)
            {
                OutputParameters outputParameters = new OutputParameters
                {
                    ThreadSafeGateWindowList = constructorPrm.ThreadSafeGateWindowList,
                    CorrectionType = constructorPrm.CorrectionType,
                    ContextIdConverter = constructorPrm.ContextIdConverter,
                    DataLayerValidIdRange = constructorPrm.DataLayerValidIdRange,
                    GroupDataId = constructorPrm.GroupDataId,
                    PipelineConfigurations = ConfigurationObservers[constructorPrm.ObservablePipelineConfiguration].Configurations,
                };
                InitializeGateWindows(outputParameters);
                _outputParameters.Add(outputParameters);
            }
        }

        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData inCycleData)
        {
            foreach (OutputParameters outputParameters in _outputParameters)
            {
                ProcessSingleGateWindowData(outBusinessCycleData, inCycleData, outputParameters);
            }
        }

        /// <summary>
        /// Each early return leaves the output untouched for this entry: the cycle has no points,
        /// no id in the valid range is found among the point keys, the point collection at that id
        /// is null, or there is no phased-array configuration for the cycle's StoppingAcquisition
        /// number.
        /// </summary>
        private static void ProcessSingleGateWindowData(BusinessCycleData outBusinessCycleData, ICycleData inCycleData, OutputParameters outputParameters)
        {
            ICScanPointCycleCollection cScanPoints = inCycleData.CScanPoints;
            if (cScanPoints.Count == 0)
            {
                return;
            }

            if (FindDestinationId(outputParameters.DataLayerValidIdRange, cScanPoints.Keys, out outputParameters.DataLayerContextId) == false)
            {
                return;
            }

            if (cScanPoints[outputParameters.DataLayerContextId] == null)
            {
                return;
            }

            PhasedArrayConfiguration configuration;
            if (!TryGetMatchingConfiguration(inCycleData.ConfigurationNumber.StoppingAcquisition, outputParameters, out configuration) || configuration == null)
            {
                return;
            }

            // Queried every cycle, so a change of the configured gate ids is caught even when the
            // context and the configuration stay the same.
            bool configuredIdsHasChanged = outputParameters.ThreadSafeGateWindowList.TryGetGateIdsIfChanged(ref outputParameters.GateIds);

            // Example: if context 5 was used last cycle and 7 is chosen now, the windows and
            // generator are rebuilt and LastUpdatedContextId becomes 7; with the same context, the
            // same configuration and unchanged ids, both steps are skipped.
            if ((outputParameters.LastUpdatedContextId != outputParameters.DataLayerContextId || outputParameters.LastUpdatedConfiguration != configuration) | configuredIdsHasChanged)
            {
                UpdateGateWindowsConfiguration(outputParameters);
                UpdateVolumetricDataGenerator(configuration, outputParameters);

                // After this block LastUpdatedContextId always equals DataLayerContextId, which is
                // why the update steps below can index the cycle data by LastUpdatedContextId.
                outputParameters.LastUpdatedContextId = outputParameters.DataLayerContextId;
                outputParameters.LastUpdatedConfiguration = configuration;
            }

            // Both steps below rely on the generator built above, so they must run after the
            // change check.
            UpdateGateWindowsData(inCycleData, outputParameters);
            UpdateAbsoluteICrossingPosition(inCycleData, outputParameters);

            CopyOutputToBusinessCycleData(outputParameters, outBusinessCycleData);
        }

        /// <summary>
        /// Returns false when the number is unknown, when it maps to null, or when it maps to a
        /// configuration that is not a PhasedArrayConfiguration; in that last case the as-cast
        /// yields null.
        /// </summary>
        private static bool TryGetMatchingConfiguration(ulong configurationNumber, OutputParametersBase outputParameters, out PhasedArrayConfiguration matchingConfiguration)
        {
            if (!outputParameters.PipelineConfigurations.TryGet(configurationNumber, out ConfigurationBase configuration) || configuration == null)
            {
                matchingConfiguration = null;
                return false;
            }

            matchingConfiguration = configuration as PhasedArrayConfiguration;
            DebugAssertions.AssertTypeOf<PhasedArrayConfiguration>(matchingConfiguration);
            return matchingConfiguration != null;
        }

        /// <summary>
        /// Builds one new GateWindow per gate id, in the order of the id list, each tagged with the
        /// entry's group id; the capacity comes from the ids just read.
        /// </summary>
        private static void InitializeGateWindows(OutputParameters outputParameters)
        {
            outputParameters.ThreadSafeGateWindowList.GetGateIds(ref outputParameters.GateIds);
            outputParameters.GateWindows = new List<GateWindow>(outputParameters.GateIds.Count);
            foreach (ushort gateId in outputParameters.GateIds)
            {
                GateWindow gateWindow = new GateWindow(gateId, outputParameters.GroupDataId);
                outputParameters.GateWindows.Add(gateWindow);
            }
        }

        /// <summary>
        /// Uses the same construction as InitializeGateWindows but reuses the existing list and the
        /// GateIds filled by the change check, so any data held in the old windows is dropped.
        /// </summary>
        private static void UpdateGateWindowsConfiguration(OutputParameters outputParameters)
        {
            outputParameters.GateWindows.Clear();
            foreach (ushort gateId in outputParameters.GateIds)
            {
                GateWindow gateWindow = new GateWindow(gateId, outputParameters.GroupDataId);
                outputParameters.GateWindows.Add(gateWindow);
            }
        }

        /// <summary>
        /// Converts the data-layer id to a beam context id and adds the wedge delay to the beam
        /// delay: for example, 1.5 plus 0.25 gives 1.75. It builds a pipe generator for an
        /// axial-pipe specimen and a plate generator otherwise, including when there is no
        /// specimen. The two constructors take the angles in different positions, and the pipe
        /// constructor receives the skew as a float.
        /// </summary>
        private static void UpdateVolumetricDataGenerator(PhasedArrayConfiguration configuration, OutputParameters outputParameters)
        {
            uint contextId = outputParameters.ContextIdConverter.FromDataComponent(outputParameters.DataLayerContextId).ContextId;
            var beamConfiguration = configuration.PositionsConfiguration.Beams[contextId];
            double currentDelay = beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;

            if (configuration.Specimen != null && configuration.Specimen.IsAxialPipe())
            {
                outputParameters.VolumetricDataGenerator = new VolumetricPipeCScanGenerator(
                    beamConfiguration.Legs,
                    configuration.Specimen,
                    configuration.PositionsConfiguration.Velocities,
                    currentDelay,
                    configuration.PositionsConfiguration.WedgeFrontFaceOffset,
                    false,
                    (float)beamConfiguration.Angles.Skew,
                    beamConfiguration.Angles.Refracted,
                    outputParameters.CorrectionType);
            }
            else
            {
                outputParameters.VolumetricDataGenerator = new VolumetricPlateCScanGenerator(
                    beamConfiguration.Angles.Refracted,
                    beamConfiguration.Angles.Skew,
                    beamConfiguration.Legs,
                    configuration.PositionsConfiguration.Velocities,
                    currentDelay,
                    configuration.PositionsConfiguration.WedgeFrontFaceOffset,
                    false,
                    outputParameters.CorrectionType);
            }
        }

        /// <summary>
        /// Each window is filled from the absolute time axis of the points stored under its own
        /// gate id for the current context.
        /// </summary>
        private static void UpdateGateWindowsData(ICycleData inCycleData, OutputParameters outputParameters)
        {
            foreach (GateWindow gateWindow in outputParameters.GateWindows)
            {
                ICScanPointByEventTypeCollection scanPointByEventTypeCollection = inCycleData.CScanPoints[outputParameters.LastUpdatedContextId][gateWindow.GateId];
                outputParameters.VolumetricDataGenerator.UpdateData(scanPointByEventTypeCollection.AbsoluteTimeAxis, gateWindow);
            }
        }

        /// <summary>
        /// Reads the crossing event from the entry for gate id 0 and keeps it both in seconds and
        /// as converted by the generator. It also records that entry's axis start and end. The
        /// A-scan start and range are overwritten only when the cycle has an A-scan for the
        /// context; otherwise the values from an earlier cycle remain.
        /// </summary>
        private static void UpdateAbsoluteICrossingPosition(ICycleData inCycleData, OutputParameters outputParameters)
        {
            ICScanPointByEventTypeCollection scanPointByEventTypeCollection = inCycleData.CScanPoints[outputParameters.LastUpdatedContextId][(ushort)0];
            float absoluteICrossingPositionInSeconds = scanPointByEventTypeCollection[GateEventType.Crossing].AbsolutePosition;

            outputParameters.AbsoluteICrossingPositionInSeconds = absoluteICrossingPositionInSeconds;
            outputParameters.AbsoluteICrossingPosition = outputParameters.VolumetricDataGenerator.ConvertValue(absoluteICrossingPositionInSeconds);

            if (inCycleData.AScans.ContainsKey(outputParameters.LastUpdatedContextId))
            {
                IAxis ascanAbsoluteTimeAxis = inCycleData.AScans[outputParameters.LastUpdatedContextId].AbsoluteTimeAxis;
                outputParameters.AbsoluteAscanStartInSeconds = ascanAbsoluteTimeAxis.Start;
                outputParameters.AbsoluteAscanRangeInSeconds = ascanAbsoluteTimeAxis.Range;
            }

            outputParameters.AbsoluteIStartPositionInSeconds = scanPointByEventTypeCollection.AbsoluteTimeAxis.Start;
            outputParameters.AbsoluteIEndPositionInSeconds = scanPointByEventTypeCollection.AbsoluteTimeAxis.End;
        }

        /// <summary>
        /// Windows are appended, so with several entries every entry's windows accumulate in the
        /// output. The scalar fields are overwritten, so the last entry processed in the cycle sets
        /// them.
        /// </summary>
        private static void CopyOutputToBusinessCycleData(OutputParameters outputParameters, BusinessCycleData outBusinessCycleData)
        {
            outBusinessCycleData.GateSynchronization.AddRange(outputParameters.GateWindows);
            outBusinessCycleData.GateSynchronization.AbsoluteICrossingPosition = outputParameters.AbsoluteICrossingPosition;
            outBusinessCycleData.GateSynchronization.AbsoluteICrossingPositionInSeconds = outputParameters.AbsoluteICrossingPositionInSeconds;
            outBusinessCycleData.GateSynchronization.AbsoluteAscanStartInSeconds = outputParameters.AbsoluteAscanStartInSeconds;
            outBusinessCycleData.GateSynchronization.AbsoluteAscanRangeInSeconds = outputParameters.AbsoluteAscanRangeInSeconds;
            outBusinessCycleData.GateSynchronization.AbsoluteIStartPositionInSeconds = outputParameters.AbsoluteIStartPositionInSeconds;
            outBusinessCycleData.GateSynchronization.AbsoluteIEndPositionInSeconds = outputParameters.AbsoluteIEndPositionInSeconds;
        }
    }
}
