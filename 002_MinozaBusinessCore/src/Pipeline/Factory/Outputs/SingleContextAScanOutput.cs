/*
 * Produces single A-scan samples for each configured context on a BusinessCycleData: a signal plus
 * an optional lower and upper envelope. InitializeOutputParameters builds one OutputParameters
 * entry per constructor parameter set, or none when the DisableSingleAScan developer setting is
 * on. On each cycle, ProcessCycleData chooses the destination id among the A-scan keys and finds
 * the matching phased-array configuration. When the destination or the configuration changes, it
 * rebuilds the VolumetricAScanGenerator and the point buffers. It then fills the buffers and adds
 * the entry's Samples to the output, with the buffers and generator kept between cycles.
 */
namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    using BaseUtil.Net.Extensions;
    using Minoza.BusinessCore.Data;
    using IAScan = Minoza.DataComponent.IAScan;
    using AScan = Minoza.BusinessCore.Data.AScan;
    using TimeStamps = UltrasoundFoundation.Data.TimeStamps;
    using Minoza.BusinessCore.DeveloperSettings;
    using Minoza.BusinessCore.Pipeline.Configuration;
    using Minoza.BusinessCore.Volumetry;
    using Minoza.DataComponent;
    using Minoza.Model.UltrasoundTechnology;
    using System;
    using System.Collections.Generic;

    internal sealed class SingleContextAScanOutput : OutputBase
    {
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            public Func<uint, uint> DestinationIdToContextId;

            public UltrasoundPositionCorrectionLevel UltrasoundPositionCorrectionLevel;

            public uint? LowerEnvelopeId;

            public uint? UpperEnvelopeId;

            public Tuple<uint, uint> DataLayerValidIdRange;

            public int GroupDataID;

            public bool IsAscanReadingAnalysis;
        }

        /// <summary>
        /// Per-entry state kept across cycles; once a configuration has been applied, Samples
        /// refers to the same Points objects as Signal and the envelopes.
        /// </summary>
        public sealed class OutputParameters : OutputParametersBase
        {
            public VolumetricAScanGenerator VolumetricPoints;

            /// <summary>
            /// These start at zero and null. Because a configuration must be non-null to reach the
            /// change check, the first processed cycle always builds the generator.
            /// </summary>
            public uint LastUpdatedContextId;

            public PhasedArrayConfiguration LastUpdatedConfiguration;

            public uint DestinationId;

            public AScanDataSettings Signal;

            public AScanDataSettings UpperEnvelope;

            public AScanDataSettings LowerEnvelope;

            public AScanSamples Samples;

            public UltrasoundPositionCorrectionLevel UltrasoundPositionCorrectionLevel;

            public Func<uint, uint> DestinationIdToContextId;

            public Tuple<uint, uint> DataLayerValidIdRange;

            public int GroupDataID;

            public bool IsAscanReadingAnalysis;
        }

        private readonly List<OutputParameters> _outputParameters = new List<OutputParameters>();

        /// <summary>
        /// For the signal, Points is the generator's own A-scan; for each enabled envelope it is a
        /// clone. SourceDataId is only read for envelopes.
        /// </summary>
        public sealed class AScanDataSettings
        {
            public AScan Points;

            public uint SourceDataId;

            public bool IsEnabled;
        }

        public IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();

            // Observers are added even when single A-scans are disabled; only the entries are
            // skipped.
            AddConfigurationObservers(constructorParameters);

            _outputParameters.Clear();

            // With this setting on, the list stays empty and ProcessCycleData adds nothing.
            if (DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableSingleAScan)
            {
                return;
            }

            foreach (ConstructorParameters constructorPrm in constructorParameters)
            {
                OutputParameters outputParameters = new OutputParameters { UltrasoundPositionCorrectionLevel = constructorPrm.UltrasoundPositionCorrectionLevel };
                // The signal is always enabled; the envelopes start disabled and are enabled below
                // only when an id is given.
                outputParameters.Signal = new AScanDataSettings { IsEnabled = true };
                outputParameters.LowerEnvelope = new AScanDataSettings();
                outputParameters.UpperEnvelope = new AScanDataSettings();
                outputParameters.Samples = default(AScanSamples);
                outputParameters.DestinationIdToContextId = constructorPrm.DestinationIdToContextId;
                outputParameters.PipelineConfigurations = ConfigurationObservers[constructorPrm.ObservablePipelineConfiguration].Configurations;
                outputParameters.DataLayerValidIdRange = constructorPrm.DataLayerValidIdRange;
                outputParameters.GroupDataID = constructorPrm.GroupDataID;
                outputParameters.IsAscanReadingAnalysis = constructorPrm.IsAscanReadingAnalysis;

                // The entry is added before its envelope settings are filled; this works because
                // the list holds the same objects that are changed below.
                _outputParameters.Add(outputParameters);

                if (constructorPrm.LowerEnvelopeId.HasValue)
                {
                    var lowerEnvelope = outputParameters.LowerEnvelope;
                    lowerEnvelope.SourceDataId = constructorPrm.LowerEnvelopeId.Value;
                    lowerEnvelope.IsEnabled = true;
                }

                if (constructorPrm.UpperEnvelopeId.HasValue)
                {
                    var upperEnvelope = outputParameters.UpperEnvelope;
                    upperEnvelope.SourceDataId = constructorPrm.UpperEnvelopeId.Value;
                    upperEnvelope.IsEnabled = true;
                }
            }
        }

        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (OutputParameters outputParameters in _outputParameters)
            {
                ProcessSingleAScan(outBusinessCycleData, cycleData, outputParameters);
            }
        }

        private static void ProcessSingleAScan(BusinessCycleData outBusinessCycleData, ICycleData cycleData, OutputParameters outputParameters)
        {
            IAScanCollection ascans = cycleData.AScans;
            if (ascans.Count == 0)
            {
                return;
            }

            if (FindDestinationId(outputParameters.DataLayerValidIdRange, ascans.Keys, out outputParameters.DestinationId) == false)
            {
                return;
            }

            IAScan ascan = ascans[outputParameters.DestinationId];
            if (ascan == null)
            {
                return;
            }

            PhasedArrayConfiguration configuration = GetSingleAScanMatchingConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);
            if (configuration == null)
            {
                return;
            }

            // Example: destination 12 last cycle and 14 now, or a different configuration object,
            // triggers a rebuild that also replaces the signal and envelope buffers referenced by
            // Samples.
            if (outputParameters.LastUpdatedContextId != outputParameters.DestinationId || outputParameters.LastUpdatedConfiguration != configuration)
            {
                UpdateSingleAScanConfiguration(ascan, configuration, outputParameters);
                outputParameters.LastUpdatedContextId = outputParameters.DestinationId;
                outputParameters.LastUpdatedConfiguration = configuration;
            }

            // Only the signal buffer is time-stamped and given the cycle id; the envelope buffers
            // are filled but not stamped.
            TimeStamps timeStamps = cycleData.PublishedTimeStamps;
            outputParameters.VolumetricPoints.UpdateData(ascan, outputParameters.Signal.Points);
            UpdateSingleAScanEnvelopeAmplitudes(ascans, outputParameters.LowerEnvelope, outputParameters);
            UpdateSingleAScanEnvelopeAmplitudes(ascans, outputParameters.UpperEnvelope, outputParameters);
            outputParameters.Signal.Points.StampTimes(timeStamps);
            outputParameters.Signal.Points.CycleID = cycleData.CycleID;

            // Samples is added on every fully processed cycle and points at the buffers refreshed
            // above.
            outBusinessCycleData.AScanSamples.Add(outputParameters.Samples);
        }

        /// <summary>
        /// Skips the lookup when the current generator was built for this configuration number,
        /// except during A-scan reading analysis, where the lookup always runs. Returns null for an
        /// unknown number or for a configuration that is not a PhasedArrayConfiguration.
        /// </summary>
        private static PhasedArrayConfiguration GetSingleAScanMatchingConfiguration(ulong configurationNumber, OutputParameters outputParameters)
        {
            if (outputParameters.LastUpdatedConfiguration != null &&
                outputParameters.VolumetricPoints != null &&
                outputParameters.VolumetricPoints.ConfigurationNumber == configurationNumber &&
                outputParameters.IsAscanReadingAnalysis == false)
            {
                return outputParameters.LastUpdatedConfiguration;
            }

            if (!outputParameters.PipelineConfigurations.TryGet(configurationNumber, out ConfigurationBase configuration))
            {
                return null;
            }
            PhasedArrayConfiguration matchingConfiguration = configuration as PhasedArrayConfiguration;
            DebugAssertions.AssertTypeOf<PhasedArrayConfiguration>(matchingConfiguration);

            return matchingConfiguration;
        }

        /// <summary>
        /// Throws KeyNotFoundException when no beam exists for the converted context id. Because it
        /// throws before LastUpdatedContextId and LastUpdatedConfiguration are set, a later call
        /// attempts the rebuild again.
        /// </summary>
        private static void UpdateSingleAScanConfiguration(IAScan ascan, PhasedArrayConfiguration configuration, OutputParameters outputParameters)
        {
            uint contextId = outputParameters.DestinationIdToContextId(outputParameters.DestinationId);
            if (configuration.PositionsConfiguration.Beams.TryGetValue(contextId, out BeamConfiguration beamConfiguration))
            {
                double currentDelay = beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;

                outputParameters.VolumetricPoints = new VolumetricAScanGenerator(
                    beamConfiguration.Angles,
                    beamConfiguration.Legs,
                    configuration.PositionsConfiguration.Velocities,
                    currentDelay,
                    ascan,
                    outputParameters.UltrasoundPositionCorrectionLevel,
                    null,
                    true,
                    int.MaxValue);
            }
            else
            {
                throw new KeyNotFoundException("Could not get context id: " + contextId);
            }

            // The signal writes straight into the generator's own A-scan, while each enabled
            // envelope gets a clone so its values stay separate. A disabled envelope keeps null
            // Points, and that null is what goes into Samples.
            outputParameters.Signal.Points = outputParameters.VolumetricPoints.AScan;

            if (outputParameters.LowerEnvelope.IsEnabled)
            {
                outputParameters.LowerEnvelope.Points = outputParameters.VolumetricPoints.AScan.Clone();
            }
            if (outputParameters.UpperEnvelope.IsEnabled)
            {
                outputParameters.UpperEnvelope.Points = outputParameters.VolumetricPoints.AScan.Clone();
            }

            outputParameters.Samples.SignalPoints = outputParameters.Signal.Points;
            outputParameters.Samples.LowerEnvelopePoints = outputParameters.LowerEnvelope.Points;
            outputParameters.Samples.UpperEnvelopePoints = outputParameters.UpperEnvelope.Points;
            outputParameters.Samples.GroupDataID = outputParameters.GroupDataID;
        }

        /// <summary>
        /// Fills an enabled envelope from the A-scan at its SourceDataId, using the signal's
        /// generator. Nothing happens when the envelope is disabled or that A-scan is null.
        /// </summary>
        private static void UpdateSingleAScanEnvelopeAmplitudes(IAScanCollection ascans, AScanDataSettings data, OutputParameters outputParameters)
        {
            if (!data.IsEnabled)
            {
                return;
            }

            IAScan ascan = ascans[data.SourceDataId];

            if (ascan == null)
            {
                return;
            }

            outputParameters.VolumetricPoints.UpdateData(ascan, data.Points);
        }
    }
}
