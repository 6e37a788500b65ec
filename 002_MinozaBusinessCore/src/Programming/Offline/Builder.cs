/*
 * Builds the offline programming components and gives each of them the one CachedConfiguration
 * created in the constructor, so every component reads and writes the same cached state. Each
 * Create method builds its component on the first call and returns that same instance afterwards.
 * A Set method stores a caller-supplied instance, which the matching Create method then returns
 * instead of building one. DataProgramming's constructor calls CreateConfiguration and
 * CreateCapabilities, so creating it also creates those two components.
 */
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;

namespace Minoza.BusinessCore.Programming.Offline
{
    internal class Builder : IDataProgrammingBuilder
    {
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly CachedConfiguration _cachedConfiguration;
        private readonly IStateConstraints _constraints;

        /// <summary>
        /// Cached component instances: null until set or first created, after which the matching
        /// Create method keeps returning them.
        /// </summary>
        private IDataProgramming _cachedDataProgramming;
        private IDataLayerConfiguration _cachedDataLayerConfiguration;
        private IDataLayerAScanConfiguration _cachedAScanConfiguration;
        private IDataLayerCScanGateConfiguration _cachedCScanGateConfiguration;
        private IDataLayerPulserConfiguration _cachedPulserConfiguration;
        private IDataLayerReceiverConfiguration _cachedReceiverConfiguration;
        private IDataLayerTotalFocusingMethodConfiguration _cachedTotalFocusingMethodConfiguration;
        private IDataLayerCapabilities _cachedCapabilities;

        /// <summary>
        /// Replaces the cached instance outright; passing null makes the next CreateDataProgramming
        /// build a fresh one.
        /// </summary>
        public IDataProgrammingBuilder SetDataProgramming(IDataProgramming config)
        {
            _cachedDataProgramming = config;
            return this;
        }

        public IDataProgrammingBuilder SetConfiguration(IDataLayerConfiguration config)
        {
            _cachedDataLayerConfiguration = config;
            return this;
        }

        public IDataProgrammingBuilder SetAScanGateConfiguration(IDataLayerAScanConfiguration config)
        {
            _cachedAScanConfiguration = config;
            return this;
        }

        public IDataProgrammingBuilder SetCScanGateConfiguration(IDataLayerCScanGateConfiguration config)
        {
            _cachedCScanGateConfiguration = config;
            return this;
        }

        public IDataProgrammingBuilder SetPulserConfiguration(IDataLayerPulserConfiguration config)
        {
            _cachedPulserConfiguration = config;
            return this;
        }

        public IDataProgrammingBuilder SetReceiverConfiguration(IDataLayerReceiverConfiguration config)
        {
            _cachedReceiverConfiguration = config;
            return this;
        }

        public IDataProgrammingBuilder SetCapabilities(IDataLayerCapabilities caps)
        {
            _cachedCapabilities = caps;
            return this;
        }

        /// <summary>
        /// The CachedConfiguration made here is shared by every component this builder creates, so
        /// a second builder gets separate state.
        /// </summary>
        public Builder(DeviceCapabilities deviceCaps, IStateConstraints constraints)
        {
            _deviceCapabilities = deviceCaps;
            _constraints = constraints;
            _cachedConfiguration = new CachedConfiguration();
        }

        public IDataProgramming CreateDataProgramming()
        {
            return _cachedDataProgramming ??= new DataProgramming(this, _deviceCapabilities, _cachedConfiguration);
        }

        public IDataLayerConfiguration CreateConfiguration()
        {
            // The two delegates read _cachedDataProgramming when they are invoked, not when the
            // configuration is built. They therefore need a DataProgramming to have been created
            // or set by the time group or connector types are looked up.
            return _cachedDataLayerConfiguration ??= new DataLayerConfiguration(this,
                _deviceCapabilities,
                _cachedConfiguration, 
                groupIdentifier => _cachedDataProgramming.GetGroupType(groupIdentifier),
                groupIdentifier => _cachedDataProgramming.GetConnectorType(groupIdentifier)
            ); 
        }

        public IDataLayerAScanConfiguration CreateAScanGateConfiguration()
        {
            return _cachedAScanConfiguration ??= new AScanConfiguration(_deviceCapabilities, _cachedConfiguration);
        }

        public IDataLayerCScanGateConfiguration CreateCScanGateConfiguration(GetGroupTypeHandler getGroupType,
            GetConnectorTypeHandler getConnectorType)
        {
            return _cachedCScanGateConfiguration ??= new CScanGateConfiguration(_cachedConfiguration); 
        }

        /// <summary>
        /// Virtual, so a derived builder can change how the pulser configuration is produced.
        /// </summary>
        public virtual IDataLayerPulserConfiguration CreatePulserConfiguration()
        {
            return _cachedPulserConfiguration ??= new PulserConfiguration(_cachedConfiguration);
        }

        public IDataLayerReceiverConfiguration CreateReceiverConfiguration()
        {
            return _cachedReceiverConfiguration ??= new ReceiverConfiguration(_cachedConfiguration);
        }

        public IDataLayerTotalFocusingMethodConfiguration CreateTotalFocusingMethodConfiguration()
        {
            return _cachedTotalFocusingMethodConfiguration ??= new TotalFocusingMethodConfiguration();
        }

        public IDataLayerCapabilities CreateCapabilities()
        {
            // Capabilities is the only component given the state constraints passed to the
            // constructor.
            return _cachedCapabilities ??= new Capabilities(_deviceCapabilities, _cachedConfiguration, _constraints);
        }
    }
}
