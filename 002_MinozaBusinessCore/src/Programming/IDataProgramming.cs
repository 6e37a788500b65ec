using BaseUtil.Net.Interval;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Offline lets a configuration be built and edited without a connected instrument.
    /// </summary>
    public enum ProgrammingMode
    {
        /// <summary>
        /// Programming mode  for the configuration is connected to the Hardware
        /// </summary>
        Online,
        /// <summary>
        /// Programming mode  for the configuration is disconnected to the Hardware
        /// </summary>
        Offline
    }

    /// <summary>
    /// Interface for classes that wishes to manipulate the Data Layer configurations
    /// </summary>
    public interface IDataProgramming
    {
        /// <summary>
        /// Tells whether changes reach hardware or stay in the configuration only.
        /// </summary>
        ProgrammingMode ProgrammingMode { get; }

        IDataLayerConfiguration Configuration { get; }
        IDataLayerCapabilities Capabilities { get; }

        /// <summary>
        /// Create a new updater, to allow a new configuration state in the transaction buffer
        /// </summary>
        IConfigurationUpdater CreateUpdater();

        /// <summary>
        /// Returns the programming object to its initial state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Set the connector-group relation between a given group Id and its closest parent connector
        /// </summary>
        void SetGroupConnectorRelation(GroupIdentifier groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Set the connector-connector relation between a given connector and a given parent connector.
        /// The child can only be a multiplexed connector.
        /// </summary>
        /// <param name="parent">The parent connector</param>
        /// <param name="child">The connector which is currently multiplexed by the parent connector</param>
        void SetConnectorConnectorRelation(ConnectorIdentifier parent, ProbeAssemblyIdentifier child);

        /// <summary>
        /// Get the current group-parent connector map
        /// </summary>
        Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> GetGroupConnectorMap();

        /// <summary>
        /// Set the current group-parent connector map
        /// </summary>
        void SetGroupConnectorMap(Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> map);
        
        /// <summary>
        /// Pulser and receiver indexes are one-based; a different receiver from the pulser gives a
        /// tandem setup.
        /// </summary>
        void ConfigureConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, ConventionalProbe pulserProbe, ConventionalProbe receiverProbe, uint oneBasedPulserIndex, uint oneBasedReceiverIndex);
        void RemoveConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Pulser and receiver probes may differ, as in pitch-catch arrangements.
        /// </summary>
        void ConfigurePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, PhasedArrayProbe pulserProbe, PhasedArrayProbe receiverProbe);
        void RemovePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        ConventionalProbe GetConfiguredConventionalProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        ConventionalProbe GetConfiguredConventionalProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        PhasedArrayProbe GetConfiguredPhasedArrayProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        PhasedArrayProbe GetConfiguredPhasedArrayProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier);
        /// <summary>
        /// Connectors cached per probe assembly, the basis for ExtractHsgConfig.
        /// </summary>
        IReadOnlyDictionary<ProbeAssemblyIdentifier, CachedConnector> GetConnectors();
        /// <summary>
        /// Resolves through the group-connector map, so a group must have a relation set first.
        /// </summary>
        ProbeAssemblyIdentifier GetConnectorForGroup(GroupIdentifier groupId);
        /// <summary>
        /// When true, gates are held per context instead of per group.
        /// </summary>
        bool GetGateIsByContext();
        void SetGateIsByContext(bool gateByContext);
        /// <summary>
        /// Beam values are looked up per context within a group.
        /// </summary>
        double GetBeamPrimaryOffset(GroupIdentifier groupId, uint contextId);
        double GetBeamSkewAngle(GroupIdentifier groupId, uint contextId);
        double GetBeamAngle(GroupIdentifier groupId, uint contextId);
        void SetBeamAngle(GroupIdentifier groupId, uint contextId, double angle);
        /// <summary>
        /// Set the state of the acquisition source pipeline by classification of the activated pipelines (A-scan, C-scan, etc...)
        /// </summary>
        void SetAcquisitionPipelineConfig(bool withAScan, bool withCScan, bool withTotalFocusingMethodScan, bool withDigitalInput, bool withEncoder);
        /// <summary>
        /// Upper acquisition rate the current configuration allows.
        /// </summary>
        double GetMaximalAcquisitionRate();
        bool GetInterleaveModeEnabled();
        void SetInterleaveModeEnabled(bool enabled);
        /// <summary>
        /// Ask the DAL to acquire the data frame headers (because you will use it - else it is not activated)
        /// </summary>
        void ActivateDataFrameHeader();
        /// <summary>
        /// Wedge delay is per group, while beam delay is per group and context.
        /// </summary>
        double GetWedgeDelay(GroupIdentifier groupId);
        void SetWedgeDelay(GroupIdentifier groupId, double wedgeDelay);
        double GetBeamDelay(GroupIdentifier groupId, uint contextId);
        void SetBeamDelay(GroupIdentifier groupId, uint contextId, double beamDelay);
        Technology GetGroupType(GroupIdentifier groupId);
        /// <summary>
        /// The connector technology can differ from the group technology, so both are set together.
        /// </summary>
        Technology GetConnectorType(GroupIdentifier groupId);
        void SetConnectorAndGroupTypes(GroupIdentifier groupId, Technology connectorType, Technology groupType);
        TransceiverMode GetTransceiverMode(GroupIdentifier groupId);
        /// <summary>
        /// Conventional variant addressed by channel id instead of group.
        /// </summary>
        TransceiverMode GetTransceiverModeUt(int channelId);
        void SetTransceiverMode(GroupIdentifier groupId, TransceiverMode mode);
        void SetTransceiverModeUt(TransceiverMode mode, int channelId);
        void SetBeamFormationType(GroupIdentifier groupId, FormationType formation);
        FormationType GetBeamFormationType(GroupIdentifier groupId);
        /// <summary>
        /// referenceContext is the context whose beam the velocity was defined on; it is read back
        /// with GetVelocityReferenceContext.
        /// </summary>
        void SetVelocity(GroupIdentifier groupId, double velocity, uint referenceContext);
        double GetVelocity(GroupIdentifier groupId);
        uint GetVelocityReferenceContext(GroupIdentifier groupId);

        /// <summary>
        /// return the legacy connectors selected by user 
        /// </summary>
        IReadOnlyList<HALServiceGatewayBridge.IPhasedArrayConnector> GetAvailablePhasedArrayConnectors();
        /// <summary>
        /// Allowed gain range for the group, as a closed interval.
        /// </summary>
        SimpleInterval<double> GetGainLimits(GroupIdentifier groupId);

        /// <summary>
        /// Looks into the cache to generate an XML formatted string containing the IConnectors and IGroups currently set in IDataProgramming.
        /// </summary>
        /// <returns>
        /// XML representation of the current IConnectors and IGroups set in IDataProgramming.
        /// </returns>
        string ExtractHsgConfig();

        /// <summary>
        /// Remove group from the group-connector map in DataProgramming
        /// </summary>
        void RemoveGroupInGroupConnectorMap(GroupIdentifier groupId);
    }

    /// <summary>
    /// Builder returning each data-layer piece; the Set methods return the builder so calls can be
    /// chained.
    /// </summary>
    public interface IDataProgrammingBuilder
    {
        IDataProgramming CreateDataProgramming();
        IDataLayerConfiguration CreateConfiguration();
        IDataLayerAScanConfiguration CreateAScanGateConfiguration();
        /// <summary>
        /// Handlers let the C-scan gate configuration query group and connector technology lazily.
        /// </summary>
        IDataLayerCScanGateConfiguration CreateCScanGateConfiguration(GetGroupTypeHandler getGroupType, GetConnectorTypeHandler getConnectorType);
        IDataLayerPulserConfiguration CreatePulserConfiguration();
        IDataLayerReceiverConfiguration CreateReceiverConfiguration();
        IDataLayerTotalFocusingMethodConfiguration CreateTotalFocusingMethodConfiguration();
        IDataLayerCapabilities CreateCapabilities();

        IDataProgrammingBuilder SetDataProgramming(IDataProgramming config);
        IDataProgrammingBuilder SetConfiguration(IDataLayerConfiguration config);
        IDataProgrammingBuilder SetAScanGateConfiguration(IDataLayerAScanConfiguration config);
        IDataProgrammingBuilder SetCScanGateConfiguration(IDataLayerCScanGateConfiguration config);
        IDataProgrammingBuilder SetPulserConfiguration(IDataLayerPulserConfiguration config);
        IDataProgrammingBuilder SetReceiverConfiguration(IDataLayerReceiverConfiguration config);
        IDataProgrammingBuilder SetCapabilities(IDataLayerCapabilities caps);
    }
}
