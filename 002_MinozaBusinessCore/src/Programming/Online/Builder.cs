using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LegacyFacadeCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// Builder for the DataLayer
    /// </summary>
    internal class Builder : IDataProgrammingBuilder
    {
        private readonly ILegacyFacade _legacyFacade;
        private readonly Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> _groupToConnectorMap;
        private readonly HALServiceGatewayBridge.IDevice _halDevice;

        private IDataLayerCapabilities _cachedCapabilities;

        private readonly HALServiceGatewayBridge.IUltrasoundDataProducer _ultrasoundDataProducer;
        private readonly CachedConfiguration _cachedConfiguration;
        /// <summary>
        /// The applied laws dictionary and the connector map are created once and shared by
        /// reference with every configuration object, so all of them see the same per-group state.
        /// </summary>
        private readonly Dictionary<GroupIdentifier, LawsConfiguration> _appliedLawsConfiguration;
        private readonly IStateConstraints _constraints;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly BusinessGroupToDataLayerContextAdapter _toDataLayerContextAdapter;
        private IDataLayerConfiguration _cachedDataLayerConfiguration;
        private IDataLayerAScanConfiguration _cachedAScanConfiguration;
        private IDataLayerCScanGateConfiguration _cachedCScanGateConfiguration;
        private IDataLayerPulserConfiguration _cachedPulserConfiguration;
        private IDataLayerReceiverConfiguration _cachedReceiverConfiguration;
        private IDataLayerTotalFocusingMethodConfiguration _cachedTotalFocusingMethodConfiguration;
        private IDataProgramming _cachedDataProgramming;

        private readonly IAcquisitionConfiguration _acquisitionConfiguration;

        /// <summary>
        /// Ctor with all caps, required for caching
        /// </summary>
        /// <param name="legacyFacade">Legacy Facade </param>
        /// <param name="halDevice">The HDM device</param>
        /// <param name="ultrasoundDataProducer">The hal ultrasound producer</param>
        /// <param name="deviceCaps">devicecapabilities</param>
        /// <param name="acquisitionConfiguration">acquisitionConfiguration</param>
        /// <param name="constraints">constraints</param>
        [SuppressMessage("ReSharper", "TooManyDependencies")]
        public Builder(ILegacyFacade legacyFacade, HALServiceGatewayBridge.IDevice halDevice, HALServiceGatewayBridge.IUltrasoundDataProducer ultrasoundDataProducer, DeviceCapabilities deviceCaps, IAcquisitionConfiguration acquisitionConfiguration, IStateConstraints constraints)
        {
            _deviceCapabilities = deviceCaps;
            _constraints = constraints;
            _halDevice = halDevice;

            _ultrasoundDataProducer = ultrasoundDataProducer;

            // The single cached configuration instance is handed to most of the created
            // configuration objects, so they share one cache.
            _cachedConfiguration = new CachedConfiguration();               // Major caching object
            // The adapter is built once with fixed arguments 1u, 1u and shared by all created
            // objects.
            _toDataLayerContextAdapter = new BusinessGroupToDataLayerContextAdapter(1u, 1u);
            _acquisitionConfiguration = acquisitionConfiguration;
            _appliedLawsConfiguration = new Dictionary<GroupIdentifier, LawsConfiguration>();
            _legacyFacade = legacyFacade;
            _groupToConnectorMap = new Dictionary<GroupIdentifier, ProbeAssemblyIdentifier>();
        }

        /// <summary>
        /// Set Datalayer Configuration
        /// </summary>
        /// <param name="config">Dataprogramming</param>
        /// <returns>Data Layer Configuration Builder</returns>
        public IDataProgrammingBuilder SetDataProgramming(IDataProgramming config)
        {
            // The setters replace cached instances directly; a later Create call then returns the
            // injected object instead of building one.
            _cachedDataProgramming = config;
            return this;
        }

        /// <summary>
        /// Set Datalayer Configuration
        /// </summary>
        /// <param name="config">IDataLayerConfiguration</param>
        /// <returns>Data Layer Configuration Builder</returns>
        public IDataProgrammingBuilder SetConfiguration(IDataLayerConfiguration config)
        {
            _cachedDataLayerConfiguration = config;
            return this;
        }

        /// <summary>
        /// Set AScanGateConfiguration
        /// </summary>
        /// <param name="config">IDataLayerAScanGateConfiguration</param>
        /// <returns>builder</returns>
        public IDataProgrammingBuilder SetAScanGateConfiguration(IDataLayerAScanConfiguration config)
        {
            _cachedAScanConfiguration = config;
            return this;
        }

        /// <summary>
        /// Set CScanGateConfiguration
        /// </summary>
        /// <param name="config">the config</param>
        /// <returns>builder</returns>
        public IDataProgrammingBuilder SetCScanGateConfiguration(IDataLayerCScanGateConfiguration config)
        {
            _cachedCScanGateConfiguration = config;
            return this;
        }

        /// <summary>
        /// Set PulserConfiguration
        /// </summary>
        /// <param name="config">IDataLayerPulserConfiguration</param>
        /// <returns>builder</returns>
        public IDataProgrammingBuilder SetPulserConfiguration(IDataLayerPulserConfiguration config)
        {
            _cachedPulserConfiguration = config;
            return this;
        }

        /// <summary>
        /// Sets the receiver configuration.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <returns>builder</returns>
        public IDataProgrammingBuilder SetReceiverConfiguration(IDataLayerReceiverConfiguration config)
        {
            _cachedReceiverConfiguration = config;
            return this;
        }

        /// <summary>
        /// Sets the capabilities.
        /// </summary>
        /// <param name="caps">The caps.</param>
        /// <returns>builder</returns>
        public IDataProgrammingBuilder SetCapabilities(IDataLayerCapabilities caps)
        {
            _cachedCapabilities = caps;
            return this;
        }

        /// <summary>
        /// Create a data programming object from the Data HAL
        /// </summary>
        /// <returns>Data Layer Configuration</returns>
        public IDataProgramming CreateDataProgramming()
        {
            // The lambdas read _cachedDataProgramming when they are called, not when they are
            // created, so group and connector type lookups use whatever programming object is
            // cached at that moment.
            return _cachedDataProgramming ?? (_cachedDataProgramming = 
                new DataProgramming(this, _legacyFacade, _halDevice, _ultrasoundDataProducer, _groupToConnectorMap,
                _cachedConfiguration, _appliedLawsConfiguration, _toDataLayerContextAdapter,_deviceCapabilities,
                groupIdentifier => _cachedDataProgramming.GetGroupType(groupIdentifier),
                groupIdentifier => _cachedDataProgramming.GetConnectorType(groupIdentifier)));
        }

        /// <summary>
        /// Create a data layer configuration from the Data HAL
        /// </summary>
        /// <returns>Data Layer Configuration</returns>
        public IDataLayerConfiguration CreateConfiguration()
        {
            // The group and connector lookups here rely on _cachedDataProgramming; if it is null
            // when they are called, they throw NullReferenceException.
            return _cachedDataLayerConfiguration ?? (_cachedDataLayerConfiguration =
                new DataLayerConfiguration(this, _legacyFacade,
                _halDevice?.GetMechanicalDataProducer(), _appliedLawsConfiguration, _toDataLayerContextAdapter, _acquisitionConfiguration,
                _cachedConfiguration, _ultrasoundDataProducer,
                groupIdentifier => _cachedDataProgramming.GetGroupType(groupIdentifier),
                groupIdentifier => _cachedDataProgramming.GetConnectorType(groupIdentifier)));
        }

        /// <summary>
        /// Create a AScanGateConfiguration from the Data HAL
        /// </summary>
        /// <returns>Data Layer AScan Gate Configuration</returns>
        public IDataLayerAScanConfiguration CreateAScanGateConfiguration()
        {
            return _cachedAScanConfiguration ??
                (_cachedAScanConfiguration = new AScanConfiguration(_legacyFacade, _ultrasoundDataProducer, _toDataLayerContextAdapter, _deviceCapabilities, _cachedConfiguration,
                groupIdentifier => _cachedDataProgramming.GetGroupType(groupIdentifier), 
                groupIdentifier => _cachedDataProgramming.GetConnectorType(groupIdentifier)));
        }

        /// <summary>
        /// Create a CScan GateConfiguration from the Data HAL
        /// </summary>
        /// <param name="getGroupType">getGroupType</param>
        /// <param name="getConnectorType">getConnectorType</param>
        /// <returns>Data Layer CScan Gate Configuration</returns>
        public IDataLayerCScanGateConfiguration CreateCScanGateConfiguration(GetGroupTypeHandler getGroupType,
            GetConnectorTypeHandler getConnectorType)
        {
            // The getGroupType and getConnectorType parameters are not used; the lambdas here call
            // the cached data programming instead.
            return _cachedCScanGateConfiguration ?? (_cachedCScanGateConfiguration =
            new CScanGateConfiguration(_legacyFacade, _ultrasoundDataProducer, _toDataLayerContextAdapter, (groupIdentifier) => _cachedDataProgramming.GetGroupType(groupIdentifier),
            (groupIdentifier) => _cachedDataProgramming.GetConnectorType(groupIdentifier)));
        }

        /// <summary>
        /// Create a PulserConfiguration Configuration from the Data HAL
        /// </summary>
        /// <returns>Data Layer Pulser Configuration</returns>
        public IDataLayerPulserConfiguration CreatePulserConfiguration()
        {
            return _cachedPulserConfiguration ?? (_cachedPulserConfiguration = new PulserConfiguration(_ultrasoundDataProducer, _legacyFacade, _cachedConfiguration, _groupToConnectorMap, 
                _deviceCapabilities, _toDataLayerContextAdapter));
        }

        /// <summary>
        /// Create a ReceiverConfiguration
        /// </summary>
        /// <returns>Data Layer Receiver Configuration</returns>
        public IDataLayerReceiverConfiguration CreateReceiverConfiguration()
        {
            return _cachedReceiverConfiguration ?? (_cachedReceiverConfiguration = new ReceiverConfiguration(_legacyFacade, _cachedConfiguration));
        }

        /// <summary>
        /// Creates a TotalFocusingMethodConfiguration
        /// </summary>
        /// <returns>Overload configuration in order to perform TFM use case</returns>
        public IDataLayerTotalFocusingMethodConfiguration CreateTotalFocusingMethodConfiguration()
        {
            // Whether timing is used is decided only on the first call. Enabling statistics later
            // does not replace the cached instance.
            if (_cachedTotalFocusingMethodConfiguration == null)
            {
                if (Statistics.IsEnabled)
                {
                    _cachedTotalFocusingMethodConfiguration =
                        new TimedTotalFocusingMethodConfiguration(_ultrasoundDataProducer, _deviceCapabilities);
                }
                else
                {
                    _cachedTotalFocusingMethodConfiguration = 
                        new TotalFocusingMethodConfiguration(_ultrasoundDataProducer, _deviceCapabilities);
                }
            }
            return _cachedTotalFocusingMethodConfiguration;
        }

        /// <summary>
        /// Create the capabilities.
        /// </summary>
        /// <returns>
        /// Capabilities.
        /// </returns>
        public IDataLayerCapabilities CreateCapabilities()
        {
            // Capabilities are created once, on the first call, and cached; later changes to the
            // constraints object are only seen if Capabilities reads it each time.
            return _cachedCapabilities ?? (_cachedCapabilities = new Capabilities(_deviceCapabilities, _legacyFacade, _constraints));
        }
    }
}
