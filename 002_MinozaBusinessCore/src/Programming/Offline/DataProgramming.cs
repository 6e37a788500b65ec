/*
 * Implements data programming for offline mode, where every setting is only stored in memory and
 * read back from there. Group and connector settings live in the CachedConfiguration that the
 * builder also shares with the configuration and capabilities components. The group-to-connector
 * map and the interleave flag are held in this class itself. A group must exist in the cache
 * before its connector relation is set. SetConnectorAndGroupTypes must run before GetGroupType or
 * GetConnectorType, which throw otherwise. Device limits such as the gain bounds and the maximal
 * acquisition rate come from the DeviceCapabilities passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Programming.Offline
{
    internal class DataProgramming :  IDataProgramming
    {
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly CachedConfiguration _cachedConfiguration;
        /// <summary>
        /// Kept apart from each group's own ProbeAssemblyIdentifier. GetGroupsOnChannel searches
        /// this map, while GetConnectorForGroup reads the group, so the two can differ after
        /// SetGroupConnectorMap or RemoveGroupInGroupConnectorMap.
        /// </summary>
        private readonly Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> _groupToConnectorMap;
        /// <summary>
        /// Only stored and returned here; Reset leaves it unchanged.
        /// </summary>
        private bool _interleaveEnabled;

        public ProgrammingMode ProgrammingMode
        {
            get { return ProgrammingMode.Offline; }
        }
        
        public IDataLayerConfiguration Configuration { get; }
        public IDataLayerCapabilities Capabilities { get; }

        /// <summary>
        /// With the offline Builder, Configuration and Capabilities are the builder's cached
        /// instances, so they are the same objects the builder hands to any other caller.
        /// </summary>
        public DataProgramming(IDataProgrammingBuilder builder, 
            DeviceCapabilities deviceCapabilities,
            CachedConfiguration configuration)
        {
            _deviceCapabilities = deviceCapabilities;
            _cachedConfiguration = configuration;
            _groupToConnectorMap = new Dictionary<GroupIdentifier, ProbeAssemblyIdentifier>(2);
            Configuration = builder.CreateConfiguration();
            Capabilities = builder.CreateCapabilities();
        }

        /// <summary>
        /// Clears the group-to-connector map, every cached group and connector, and the
        /// configuration layer. The interleave flag and Capabilities are left as they are, so group
        /// types and probes must be set again before use.
        /// </summary>
        public void Reset()
        {
            _groupToConnectorMap.Clear();
            _cachedConfiguration.ClearGroups();
            _cachedConfiguration.Connectors.Clear();
            Configuration.Clear();
        }

        public void SetGroupConnectorRelation(GroupIdentifier groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Looked up with GetGroupOrNull so that a missing group gives an ArgumentException
            // naming the group id.
            var group = _cachedConfiguration.GetGroupOrNull(groupId);
            if (group == null)
            {
                throw new ArgumentException($"Group {groupId} not found!", nameof(groupId));
            }
            
            // Assigned before the technology switch, so the group keeps this identifier even when
            // the switch throws for full matrix capture or an unknown technology.
            group.ProbeAssemblyIdentifier = probeAssemblyIdentifier;
            
            // Default probes are built from the capabilities stored under connector key 0,
            // whichever connector is being set.
            var connectorCapabilities = _deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0];
            switch (group.GroupTechnology)
            {
                case Technology.ConventionalUltrasound:
                    _groupToConnectorMap[groupId] = probeAssemblyIdentifier;
                    // Default probes are created only when the connector has no conventional
                    // pulser yet, so probes configured earlier survive a repeated call. The
                    // indices 1 and 1 passed here are overridden inside
                    // ConfigureConventionalProbes when the identifier is 1 or 2.
                    if (_cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalPulser is null)
                    {
                        ConventionalProbe pulserProbe = DefaultProbeHelper.CreateDefaultConventionalProbe(ConventionalEquipmentBuilderFactory.CreateDefault(connectorCapabilities.FrequencyCapabilities));
                        ConventionalProbe receiverProbe = DefaultProbeHelper.CreateDefaultConventionalProbe(ConventionalEquipmentBuilderFactory.CreateDefault(connectorCapabilities.FrequencyCapabilities));
                        ConfigureConventionalProbes(probeAssemblyIdentifier, pulserProbe, receiverProbe, 1, 1);
                    }

                    break;
                case Technology.PhasedArrayUltrasound:
                    _groupToConnectorMap[groupId] = probeAssemblyIdentifier;
                    if (_cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.PhasedArrayPulser is null)
                    {
                        PhasedArrayProbe pulserProbe = DefaultProbeHelper.CreateDefaultPhasedArrayProbe(PhasedArrayEquipmentBuilderFactory.CreateDefault(connectorCapabilities));
                        // Only a default pulser is supplied. The receiver argument is null, which
                        // ConfigurePhasedArrayProbes writes over any phased-array receiver already
                        // on the connector.
                        ConfigurePhasedArrayProbes(probeAssemblyIdentifier, pulserProbe, null);
                    }

                    break;
                case Technology.FullMatrixCaptureUltrasound:
                    throw new NotSupportedException($"{Technology.FullMatrixCaptureUltrasound} not supported");
                default:
                    throw new ArgumentOutOfRangeException(nameof(group.GroupTechnology), group.GroupTechnology, null);
            }
        }

        public void SetConnectorConnectorRelation(ConnectorIdentifier parent, ProbeAssemblyIdentifier child)
        {
            // Adds an empty connector entry when the child is not cached yet, so a parent can be
            // recorded before any probe is configured.
            _cachedConfiguration.Connectors.GetOrAdd(child, () => new CachedConnector()).ParentConnector = parent;
        }

        public Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> GetGroupConnectorMap()
        {
            // Returns the live dictionary, not a copy, so changes made by the caller alter this
            // object's map.
            return _groupToConnectorMap;
        }

        public void SetGroupConnectorMap(Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> map)
        {
            // Merges rather than replaces: entries in the argument add or overwrite keys, and keys
            // absent from it stay in the map.
            foreach (var entry in map)
            {
                _groupToConnectorMap[entry.Key] = entry.Value;
            }
        }

        public void ConfigureConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, 
            ConventionalProbe pulserProbe, ConventionalProbe receiverProbe,
            uint oneBasedPulserIndex, uint oneBasedReceiverIndex)
        {
            CachedConnector connector = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());

            // Connector identifiers 1 and 2 always get pulser and receiver indices equal to the
            // identifier, ignoring the arguments. Only other identifiers use the passed one-based
            // indices; for example, identifier 3 with indices 1 and 2 stores pulser index 1 and
            // receiver index 2.
            if (probeAssemblyIdentifier.Identifier == 2u)
            {
                connector.ConventionalPulserIndex = 2u;
                connector.ConventionalReceiverIndex = 2u;
            }
            else if (probeAssemblyIdentifier.Identifier == 1u)
            {
                connector.ConventionalPulserIndex = 1u;
                connector.ConventionalReceiverIndex = 1u;
            }
            else 
            {
                connector.ConventionalPulserIndex = oneBasedPulserIndex;
                connector.ConventionalReceiverIndex = oneBasedReceiverIndex;
            }

            // A null probe leaves the probe already stored on the connector untouched, unlike
            // ConfigurePhasedArrayProbes, which stores nulls as given.
            if (pulserProbe != null)
            {
                connector.ConventionalPulser = pulserProbe;
            }

            if (receiverProbe != null)
            {
                connector.ConventionalReceiver = receiverProbe;
            }
        }

        public void RemoveConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Because of GetOrAdd, removing from an unknown connector adds an empty entry rather
            // than failing. The indices and any phased-array probes are kept.
            CachedConnector connector = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            connector.ConventionalPulser = null;
            connector.ConventionalReceiver = null;
        }

        public void ConfigurePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, PhasedArrayProbe pulserProbe, PhasedArrayProbe receiverProbe)
        {
            CachedConnector connector = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            
            connector.PhasedArrayPulser = pulserProbe;
            connector.PhasedArrayReceiver = receiverProbe;
        }

        public void RemovePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            CachedConnector connector = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            
            connector.PhasedArrayPulser = null;
            connector.PhasedArrayReceiver = null;
        }

        public ConventionalProbe GetConfiguredConventionalProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Null when the connector is not cached or holds no such probe.
            return _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalPulser;
        }

        public ConventionalProbe GetConfiguredConventionalProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalReceiver;
        }

        public PhasedArrayProbe GetConfiguredPhasedArrayProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.PhasedArrayPulser;
        }

        public PhasedArrayProbe GetConfiguredPhasedArrayProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.PhasedArrayReceiver;
        }

        public IReadOnlyDictionary<ProbeAssemblyIdentifier, CachedConnector> GetConnectors()
        {
            return _cachedConfiguration.Connectors;
        }

        public ProbeAssemblyIdentifier GetConnectorForGroup(GroupIdentifier groupId)
        {
            // Reads the identifier stored on the group by SetGroupConnectorRelation, not the entry
            // in _groupToConnectorMap.
            return _cachedConfiguration.GetGroup(groupId).ProbeAssemblyIdentifier;
        }

        public bool GetGateIsByContext()
        {
            return _cachedConfiguration.GateByContext;
        }

        public void SetGateIsByContext(bool gateByContext)
        {
            _cachedConfiguration.GateByContext = gateByContext;
        }

        public double GetBeamPrimaryOffset(GroupIdentifier groupId, uint contextId)
        {
            return 0.0;
        }

        public double GetBeamSkewAngle(GroupIdentifier groupId, uint contextId)
        {
            return 0.0;
        }

        public double GetBeamAngle(GroupIdentifier groupId, uint contextId)
        {
            // Beam angle and beam delay are stored per context of a group in the shared cached
            // configuration.
            return _cachedConfiguration.GetContext(groupId, contextId).BeamAngle;
        }

        public void SetBeamAngle(GroupIdentifier groupId, uint contextId, double angle)
        {
            _cachedConfiguration.GetContext(groupId, contextId).BeamAngle = angle;
        }

        public void SetAcquisitionPipelineConfig(bool withAScan, bool withCScan, bool withTotalFocusingMethodScan, bool withDigitalInput, bool withEncoder)
        {
        }

        public double GetMaximalAcquisitionRate()
        {
            return _deviceCapabilities.AcquisitionRateMaximum;
        }

        public bool GetInterleaveModeEnabled()
        {
            return _interleaveEnabled;
        }

        public void SetInterleaveModeEnabled(bool enabled)
        {
            _interleaveEnabled = enabled;
        }

        public void ActivateDataFrameHeader()
        {
        }

        public double GetWedgeDelay(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).WedgeDelay;
        }

        public void SetWedgeDelay(GroupIdentifier groupId, double wedgeDelay)
        {
            _cachedConfiguration.GetGroup(groupId).WedgeDelay = wedgeDelay;
        }

        public double GetBeamDelay(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).BeamDelay;
        }

        public void SetBeamDelay(GroupIdentifier groupId, uint contextId, double beamDelay)
        {
            _cachedConfiguration.GetContext(groupId, contextId).BeamDelay = beamDelay;
        }

        public Technology GetGroupType(GroupIdentifier groupId)
        {
            // Throws until SetConnectorAndGroupTypes has assigned the group's technology;
            // GetConnectorType follows the same rule for the connector technology.
            Technology? groupTechnology = _cachedConfiguration.GetGroup(groupId).GroupTechnology;
            if (!groupTechnology.HasValue)
            {
                throw new InvalidOperationException("GroupTechnology has not been initialized");
            }

            return groupTechnology.Value;
        }

        public Technology GetConnectorType(GroupIdentifier groupId)
        {
            Technology? connectorTechnology = _cachedConfiguration.GetGroup(groupId).ConnectorTechnology;
            if (!connectorTechnology.HasValue)
            {
                throw new InvalidOperationException("ConnectorTechnology has not been initialized");
            }

            return connectorTechnology.Value;
        }

        public void SetConnectorAndGroupTypes(GroupIdentifier groupId, Technology connectorType, Technology groupType)
        {
            CachedGroup cachedGroup = _cachedConfiguration.GetGroup(groupId);
            cachedGroup.ConnectorTechnology = connectorType;
            cachedGroup.GroupTechnology = groupType;
            // Called after both technologies are assigned, so the group already holds the new
            // types when it is initialized from the device capabilities.
            cachedGroup.InitializeWithCapabilities(_deviceCapabilities);
        }

        public TransceiverMode GetTransceiverMode(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).ReceiverMode;
        }

        public TransceiverMode GetTransceiverModeUt(int channelId)
        {
            // With no group mapped to the channel, the mode defaults to PitchCatch. Otherwise the
            // first matching group, in the map's enumeration order, decides the mode.
            var groupIds = GetGroupsOnChannel(channelId);
            if (groupIds.IsNullOrEmpty())
            {
                return TransceiverMode.PitchCatch;
            }

            return GetTransceiverMode(groupIds.First());
        }

        public void SetTransceiverMode(GroupIdentifier groupId, TransceiverMode mode)
        {
            _cachedConfiguration.GetGroup(groupId).ReceiverMode = mode;
        }

        public void SetTransceiverModeUt(TransceiverMode mode, int channelId)
        {
            // Applies the mode to every group mapped to the channel's connector; with none mapped,
            // nothing changes.
            foreach (var groupId in GetGroupsOnChannel(channelId))
            {
                SetTransceiverMode(groupId, mode);
            }
        }

        public void SetBeamFormationType(GroupIdentifier groupId, FormationType formation)
        {
            _cachedConfiguration.GetGroup(groupId).BeamFormationType = formation;
        }

        public FormationType GetBeamFormationType(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).BeamFormationType;
        }

        public void SetVelocity(GroupIdentifier groupId, double velocity, uint referenceContext)
        {
            CachedGroup cachedGroup = _cachedConfiguration.GetGroup(groupId);
            cachedGroup.Velocity = velocity;
            cachedGroup.VelocityReferenceContext = referenceContext;
        }

        public double GetVelocity(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).Velocity;
        }

        public uint GetVelocityReferenceContext(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).VelocityReferenceContext;
        }

        public IReadOnlyList<HALServiceGatewayBridge.IPhasedArrayConnector> GetAvailablePhasedArrayConnectors()
        {
            // Yields one mock connector per phased-array capability entry, its number taken from
            // the entry key cast to ushort.
            return _deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities
                .Select(connectorCaps => new HALPhasedArrayConnectorMock((ushort)connectorCaps.Key, connectorCaps.Value))
                .ToList();
        }

        public IConfigurationUpdater CreateUpdater()
        {
            return new DefaultConfigurationUpdater(this);
        }

        public BaseUtil.Net.Interval.SimpleInterval<double> GetGainLimits(GroupIdentifier groupId)
        {
            // The lower bound is the device's minimum software gain for every group. The upper
            // bound depends on the group's connector technology through ChooseMaximumGain.
            return new BaseUtil.Net.Interval.SimpleInterval<double>(_deviceCapabilities.MinimumSoftwareGainInDecibels,
                ChooseMaximumGain(groupId));
        }

        public void RemoveGroupInGroupConnectorMap(GroupIdentifier groupId)
        {
            // Removes only the map entry: the group's own ProbeAssemblyIdentifier stays, so
            // GetConnectorForGroup still returns it.
            _groupToConnectorMap.Remove(groupId);
        }

        private List<GroupIdentifier> GetGroupsOnChannel(int channelId)
        {
            // Channel ids are zero-based, so channel 0 becomes connector identifier 1 and channel
            // 1 becomes identifier 2. Matching relies on ProbeAssemblyIdentifier's == against each
            // map value.
            ProbeAssemblyIdentifier connectorId = new ProbeAssemblyIdentifier((uint)channelId + 1, "");
            var groupIds = new List<GroupIdentifier>();
            foreach (var groupId in _groupToConnectorMap.Keys)
            {
                if (_groupToConnectorMap[groupId] == connectorId)
                {
                    groupIds.Add(groupId);
                }
            }

            return groupIds;
        }

        public string ExtractHsgConfig()
        {
            return "Offline config (nothing to see here)";
        }
        
        private double ChooseMaximumGain(GroupIdentifier groupId)
        {
            Technology? connectorTech = _cachedConfiguration.GetGroup(groupId).ConnectorTechnology;

            // Only a conventional connector uses the conventional gain ceiling. Phased array, any
            // other technology, or a null value falls back to the phased-array chain limit.
            return connectorTech == Technology.ConventionalUltrasound
                ? _deviceCapabilities.ConventionalCapabilities.Gain.UpperBoundary
                : _deviceCapabilities.PhasedArrayCapabilities.PAChainGainLimits.UpperBoundary;
        }
    }
}
