using System;
using Minoza.DataComponent;
using Minoza.BusinessCore.Pipeline.Configuration;


namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// This is the base for per-cycle converters; Convert returns false to stop the whole
    /// conversion chain for that cycle.
    /// </summary>
    internal abstract class CycleConverterBase : IDataComponentToBusinessCycleConverter, IDisposable
    {
        private PipelineConfigurationObserver _configurationObserver;

        /// <summary>
        /// The group whose pipeline configurations the converter follows; its configurations are
        /// recorded from the moment it is set.
        /// </summary>
        public IObservablePipelineConfiguration ObservablePipelineConfiguration
        {
            set
            {
                _configurationObserver?.Dispose();
                _configurationObserver = value == null ? null : new PipelineConfigurationObserver(value);
            }
        }

        public abstract bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData);

        public virtual void Dispose()
        {
            _configurationObserver?.Dispose();
            _configurationObserver = null;
        }

        protected abstract void InitializeFoundConfiguration(ConfigurationBase configurationBase);

        /// <summary>
        /// Finds the configuration of the cycle's configuration number. When it is the number the
        /// converter data was built for, nothing changes; otherwise the found configuration is handed
        /// to <see cref="InitializeFoundConfiguration"/>.
        /// </summary>
        /// <param name="configurationNumber">Configuration number of the cycle.</param>
        /// <param name="currentConfigurationNumber">Configuration number of the converter data, null when it has none.</param>
        protected MatchingConfigurationResult UpdateMatchingConfiguration(ulong configurationNumber, ulong? currentConfigurationNumber)
        {
            if (currentConfigurationNumber == configurationNumber)
            {
                return MatchingConfigurationResult.Unchanged;
            }

            if (_configurationObserver == null ||
                !_configurationObserver.Configurations.TryGet(configurationNumber, out ConfigurationBase configuration) ||
                configuration == null)
            {
                return MatchingConfigurationResult.InvalidateData;
            }

            InitializeFoundConfiguration(configuration);
            return MatchingConfigurationResult.Updated;
        }
    }
}
