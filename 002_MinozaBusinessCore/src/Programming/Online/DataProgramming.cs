/*
 * Implements online programming by keeping a cache of connectors, their probes and the groups
 * attached to each, and pushing that state into the legacy facade group by group. Probes are
 * wrapped in ValueConfiguredIds, which records the group ProgrammingIndex values already
 * programmed, so the legacy Configure methods only write to groups that are missing.
 * SetGroupConnectorRelation is the main path: it detaches the group from its old connector, maps
 * it to the new one, then programs probes according to the group's technology. GetGroupType needs
 * SetConnectorAndGroupTypes to have run for the group first. Most beam, wedge and velocity
 * accessors pass the group's ProgrammingIndex straight to the legacy facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Interval;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;
using HALServiceGatewayBridge;
using LegacyFacadeCLI;
using static LegacyFacadeCLI.LegacyFacadeEnums;
using static LegacyFacadeCLI.LegacyFacadeStructs;

namespace Minoza.BusinessCore.Programming.Online
{
    internal class DataProgramming : IDataProgramming
    {
        private readonly ILegacyFacade _legacyFacade;
        /// <summary>
        /// Capabilities of the first phased array connector only; used to build the default probes
        /// in SetGroupConnectorRelation.
        /// </summary>
        private readonly PhasedArrayConnectorCapabilities _connectorCapabilities;
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly HALServiceGatewayBridge.IDevice _halDevice;
        private readonly IUltrasoundDataProducer _ultrasoundDataProducer;
        /// <summary>
        /// Shared cache of groups, connectors and the gate mode; the FastCopyFrom and Reset methods
        /// mutate it in place.
        /// </summary>
        private readonly CachedConfiguration _cachedConfiguration;
        /// <summary>
        /// Laws applied per group; a group's entry is dropped whenever its connector or group type
        /// changes.
        /// </summary>
        private readonly Dictionary<GroupIdentifier, LawsConfiguration> _appliedLawsConfiguration;
        /// <summary>
        /// Taken from the HAL device's own data producer, not from the injected producer;
        /// SetTransceiverModeUt writes through it.
        /// </summary>
        private readonly IConventionalConfig _configurationConventionalConfig;
        /// <summary>
        /// Group to connector mapping. It is kept apart from the Groups lists inside the cached
        /// connectors; some methods update only this map. GetGroupsOnConnector reads it to decide
        /// whether legacy programming happens at all.
        /// </summary>
        private readonly Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> _groupToConnectorMap;
        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;

        public DataProgramming(IDataProgrammingBuilder builder, ILegacyFacade legacyFacade, HALServiceGatewayBridge.IDevice halDevice,
            IUltrasoundDataProducer ultrasoundDataProducer, Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> groupToConnectorMapping, CachedConfiguration configuration,
            Dictionary<GroupIdentifier, LawsConfiguration> appliedLawsConfiguration, BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter,
            DeviceCapabilities deviceCapabilities, GetGroupTypeHandler getGroupType, GetConnectorTypeHandler getConnectorType)
        {
            // Indexing element 0 throws if the list is empty; the ?? only turns a null first entry
            // into ArgumentNullException.
            _connectorCapabilities = deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0] ??
                                     throw new ArgumentNullException(nameof(PhasedArrayConnectorCapabilities));
            _deviceCapabilities = deviceCapabilities;
            _legacyFacade = legacyFacade;
            _groupToConnectorMap = groupToConnectorMapping;
            _halDevice = halDevice;
            _ultrasoundDataProducer = ultrasoundDataProducer;
            // Read once at construction, so later replacement of the producer's Configuration is
            // not seen here.
            _configurationConventionalConfig = _halDevice.GetUltrasoundDataProducer().Configuration.ConventionalConfig;
            _cachedConfiguration = configuration;
            _appliedLawsConfiguration = appliedLawsConfiguration;
            ToDataLayerContextAdapter = toDataLayerContextAdapter;
            // Both providers take the same arguments; the timed one is chosen only when Statistics
            // is enabled. The provider is used to read the A-scan point quantity after probe or
            // beam changes.
            _programmingInterfaceProvider = Statistics.IsEnabled
                ? new TimedProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter,
                    getConnectorType, getGroupType)
                : new ProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter,
                    getConnectorType, getGroupType);

            // Configuration and Capabilities are created once by the builder and never replaced;
            // fast copy writes into these same instances.
            Configuration = builder.CreateConfiguration();
            Capabilities = builder.CreateCapabilities();
        }

        public ProgrammingMode ProgrammingMode => ProgrammingMode.Online;

        public IDataLayerConfiguration Configuration { get; }

        public IDataLayerCapabilities Capabilities { get; }

        public BusinessGroupToDataLayerContextAdapter ToDataLayerContextAdapter { get; }

        /// <summary>
        /// True only when the source is also a DataProgramming and both the Configuration and
        /// Capabilities here have the concrete types that accept copying from the source's.
        /// </summary>
        public bool CanFastCopyFrom(IDataProgramming source)
        {
            if (!(source is DataProgramming other)) return false;
            if (!(Configuration as DataLayerConfiguration is { } configuration && configuration.CanFastCopyFrom(other.Configuration))) return false;
            return Capabilities as Capabilities is { } capabilities && capabilities.CanFastCopyFrom(other.Capabilities);
        }

        /// <summary>
        /// The source must have passed CanFastCopyFrom first; the unchecked casts otherwise throw
        /// InvalidCastException.
        /// </summary>
        public void FastCopyFrom(IDataProgramming source)
        {
            var other = (DataProgramming)source;

            // The readonly fields cannot be replaced, so the contents of the source's maps and
            // cache are assigned into this instance's own collections.
            _groupToConnectorMap.AssignFrom(other._groupToConnectorMap);
            _cachedConfiguration.Connectors.AssignFrom(other._cachedConfiguration.Connectors);
            _appliedLawsConfiguration.AssignFrom(other._appliedLawsConfiguration);
            _cachedConfiguration.GateByContext = other._cachedConfiguration.GateByContext;

            ToDataLayerContextAdapter.CopyFrom(other.ToDataLayerContextAdapter);

            ((DataLayerConfiguration)Configuration).FastCopyFrom(other.Configuration);
            ((Capabilities)Capabilities).FastCopyFrom(other.Capabilities);
        }

        /// <summary>
        /// Returns every layer to a default state: producer configuration, group map, cached groups
        /// and connectors, and applied laws are cleared, then the legacy facade loads its default
        /// setup.
        /// </summary>
        public void Reset()
        {
            _ultrasoundDataProducer.Configuration.Reset();
            _groupToConnectorMap.Clear();
            _cachedConfiguration.ClearGroups();
            _cachedConfiguration.Connectors.Clear();
            _appliedLawsConfiguration.Clear();
            _legacyFacade.LoadDefaultSetup();
            // After the caches are emptied, the context adapter gets its group and context
            // quantities set to these fixed values.
            ToDataLayerContextAdapter.SetGroupQuantity(1, 1);
            ToDataLayerContextAdapter.SetContextQuantity(0, 1);
        }

        /// <summary>
        /// Moves a group onto a connector and programs that connector's probes for every group on
        /// it. A group already on the same connector still goes through the clean-up and re-add
        /// steps.
        /// </summary>
        public void SetGroupConnectorRelation(GroupIdentifier groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            #region Clean old relationship if any

            // Both lookups must succeed; a group with no previous mapping, or whose old connector
            // is not cached, skips the clean-up.
            if (_groupToConnectorMap.TryGetValue(groupId, out var previousProbeAssemblyIdentifier) &&
                _cachedConfiguration.Connectors.TryGetValue(previousProbeAssemblyIdentifier, out var cachedConnector))
            {
                // Only the IsConfigured flag of each cached value is cleared; ids already recorded
                // by AddConfiguredId are left as they are.
                UnConfigure(cachedConnector.PhasedArrayPulser);
                UnConfigure(cachedConnector.ConventionalPulser);
                UnConfigure(cachedConnector.ConventionalReceiver);
                UnConfigure(cachedConnector.ConventionalPulserIndex);
                UnConfigure(cachedConnector.ConventionalReceiverIndex);

                // Taking the group out of the old connector's Groups stops later legacy loops on
                // that connector from touching it.
                cachedConnector.Groups.Remove(groupId);
            }

            #endregion

            _groupToConnectorMap[groupId] = probeAssemblyIdentifier;

            // The connector entry is created on demand, so a connector with no probes yet gets an
            // empty CachedConnector.
            var newCachedConnector = _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            newCachedConnector.Groups.Add(groupId);
            // Throws InvalidOperationException if the group's technology was never set, unless the
            // cache holds no groups, in which case phased array is assumed.
            var groupTechnology = GetGroupType(groupId);
            switch (groupTechnology)
            {
                case Technology.ConventionalUltrasound:
                    #region Clean Conventional Pulser and Receiver Indexes

                    // Connectors 1 and 2 get pulser and receiver indexes equal to their
                    // identifier, e.g. connector 2 gets 2 and 2.
                    if (probeAssemblyIdentifier.Identifier == 1 || probeAssemblyIdentifier.Identifier == 2)
                    {
                        newCachedConnector.ConventionalReceiverIndex = probeAssemblyIdentifier.Identifier;
                        newCachedConnector.ConventionalPulserIndex   = probeAssemblyIdentifier.Identifier;
                    }

                    // A cached conventional pulser is pushed to legacy in pulser-only mode using
                    // the cached indexes. Groups already recorded on that probe are skipped.
                    if (newCachedConnector.ConventionalPulser != null)
                    {
                        ConfigureConventionalProbeLegacy(probeAssemblyIdentifier, newCachedConnector.ConventionalPulser,
                            ProbeMode.PROBE_MODE_PULSER_ONLY, (uint)newCachedConnector.ConventionalPulserIndex!, (uint)newCachedConnector.ConventionalReceiverIndex!);

                        if (newCachedConnector.ConventionalPulser != null)
                        {
                            newCachedConnector.ConventionalPulser.IsConfigured = true;
                        }
                    }
                    else
                    {
                        // With no cached pulser, two separately built default probes from the
                        // first connector's frequency capabilities are used with indexes 1 and 1.
                        // The group was mapped just above, so ConfigureConventionalProbes programs
                        // legacy and caches both probes.
                        var defaultPulserProbe = DefaultProbeHelper.CreateDefaultConventionalProbe(ConventionalEquipmentBuilderFactory.CreateDefault(_connectorCapabilities.FrequencyCapabilities));

                        var defaultReceiverProbe =
                            DefaultProbeHelper.CreateDefaultConventionalProbe(ConventionalEquipmentBuilderFactory.CreateDefault(_connectorCapabilities.FrequencyCapabilities));

                        ConfigureConventionalProbes(probeAssemblyIdentifier, defaultPulserProbe, defaultReceiverProbe, 1, 1);
                    }

                    #endregion

                    break;
                case Technology.PhasedArrayUltrasound:
                    #region Phased array on GW

                    // A cached phased array pulser is reapplied only to groups on this connector
                    // not yet recorded on it.
                    if (newCachedConnector.PhasedArrayPulser != null)
                    {
                        ConfigurePhasedArrayPulserProbeLegacy(probeAssemblyIdentifier, newCachedConnector.PhasedArrayPulser);
                    }
                    else
                    {
                        // The default has no receiver, so ConfigurePhasedArrayProbes also clears
                        // any cached phased array receiver on this connector.
                        var defaultPulserProbe = DefaultProbeHelper.CreateDefaultPhasedArrayProbe(PhasedArrayEquipmentBuilderFactory.CreateDefault(_connectorCapabilities));
                        ConfigurePhasedArrayProbes(probeAssemblyIdentifier, defaultPulserProbe, null);
                    }

                    #endregion

                    break;
                // The map entry and the connector's Groups entry made above stay in place when
                // this throws.
                case Technology.FullMatrixCaptureUltrasound:
                    throw new NotImplementedException($"{Technology.FullMatrixCaptureUltrasound} not supported");
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupTechnology), groupTechnology, null);
            }

            // After the technology branch, any pulser index is forced to the identifier for
            // connectors 1 and 2 and sent to the configuration. The pulse-echo flag comes from the
            // cached connector.
            if (newCachedConnector.ConventionalPulserIndex != null)
            {
                if (probeAssemblyIdentifier.Identifier == 1)
                {
                    newCachedConnector.ConventionalPulserIndex = 1;
                }
                if (probeAssemblyIdentifier.Identifier == 2)
                {
                    newCachedConnector.ConventionalPulserIndex = 2;
                }
                Configuration.Pulser.SetConventionalPulserIndex(probeAssemblyIdentifier, newCachedConnector.ConventionalPulserIndex.Value,
                    IsConnectorPulseEcho(probeAssemblyIdentifier));
            }

            // Same as the pulser index: connector 1 or 2 forces the index to its identifier before
            // it is sent to the receiver configuration.
            if (newCachedConnector.ConventionalReceiverIndex != null)
            {
                if (probeAssemblyIdentifier.Identifier == 1)
                {
                    newCachedConnector.ConventionalReceiverIndex = 1;
                }
                if (probeAssemblyIdentifier.Identifier == 2)
                {
                    newCachedConnector.ConventionalReceiverIndex = 2;
                }
                Configuration.Receiver.SetReceiverIndex(probeAssemblyIdentifier, newCachedConnector.ConventionalReceiverIndex.Value);
            }
        }

        /// <summary>
        /// Creates the child connector entry if needed; a later call for the same child overwrites
        /// its parent.
        /// </summary>
        public void SetConnectorConnectorRelation(ConnectorIdentifier parent, ProbeAssemblyIdentifier child)
        {
            _cachedConfiguration.Connectors.GetOrAdd(child, () => new CachedConnector()).ParentConnector = parent;
        }

        /// <summary>
        /// Returns the live map, so callers that change it change this object's state.
        /// </summary>
        public Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> GetGroupConnectorMap() => _groupToConnectorMap;

        /// <summary>
        /// Merges: given entries overwrite or add, and entries not in the given map are kept.
        /// Cached connector Groups lists are not updated.
        /// </summary>
        public void SetGroupConnectorMap(Dictionary<GroupIdentifier, ProbeAssemblyIdentifier> map)
        {
            foreach (var keyValue in map)
            {
                _groupToConnectorMap[keyValue.Key] = keyValue.Value;
            }
        }

        /// <summary>
        /// Only the mapping goes; the group stays in its connector's cached Groups list.
        /// </summary>
        public void RemoveGroupInGroupConnectorMap(GroupIdentifier groupId)
        {
            _groupToConnectorMap.Remove(groupId);
        }

        /// <summary>
        /// Wraps each non-null probe, programs legacy only when at least one group maps to the
        /// connector, then caches. A null argument leaves the cached probe for that role unchanged
        /// rather than clearing it.
        /// </summary>
        public void ConfigureConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, ConventionalProbe? pulserProbe, ConventionalProbe? receiverProbe,
            uint oneBasedPulserIndex, uint oneBasedReceiverIndex)
        {
            var pulserProbeConfigured = pulserProbe == null ? null : new ValueConfiguredIds<ConventionalProbe>(pulserProbe);
            var receiverProbeConfigured = receiverProbe == null ? null : new ValueConfiguredIds<ConventionalProbe>(receiverProbe);

            if (GetGroupsOnConnector(probeAssemblyIdentifier).Count > 0)
            {
                if (pulserProbeConfigured != null) ConfigureConventionalProbeLegacy(probeAssemblyIdentifier, pulserProbeConfigured, ProbeMode.PROBE_MODE_PULSER_ONLY, oneBasedPulserIndex, oneBasedReceiverIndex);

                if (receiverProbeConfigured != null)
                {
                    // When the receiver equals the pulser, it is not programmed separately and
                    // takes the pulser's IsConfigured; pulserProbeConfigured is non-null there
                    // because pulserProbe is non-null.
                    if (pulserProbe == null || !receiverProbe!.Equals(pulserProbe))
                    {
                        ConfigureConventionalProbeLegacy(probeAssemblyIdentifier, receiverProbeConfigured, ProbeMode.PROBE_MODE_RECEIVER_ONLY, oneBasedPulserIndex,
                            oneBasedReceiverIndex);
                    }
                    else
                    {
                        receiverProbeConfigured.IsConfigured = pulserProbeConfigured.IsConfigured;
                    }
                }
            }

            if (pulserProbeConfigured != null) SetPulserProbe(probeAssemblyIdentifier, pulserProbeConfigured);

            if (receiverProbeConfigured != null) SetReceiverProbe(probeAssemblyIdentifier, receiverProbeConfigured);
        }

        /// <summary>
        /// RemoveConventionalProbes probes on a given connector, this will also remove related values in caches.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Identify the location of the wanted connector</param>
        public void RemoveConventionalProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The casts pick the conventional overloads; the cast to
            // ValueConfigured<ConventionalProbe> selects the receiver overload. Nothing is sent to
            // the legacy facade and a missing connector is not created.
            SetPulserProbe(probeAssemblyIdentifier, (ValueConfiguredIds<ConventionalProbe>?)null);
            SetReceiverProbe(probeAssemblyIdentifier, (ValueConfigured<ConventionalProbe>?)null);
        }

        /// <summary>
        /// Unlike the conventional path, a null receiver here clears the cached phased array
        /// receiver. Only the pulser is ever programmed into legacy.
        /// </summary>
        public void ConfigurePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier, PhasedArrayProbe pulserProbe, PhasedArrayProbe? receiverProbe)
        {
            if (pulserProbe == null)
            {
                throw new ArgumentNullException(nameof(pulserProbe), "Cannot configure a null pulser probe, use RemovePhasedArrayProbes to remove it from cache instead.");
            }

            var pulserProbeConfigured = new ValueConfiguredIds<PhasedArrayProbe>(pulserProbe);

            if (GetGroupsOnConnector(probeAssemblyIdentifier).Count > 0)
            {
                // Legacy is programmed before the probe is cached. The gate uses the group map,
                // while the legacy method walks the cached connector's Groups.
                ConfigurePhasedArrayPulserProbeLegacy(probeAssemblyIdentifier, pulserProbeConfigured);
            }
            SetPulserProbe(probeAssemblyIdentifier, pulserProbeConfigured);

            var receiverProbeConfigured = receiverProbe == null ? null : new ValueConfiguredIds<PhasedArrayProbe>(receiverProbe);

            SetReceiverProbe(probeAssemblyIdentifier, receiverProbeConfigured);
        }

        /// <summary>
        /// Clears both phased array roles in the cache only, without touching the legacy facade.
        /// </summary>
        public void RemovePhasedArrayProbes(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            SetPulserProbe(probeAssemblyIdentifier, (ValueConfiguredIds<PhasedArrayProbe>?)null);
            SetReceiverProbe(probeAssemblyIdentifier, (ValueConfiguredIds<PhasedArrayProbe>?)null);
        }

        /// <summary>
        /// These four getters return null when the connector has no cache entry or the role has no
        /// probe.
        /// </summary>
        public ConventionalProbe? GetConfiguredConventionalProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier) =>
            _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalPulser;

        public ConventionalProbe? GetConfiguredConventionalProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier) =>
            _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.ConventionalReceiver;

        public PhasedArrayProbe? GetConfiguredPhasedArrayProbePulser(ProbeAssemblyIdentifier probeAssemblyIdentifier) =>
            _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.PhasedArrayPulser;

        public PhasedArrayProbe? GetConfiguredPhasedArrayProbeReceiver(ProbeAssemblyIdentifier probeAssemblyIdentifier) =>
            _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.PhasedArrayReceiver;

        /// <summary>
        /// The live cache, exposed read-only; it reflects later changes.
        /// </summary>
        public IReadOnlyDictionary<ProbeAssemblyIdentifier, CachedConnector> GetConnectors() => _cachedConfiguration.Connectors;

        /// <summary>
        /// Throws KeyNotFoundException when the group has no connector mapping.
        /// </summary>
        public ProbeAssemblyIdentifier GetConnectorForGroup(GroupIdentifier groupId) => _groupToConnectorMap[groupId];

        public bool GetGateIsByContext() => _cachedConfiguration.GateByContext;

        /// <summary>
        /// The cached flag is set before the legacy mode is switched, so GetGateIsByContext reports
        /// the requested mode even if the legacy call throws.
        /// </summary>
        public void SetGateIsByContext(bool gateByContext)
        {
            _cachedConfiguration.GateByContext = gateByContext;
            if (gateByContext)
            {
                _legacyFacade.SetGateByContextMode();
            }
            else
            {
                _legacyFacade.SetGateByGroupMode();
            }
        }

        /// <summary>
        /// The beam accessors forward the group's ProgrammingIndex and the context index unchanged
        /// to the legacy facade.
        /// </summary>
        public double GetBeamPrimaryOffset(GroupIdentifier groupId, uint contextId) => _legacyFacade.GetBeamPrimaryOffset(groupId.ProgrammingIndex, contextId);

        public double GetBeamSkewAngle(GroupIdentifier groupId, uint contextId) => _legacyFacade.GetBeamSkewAngle(groupId.ProgrammingIndex, contextId);

        public double GetBeamAngle(GroupIdentifier groupId, uint contextId) => _legacyFacade.GetBeamAngle(groupId.ProgrammingIndex, contextId);

        public void SetBeamAngle(GroupIdentifier groupId, uint contextId, double angle)
        {
            _legacyFacade.SetBeamAngle(groupId.ProgrammingIndex, contextId, angle);

            // A beam angle change is followed by re-reading the A-scan length, and the first
            // entry's point quantity is cached on the group. First throws if the interface reports
            // no lengths.
            _cachedConfiguration.Groups[groupId].PointsQuantity = (int)_programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanLength().Values.First().PointQuantity;
        }

        public void SetAcquisitionPipelineConfig(bool withAScan, bool withCScan, bool withTotalFocusingMethodScan, bool withDigitalInput, bool withEncoder)
        {
            // Logs the name of the calling method, taken from stack frame 1.
            DiagnosticSingleton.Instance.Logger.LogInformation(new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name, nameof(SetAcquisitionPipelineConfig));
            // Every flag is replaced at once; there is no partial update of the pipeline
            // configuration.
            _ultrasoundDataProducer.AcquisitionPipelineConfig = new AcquisitionPipelineConfig
            {
                AScan = withAScan,
                CScan = withCScan,
                TotalFocusingMethodScan = withTotalFocusingMethodScan,
                DigitalInput = withDigitalInput,
                Encoder = withEncoder
            };
        }

        /// <summary>
        /// Only the maximum of the legacy acquisition rate settings is returned.
        /// </summary>
        public double GetMaximalAcquisitionRate() => _legacyFacade.GetAcquisitionRateSettings().maximum;

        /// <summary>
        /// Only InterleaveEnableHO counts as enabled; any other interleave type reads as false.
        /// </summary>
        public bool GetInterleaveModeEnabled() => _ultrasoundDataProducer.InterleaveMode.interleaveType == InterleaveType.InterleaveEnableHO;

        public void SetInterleaveModeEnabled(bool enabled)
        {
            // Disabling always writes InterleaveNone.
            var interleaveMode = new InterleaveMode { interleaveType = enabled ? InterleaveType.InterleaveEnableHO : InterleaveType.InterleaveNone };
            _ultrasoundDataProducer.InterleaveMode = interleaveMode;
        }

        /// <summary>
        /// Only turns the data frame header on; no method here turns it off.
        /// </summary>
        public void ActivateDataFrameHeader()
        {
            var acquisitionDataFrameHeaderConfig = new AcquisitionDataFrameHeaderConfig { DataHeaderEnabled = true };
            _ultrasoundDataProducer.AcquisitionDataFrameHeaderConfig = acquisitionDataFrameHeaderConfig;
        }

        public double GetWedgeDelay(GroupIdentifier groupId) => _legacyFacade.GetWedgeDelay(groupId.ProgrammingIndex);

        /// <summary>
        /// For conventional groups the value is dropped silently. GetGroupType can throw for a
        /// group without a technology.
        /// </summary>
        public void SetWedgeDelay(GroupIdentifier groupId, double wedgeDelay)
        {
            if (GetGroupType(groupId) != Technology.ConventionalUltrasound)
            {
                _legacyFacade.SetWedgeDelay(groupId.ProgrammingIndex, wedgeDelay);
            }
        }

        public double GetBeamDelay(GroupIdentifier groupId, uint contextId) => _legacyFacade.GetBeamDelay(groupId.ProgrammingIndex, contextId);

        public void SetBeamDelay(GroupIdentifier groupId, uint contextId, double beamDelay) => _legacyFacade.SetBeamDelay(groupId.ProgrammingIndex, contextId, beamDelay);

        /// <summary>
        /// With zero cached groups, phased array is returned for any id. Otherwise the group must
        /// exist in the cache and have its technology set.
        /// </summary>
        public Technology GetGroupType(GroupIdentifier groupId)
        {
            if (_cachedConfiguration.GroupCount == 0)
            {
                return Technology.PhasedArrayUltrasound;
            }

            var group = _cachedConfiguration.Groups[groupId];
            if (!group.GroupTechnology.HasValue)
            {
                throw new InvalidOperationException($"{nameof(group.GroupTechnology)} was not set for group {groupId}");
            }
            return group.GroupTechnology.Value;
        }

        /// <summary>
        /// Same rule as GetGroupType, applied to the connector technology.
        /// </summary>
        public Technology GetConnectorType(GroupIdentifier groupId)
        {
            if (_cachedConfiguration.GroupCount == 0)
            {
                return Technology.PhasedArrayUltrasound;
            }

            var group = _cachedConfiguration.Groups[groupId];
            if (!group.ConnectorTechnology.HasValue)
            {
                throw new InvalidOperationException($"{nameof(group.ConnectorTechnology)} was not set for group {groupId}");
            }

            return group.ConnectorTechnology.Value;
        }

        /// <summary>
        /// Comparing with unset nullable values counts as a difference, so the first call for a
        /// group always reaches legacy. Repeating the same pair does nothing.
        /// </summary>
        public void SetConnectorAndGroupTypes(GroupIdentifier groupId, Technology connectorType, Technology groupType)
        {
            if (_cachedConfiguration.Groups[groupId].ConnectorTechnology != connectorType ||
                _cachedConfiguration.Groups[groupId].GroupTechnology != groupType)
            {
                _cachedConfiguration.Groups[groupId].GroupTechnology = groupType;
                _cachedConfiguration.Groups[groupId].ConnectorTechnology = connectorType;

                // Legacy is updated only after the cache, and the applied laws for the group are
                // discarded because they were computed for the previous types.
                _legacyFacade.SetGroupType(groupId.ProgrammingIndex, connectorType.ToLegacyConnector(), groupType.ToLegacyGroupType());

                _appliedLawsConfiguration.Remove(groupId);
            }
        }

        public TransceiverMode GetTransceiverMode(GroupIdentifier groupId)
            => _legacyFacade.GetReceiverMode(groupId.ProgrammingIndex).GetBusinessTransceiverMode();

        /// <summary>
        /// The channel id indexes the probe mode array directly. Any mode other than UtPulseEcho is
        /// reported as PitchCatch.
        /// </summary>
        public TransceiverMode GetTransceiverModeUt(int channelId) =>
            _ultrasoundDataProducer.Configuration.ConventionalConfig.GetProbeModes()[channelId] != UTProbeMode.UtPulseEcho
                ? TransceiverMode.PitchCatch
                : TransceiverMode.PulseEcho;

        /// <summary>
        /// The current legacy receiver mode is read first so an unchanged mode causes no write.
        /// </summary>
        public void SetTransceiverMode(GroupIdentifier groupId, TransceiverMode mode)
        {
            uint groupIdIndex = groupId.ProgrammingIndex;
            ReceiverMode receiverMode = mode.GetLegacyReceiverMode();
            // optimization, avoid refreshing value if same
            ReceiverMode current = _legacyFacade.GetReceiverMode(groupIdIndex);
            if (receiverMode == current)
                return;
            _legacyFacade.SetReceiverMode(groupIdIndex, receiverMode);
        }

        public void SetTransceiverModeUt(TransceiverMode mode, int channelId)
        {
            // Any mode other than PulseEcho is written as UtPitchCatch.
            UTProbeMode utProbeMode = mode == TransceiverMode.PulseEcho ? UTProbeMode.UtPulseEcho : UTProbeMode.UtPitchCatch;
            _configurationConventionalConfig.SetProbeMode(channelId, utProbeMode);
        }

        /// <summary>
        /// The business formation type goes through LegacyEnumConverter in both directions.
        /// </summary>
        public void SetBeamFormationType(GroupIdentifier groupId, FormationType formation)
        {
            LegacyFacadeEnums.BeamFormationType legacyFormation = LegacyEnumConverter.GetLegacyBeamFormationType(formation);
            _legacyFacade.SetBeamFormationType(groupId.ProgrammingIndex, legacyFormation);
        }

        public FormationType GetBeamFormationType(GroupIdentifier groupId)
        {
            LegacyFacadeEnums.BeamFormationType legacyBeamFormationType = _legacyFacade.GetBeamFormationType(groupId.ProgrammingIndex);
            return LegacyEnumConverter.GetBusinessBeamFormationType(legacyBeamFormationType);
        }

        public void SetVelocity(GroupIdentifier groupId, double velocity, uint referenceContext)
        {
            _legacyFacade.SetVelocity(groupId.ProgrammingIndex, velocity, referenceContext);
        }

        public double GetVelocity(GroupIdentifier groupId)
        {
            return _legacyFacade.GetVelocity(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Reports the legacy current context index, not a value stored by SetVelocity.
        /// </summary>
        public uint GetVelocityReferenceContext(GroupIdentifier groupId)
        {
            return _legacyFacade.GetCurrentContextIndex(groupId.ProgrammingIndex);
        }

        public IReadOnlyList<HALServiceGatewayBridge.IPhasedArrayConnector> GetAvailablePhasedArrayConnectors()
        {
            // Builds a new list from the HAL device's connectors on every call.
            return _halDevice.GetPhasedArrayConnectors().Values.ToList();
        }

        public SimpleInterval<double> GetGainLimits(GroupIdentifier groupId)
        {
            // Lower and upper bounds both come from the group gain limits in Capabilities, read
            // with two separate calls.
            var min = Capabilities.GetGroupGainLimits(groupId).LowerBoundary;
            var max = Capabilities.GetGroupGainLimits(groupId).UpperBoundary;
            return new SimpleInterval<double>(min, max);
        }

        /// <summary>
        /// The updater works on this instance, so its changes reach the same caches and legacy
        /// facade.
        /// </summary>
        public IConfigurationUpdater CreateUpdater() => new ConfigurationUpdater(this);

        public string ExtractHsgConfig()
        {
            // Returns the driver configuration text as the HAL device reports it.
            return _halDevice.GetDriverConfiguration();
        }

        /// <summary>
        /// A null value is ignored; otherwise only the IsConfigured flag changes.
        /// </summary>
        private static void UnConfigure<T>(ValueConfigured<T>? value)
        {
            if (value != null) value.IsConfigured = false;
        }

        /// <summary>
        /// Save the given pulser probe in cache. (see <see cref="ConfigurePhasedArrayProbes"/>)
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Identify the location of the wanted connector</param>
        /// <param name="pulserProbe">Value to caches</param>
        private void SetPulserProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfiguredIds<PhasedArrayProbe>? pulserProbe)
        {
            // Clearing never creates a connector entry; storing a probe creates one if needed.
            var connector = pulserProbe == null
            ? _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)
            : _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            if (connector == null) return;
            connector.PhasedArrayPulser = pulserProbe!;
        }

        /// <summary>
        /// Save the given receiver probe in cache, but do not renewal of legacy config if not a group is using it (*).<br/>
        /// (*) - A group can only have 1 receiver probe. So a new group will try to update the legacy config with the cache one.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Identify the location of the wanted connector</param>
        /// <param name="receiverProbe">Value to caches</param>
        private void SetReceiverProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfiguredIds<PhasedArrayProbe>? receiverProbe)
        {
            var connector = receiverProbe == null
                ? _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)
                : _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector());
            if (connector == null) return;
            connector.PhasedArrayReceiver = receiverProbe!;
        }

        /// <summary>
        /// Save the given conventional pulser probe in cache, but do not renewal of legacy config if not a group is using it (*).<br/>
        /// (*) - A group can only configured with the group id. So a new group will try to update the legacy config with the cache one.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Identify the location of the wanted connector</param>
        /// <param name="probeConfigured">Value to caches</param>
        private void SetPulserProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfiguredIds<ConventionalProbe>? probeConfigured)
        {
            if (probeConfigured == null)
            {
                var connector = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier);
                if (connector != null)
                {
                    connector.ConventionalPulser = null;
                }

                return;
            }
            _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector()).ConventionalPulser = probeConfigured;
        }

        /// <summary>
        /// Save the given conventional receiver probe in cache, but do not renewal of legacy config until a group is using it (*).<br/>
        /// (*) - A group can only configured with the group id. So a new group will try to update the legacy config with the cache one.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Identify the location of the wanted connector</param>
        /// <param name="probeConfigured">Value to caches</param>
        private void SetReceiverProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfigured<ConventionalProbe>? probeConfigured)
        {
            if (probeConfigured == null)
            {
                var connector = _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier);
                if (connector != null)
                {
                    connector.ConventionalReceiver = null;
                }

                return;
            }
            _cachedConfiguration.Connectors.GetOrAdd(probeAssemblyIdentifier, () => new CachedConnector()).ConventionalReceiver = probeConfigured;
        }

        private void ConfigurePhasedArrayPulserProbeLegacy(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfiguredIds<PhasedArrayProbe> configuredPulserProbe)
        {
            // Returns early when every group on the cached connector is already recorded on this
            // probe. The indexer throws if the connector is not cached.
            if (configuredPulserProbe.IsConfiguredForAllIds(_cachedConfiguration.Connectors[probeAssemblyIdentifier].Groups.Select(x => x.ProgrammingIndex)))
            {
                return;
            }
            var pulserProbe = configuredPulserProbe.Value;
            // Each group not yet recorded is checked, programmed and then recorded. A non phased
            // array group throws mid-loop, after earlier groups have already been programmed and
            // recorded.
            foreach (var groupId in _cachedConfiguration.Connectors[probeAssemblyIdentifier].Groups)
            {
                if (!configuredPulserProbe.IsConfiguredForId(groupId.ProgrammingIndex))
                {
                    var groupTechnology = GetGroupType(groupId);
                    if (groupTechnology != Technology.PhasedArrayUltrasound)
                    {
                        throw new InvalidOperationException($"Cannot set a {nameof(PhasedArrayProbe)} on a Legacy {groupTechnology} group");
                    }

                    var probe = pulserProbe.CreateLegacyProbe();
                    var probeInfoOnLegacy = _legacyFacade.GetProbeInformation(groupId.ProgrammingIndex, ProbeMode.PROBE_MODE_PULSER_ONLY);
                    // Probe and wedge are written only when they differ from what legacy reports,
                    // so unchanged hardware settings are not rewritten.
                    if (!LegacyProbeConverter.AreLegacyProbeEqual(Technology.PhasedArrayUltrasound, probe, probeInfoOnLegacy))
                    {
                        _legacyFacade.SetProbe(groupId.ProgrammingIndex, probe, ProbeMode.PROBE_MODE_PULSER_ONLY);
                    }

                    var wedge = pulserProbe.CreateLegacyWedge();
                    var wedgeInfoOnLegacy = _legacyFacade.GetWedgeInformation(groupId.ProgrammingIndex, ProbeMode.PROBE_MODE_PULSER_ONLY);
                    if (!LegacyProbeConverter.AreLegacyWedgeEqual(wedge, wedgeInfoOnLegacy))
                    {
                        _legacyFacade.SetWedge(groupId.ProgrammingIndex, wedge, ProbeMode.PROBE_MODE_PULSER_ONLY);
                    }
                    configuredPulserProbe.AddConfiguredId(groupId.ProgrammingIndex);
                }
            }

            // Set only after the loop completes for all groups.
            configuredPulserProbe.IsConfigured = true;
        }

        private void ConfigureConventionalProbeLegacy(ProbeAssemblyIdentifier probeAssemblyIdentifier, ValueConfiguredIds<ConventionalProbe> probeConfigured, ProbeMode probeMode,
            uint pulserOneBasedIndex, uint receiverOneBasedIndex)
        {
            // Same early return as the phased array path; the loop below indexes the connector
            // without a null check.
            if (probeConfigured.IsConfiguredForAllIds(_cachedConfiguration.Connectors[probeAssemblyIdentifier]?.Groups.Select(x => x.ProgrammingIndex)))
            {
                return;
            }
            var probe = probeConfigured.Value;
            foreach (var groupId in _cachedConfiguration.Connectors[probeAssemblyIdentifier].Groups)
            {
                if (!probeConfigured.IsConfiguredForId(groupId.ProgrammingIndex))
                {
                    var groupTechnology = GetGroupType(groupId);
                    if (groupTechnology != Technology.ConventionalUltrasound)
                    {
                        throw new InvalidOperationException($"Cannot set a {nameof(ConventionalProbe)} on a Legacy {groupTechnology} group");
                    }

                    var probeInfoOnLegacy = _legacyFacade.GetProbeInformation(groupId.ProgrammingIndex, probeMode);
                    var legacyProbe = probe.CreateLegacyProbe();
                    // After a write, the probe is read back. If legacy stores something different,
                    // an ApplicationException is thrown and the group is not recorded.
                    if (!LegacyProbeConverter.AreLegacyProbeEqual(Technology.ConventionalUltrasound, legacyProbe, probeInfoOnLegacy))
                    {
                        _legacyFacade.SetProbe(groupId.ProgrammingIndex, legacyProbe, probeMode);
                        probeInfoOnLegacy = _legacyFacade.GetProbeInformation(groupId.ProgrammingIndex, probeMode);
                        if (!LegacyProbeConverter.AreLegacyProbeEqual(Technology.ConventionalUltrasound, legacyProbe, probeInfoOnLegacy))
                        {
                            throw new ApplicationException("legacyProbe " + probe.Pulser.Model + " has been adjusted!");
                        }
                    }

                    // Connectors 1 and 2 take pulser and receiver from their identifier; other
                    // connectors use the indexes passed in. For example, connector 1 sets pulser 1
                    // and receiver 1 whatever the arguments are.
                    if (probeAssemblyIdentifier.Identifier == 1 || probeAssemblyIdentifier.Identifier == 2)
                    {
                        var pulserIndex = GetPulserIndexFrom(probeAssemblyIdentifier);
                        var receiverIndex = GetReceiverIndexFrom(probeAssemblyIdentifier);
                        _legacyFacade.SetPulser(groupId.ProgrammingIndex, pulserIndex);
                        _legacyFacade.SetReceiver(groupId.ProgrammingIndex, receiverIndex);
                    }
                    else
                    {
                        _legacyFacade.SetPulser(groupId.ProgrammingIndex, pulserOneBasedIndex);
                        _legacyFacade.SetReceiver(groupId.ProgrammingIndex, receiverOneBasedIndex);
                    }

                    // The wedge gets the same write, read-back and throw treatment as the probe.
                    var wedgeInfoOnLegacy = _legacyFacade.GetWedgeInformation(groupId.ProgrammingIndex, probeMode);
                    var legacyWedge = probe.CreateLegacyWedge();
                    if (!LegacyProbeConverter.AreLegacyWedgeEqual(legacyWedge, wedgeInfoOnLegacy))
                    {
                        _legacyFacade.SetWedge(groupId.ProgrammingIndex, legacyWedge, probeMode);
                        wedgeInfoOnLegacy = _legacyFacade.GetWedgeInformation(groupId.ProgrammingIndex, probeMode);
                        if (!LegacyProbeConverter.AreLegacyWedgeEqual(legacyWedge, wedgeInfoOnLegacy))
                        {
                            throw new ApplicationException("legacyWedge " + probe.Wedge.Model + " has been adjusted!");
                        }
                    }

                    // Recording the id is what lets later calls skip this group. The point
                    // quantity is refreshed because the probe, wedge or channel may have changed
                    // the A-scan length.
                    probeConfigured.AddConfiguredId(groupId.ProgrammingIndex);

                    _cachedConfiguration.Groups[groupId].PointsQuantity = (int)_programmingInterfaceProvider.GetProgrammingInterface(groupId).GetAScanLength().Values.First().PointQuantity;
                }
            }

            // Set only when every pending group was programmed without an exception.
            probeConfigured.IsConfigured = true;

        }

        /// <summary>
        /// Returns the connector identifier unchanged, e.g. identifier 2 gives pulser 2.
        /// </summary>
        private static uint GetPulserIndexFrom(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return probeAssemblyIdentifier.Identifier;
        }

        /// <summary>
        /// Returns the connector identifier unchanged, like GetPulserIndexFrom.
        /// </summary>
        private static uint GetReceiverIndexFrom(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return probeAssemblyIdentifier.Identifier;
        }

        /// <summary>
        /// Scans the whole group map each call and returns a new list of the groups mapped to this
        /// connector.
        /// </summary>
        private IReadOnlyList<GroupIdentifier> GetGroupsOnConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return _groupToConnectorMap
                .Where(relation => relation.Value == probeAssemblyIdentifier)
                .Select(relation => relation.Key)
                .ToList();
        }

        /// <summary>
        /// False when the connector has no cache entry.
        /// </summary>
        private bool IsConnectorPulseEcho(ProbeAssemblyIdentifier probeAssemblyIdentifier)
            => _cachedConfiguration.Connectors.GetOrDefault(probeAssemblyIdentifier)?.IsPulseEcho ?? false;
    }
}
