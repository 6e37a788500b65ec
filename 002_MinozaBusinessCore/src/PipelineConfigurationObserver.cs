using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline.Configuration;
using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    ///     This class observes an observable pipeline configuration.
    ///     It records all pipeline configurations and their boundaries
    ///     in order to get the relevant configuration corresponding
    ///     to a produced acquisition id.
    ///     Thread-safe.
    /// </summary>
    internal class PipelineConfigurationObserver : IDisposable
    {
        private IObservablePipelineConfiguration _observablePipelineConfiguration;
        public ThreadSafeConfigurations Configurations { get; }

        public PipelineConfigurationObserver(IObservablePipelineConfiguration observablePipelineConfiguration)
        {
            observablePipelineConfiguration.ThrowIfNull();
            _observablePipelineConfiguration = observablePipelineConfiguration;
            Configurations = new ThreadSafeConfigurations();

            // Handlers are attached before the current configuration is recorded.
            _observablePipelineConfiguration.PipelineConfigurationChanging += OnPipelineConfigurationChanging;
            _observablePipelineConfiguration.PipelineConfigurationChanged += OnPipelineConfigurationChanged;
            Configurations.Add(
                observablePipelineConfiguration.CurrentConfiguration,
                observablePipelineConfiguration.CurrentStoppingAcquisitionId);
        }

        /// <summary>
        /// Safe to call repeatedly: the reference is cleared after unsubscribing, so later calls
        /// return at once.
        /// </summary>
        public void Dispose()
        {
            if (_observablePipelineConfiguration == null)
            {
                return;
            }
            _observablePipelineConfiguration.PipelineConfigurationChanging -= OnPipelineConfigurationChanging;
            _observablePipelineConfiguration.PipelineConfigurationChanged -= OnPipelineConfigurationChanged;
            _observablePipelineConfiguration = null;
        }

        /// <summary>
        /// Before a change, the recorded configuration gets its stopping acquisition id, bounding
        /// which acquisitions it applies to.
        /// </summary>
        private void OnPipelineConfigurationChanging(
            ConfigurationBase configuration,
            ulong configurationId)
        {
            Configurations.SwapMaximumId(configuration, configurationId);
        }

        /// <summary>
        /// After a change, the new configuration is recorded from its id; the earlier ones keep
        /// their ranges for the acquisitions still in process. Only when a recorded range still
        /// holds that id (no change bounded it below) is history reset to the new configuration.
        /// </summary>
        private void OnPipelineConfigurationChanged(
            ConfigurationBase configuration,
            ulong configurationId)
        {
            if (Configurations.TryGet(configurationId, out _))
            {
                Configurations.Clear();
            }
            Configurations.Add(configuration, configurationId);
        }
    }
}
