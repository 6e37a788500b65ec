using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Pipeline.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Extensions
{
    /// <summary>
    /// Validation rules for which data outputs may be requested together, per acquisition rate and
    /// per group of channels. Every check reports failure by throwing; nothing is returned.
    /// </summary>
    public static class DataConfigurationCollectionExtensions
    {
        public const uint SixtyHertz = 60;
        public const uint TwentyHertz = 20;
        public const uint FiveHertz = 5;
        /// <summary>
        /// RealTime is uint.MaxValue, so it never matches the 60, 20 or 5 Hz branches in Validate
        /// and only gets the per-group source check.
        /// </summary>
        public const uint RealTime = uint.MaxValue;

        /// <summary>
        /// Allows to validate the whole data configuration collection object. 
        /// This check could be done when calling 'SetDataConfiguration', 'StartAcquisition' or 'ProcessData' functions of 'EngineFtRequestDispatcher'.
        /// </summary>
        /// <param name="dataConfigurationCollection">The collection containing the data configuration objects to validate.</param>
        /// <exception cref="NotSupportedException">This configuration cannot be produced, because some configuration are not supported together.</exception>
        public static void ValidateIntegrity(this IDataConfigurationCollection dataConfigurationCollection)
        {
            // A null collection counts as valid and is not an error.
            if (dataConfigurationCollection == null)
            {
                return;
            }

            foreach (var configuration in dataConfigurationCollection)
            {
                Validate(configuration);
            }
        }

        /// <summary>
        /// Allows to validate the whole data configuration collection object. 
        /// This check could be done when calling 'SetDataConfiguration', 'StartAcquisition' or 'ProcessData' functions of 'EngineFtRequestDispatcher'.
        /// </summary>
        /// <param name="dataConfigurationCollection">The collection containing the data configuration objects to validate.</param>
        /// <param name="contextGroupList">Context groups to validate with</param>
        /// <exception cref="NotSupportedException">This configuration cannot be produced, because some configuration are not supported with the requested context group for a given frequency.</exception>
        public static void ValidateDataConfigurationWithGroupConfigurations(this IDataConfigurationCollection dataConfigurationCollection, IContextGroupList contextGroupList)
        {
            if (dataConfigurationCollection == null)
            {
                return;
            }

            foreach (var configuration in dataConfigurationCollection)
            {
                // Each configuration is split by group ID, so the rule below applies to one group
                // at a time and not to the whole configuration.
                foreach (var groupConfigPair in configuration.MergeConfigurationsByGroup())
                {
                    // Every group referenced by a configuration must exist in the supplied list; a
                    // missing group throws ArgumentException rather than NotSupportedException.
                    if (!contextGroupList.TryGetContextGroup<IContextGroup>(groupConfigPair.Key, out IContextGroup contextGroup))
                    {
                        throw new ArgumentException("Requested group ID is not available in the group list.");
                    }

                    ValidateDataConfigurationWithGroupConfigurations(groupConfigPair.Value, contextGroup);
                }
            }
        }

        /// <summary>
        /// Find the data configuration that matches a specific criteria from an existing <see cref="IDataConfigurationCollection"/> collection.
        /// </summary>
        /// <remarks>
        /// System will throw an exception if there are more one matches, as it does not support well in the middle configuration.
        /// For example: If there are 3 data configurations and the first data configuration has 2 matches from the algorithm below, 
        /// then the second and third configuration have to be the same, otherwise it is not supported and an exception will be thrown.
        /// </remarks>
        public static DataConfiguration FindMatchingConfiguration(this IDataConfigurationCollection dataConfigurationCollection, Func<DataConfiguration, bool> comparer)
        {
            // Every entry is tested, so more than one match throws even when the matches are
            // identical. No match returns null.
            List<DataConfiguration> matchedConfigurations = dataConfigurationCollection.Where(comparer).Select(configuration => configuration).ToList();
            if (matchedConfigurations.Count > 1)
            {
                throw new NotSupportedException("Only one configuration match is allowed.");
            }

            return matchedConfigurations.FirstOrDefault();
        }

        /// <summary>
        /// Return all used frequencies.
        /// </summary>
        /// <param name="dataConfigurationCollection">Data configurations collection</param>
        /// <returns>All used frequencies</returns>
        public static IEnumerable<uint> GetFrequencies(this IDataConfigurationCollection dataConfigurationCollection)
        {
            // Duplicates are kept: two configurations at 20 Hz yield 20 twice.
            return dataConfigurationCollection.Select(configuration => configuration.CycleFrequencyInHertz).ToList();
        }

        private static void ValidateDataConfigurationWithGroupConfigurations(ByGroupConfigurations byGroupConfigurations, IContextGroup contextGroup)
        {
            // The check only applies when the group has both formation output and envelope
            // C-scans; either one alone passes.
            var hasAScanFormation = byGroupConfigurations.AScanFormations.Count > 0;
            IReadOnlyList<MultiContextCScanEnvelopeConfiguration> multiContextEnvelopeCScans = byGroupConfigurations.MultiContextEnvelopeCScanDatas;

            var hasMultiContextWithEnvelopeCScans = multiContextEnvelopeCScans.Count > 0;

            // Only multi-context with envelope configuration can be produced together with the formation data
            // The context Ids of the enveloped CScan need to match the number of context of the context group
            if (hasAScanFormation && hasMultiContextWithEnvelopeCScans)
            {
                IEnumerable<uint> contextIds = GetAllcontextId(contextGroup);
                foreach (MultiContextCScanEnvelopeConfiguration multiContextEnvelopeCScan in multiContextEnvelopeCScans)
                {
                    // SequenceEqual compares order as well as content. For example, envelope IDs
                    // {1,2} pass against context keys {1,2} but fail against {2,1} or {1,2,3}, so
                    // the group's key enumeration order matters.
                    if (!multiContextEnvelopeCScan.ContextIds.SequenceEqual(contextIds))
                    {
                        throw new NotSupportedException("By-section calibration data and formation data cannot actually be produced together.");
                    }
                }
            }
        }

        private static IEnumerable<uint> GetAllcontextId(IContextGroup contextGroup)
        {
            // Only these two group kinds are handled; any other group type throws here, but only
            // when both formation output and envelope C-scans were requested.
            if (contextGroup is IPhasedArrayConventionalContextGroup conventionalContextGroup)
            {
                return conventionalContextGroup.ContextCollection.Keys;
            }
            if (contextGroup is ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
            {
                return totalFocusingMethodContextGroup.ContextCollection.Keys;
            }

            throw new InvalidOperationException("Unknown group type.");
        }

        private static void Validate(DataConfiguration dataConfiguration)
        {
            // The rate picks which output types are allowed. The per-group source check below runs
            // for every rate, including rates that match none of these branches.
            uint frequency = dataConfiguration.CycleFrequencyInHertz;
            if (frequency == SixtyHertz)
            {
                ValidateAScanConfiguration(dataConfiguration);
            }
            else if (frequency == FiveHertz)
            {
                ValidateReadingsConfiguration(dataConfiguration);
            }
            else if (frequency == TwentyHertz)
            {
                ValidateMultiContextsConfiguration(dataConfiguration);
            }

            foreach (var configPair in dataConfiguration.MergeConfigurationsByGroup())
            {
                ValidateGroupDataConfiguration(configPair.Value);
            }
        }

        private static void ValidateGroupDataConfiguration(ByGroupConfigurations byGroupConfigurations)
        {
            // Single-context A-scan sources and C-scan sources are pooled so that every one of
            // them must be compatible with a common source.
            var allConfigurationSources = new List<SourceConfiguration>();
            foreach (var singleContextAScanConfiguration in byGroupConfigurations.SingleContextAScans)
            {
                allConfigurationSources.Add(singleContextAScanConfiguration.Source);
            }

            foreach (var singleContextCScanDataConfiguration in byGroupConfigurations.SingleContextCScanDatas)
            {
                allConfigurationSources.Add(singleContextCScanDataConfiguration.Source);
            }

            // With zero or one source there is nothing to compare.
            if (allConfigurationSources.Count <= 1)
            {
                return;
            }

            SourceConfiguration firstSourceConfiguration = allConfigurationSources.First();
            // Each source is compared only with the first one, so this relies on IsCompatible
            // being transitive for the group to be consistent as a whole.
            for (int i = 1; i < allConfigurationSources.Count; i++)
            {
                SourceConfiguration nextSourceConfiguration = allConfigurationSources[i];
                if (!firstSourceConfiguration.IsCompatible(nextSourceConfiguration))
                {
                    throw new ArgumentException("A and/or C get different source configuration.");
                }
            }
        }

        private static void ValidateAScanConfiguration(DataConfiguration dataConfiguration)
        {
            // At 60 Hz only single-context A-scans may be produced. Any multi-context, formation
            // or TFM output is rejected.
            if (dataConfiguration.AScanFormations.Count > 0
                || dataConfiguration.MultiContextCScanDatas.Count > 0
                || dataConfiguration.MultiContextEnvelopeCScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodEndScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodSideScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodTopScanDatas.Count > 0)
            {
                ThrowUnsupportedConfigurationMix();
            }

            // Single-context C-scan needs to be produced at 20Hz, not 60Hz.
            if (dataConfiguration.SingleContextCScanDatas.Count > 0)
            {
                throw new NotSupportedException("Single-context CScan cannot be produced at 60Hz.");
            }
        }

        private static void ValidateReadingsConfiguration(DataConfiguration dataConfiguration)
        {
            // At 5 Hz the same outputs are rejected as at 60 Hz, but single-context C-scans are
            // allowed.
            if (dataConfiguration.AScanFormations.Count > 0
                || dataConfiguration.MultiContextCScanDatas.Count > 0
                || dataConfiguration.MultiContextEnvelopeCScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodEndScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodSideScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodTopScanDatas.Count > 0)
            {
                ThrowUnsupportedConfigurationMix();
            }
        }

        private static void ValidateMultiContextsConfiguration(DataConfiguration dataConfiguration)
        {
            // TFM scan outputs take precedence. When any are present, the envelope checks in the
            // else branch are skipped, and envelope C-scans may accompany them.
            if (dataConfiguration.TotalFocusingMethodEndScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodSideScanDatas.Count > 0
                || dataConfiguration.TotalFocusingMethodTopScanDatas.Count > 0)
            {
                if (dataConfiguration.SingleContextAScans.Count > 0
                    || dataConfiguration.SingleContextCScanDatas.Count > 0
                    || dataConfiguration.AScanFormations.Count > 0
                    || dataConfiguration.MultiContextCScanDatas.Count > 0)
                {
                    throw new NotSupportedException("Cannot mix AScan view configuration with non-envelope multi-context configuration in TFM.");
                }
            }
            // If the user is interested by getting CScan at 20Hz
            else if (dataConfiguration.MultiContextEnvelopeCScanDatas.Count > 0)
            {
                if (dataConfiguration.SingleContextAScans.Count > 0 || dataConfiguration.SingleContextCScanDatas.Count > 0)
                {
                    ThrowUnsupportedConfigurationMix();
                }

                foreach (var multiContextCScanData in dataConfiguration.MultiContextEnvelopeCScanDatas)
                {
                    // Each envelope C-scan must name at least one context. A null list is rejected
                    // before the count is read.
                    multiContextCScanData.ContextIds.ThrowIfNull();
                    if (multiContextCScanData.ContextIds.Count == 0)
                    {
                        throw new ArgumentException("Cannot configure no context.");
                    }
                }

                // This check comes after the per-entry context checks, so an empty context list is
                // reported before this conflict.
                if (dataConfiguration.MultiContextCScanDatas.Count > 0)
                {
                    throw new NotSupportedException("Multi-context CScan cannot be produced at 20Hz while calibration output are activated.");
                }
            }
        }

        private static void ThrowUnsupportedConfigurationMix()
        {
            throw new NotSupportedException("Cannot mix these configurations together.");
        }
    }
}
