/*
 * Builds the phased-array connectors listed in the configuration and owns the shared services that
 * groups on those connectors use: two context-group factories, one beam-parameter factory, a
 * pulser voltage and a beam generator. Groups are made through the two Create methods. GroupAdded
 * and GroupRemoved then keep each probe assembly's pulse-echo flag in step with its groups, and
 * they raise the setup-changed event. Setup is read and written per connector, matched by
 * identifier, with the pulser voltage handled once for the whole technology. SetContextGroupList
 * has to run before ExtractSetup, CreateMergedBScanWindowEditor or TimeCorrectedGain are used,
 * because each of them reads the group list it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;

using Elements = Minoza.BusinessCore.FocalLaws.ScanElements;
using IConfigurableBeamGeneratationParameters = Minoza.BusinessCore.FocalLaws.IConfigurablePhasedArrayBeamGenerationParameters;

namespace Minoza.BusinessCore.PhasedArray
{
    internal class PhasedArrayTechnology : IConfigurablePhasedArrayTechnology, IPhasedArrayTechnology
    {
        /// <summary>
        /// Connectors under their concrete type, keyed by their own identifier. Every internal
        /// lookup, setup pass and specimen update walks this dictionary's values in enumeration
        /// order.
        /// </summary>
        private readonly Dictionary<ConnectorIdentifier, PhasedArrayConnector> _typedConnectors = new Dictionary<ConnectorIdentifier, PhasedArrayConnector>();
        /// <summary>
        /// Holds the same instances as _typedConnectors under the interface type. It is exposed
        /// through IPhasedArrayTechnology.Connectors and handed to the beam-parameter factory
        /// before the constructor loop fills it.
        /// </summary>
        private readonly Dictionary<ConnectorIdentifier, IPhasedArrayConnector> _connectors = new Dictionary<ConnectorIdentifier, IPhasedArrayConnector>();
        /// <summary>
        /// Built with the conventional technology as its first argument. The phased-array factory
        /// below differs only there, and both receive the same remaining arguments.
        /// </summary>
        private readonly ContextGroupFactory _conventionalGroupFactory;
        private readonly ContextGroupFactory _phasedArrayGroupFactory;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly IBeamPositioningFactory _beamPositioningFactory;
        private readonly DeviceCapabilities _deviceCapabilities;
        /// <summary>
        /// Stays null until SetContextGroupList is called.
        /// </summary>
        private ContextGroupList _contextGroupList;
        /// <summary>
        /// One instance is shared by both group factories and by UpdateGroupConfiguration. It is
        /// also exposed as both IBeamGenerator and IBeamOffsetter.
        /// </summary>
        internal BeamGenerator BeamGenerator { get; }

        private readonly ContextGroupBeamGenerationParametersFactory _groupBeamParametersFactory;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly IDataAreaIndexResolutionSetter _dataFileArea;
        private readonly PulserVoltage _pulserVoltage;

        public PhasedArrayTechnology(ConfigurationParameter configParams,
            IDataAreaIndexResolutionSetter dataArea,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            Specimen.Specimen specimenValue,
            DeviceCapabilities deviceCapabilities,
            IBeamPositioningFactory beamPositioningFactory,
            BackupAndCompareGenerator backupAndCompareGenerator,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
            DefaultBeamGenerationParametersFactory defaultBeamParametersFactory,
            IMechanical mechanical,
            PhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
            INotificationLock notificationLock,
            IDeviceRessourcePool ressourcePool,
            BeamGenerator beamGenerator,
            State state,
            IConnectorServices connectorServices,
            Func<InspectionType> inspectionTypeAccessor,
            Action<PhasedArrayConventionalContextGroup> onVelocityChanged,
            IGroupsUpdater groupsUpdater,
            ILineSegmentsFactory lineSegmentsFactory)
        {
            // Five arguments are checked before anything is built, and three more are checked as
            // they are stored just below.
            if (dataPipelineScopeableFactory == null) throw new ArgumentNullException(nameof(dataPipelineScopeableFactory));
            if (probeAssemblyIdentifierGenerator == null) throw new ArgumentNullException(nameof(probeAssemblyIdentifierGenerator));
            if (defaultBeamParametersFactory == null) throw new ArgumentNullException(nameof(defaultBeamParametersFactory));
            if (mechanical == null) throw new ArgumentNullException(nameof(mechanical));
            if (notificationLock == null) throw new ArgumentNullException(nameof(notificationLock));

            _beamPositioningFactory = beamPositioningFactory ?? throw new ArgumentNullException(nameof(beamPositioningFactory));
            _backupAndCompareGenerator = backupAndCompareGenerator ?? throw new ArgumentNullException(nameof(backupAndCompareGenerator));
            _deviceCapabilities = deviceCapabilities ?? throw new ArgumentNullException(nameof(deviceCapabilities));
            _setupChangedEventRaiser = setupChangedEventRaiser;
            BeamGenerator = beamGenerator;
            _dataFileArea = dataArea;

            // The available voltages come from the first entry of the connector capability map.
            // First() throws InvalidOperationException if that map is empty.
            var cap = deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities.Values.First();
            _pulserVoltage = new PulserVoltage(cap.AvailablePulserVoltages,
                cap.AdjustToDeviceCapabilities,
                configParams,
                setupChangedEventRaiser,
                connectorServices,
                Technology.PhasedArrayUltrasound);
            var phasedArrayConnectors = configParams.DataProgramming.GetAvailablePhasedArrayConnectors();
            // Because of this check, the loop below adds at least one connector.
            // CreateConventionalContextGroup and CreatePhasedArrayContextGroup rely on that when
            // they index [0].
            if (phasedArrayConnectors.Count == 0) throw new ArgumentException("Current configuration contains no connectors");

            // Receives _connectors while it is still empty, since the connectors are only added in
            // the loop at the end of this constructor.
            _groupBeamParametersFactory = new ContextGroupBeamGenerationParametersFactory(defaultBeamParametersFactory,
                mechanical,
                _connectors,
                specimenValue);

            _conventionalGroupFactory = new ContextGroupFactory(Technology.ConventionalUltrasound, Technology.PhasedArrayUltrasound,
                configParams,
                dataArea, specimenValue, deviceCapabilities, setupChangedEventRaiser,
                dataPipelineScopeableFactory, _groupBeamParametersFactory,
                ressourcePool, BeamGenerator, state, inspectionTypeAccessor,
                onVelocityChanged);

            _phasedArrayGroupFactory = new ContextGroupFactory(Technology.PhasedArrayUltrasound, Technology.PhasedArrayUltrasound, configParams,
                dataArea, specimenValue, deviceCapabilities, setupChangedEventRaiser,
                dataPipelineScopeableFactory, _groupBeamParametersFactory,
                ressourcePool, BeamGenerator, state, inspectionTypeAccessor,
                onVelocityChanged);

            foreach (var connector in phasedArrayConnectors)
            {
                // Every connector gets a fresh root identifier from the generator, which is why
                // the generator must be non-null.
                var typedConnector = new PhasedArrayConnector(
                    probeAssemblyIdentifierGenerator.GetNextPhasedArrayRootConnectorIdentifier("root phased array connector"),
                    dataPipelineScopeableFactory,
                    connector,
                    _backupAndCompareGenerator,
                    deviceCapabilities.PhasedArrayCapabilities,
                    setupChangedEventRaiser,
                    configParams,
                    phasedArrayEquipmentBuilderFactory,
                    notificationLock,
                    probeAssemblyIdentifierGenerator,
                    specimenValue,
                    groupsUpdater,
                    lineSegmentsFactory);
                // The chained assignment stores one object under one key in both dictionaries. If
                // an identifier repeats, the indexer overwrites the earlier entry instead of
                // throwing.
                _connectors[typedConnector.Identifier] = _typedConnectors[typedConnector.Identifier] = typedConnector;
            }
        }
        /// <summary>
        /// Field initializers still run here, so both dictionaries exist but are empty. The
        /// factories, pulser voltage and BeamGenerator stay null.
        /// </summary>
        protected PhasedArrayTechnology()
        {
        }

        public IBeamGenerationParametersFactory DefaultBeamParametersFactory => _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory;

        public IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory => _groupBeamParametersFactory;

        /// <summary>
        /// Null until SetContextGroupList creates it, and replaced on each later call.
        /// </summary>
        public ITimeCorrectedGain TimeCorrectedGain { get; private set; }

        public IPulserVoltage PulserVoltage => _pulserVoltage;

        /// <summary>
        /// Resolves the probe assembly through the conventional overload and throws
        /// ArgumentException if no connector owns it. The cast to ConventionalProbeAssembly throws
        /// InvalidCastException for any other implementation. The group is always created with
        /// default values, and CanPitchCatch and ConfiguredProbePulser are read through .Value.
        /// </summary>
        public virtual PhasedArrayConventionalContextGroup CreateConventionalContextGroup(
            GroupIdentifier groupIdentifier,
            ProbeAssemblyIdentifier probeAssemblyIdentifier,
            INotificationLock notificationLock,
            Func<int, FormationType, bool> canAddNGroupOfType,
            Func<FormationType, FormationType, bool> canChangeFormationType,
            ISscanFactorsChangedNotifier sscanFactorsChangedNotifier,
            ICalibrationService calibrationService,
            Func<bool> setupHasMoreThanOneGroup,
            TransceiverMode transceiverMode = TransceiverMode.PulseEcho)
        {
            IConventionalProbeAssembly probeAssembly;
            if (!TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                throw new ArgumentException("Connector not found in available connectors.");
            }

            ConventionalProbeAssembly conventionalProbeAssembly = (ConventionalProbeAssembly)probeAssembly;

            // Takes the first connector in dictionary enumeration order, whichever connector
            // actually holds the probe assembly.
            PhasedArrayConnector phasedArrayConnector = _typedConnectors.Values.ToList()[0];

            return _conventionalGroupFactory.CreateWithDefaultValues(groupIdentifier,
                phasedArrayConnector.Identifier,
                probeAssemblyIdentifier,
                _beamPositioningFactory,
                _backupAndCompareGenerator,
                IsAScanSynchronisationIPositionConventionalAvailable,
                conventionalProbeAssembly.CanPitchCatch.Value,
                conventionalProbeAssembly.DataProgrammingId,
                notificationLock, canAddNGroupOfType, canChangeFormationType,
                conventionalProbeAssembly.ConfiguredProbePulser.Value.ProbeConfigurationType,
                sscanFactorsChangedNotifier, calibrationService, _pulserVoltage, true, setupHasMoreThanOneGroup,
                transceiverMode);
        }

        /// <summary>
        /// Same flow as CreateConventionalContextGroup, but the probe assembly comes from
        /// GetConnector and the caller decides setDefaultValues. After creation, the connector's
        /// first pulsing and receiving elements are written into the group's scan elements.
        /// </summary>
        public virtual PhasedArrayConventionalContextGroup CreatePhasedArrayContextGroup(GroupIdentifier groupIdentifier,
            ProbeAssemblyIdentifier probeAssemblyIdentifier,
            INotificationLock notificationLock,
            Func<int, FormationType, bool> canAddNGroupOfType,
            Func<FormationType, FormationType, bool> canChangeFormationType,
            ISscanFactorsChangedNotifier sscanFactorsChangedNotifier,
            ICalibrationService calibrationService,
            bool setDefaultValues,
            Func<bool> setupHasMoreThanOneGroup,
            TransceiverMode transceiverMode)
        {
            var phasedArrayProbeAssembly = GetConnector(probeAssemblyIdentifier);
            var phasedArrayConnector = _typedConnectors.Values.ToList()[0];
            var group = _phasedArrayGroupFactory.CreateWithDefaultValues(groupIdentifier,
                phasedArrayConnector.Identifier,
                probeAssemblyIdentifier,
                _beamPositioningFactory,
                _backupAndCompareGenerator,
                IsAScanSynchronisationIPositionPhasedArrayAvailable,
                phasedArrayProbeAssembly.CanPitchCatch,
                phasedArrayProbeAssembly.DataProgrammingId,
                notificationLock,
                canAddNGroupOfType,
                canChangeFormationType,
                phasedArrayProbeAssembly.ConfiguredProbePulser.Value.ProbeConfigurationType,
                sscanFactorsChangedNotifier, calibrationService,
                _pulserVoltage, setDefaultValues, setupHasMoreThanOneGroup, transceiverMode);

            // Null when the group's parameters are not the configurable type. The group is then
            // returned without element settings.
            var elements = (group.BeamGenerationParameters as IConfigurableBeamGeneratationParameters)?.ScanElements;

            // Offsets are turned into element numbers by adding one. For example, a pulser offset
            // of 0 gives first pulsing element 1, and an offset of 64 gives 65.
            elements?.SetConnectorFirstPulsingElement(phasedArrayProbeAssembly.PulserElementOffset.Value + 1);
            // With a receiver configured at offset 32 and the pulser at 0, pulsing starts at 1 and
            // receiving at 33. Without a configured receiver, both start at 1.
            uint firstReceiver = phasedArrayProbeAssembly.IsReceiverConfigured ? phasedArrayProbeAssembly.ReceiverElementOffset.Value + 1 : phasedArrayProbeAssembly.PulserElementOffset.Value + 1;

            if (elements == null) return group;
            elements.SetConnectorFirstReceivingElement(firstReceiver);
            return group;
        }

        /// <summary>
        /// Returns the probe assembly, not a connector. It throws ArgumentException when the
        /// identifier is unknown and InvalidCastException when the found object is not
        /// PhasedArrayProbeAssembly.
        /// </summary>
        public PhasedArrayProbeAssembly GetConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            if (!TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                throw new ArgumentException("Connector not found in available connectors.");
            }

            return (PhasedArrayProbeAssembly)probeAssembly;
        }

        /// <summary>
        /// Marks the group as pulse-echo on its probe assembly only if its transceiver mode is
        /// PulseEcho. It subscribes to mode changes only when the assembly is found, but the
        /// setup-changed event is raised in every case.
        /// </summary>
        internal void GroupAdded(PhasedArrayConventionalContextGroup group)
        {
            IConventionalProbeAssembly probeAssembly;
            if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out probeAssembly))
            {
                ((ConventionalProbeAssembly)probeAssembly).SetGroupDoingPulseEcho(group.GroupIdentifier, group.TransceiverMode.Value == TransceiverMode.PulseEcho);

                group.TransceiverModeChanged += GroupTransceiverModeChanged;
            }

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Clears the pulse-echo flag and drops the group from beam positioning before
        /// unsubscribing. Removing a handler that was never added is a no-op in C#, so this is
        /// harmless for groups whose assembly was not found in GroupAdded.
        /// </summary>
        internal void GroupRemoved(PhasedArrayConventionalContextGroup group)
        {
            IConventionalProbeAssembly probeAssembly;
            if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out probeAssembly))
            {
                ((ConventionalProbeAssembly)probeAssembly).SetGroupDoingPulseEcho(group.GroupIdentifier, false);
            }

            _beamPositioningFactory.RemoveGroup(group);

            group.TransceiverModeChanged -= GroupTransceiverModeChanged;

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Holds one entry per group, so a probe assembly shared by two groups appears twice. This
        /// throws NullReferenceException if SetContextGroupList has not run.
        /// </summary>
        private IList<ProbeAssemblyIdentifier> GetUsedConnectorIdentifiers()
        {
            return _contextGroupList.Select(g => g.ProbeAssemblyIdentifier).ToList();
        }

        /// <summary>
        /// The pulser voltage is captured once, and each connector builds its own part from the
        /// list of probe assemblies that groups currently use.
        /// </summary>
        public PhasedArrayTechnologySetup ExtractSetup()
        {
            var setup = new PhasedArrayTechnologySetup()
            {
                PulserVoltage = _pulserVoltage.Value,
            };

            var productiveConnectors = GetUsedConnectorIdentifiers();

            foreach (var connector in GetAllConnectors())
            {
                setup.Connectors.Add(connector.ExtractSetup(productiveConnectors));
            }

            return setup;
        }

        public void UpdateContextsPerCycle(int contextsPerCycle)
        {
            _dataFileArea.SetContextsPerCycle(contextsPerCycle);
        }

        /// <summary>
        /// Validation runs first, so a null setup, null list or null entry throws before anything
        /// changes. The voltage is applied before the connectors. A connector with no matching
        /// entry keeps its current state, and setup entries that match no connector are ignored.
        /// </summary>
        public void ApplySetup(PhasedArrayTechnologySetup newSetup, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            ValidateCanApplySetup(newSetup);
            _pulserVoltage.ApplySetupPulserVoltage(newSetup.PulserVoltage);

            foreach (var value in _typedConnectors.Values)
            {
                var setup = GetMatching(newSetup, value.Identifier);
                if (setup != null)
                {
                    value.ApplySetup(setup, hasReceiverMap);
                }
            }
        }
        /// <summary>
        /// The group factories and the beam-parameter factory get the specimen before the
        /// connectors, which also receive the geometry flag.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen, bool updateGeometry)
        {
            _conventionalGroupFactory?.SetSpecimen(specimen);
            _phasedArrayGroupFactory?.SetSpecimen(specimen);
            _groupBeamParametersFactory.SetSpecimen(specimen);

            foreach (var key in _typedConnectors.Values)
            {
                key.SetSpecimen(specimen, updateGeometry);
            }
        }

        /// <summary>
        /// Asks each connector in turn and returns the first hit. On a miss, the out value is set
        /// to null and the method returns false.
        /// </summary>
        public bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly)
        {
            foreach (var key in _typedConnectors.Values)
            {
                if (key.TryGetProbeAssembly(identifier, out phasedArrayProbeAssembly))
                {
                    return true;
                }
            }

            phasedArrayProbeAssembly = null;
            return false;
        }

        /// <summary>
        /// Same search as the overload above, except that the out parameter's type selects this
        /// overload.
        /// </summary>
        public virtual bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly probeAssembly)
        {
            foreach (var key in _typedConnectors.Values)
            {
                if (key.TryGetProbeAssembly(identifier, out probeAssembly))
                {
                    return true;
                }
            }

            probeAssembly = null;
            return false;
        }

        /// <summary>
        /// Only the two group factories see state changes here. The connectors and the pulser
        /// voltage are not told.
        /// </summary>
        public void OnStateChanged(State newState)
        {
            _conventionalGroupFactory.OnStateChanged(newState);
            _phasedArrayGroupFactory.OnStateChanged(newState);
        }

        public void ProgramPulserVoltages()
        {
            _pulserVoltage.ProgramPulserVoltage();
        }

        public IReadOnlyDictionary<ConnectorIdentifier, PhasedArrayConnector> Connectors => _typedConnectors;
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> IPhasedArrayTechnology.Connectors => _connectors;
        /// <summary>
        /// The dictionary's value collection is returned directly and viewed as
        /// IReadOnlyCollection&lt;IPhasedArrayConnector&gt; through interface covariance.
        /// </summary>
        public IReadOnlyCollection<IPhasedArrayConnector> ConfigurableConnectors => _typedConnectors.Values;

        public ConnectorIdentifier GetRootPhasedArrayConnectorIdentifier()
        {
            // Returns null only when no connector exists, which can happen only after the
            // protected constructor.
            return _typedConnectors.Values.FirstOrDefault()?.Identifier;
        }

        IBeamGenerator IPhasedArrayTechnology.BeamGenerator => BeamGenerator;
        IBeamOffsetter IConfigurablePhasedArrayTechnology.BeamOffsetter => BeamGenerator;

        public IMergedBScanWindowEditor CreateMergedBScanWindowEditor(IReadOnlyValueProperty<IGroup> groupSelector, IPlaybackCommandManager playbackCommandManager)
        {
            // The editor receives _contextGroupList as it is at call time, so SetContextGroupList
            // must have run before this.
            return new MergedBScanWindowEditor(groupSelector, _contextGroupList, playbackCommandManager);
        }

        public void ResetAllProbes()
        {
            foreach (var connector in _typedConnectors.Values)
            {
                connector.ResetAllProbes();
            }
        }

        /// <summary>
        /// Concatenates each connector's identifiers in connector order, without removing
        /// duplicates.
        /// </summary>
        internal IEnumerable<ProbeAssemblyIdentifier> GetAllConnectorIdentifiers()
        {
            var identifiers = new List<ProbeAssemblyIdentifier>();
            foreach (var connector in _typedConnectors.Values)
            {
                identifiers.AddRange(connector.GetAllConnectorIdentifiers());
            }

            return identifiers;
        }

        /// <summary>
        /// Only the structure is checked here: null setup, null connector list, or a null entry.
        /// Values inside entries are not checked.
        /// </summary>
        private static void ValidateCanApplySetup(PhasedArrayTechnologySetup setup)
        {
            if (setup == null) throw new ArgumentNullException(nameof(setup));
            if (setup.Connectors == null) throw new ArgumentNullException(nameof(setup.Connectors));
            if (setup.Connectors.Any(connector => connector == null))
                throw new ArgumentNullException(nameof(setup) + ": Setup connectors contains null connector.");
        }

        /// <summary>
        /// A lazy projection, so it reflects the dictionary at enumeration time.
        /// </summary>
        private IEnumerable<PhasedArrayConnector> GetAllConnectors()
        {
            return _typedConnectors.Select(connector => connector.Value);
        }

        private static PhasedArrayConnectorSetup GetMatching(PhasedArrayTechnologySetup setup, ConnectorIdentifier identifier)
        {
            // Compares the inner Identifier values, not ConnectorIdentifier instances. If several
            // entries match, the first one wins.
            return setup.Connectors.FirstOrDefault(value => value.Identifier == identifier.Identifier);
        }

        internal void SetContextGroupList(ContextGroupList contextGroupList)
        {
            this._contextGroupList = contextGroupList;
            // TimeCorrectedGain is built only over groups of type
            // IPhasedArrayConventionalContextGroup, using the device's time-corrected gain
            // capabilities.
            TimeCorrectedGain = new TimeCorrectedGainService(this._contextGroupList.FilterByType<IPhasedArrayConventionalContextGroup>(),
                _deviceCapabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities);
        }

        internal void SetConnectorFallBackDefaultVoltage(double voltage)
        {
            // Sets the voltage the pulser falls back to by default.
            _pulserVoltage.DefaultPulserVoltage = voltage;
        }

        internal void UpdateGroupConfiguration(PhasedArrayConventionalContextGroup group)
        {
            // The factory has to point at the group before RecreateBeamGenerationParameters,
            // because the parameters are rebuilt from the group set here. The factory keeps this
            // group afterwards.
            _groupBeamParametersFactory.SetContextGroup(group);
            ICommonBeamGenerationParameters parameters = _groupBeamParametersFactory.RecreateBeamGenerationParameters();
            // Calculate runs before Configure, and both receive the same rebuilt parameters.
            BeamGenerator.Calculate(parameters, true);
            BeamGenerator.Configure(parameters, group, true);
        }

        /// <summary>
        /// Returns the first non-null result across connectors, or null if no connector knows the
        /// identifier.
        /// </summary>
        public IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver)
        {
            foreach (var connector in _typedConnectors.Values)
            {
                var probePositioning = connector.GetProbePositioning(probeAssemblyIdentifier, receiver);
                if (probePositioning != null)
                {
                    return probePositioning;
                }
            }

            return null;
        }

        public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
        {
            foreach (var value in _typedConnectors.Values)
            {
                value.SetSpecimenIsPlate(isPlate, shouldAdjustSkew);
            }
        }

        /// <summary>
        /// Passed to the conventional factory as a delegate. The lookup's result is ignored, so a
        /// null probe assembly can reach the availability check.
        /// </summary>
        private bool IsAScanSynchronisationIPositionConventionalAvailable(IPhasedArrayConventionalContextGroup contextGroup)
        {
            IConventionalProbeAssembly probeAssembly;
            TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out probeAssembly);
            return AScanSynchronisationAvailability.IsAScanSynchronisationIPositionAvailable(contextGroup, probeAssembly);
        }

        /// <summary>
        /// Phased-array counterpart of the delegate above. Here the probe assembly is resolved
        /// through the phased-array overload.
        /// </summary>
        private bool IsAScanSynchronisationIPositionPhasedArrayAvailable(IPhasedArrayConventionalContextGroup contextGroup)
        {
            IPhasedArrayProbeAssembly probeAssembly;
            TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out probeAssembly);
            return AScanSynchronisationAvailability.IsAScanSynchronisationIPositionAvailable(contextGroup, probeAssembly);
        }

        /// <summary>
        /// Subscribed in GroupAdded, it refreshes the pulse-echo flag whenever a group's
        /// transceiver mode changes. It does nothing if the probe assembly is not found.
        /// </summary>
        private void GroupTransceiverModeChanged(IPhasedArrayConventionalContextGroup contextGroup)
        {
            IConventionalProbeAssembly probeAssembly;
            if (TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out probeAssembly))
            {
                ((ConventionalProbeAssembly)probeAssembly).SetGroupDoingPulseEcho(contextGroup.GroupIdentifier, contextGroup.TransceiverMode.Value == TransceiverMode.PulseEcho);
            }
        }
    }
}
