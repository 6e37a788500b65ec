/*
 * Builds and runs the conventional ultrasound side of a setup. The constructor creates one
 * conventional probe assembly for each conventional connector capability entry and stores each
 * assembly in two dictionaries, one typed and one as the interface. It also builds the pulser
 * voltage, the beam-parameter factory and the context group factory. Groups are created through
 * CreateContextGroup, and the owner then reports them with GroupAdded and GroupRemoved, which keep
 * each assembly's pulse-echo flag per group in step and subscribe or unsubscribe to transceiver
 * mode changes. SetContextGroupList must run before ExtractSetup, because only assemblies used by
 * a listed group are written to the setup.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Geometry;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Disposable because it owns the probe assemblies it creates and disposes them.
    /// </summary>
    class ConventionalTechnology : IConventionalTechnology, IDisposable
    {
        // Factory
        private readonly ContextGroupFactory _conventionalGroupFactory;
        /// <summary>
        /// Passed to every group created here, and told to drop a group in GroupRemoved.
        /// </summary>
        private readonly IBeamPositioningFactory _beamPositioningFactory;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;

        // Context group list
        private ContextGroupList _contextGroups;

        // Conventional Technologie Capabilities
        private readonly UTTechnologyCapabilities _technologyCapabilities;
        /// <summary>
        /// Built in the constructor around the default beam-parameter factory; the two beam-factory
        /// properties below expose it and its inner default.
        /// </summary>
        private readonly ContextGroupBeamGenerationParametersFactory _groupBeamParametersFactory;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// One voltage object is shared by every group created through CreateContextGroup and is
        /// the value written to and read from setups.
        /// </summary>
        private readonly PulserVoltage _pulserVoltage;

        public IBeamGenerationParametersFactory DefaultBeamParametersFactory
        {
            get { return _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory; }
        }

        public IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory
        {
            get { return _groupBeamParametersFactory; }
        }


        /// <summary>
        /// Stays null until SetContextGroupList is called.
        /// </summary>
        public virtual IContextGroupList ContextGroups
        {
            get { return _contextGroups; }
        }

        /// <summary>
        /// Replaced by a new service on every SetContextGroupList call.
        /// </summary>
        public ITimeCorrectedGain TimeCorrectedGain { get; set; }

        public IPulserVoltage PulserVoltage
        {
            get { return _pulserVoltage; }
        }

        /// <summary>
        /// Same assemblies as the interface-typed property below, exposed with the concrete type.
        /// </summary>
        public IReadOnlyDictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly> ProbeAssemblies
        {
            get { return _typedProbeAssemblies; }
        }

        IReadOnlyDictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> IConventionalTechnology.ProbeAssemblies
        {
            get { return _probeAssemblies; }
        }

        /// <summary>
        /// Both dictionaries are filled together in InitializeConnectors, so they hold the same
        /// keys and objects. The second is needed because IReadOnlyDictionary is not covariant in
        /// its value type.
        /// </summary>
        private readonly Dictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly> _typedProbeAssemblies = new Dictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly>();
        private readonly Dictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> _probeAssemblies = new Dictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly>();

        public ConventionalTechnology(ConfigurationParameter configParams, IDataAreaIndexResolutionSetter dataArea, IDataPipelineScopeFactory dataPipelineScopeableFactory, Specimen.Specimen specimenValue,
            DeviceCapabilities deviceCapabilities, IBeamPositioningFactory beamPositioningFactory, BackupAndCompareGenerator backupAndCompareGenerator, ISetupChangedEventRaiser setupChangedEventRaiser, ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator, DefaultBeamGenerationParametersFactory defaultBeamParametersFactory,
            IMechanical mechanical, IConventionalEquipmentBuilderFactory equipmentBuilderFactory, INotificationLock notificationLock, IDeviceRessourcePool ressourcePool, IBeamGenerator beamGenerator, State currentState, IConnectorServices connectorServices, Func<InspectionType> inspectionTypeAccessor, Action<PhasedArrayConventionalContextGroup> onVelocityChanged,
            IGroupsUpdater groupsUpdater, ILineSegmentsFactory lineSegmentsFactory)
        {
            // These checks throw ArgumentNullException before any field is assigned.
            if (probeAssemblyIdentifierGenerator == null)
            {
                throw new ArgumentNullException("probeAssemblyIdentifierGenerator");
            }

            if (defaultBeamParametersFactory == null)
            {
                throw new ArgumentNullException("defaultBeamParametersFactory");
            }

            if (mechanical == null)
            {
                throw new ArgumentNullException("mechanical");
            }

            if (notificationLock == null)
            {
                throw new ArgumentNullException("notificationLock");
            }

            if (configParams == null)
            {
                throw new ArgumentNullException("configParams");
            }

            if (dataPipelineScopeableFactory == null)
            {
                throw new ArgumentNullException("dataPipelineScopeableFactory");
            }

            if (deviceCapabilities == null)
            {
                throw new ArgumentNullException("deviceCapabilities");
            }

            if (beamPositioningFactory == null)
            {
                throw new ArgumentNullException("beamPositioningFactory");
            }

            if (backupAndCompareGenerator == null)
            {
                throw new ArgumentNullException("backupAndCompareGenerator");
            }

            if (beamGenerator == null)
            {
                throw new ArgumentNullException("beamGenerator");
            }

            _technologyCapabilities = deviceCapabilities.ConventionalCapabilities;
            _beamPositioningFactory = beamPositioningFactory;
            _backupAndCompareGenerator = backupAndCompareGenerator;
            _setupChangedEventRaiser = setupChangedEventRaiser;

            // Pulser voltage limits come from the first connector capability entry the enumeration
            // yields. With no conventional connector capabilities, construction fails here.
            var capabilities = _technologyCapabilities.ConventionalConnectorCapabilities.Values.FirstOrDefault();
            if (capabilities == null)
            {
                throw new ArgumentNullException("capabilities");
            }

            _pulserVoltage = new PulserVoltage(capabilities.AvailablePulserVoltages, capabilities.AdjustToDeviceCapabilities, configParams, setupChangedEventRaiser, connectorServices, Technology.ConventionalUltrasound);

            // Given an empty phased-array connector dictionary.
            _groupBeamParametersFactory = new ContextGroupBeamGenerationParametersFactory(defaultBeamParametersFactory, mechanical, new Dictionary<ConnectorIdentifier, IPhasedArrayConnector>(), specimenValue);
            // Both technology arguments are conventional ultrasound.
            _conventionalGroupFactory = new ContextGroupFactory(Technology.ConventionalUltrasound, Technology.ConventionalUltrasound, configParams, dataArea, specimenValue, deviceCapabilities, setupChangedEventRaiser,
                dataPipelineScopeableFactory, _groupBeamParametersFactory, ressourcePool, beamGenerator, currentState, inspectionTypeAccessor, onVelocityChanged);
            // Assemblies are created last, after the factories they sit beside exist.
            InitializeConnectors(configParams, setupChangedEventRaiser, probeAssemblyIdentifierGenerator, equipmentBuilderFactory, notificationLock, specimenValue, dataPipelineScopeableFactory, groupsUpdater, lineSegmentsFactory);
        }

        /// <summary>
        /// Leaves the factories, capabilities and voltage null; only the two dictionaries are
        /// initialized by their field initializers.
        /// </summary>
        protected ConventionalTechnology()
        {
        }

        /// <summary>
        /// Standard dispose pattern: with false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing == false)
            {
                return;
            }

            //ensure the conventional technology is disposed only after RootConnectors have been disposed
            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                probeAssembly.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        [SuppressMessage("Gendarme.Rules.Design.Generic", "AvoidDeclaringCustomDelegatesRule:AvoidReturningArraysOnPropertiesRule", Justification = "Referenced in the 3#IBusinessConventionnel technology on Setup.")]
        [SuppressMessage("Gendarme.Rules.Smells", "AvoidLongParameterListsRule", Justification = "Many value should be configured.")]
        private void InitializeConnectors(ConfigurationParameter configParams, ISetupChangedEventRaiser setupChangedEventRaiser, ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
            IConventionalEquipmentBuilderFactory equipmentBuilderFactory, INotificationLock notificationLock, ISpecimen specimen, IDataPipelineScopeFactory dataPipelineScopeFactory, IGroupsUpdater groupsUpdater,
            ILineSegmentsFactory lineSegmentsFactory)
        {
            // One assembly per capability entry, each with a freshly generated identifier.
            // Dictionary.Add throws ArgumentException if the generator ever returns an identifier
            // already present.
            foreach (var capabilities in _technologyCapabilities.ConventionalConnectorCapabilities)
            {
                ConventionalConnectorCapabilities conventionalCapabilities = capabilities.Value;

                

                var probeAssembly = new ConventionalProbeAssembly(probeAssemblyIdentifierGenerator.GetNextConventionalRootConnectorIdentifier("root conventional connector"),
                    conventionalCapabilities, setupChangedEventRaiser, configParams, equipmentBuilderFactory, notificationLock, specimen, dataPipelineScopeFactory, groupsUpdater, lineSegmentsFactory);
                _typedProbeAssemblies.Add(probeAssembly.Identifier, probeAssembly);
                _probeAssemblies.Add(probeAssembly.Identifier, probeAssembly);
            }
        }

        /// <summary>
        /// Throws ArgumentException when the identifier is null or unknown. The connector
        /// identifier is built from the assembly's numeric identifier. Pitch-catch support and
        /// probe configuration type are read from the assembly's current values. The group is not
        /// registered here; GroupAdded does that.
        /// </summary>
        public PhasedArrayConventionalContextGroup CreateContextGroup(GroupIdentifier groupId, ProbeAssemblyIdentifier probeAssemblyIdentifier, INotificationLock notificationLock,
            Func<int, FormationType, bool> canAddNGroupOfType, Func<FormationType, FormationType, bool> canChangeFormationType, ISscanFactorsChangedNotifier sscanFactorsChangedNotifier, ICalibrationService calibrationService, Func<bool> setupHasMoreThanOneGroup,
            TransceiverMode transceiverMode = TransceiverMode.PulseEcho, bool isLoadingSetup = false)
        {
            IConventionalProbeAssembly probeAssembly;
            if (!TryGetProbeAssembly(probeAssemblyIdentifier, out probeAssembly))
            {
                throw new ArgumentException("Connector not found in available connectors.");
            }

            // Valid because every value in the interface dictionary was added as a
            // ConventionalProbeAssembly in InitializeConnectors.
            var typedProbeAssembly = (ConventionalProbeAssembly)probeAssembly;

            return _conventionalGroupFactory.CreateWithDefaultValues(groupId, new ConnectorIdentifier(probeAssemblyIdentifier.Identifier), probeAssemblyIdentifier, _beamPositioningFactory, _backupAndCompareGenerator, IsAScanSynchronizationIPositionAvailable,
                typedProbeAssembly.CanPitchCatch.Value, typedProbeAssembly.DataProgrammingId, notificationLock, canAddNGroupOfType, canChangeFormationType, typedProbeAssembly.ConfiguredProbePulser.Value.ProbeConfigurationType, sscanFactorsChangedNotifier,
                calibrationService, _pulserVoltage, true, setupHasMoreThanOneGroup, transceiverMode);
        }

        /// <summary>
        /// Marks on the group's assembly whether this group is pulse-echo. The setup-changed event
        /// is raised even when no assembly matches.
        /// </summary>
        internal void GroupAdded(PhasedArrayConventionalContextGroup group)
        {
            IConventionalProbeAssembly typedProbeAssembly;
            if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out typedProbeAssembly))
            {
                ((ConventionalProbeAssembly)typedProbeAssembly).SetGroupDoingPulseEcho(group.GroupIdentifier, group.TransceiverMode.Value == TransceiverMode.PulseEcho);
                // Paired with the unsubscription in GroupRemoved; without it, later mode changes
                // of a removed group would still update its assembly.
                group.TransceiverModeChanged += GroupTransceiverModeChanged;
            }

            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Clears the group's pulse-echo flag on its assembly, removes it from beam positioning and
        /// stops listening to its mode changes before announcing the change.
        /// </summary>
        internal void GroupRemoved(PhasedArrayConventionalContextGroup group)
        {
            IConventionalProbeAssembly typedProbeAssembly;
            if (TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out typedProbeAssembly))
            {
                ((ConventionalProbeAssembly)typedProbeAssembly).SetGroupDoingPulseEcho(group.GroupIdentifier, false);
            }

            _beamPositioningFactory.RemoveGroup(group);
            group.TransceiverModeChanged -= GroupTransceiverModeChanged;
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Writes the current pulser voltage and the setup of only the assemblies used by at least
        /// one group. For example, with three assemblies and groups on the first and third, the
        /// setup holds two assembly entries.
        /// </summary>
        public ConventionalTechnologySetup ExtractSetup()
        {
            ConventionalTechnologySetup setup = new ConventionalTechnologySetup()
            {
                PulserVoltage = _pulserVoltage.Value
            };

            foreach (var probeAssembly in GetUsedProbeAssemblies())
            {
                setup.ProbeAssemblies.Add(probeAssembly.ExtractSetup());
            }

            return setup;
        }

        /// <summary>
        /// Validates first, then applies the voltage, then applies to every assembly, not just used
        /// ones, its matching setup entry and its receiver flag.
        /// </summary>
        public void ApplySetup(ConventionalTechnologySetup newSetup, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            ValidateCanApplySetup(newSetup);

            // Apply pulser voltage
            _pulserVoltage.ApplySetupPulserVoltage(newSetup.PulserVoltage);

            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                // Null when the setup holds no entry with this assembly's number.
                var setup = GetMatching(newSetup, probeAssembly.Identifier);
                
                // The numeric identifier is cast to int to match the map's keys; assembly 2 looks
                // up key 2.
                var hasReceiver = GetHasReceiver(hasReceiverMap, (int)probeAssembly.Identifier.Identifier);
                probeAssembly.ApplySetup(setup, hasReceiver);
            }
        }

        /// <summary>
        /// A null map or a missing key both yield false. For example, with a map of {1: true}, key
        /// 1 gives true and key 2 gives false.
        /// </summary>
        public static bool GetHasReceiver(IReadOnlyDictionary<int, bool> hasReceiverMap, int key)
        {
            if (hasReceiverMap == null)
            {
                return false;
            }

            bool hasReceiver;

            if (hasReceiverMap.TryGetValue(key, out hasReceiver))
            {
                return hasReceiver;
            }

            return false;
        }

        /// <summary>
        /// The factories are updated before the assemblies, so groups created afterwards also use
        /// the new specimen.
        /// </summary>
        public void SetSpecimen(Specimen.Specimen specimen, bool updateGeometry)
        {
            if (_conventionalGroupFactory != null)
            {
                _conventionalGroupFactory.SetSpecimen(specimen);
            }

            _groupBeamParametersFactory.SetSpecimen(specimen);

            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                probeAssembly.SetSpecimen(specimen, updateGeometry);
            }
        }

        /// <param name="identifier">
        /// Identifier is not a GUID but an int that is assigned at creation and never changed.
        /// </param>
        /// <returns>Returns probe assembly found with the Identifier passed to the method.</returns>
        private ConventionalProbeAssembly GetConventionalProbeAssembly(uint identifier)
        {
            // Linear search by numeric identifier rather than by dictionary key.
            foreach (var assembly in _typedProbeAssemblies.Values)
            {
                if (assembly.Identifier.Identifier == identifier)
                {
                    return assembly;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false for a null identifier instead of reaching the dictionary, whose
        /// TryGetValue throws on a null key.
        /// </summary>
        public virtual bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly probeAssembly)
        {
            if (identifier != null)
            {
                return ((IConventionalTechnology)this).ProbeAssemblies.TryGetValue(identifier, out probeAssembly);
            }
            else
            {
                probeAssembly = null;
                return false;
            }
        }

        /// <summary>
        /// Only the group factory is told of the new state.
        /// </summary>
        public void OnStateChanged(State newState)
        {
            _conventionalGroupFactory.OnStateChanged(newState);
        }

        /// <summary>
        /// A null setup throws. A null or empty assembly list is accepted, but any null entry in
        /// the list throws.
        /// </summary>
        private static void ValidateCanApplySetup(ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException("setup");
            }

            if (setup.ProbeAssemblies == null || setup.ProbeAssemblies.Count == 0)
            {
                return;
            }

            //Make sure no connector is null
            if (setup.ProbeAssemblies.Any(probeAssembly => probeAssembly == null))
            {
                throw new ArgumentNullException("setup: Setup connectors contains null connector.");
            }
        }

        /// <summary>
        /// Filters assemblies rather than groups, so an assembly used by several groups appears
        /// once. The query is deferred and reads _contextGroups when enumerated.
        /// </summary>
        private IEnumerable<ConventionalProbeAssembly> GetUsedProbeAssemblies()
        {
            var usedProbeAssemblies = _contextGroups.Select(g => g.ProbeAssemblyIdentifier);
            
            return _typedProbeAssemblies.Select(probeAssembly => probeAssembly.Value).Where(probeAssembly => usedProbeAssemblies.Contains(probeAssembly.Identifier));
        }

        /// <summary>
        /// Matches on the numeric identifier; if several entries share it, the first one wins.
        /// </summary>
        private static ConventionalProbeAssemblySetup GetMatching(ConventionalTechnologySetup setup, ProbeAssemblyIdentifier identifier)
        {
            return setup.ProbeAssemblies.FirstOrDefault(value => value.Identifier == identifier.Identifier);
        }

        /// <summary>
        /// Passed to each new group as a callback. If the lookup fails, a null assembly is passed
        /// on. The group must be an IPhasedArrayConventionalContextGroup, or the cast throws.
        /// </summary>
        private bool IsAScanSynchronizationIPositionAvailable(IContextGroup contextGroup)
        {
            IConventionalProbeAssembly probeAssembly;
            TryGetProbeAssembly(contextGroup.ProbeAssemblyIdentifier, out probeAssembly);
            return AScanSynchronisationAvailability.IsAScanSynchronisationIPositionAvailable((IPhasedArrayConventionalContextGroup)contextGroup, probeAssembly);
        }


        /// <summary>
        /// Builds the time-corrected-gain service over only the conventional groups of the new
        /// list.
        /// </summary>
        internal void SetContextGroupList(ContextGroupList contextGroupList)
        {
            _contextGroups = contextGroupList;

            // Update TCG service
            TimeCorrectedGain = new TimeCorrectedGainService(_contextGroups.FilterByType<IPhasedArrayConventionalContextGroup>(), _technologyCapabilities.TimeCorrectedGainCapabilities);
        }
        public void ProgramPulserVoltages()
        {
            _pulserVoltage.ProgramPulserVoltage();
        }

        /// <summary>
        /// Returns the receiver positioning when receiver is true and the pulser positioning
        /// otherwise; returns null when no assembly has this identifier.
        /// </summary>
        public IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver)
        {
            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                if (probeAssembly.Identifier == probeAssemblyIdentifier)
                {
                    return receiver ? probeAssembly.ProbePositioningReceiver : probeAssembly.ProbePositioningPulser;
                }
            }
            return null;
        }

        /// <summary>
        /// Pulser positioning gets false and receiver positioning gets true as the second argument.
        /// </summary>
        public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
        {
            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                probeAssembly.ProbePositioningPulser.SetIsOnPlate(isPlate, false, shouldAdjustSkew);
                probeAssembly.ProbePositioningReceiver.SetIsOnPlate(isPlate, true, shouldAdjustSkew);
            }
        }

        /// <summary>
        /// Resets the probe positions on every assembly, whether or not a group uses it.
        /// </summary>
        public void ResetAllProbes()
        {
            foreach (var probeAssembly in _typedProbeAssemblies.Values)
            {
                probeAssembly.ResetProbesPositions();
            }
        }

        /// <summary>
        /// Recomputes the pulse-echo flag from the group's current mode; the change is ignored if
        /// no assembly has the group's numeric identifier.
        /// </summary>
        private void GroupTransceiverModeChanged(IPhasedArrayConventionalContextGroup contextGroup)
        {
            var probeAssembly = GetConventionalProbeAssembly(contextGroup.ProbeAssemblyIdentifier.Identifier);
            if (probeAssembly != null)
            {
                bool isPulseEcho = contextGroup.TransceiverMode.Value == TransceiverMode.PulseEcho;
                probeAssembly.SetGroupDoingPulseEcho(contextGroup.GroupIdentifier, isPulseEcho);
            }
        }
    }
}
