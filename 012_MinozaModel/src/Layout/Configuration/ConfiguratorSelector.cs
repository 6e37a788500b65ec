using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Minoza.Model.Layout.Configuration
{
    /// <summary>
    /// Implements a configurable configurator selector.
    /// </summary>
    /// <remarks>
    /// The goal of this class is to store collection of configurators instance and provide convenient ways of accessing
    /// them. Its main objective is to make sure that, when a config is currently being loaded, configurators from graph
    /// controls use the same instance of configurator for related components.
    /// </remarks>
    /// <typeparam name="TConfigurator">Configurator type being stored.</typeparam>
    internal sealed class ConfiguratorSelector<TConfigurator> : IConfiguratorSelector<TConfigurator> where TConfigurator : IDisposable
    {
        #region Private fields

        private readonly Func<PipelineConfigurationKey, TConfigurator> _configuratorFactory;
        private readonly Dictionary<PipelineConfigurationKey, TConfigurator> _configurators = new();

        #endregion

        #region Properties

        /// <summary>
        /// When set, the indexer no longer creates configurators, and Clear and Remove throw.
        /// Dispose is not blocked.
        /// </summary>
        public bool IsReadOnly { get; set; }

        public TConfigurator this[PipelineConfigurationKey key]
        {
            get
            {
                // No lazy creation here: a missing key throws KeyNotFoundException.
                if (IsReadOnly)
                {
                    return _configurators[key];
                }

                // Creates on first request and caches the result, so later requests for the same
                // key get the same instance. If the factory throws, nothing is stored.
                if (!_configurators.TryGetValue(key, out TConfigurator configurator))
                {
                    configurator = _configuratorFactory.Invoke(key);
                    _configurators.Add(key, configurator);
                }

                return configurator;
            }
        }

        public TConfigurator this[uint pipelineFrequency, uint groupId] => this[PipelineConfigurationKey.Create(pipelineFrequency, groupId)];

        public TConfigurator this[uint pipelineFrequency, uint groupId, uint index] => this[PipelineConfigurationKey.Create(pipelineFrequency, groupId, index)];

        /// <summary>
        /// A live view of the dictionary keys, not a copy.
        /// </summary>
        public IReadOnlyCollection<PipelineConfigurationKey> Keys => _configurators.Keys;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="ConfiguratorSelector{TConfigurator}"/>.
        /// </summary>
        /// <param name="configuratorFactory">A factory method that can generate configurator of the specified type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="configuratorFactory"/> is null.</exception>
        public ConfiguratorSelector(Func<PipelineConfigurationKey, TConfigurator> configuratorFactory)
        {
            if (configuratorFactory is null)
            {
                throw new ArgumentNullException(nameof(configuratorFactory));
            }
            _configuratorFactory = configuratorFactory;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Never creates a configurator, even when not read-only.
        /// </summary>
        public bool ContainsKey(PipelineConfigurationKey key) => _configurators.ContainsKey(key);

        public bool ContainsKey(uint pipelineFrequency, uint groupId) => ContainsKey(PipelineConfigurationKey.Create(pipelineFrequency, groupId));

        public bool ContainsKey(uint pipelineFrequency, uint groupId, uint index) => ContainsKey(PipelineConfigurationKey.Create(pipelineFrequency, groupId, index));

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Cannot clear a read-only configuration selector.");
            }
            // Entries are dropped without calling Dispose on them.
            _configurators.Clear();
        }

        public void Remove(PipelineConfigurationKey key)
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Cannot remove a configuration from a read-only selector.");
            }
            // Removing an absent key does nothing; a removed configurator is not disposed.
            _configurators.Remove(key);
        }

        /// <summary>
        /// Disposes every stored configurator and empties the selector, regardless of IsReadOnly.
        /// If one Dispose throws, the rest are skipped and nothing is cleared.
        /// </summary>
        public void Dispose()
        {
            foreach(TConfigurator configurator in _configurators.Values)
            {
                configurator.Dispose();
            }
            _configurators.Clear();
        }

        public override string ToString() => $"{nameof(ConfiguratorSelector<TConfigurator>)}<{typeof(TConfigurator).Name}>(Count={_configurators.Count}, Keys={string.Join(",", _configurators.Keys)})";

        #endregion
    }
}
