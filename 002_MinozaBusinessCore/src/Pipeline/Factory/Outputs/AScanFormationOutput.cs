/*
 * Builds phased-array A-scan formations from the A-scans in each cycle. Initialization turns each
 * set of constructor parameters into a mutable OutputParameters entry, which is linked to its
 * observed pipeline configurations. For every cycle, each entry looks up the configuration for the
 * cycle's stopping-acquisition number. It rebuilds its AScanFormation only when that configuration
 * object or number has changed. It then refreshes the formation's data, timestamps and cycle ID,
 * and adds the formation to the business cycle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Minoza.BusinessCore.DeveloperSettings;

using BaseUtil.Net.Extensions;
using Minoza.DataComponent;
using Minoza.BusinessCore.Data;
using IAScan = Minoza.DataComponent.IAScan;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Volumetry;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    internal sealed class AScanFormationOutput : OutputBase
    {
        /// <summary>
        /// Settings supplied by the caller for one formation; the converter maps a business context
        /// ID to the data ID used to index the cycle's A-scans.
        /// </summary>
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            public Func<uint, uint> BusinessContextIDToDataIDConverter;
            public UltrasoundPositionCorrectionLevel UltrasoundPositionCorrectionLevel;
            public int MaximumLegQuantity;
            public int GroupDataID;
        }
        /// <summary>
        /// Per-formation state that lasts across cycles. Formation and LastUpdatedConfiguration
        /// stay null until the first cycle with a matching phased-array configuration.
        /// </summary>
        public sealed class OutputParameters : OutputParametersBase
        {
            public PhasedArrayConfiguration LastUpdatedConfiguration;
            public AScanFormation Formation;
            public int MaximumLegQuantity;
            public Func<uint, uint> BusinessContextIDToDataIDConverter;
            public UltrasoundPositionCorrectionLevel UltrasoundPositionCorrectionLevel;
            public int GroupDataID;
        }

        private readonly List<AScanFormationOutput.OutputParameters> _outputParameters = new List<OutputParameters>();

        public IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        /// <summary>
        /// Configuration observers are registered before the list is cleared, so the lookup at
        /// construction time can find the observer for each parameter set.
        /// </summary>
        public void InitializeOutputParameters(
            IReadOnlyList<AScanFormationOutput.ConstructorParameters> constructorParameters)
        {
            constructorParameters.ThrowIfNull();

            AddConfigurationObservers(constructorParameters);

            _outputParameters.Clear();

            // When the developer setting disables formations, the list is left empty and
            // ProcessCycleData adds nothing.
            if (DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableAScanFormations)
            {
                return;
            }

            foreach (AScanFormationOutput.ConstructorParameters ctorParams in constructorParameters)
            {
                var outputParam = new AScanFormationOutput.OutputParameters
                {
                    BusinessContextIDToDataIDConverter = ctorParams.BusinessContextIDToDataIDConverter,
                    MaximumLegQuantity = ctorParams.MaximumLegQuantity,
                    UltrasoundPositionCorrectionLevel = ctorParams.UltrasoundPositionCorrectionLevel,
                    PipelineConfigurations = ConfigurationObservers[ctorParams.ObservablePipelineConfiguration].Configurations,
                    GroupDataID = ctorParams.GroupDataID
                };

                _outputParameters.Add(outputParam);
            }
        }


        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (AScanFormationOutput.OutputParameters parameters in _outputParameters)
            {
                ProcessSingleAScanFormation(outBusinessCycleData, cycleData, parameters);
            }
        }

        private static void ProcessSingleAScanFormation(BusinessCycleData outBusinessCycleData, ICycleData cycleData, AScanFormationOutput.OutputParameters outputParameters)
        {
            // If no configuration matches the number, or the match is not a
            // PhasedArrayConfiguration, the result is null and this formation is skipped for the
            // cycle.
            PhasedArrayConfiguration configuration = GetAScanFormationsMatchingConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);

            if (configuration == null)
            {
                return;
            }

            // On the first cycle LastUpdatedConfiguration is null, so the first test is true and
            // the null Formation is never read. A new configuration object, or a new number,
            // forces a rebuild.
            if (outputParameters.LastUpdatedConfiguration != configuration ||
                outputParameters.Formation.ConfigurationNumber != cycleData.ConfigurationNumber.StoppingAcquisition)
            {
                UpdateAScanFormationConfiguration(cycleData.AScans, configuration, cycleData.ConfigurationNumber.StoppingAcquisition, outputParameters);
                outputParameters.LastUpdatedConfiguration = configuration;
            }

            // Only call UpdateData here because the call to UpdateAScanFormationConfiguration already waited to initialize
            // the formation as it needed the cycleData to write the cycle ID.
            outputParameters.Formation.UpdateData(cycleData.AScans, outputParameters.BusinessContextIDToDataIDConverter);

            outputParameters.Formation.StampTimes(cycleData.PublishedTimeStamps);
            outputParameters.Formation.CycleID = cycleData.CycleID;
            // The same formation instance is added on every cycle until the next rebuild; it is
            // updated in place each time.
            outBusinessCycleData.AScanFormations.Add(outputParameters.Formation);
        }
        private static PhasedArrayConfiguration GetAScanFormationsMatchingConfiguration(uint configurationNumber, AScanFormationOutput.OutputParameters ascanFormationParameters)
        {
            if (!ascanFormationParameters.PipelineConfigurations.TryGet(configurationNumber, out ConfigurationBase configuration))
            {
                return null;
            }

            // A match on the cached configuration returns the cached reference. Otherwise the
            // found configuration is cast, which gives null when it is not a phased-array
            // configuration.
            return AScanFormationConfigurationIsTheSameAsLast(configurationNumber, ascanFormationParameters, configuration) ? ascanFormationParameters.LastUpdatedConfiguration : configuration as PhasedArrayConfiguration;
        }

        /// <summary>
        /// Matches only when a formation already exists for this configuration number and the found
        /// object is the same reference as the one it was built from.
        /// </summary>
        private static bool AScanFormationConfigurationIsTheSameAsLast(uint configurationNumber, OutputParameters ascanFormationParameters, ConfigurationBase foundConfiguration)
        {
            return ascanFormationParameters.LastUpdatedConfiguration != null &&
                ascanFormationParameters.Formation != null &&
                ascanFormationParameters.Formation.ConfigurationNumber == configurationNumber &&
                foundConfiguration == ascanFormationParameters.LastUpdatedConfiguration;
        }

        private static void UpdateAScanFormationConfiguration(IAScanCollection ascans, PhasedArrayConfiguration configuration, ulong configurationNumber, OutputParameters outputParameters)
        {
            // ulong.MaxValue marks the cycle ID as not yet set, so the loop below can take it from
            // the first beam's A-scan.
            outputParameters.Formation = new AScanFormation(
                outputParameters.UltrasoundPositionCorrectionLevel,
                outputParameters.GroupDataID,
                null) // This is null because it currently does not support if the configuration changes or whether the delays change, so we are safer just never caching the data
            {
                MaximumLegQuantityFilter = outputParameters.MaximumLegQuantity,
                CycleID = ulong.MaxValue
            };
            // One entry is added per beam in the configuration. A configuration with no beams
            // leaves the sentinel cycle ID in place until ProcessSingleAScanFormation overwrites
            // it.
            foreach (var kvpBeamConfig in configuration.PositionsConfiguration.Beams)
            {
                uint contextID = kvpBeamConfig.Key;
                BeamConfiguration beamConfiguration = kvpBeamConfig.Value;

                uint dataID = outputParameters.BusinessContextIDToDataIDConverter(contextID);
                IAScan aScan = GetAScanFormationData(ascans, dataID);

                if (outputParameters.Formation.CycleID == ulong.MaxValue)
                {
                    outputParameters.Formation.CycleID = aScan.CycleID;
                }

                // Beam delay and wedge delay are summed for each beam; for example, a beam delay
                // of 1.5 with a wedge delay of 2.0 gives 3.5.
                double totalDelay = beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;
                outputParameters.Formation.Add(
                    beamConfiguration.Angles,
                    beamConfiguration.Legs,
                    configuration.PositionsConfiguration.Velocities,
                    totalDelay,
                    aScan,
                    (ushort)contextID);
            }

            // The number is stored only after every beam has been added; the next cycle compares
            // against it to decide whether to rebuild.
            outputParameters.Formation.ConfigurationNumber = configurationNumber;
        }
        private static IAScan GetAScanFormationData(IAScanCollection ascans, uint id)
        {
            // An A-scan missing for a configured beam throws instead of building a partial
            // formation; the exception reaches BusinessCycleOutputs, which logs it.
            if (!ascans.ContainsKey(id))
            {
                throw new InvalidOperationException("Unable to find expected A-Scan");
            }
            return ascans[id];
        }
    }
}
