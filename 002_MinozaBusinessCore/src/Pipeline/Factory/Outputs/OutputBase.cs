/*
 * Base class for pipeline outputs. It keeps one PipelineConfigurationObserver per distinct
 * observable configuration, shared by every constructor parameter set that names that observable.
 * Every observer it creates is added to a composite, which Dispose releases. It also offers a
 * helper that picks the first id falling inside an inclusive range.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Disposable;
using Minoza.BusinessCore.Pipeline.Configuration;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    internal abstract class OutputBase : IDisposable
    {
        /// <summary>
        /// Subclasses index this map by observable to reach its Configurations.
        /// </summary>
        protected readonly Dictionary<IObservablePipelineConfiguration, PipelineConfigurationObserver> ConfigurationObservers = new Dictionary<IObservablePipelineConfiguration, PipelineConfigurationObserver>();
        private readonly DisposableComposite _disposableComposite = new DisposableComposite();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released, because only managed observers are held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            _disposableComposite.Dispose();
        }

        protected void AddConfigurationObservers(IEnumerable<ConstructorParametersBase> baseConstructorParameters)
        {
            foreach (ConstructorParametersBase baseConstructorParameter in baseConstructorParameters)
            {
                AddConfigurationObserver(baseConstructorParameter.ObservablePipelineConfiguration);
            }
        }

        private void AddConfigurationObserver(IObservablePipelineConfiguration observablePipelineConfiguration)
        {
            // Duplicates are skipped, so repeated or shared observables reuse one observer instead
            // of registering another.
            if (ConfigurationObservers.ContainsKey(observablePipelineConfiguration))
            {
                return;
            }
            PipelineConfigurationObserver configurationObserver = new PipelineConfigurationObserver(observablePipelineConfiguration);
            ConfigurationObservers.Add(observablePipelineConfiguration, configurationObserver);
            _disposableComposite.Add(configurationObserver);
        }

        /// <summary>
        /// The range is inclusive at both ends, and the first match in enumeration order wins. For
        /// example, range (10, 20) with keys 5, 15, 12 returns 15. With no match, the id is
        /// uint.MaxValue and the method returns false.
        /// </summary>
        protected static bool FindDestinationId(Tuple<uint, uint> validIdRange, IEnumerable<uint> keys, out uint destiantionId)
        {
            uint beginId = validIdRange.Item1;
            uint endId = validIdRange.Item2;
            foreach (uint id in keys)
            {
                if (id >= beginId && id <= endId)
                {
                    destiantionId = id;
                    return true;
                }
            }
            destiantionId = uint.MaxValue;
            return false;
        }

        public abstract class ConstructorParametersBase
        {
            public IObservablePipelineConfiguration ObservablePipelineConfiguration;
        }

        public abstract class OutputParametersBase
        {
            public ThreadSafeConfigurations PipelineConfigurations;
        }
    }
}
