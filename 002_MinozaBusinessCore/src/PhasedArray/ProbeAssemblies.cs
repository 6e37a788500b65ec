/*
 * Owns the child connectors under one parent connector: an equal number of conventional and phased
 * array probe assemblies, all created in the constructor from the technology capabilities. Each
 * assembly is stored in two dictionaries, a concrete-typed one for internal work and an
 * interface-typed one that is exposed read-only, and both are filled and cleared together. Setup
 * extraction, setup application, specimen changes, probe resets and positioning lookups fan out
 * over the stored assemblies. Configuration-change events from the children are relayed through
 * this class's own events. Dispose unsubscribes from and disposes every child and empties all four
 * dictionaries.
 */
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Lock;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Not usable before construction finishes, because the constructor creates and registers every
    /// child connector. After Dispose the dictionaries are empty, so lookups return null or false.
    /// </summary>
    internal sealed class ProbeAssemblies
    {
        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly PhasedArrayTechnologyCapabilities _technologyCapabilities;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        /// <summary>
        /// The typed and interface dictionaries for the same kind hold the same identifiers and
        /// assemblies. AddProbeAssembly and ClearChildren change both, and any new path that adds
        /// or removes an assembly must do the same to keep them in step.
        /// </summary>
        private readonly Dictionary<ProbeAssemblyIdentifier, PhasedArrayProbeAssembly> _typedPhasedArrayProbeAssemblies = new Dictionary<ProbeAssemblyIdentifier, PhasedArrayProbeAssembly>();
        private readonly Dictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly> _typedConventionalProbeAssemblies = new Dictionary<ProbeAssemblyIdentifier, ConventionalProbeAssembly>();
        /// <summary>
        /// Backs PhasedArrayProbeAssemblies. The property hands out this live dictionary, not a
        /// snapshot, so callers see later changes.
        /// </summary>
        private readonly Dictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> _phasedArrayProbeAssemblies = new Dictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly>();
        private readonly Dictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> _conventionalProbeAssemblies = new Dictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly>();
        private readonly ProbeAssemblyIdentifierGenerator _probeAssemblyIdentifierGenerator;
        private readonly ConfigurationParameter _configParams;
        private readonly INotificationLock _notificationLock;
        private readonly PhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        /// <summary>
        /// Selects which entry of the per-programming-id connector capabilities each new child is
        /// built from.
        /// </summary>
        private readonly uint _dataProgrammingId;
        /// <summary>
        /// Each new child is registered under this connector in the data programming configuration.
        /// </summary>
        private readonly ConnectorIdentifier _parentConnectorIdentifier;

        /// <summary>
        /// Raised for both phased array and conventional children, carrying the identifier of the
        /// child that changed.
        /// </summary>
        public event PhasedArrayProbeAssembly.ConfiguredProbeChangeHandler ConfiguredProbeChanged;

        /// <summary>
        /// Raised only by phased array children, because conventional children are not subscribed
        /// for element offsets.
        /// </summary>
        public event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;


        public IReadOnlyDictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> PhasedArrayProbeAssemblies
        {
            get
            {
                return _phasedArrayProbeAssemblies;
            }
        }

        public IReadOnlyDictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> ConventionalProbeAssemblies
        {
            get
            {
                return _conventionalProbeAssemblies;
            }
        }
        
        /// <summary>
        /// The first eight dependencies are checked for null. The specimen, groups updater and line
        /// segments factory go to the child constructors without a check here. Fields are assigned
        /// before AddConnectorsFromCapabilities runs, because creating the children reads them.
        /// </summary>
        public ProbeAssemblies(IDataPipelineScopeFactory dataPipelineScopeFactory, BackupAndCompareGenerator backupAndCompareGenerator, PhasedArrayTechnologyCapabilities technologyCapabilities, ISetupChangedEventRaiser setupChangedEventRaiser, ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
            ConfigurationParameter configParams, INotificationLock notificationLock, PhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory, ISpecimen specimen, IGroupsUpdater groupsUpdater, uint dataProgrammingId, ConnectorIdentifier parentConnectorIdentifier, ILineSegmentsFactory lineSegmentsFactory)
        {
            if (dataPipelineScopeFactory == null)
            {
                throw new ArgumentNullException("dataPipelineScopeFactory");
            }
            if (backupAndCompareGenerator == null)
            {
                throw new ArgumentNullException("backupAndCompareGenerator");
            }
            if (technologyCapabilities == null)
            {
                throw new ArgumentNullException("technologyCapabilities");
            }
            if (setupChangedEventRaiser == null)
            {
                throw new ArgumentNullException("setupChangedEventRaiser");
            }
            if (probeAssemblyIdentifierGenerator == null)
            {
                throw new ArgumentNullException("probeAssemblyIdentifierGenerator");
            }
            if (configParams == null)
            {
                throw new ArgumentNullException("configParams");
            }
            if (notificationLock == null)
            {
                throw new ArgumentNullException("notificationLock");
            }
            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException("phasedArrayEquipmentBuilderFactory");
            }

            _setupChangedEventRaiser = setupChangedEventRaiser;
            _dataPipelineScopeFactory = dataPipelineScopeFactory;
            _backupAndCompareGenerator = backupAndCompareGenerator;
            _technologyCapabilities = technologyCapabilities;
            _probeAssemblyIdentifierGenerator = probeAssemblyIdentifierGenerator;
            _configParams = configParams;
            _notificationLock = notificationLock;
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
            _dataProgrammingId = dataProgrammingId;
            _parentConnectorIdentifier = parentConnectorIdentifier;

            AddConnectorsFromCapabilities(specimen, groupsUpdater, lineSegmentsFactory);
        }

        /// <summary>
        /// ClearChildren does all the work. A second call finds empty dictionaries and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            ClearChildren();
        }

        private IEnumerable<ConventionalProbeAssembly> GetUsedConventionalProbeAssemblies(ICollection<ProbeAssemblyIdentifier> usedAssemblies)
        {
            // Filters by each assembly's own Identifier. Results follow dictionary enumeration
            // order, not the order of usedAssemblies, and identifiers with no matching assembly
            // are ignored.
            return _typedConventionalProbeAssemblies.Values.Where(assembly => usedAssemblies.Contains(assembly.Identifier));
        }

        private IEnumerable<PhasedArrayProbeAssembly> GetUsedPhasedArrayProbeAssemblies(ICollection<ProbeAssemblyIdentifier> usedAssemblies)
        {
            return _typedPhasedArrayProbeAssemblies.Values.Where(assembly => usedAssemblies.Contains(assembly.Identifier));
        }

        /// <summary>
        /// Returns one setup for each phased array child whose identifier is in usedConnectors. An
        /// empty list gives an empty result.
        /// </summary>
        public List<PhasedArrayProbeAssemblySetup> ExtractPhasedArraySetup(IList<ProbeAssemblyIdentifier> usedConnectors)
        {
            List<PhasedArrayProbeAssemblySetup> ret = new List<PhasedArrayProbeAssemblySetup>();
            foreach (PhasedArrayProbeAssembly phasedArrayProbeAssembly in GetUsedPhasedArrayProbeAssemblies(usedConnectors))
            {
                var setup = phasedArrayProbeAssembly.ExtractSetup();
                ret.Add(setup);
            }

            return ret;
        }

        /// <summary>
        /// Works the same way as ExtractPhasedArraySetup, but over the conventional children.
        /// </summary>
        public List<ConventionalProbeAssemblySetup> ExtractConventionalSetup(IList<ProbeAssemblyIdentifier> usedConnectors)
        {
            List<ConventionalProbeAssemblySetup> ret = new List<ConventionalProbeAssemblySetup>();
            foreach (ConventionalProbeAssembly conventionalProbeAssembly in GetUsedConventionalProbeAssemblies(usedConnectors))
            {
                var setup = conventionalProbeAssembly.ExtractSetup();
                ret.Add(setup);
            }

            return ret;
        }

        /// <summary>
        /// A null setup leaves every child untouched. Otherwise every child is visited, including
        /// children absent from the setup.
        /// </summary>
        public void ApplySetup(PhasedArrayConnectorSetup setup, PulserPolarityType pulserPolarity, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            if (setup == null)
            {
                return;
            }

            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies)
            {
                // A child with no matching entry receives null from FirstOrDefault, and its own
                // ApplySetup decides what that means.
                var phasedArrayProbeAssemblySetup = setup.PhasedArrayProbeAssemblySetups.FirstOrDefault(x => x.Identifier == phasedArrayProbeAssembly.Key.Identifier);
                phasedArrayProbeAssembly.Value.ApplySetup(phasedArrayProbeAssemblySetup, pulserPolarity);
            }

            foreach (var conventionalProbeAssembly in _typedConventionalProbeAssemblies)
            {
                var conventionalProbeAssemblySetup = setup.ConventionalProbeAssemblySetups.FirstOrDefault(x => x.Identifier == conventionalProbeAssembly.Key.Identifier);
                // hasReceiver is false when no setup entry matches. Otherwise it is looked up in
                // hasReceiverMap, keyed by the setup identifier cast to int. For example, an entry
                // with identifier 3 reads the map under key 3.
                bool hasReceiver = conventionalProbeAssemblySetup != null && ConventionalTechnology.GetHasReceiver(hasReceiverMap, (int)conventionalProbeAssemblySetup.Identifier);

                conventionalProbeAssembly.Value.ApplySetup(conventionalProbeAssemblySetup, hasReceiver);
            }
        }
		
        /// <summary>
        /// Builds all conventional children first and then all phased array children, so the
        /// identifier generator hands out the conventional identifiers first. With a quantity of 2,
        /// four identifiers are drawn: two conventional, then two phased array.
        /// </summary>
        private void AddConnectorsFromCapabilities(ISpecimen specimen, IGroupsUpdater groupsUpdater, ILineSegmentsFactory lineSegmentsFactory)
        {
            // Creation and registration of every child run inside one data pipeline scope, which
            // is disposed when the using block ends.
            using (_dataPipelineScopeFactory.GetScopeFromAccessor())
            {
                for (uint i = 0; i < _technologyCapabilities.UniversalAdapterConnectorQuantity; i++)
                {
                    var identifier = _probeAssemblyIdentifierGenerator.GetNextChildConnectorIdentifier("child conventional connector");
                    var connector = CreateConventionalProbeAssembly(identifier, specimen, groupsUpdater, lineSegmentsFactory);
                    AddProbeAssembly(identifier, connector);
                }

                for (uint i = 0; i < _technologyCapabilities.UniversalAdapterConnectorQuantity; i++)
                {
                    var identifier = _probeAssemblyIdentifierGenerator.GetNextChildConnectorIdentifier("child phased array connector");
                    var connector = CreatePhasedArrayProbeAssembly(identifier, specimen, groupsUpdater);
                    AddProbeAssembly(identifier, connector);
                }
            }
        }

        /// <summary>
        /// Lists the phased array identifiers before the conventional ones. The values come from
        /// each assembly's Identifier, not from the dictionary keys.
        /// </summary>
        internal IEnumerable<ProbeAssemblyIdentifier> GetAllConnectorIdentifiers()
        {
            var returnAssemblies = new List<ProbeAssemblyIdentifier>();
            foreach (var phasedArrayProbeAssembly in _phasedArrayProbeAssemblies.Values)
            {
                returnAssemblies.Add(phasedArrayProbeAssembly.Identifier);
            }

            foreach (var conventionalProbeAssembly in _conventionalProbeAssemblies.Values)
            {
                returnAssemblies.Add(conventionalProbeAssembly.Identifier);
            }
            return returnAssemblies;
        }

        /// <summary>
        /// These two overloads differ only in the out parameter's type, which decides which
        /// dictionary is searched.
        /// </summary>
        internal bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly probeAssembly)
        {
            return _phasedArrayProbeAssemblies.TryGetValue(identifier, out probeAssembly);
        }

        internal bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly probeAssembly)
        {
            return _conventionalProbeAssemblies.TryGetValue(identifier, out probeAssembly);
        }

        /// <summary>
        /// Returns the first conventional child the predicate accepts, in dictionary enumeration
        /// order. If none matches, probeAssembly is null and the method returns false.
        /// </summary>
        internal bool TryGetProbeAssembly(Predicate<IConventionalProbeAssembly> predicate, out IConventionalProbeAssembly probeAssembly)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            probeAssembly = _conventionalProbeAssemblies.Values.FirstOrDefault(c => predicate(c));
            return probeAssembly != null;
        }

        /// <summary>
        /// Returns null instead of throwing when the identifier is unknown. The other Get methods
        /// below behave the same way.
        /// </summary>
        private PhasedArrayProbeAssembly GetTypedPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (_typedPhasedArrayProbeAssemblies.TryGetValue(probeAssemblyIdentifier, out var phasedArrayProbeAssembly))
            {
                return phasedArrayProbeAssembly;
            }
            return null;
        }
        
        internal IPhasedArrayProbeAssembly GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (_phasedArrayProbeAssemblies.TryGetValue(probeAssemblyIdentifier, out var phasedArrayProbeAssembly))
            {
                return phasedArrayProbeAssembly;
            }
            return null;
        }

        internal ConventionalProbeAssembly GetTypedConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (_typedConventionalProbeAssemblies.TryGetValue(probeAssemblyIdentifier, out var conventionalProbeAssembly))
            {
                return conventionalProbeAssembly;
            }
            return null;
        }

        internal IConventionalProbeAssembly GetConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            if (_conventionalProbeAssemblies.TryGetValue(probeAssemblyIdentifier, out var conventionalProbeAssembly))
            {
                return conventionalProbeAssembly;
            }
            return null;
        }		

        /// <summary>
        /// Only phased array children are updated. The second argument is false for the pulser
        /// positioning and true for the receiver positioning.
        /// </summary>
        public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
        {
            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                phasedArrayProbeAssembly.ProbePositioningPulser.SetIsOnPlate(isPlate, false, shouldAdjustSkew);
                phasedArrayProbeAssembly.ProbePositioningReceiver.SetIsOnPlate(isPlate, true, shouldAdjustSkew);
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it. Each child adds two entries, pulser
        /// then receiver, phased array children first. For example, two phased array and two
        /// conventional children add eight entries.
        /// </summary>
        public void ExtractProbePositioningSetup(List<ProbePositioningSetup> setup)
        {
            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                var pulserSetup = phasedArrayProbeAssembly.ProbePositioningPulser.ExtractSetup();
                var receiverSetup = phasedArrayProbeAssembly.ProbePositioningReceiver.ExtractSetup();

                setup.Add(pulserSetup);
                setup.Add(receiverSetup);
            }

            foreach (var conventionalProbeAssembly in _typedConventionalProbeAssemblies.Values)
            {
                var pulserSetup = conventionalProbeAssembly.ProbePositioningPulser.ExtractSetup();
                var receiverSetup = conventionalProbeAssembly.ProbePositioningReceiver.ExtractSetup();

                setup.Add(pulserSetup);
                setup.Add(receiverSetup);
            }
        }

        /// <summary>
        /// A linear scan by Identifier that checks phased array children before conventional ones.
        /// The receiver flag chooses the receiver positioning over the pulser positioning. Returns
        /// null when no child matches.
        /// </summary>
        public IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver)
        {
            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                if (phasedArrayProbeAssembly.Identifier == probeAssemblyIdentifier)
                {
                    if (receiver)
                    {
                        return phasedArrayProbeAssembly.ProbePositioningReceiver;
                    }
                    else
                    {
                        return phasedArrayProbeAssembly.ProbePositioningPulser;
                    }

                }
            }

            foreach (var conventionalProbeAssembly in _typedConventionalProbeAssemblies.Values)
            {
                if (conventionalProbeAssembly.Identifier == probeAssemblyIdentifier)
                {
                    if (receiver)
                    {
                        return conventionalProbeAssembly.ProbePositioningReceiver;
                    }
                    else
                    {
                        return conventionalProbeAssembly.ProbePositioningPulser;
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// updateGeometry only reaches the conventional children. The phased array SetSpecimen
        /// takes the specimen alone.
        /// </summary>
        public void SetSpecimen(ISpecimen specimen, bool updateGeometry)
        {
            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                phasedArrayProbeAssembly.SetSpecimen(specimen);
            }
            foreach (var conventionalProbeAssembly in _typedConventionalProbeAssemblies.Values)
            {
                conventionalProbeAssembly.SetSpecimen(specimen, updateGeometry);
            }
        }

        /// <summary>
        /// Every child of both kinds resets its probe positions, phased array children first.
        /// </summary>
        public void ResetAllProbes()
        {
            foreach (var phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                phasedArrayProbeAssembly.ResetProbesPositions();
            }

            foreach (var conventionalProbeAssembly in _typedConventionalProbeAssemblies.Values)
            {
                conventionalProbeAssembly.ResetProbesPositions();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on an identifier that is already present, so each identifier can
        /// be registered once.
        /// </summary>
        private void AddProbeAssembly(ProbeAssemblyIdentifier identifier, PhasedArrayProbeAssembly probeAssembly)
        {
            if (probeAssembly == null)
            {
                throw new ArgumentNullException("probeAssembly");
            }

            // Subscribes to both configured-probe and element-offset events, unlike the
            // conventional overload.
            SubscribeToProbeAssemblyEvents(probeAssembly);
            _typedPhasedArrayProbeAssemblies.Add(identifier, probeAssembly);
            _phasedArrayProbeAssemblies.Add(identifier, probeAssembly);
            // Records in the data programming configuration that this child belongs under the
            // parent connector.
            _configParams.DataProgramming.SetConnectorConnectorRelation(_parentConnectorIdentifier, probeAssembly.Identifier);
        }

        /// <summary>
        /// Conventional children are subscribed only to ConfiguredProbeChanged, so
        /// ConfiguredElementOffsetChanged never comes from them.
        /// </summary>
        private void AddProbeAssembly(ProbeAssemblyIdentifier identifier, ConventionalProbeAssembly probeAssembly)
        {
            if (probeAssembly == null)
            {
                throw new ArgumentNullException("probeAssembly");
            }

            _typedConventionalProbeAssemblies.Add(identifier, probeAssembly);
            _conventionalProbeAssemblies.Add(identifier, probeAssembly);

            probeAssembly.ConfiguredProbeChanged += OnConfiguredProbeChanged;
            _configParams.DataProgramming.SetConnectorConnectorRelation(_parentConnectorIdentifier, probeAssembly.Identifier);

        }

        private ConventionalProbeAssembly CreateConventionalProbeAssembly(ProbeAssemblyIdentifier identifier, ISpecimen specimen, IGroupsUpdater groupsUpdater, ILineSegmentsFactory lineSegmentsFactory)
        {
            // Every conventional child receives the same conventional builder factory instance,
            // taken from the held phased array factory.
            return new ConventionalProbeAssembly(identifier, _technologyCapabilities.ConventionalConnectorCapabilities[_dataProgrammingId], _setupChangedEventRaiser, _configParams, _phasedArrayEquipmentBuilderFactory.ConventionalEquipmentBuilderFactory,
                _notificationLock, specimen, _dataPipelineScopeFactory, groupsUpdater, lineSegmentsFactory);
        }

        private PhasedArrayProbeAssembly CreatePhasedArrayProbeAssembly(ProbeAssemblyIdentifier identifier, ISpecimen specimen, IGroupsUpdater groupsUpdater)
        {
            // Each phased array child gets its own copy of the builder factory from CreateCopy,
            // which requires the held factory to be the concrete
            // PhasedArrayEquipmentBuilderFactory.
            return new PhasedArrayProbeAssembly(identifier, _dataPipelineScopeFactory, _backupAndCompareGenerator, _technologyCapabilities.PhasedArrayConnectorCapabilities[_dataProgrammingId],
                _setupChangedEventRaiser, _configParams, PhasedArrayEquipmentBuilderFactory.CreateCopy(_phasedArrayEquipmentBuilderFactory), _notificationLock, specimen, groupsUpdater);
        }

        /// <summary>
        /// Each child is unsubscribed before it is disposed, so nothing is relayed from it during
        /// or after disposal. The dictionaries are cleared only after the loop, because clearing a
        /// dictionary while enumerating it would throw.
        /// </summary>
        private void ClearChildren()
        {
            // phased array
            foreach (PhasedArrayProbeAssembly phasedArrayProbeAssembly in _typedPhasedArrayProbeAssemblies.Values)
            {
                UnsubscribeFromProbeAssemblyEvents(phasedArrayProbeAssembly);
                phasedArrayProbeAssembly.Dispose();
            }
            _typedPhasedArrayProbeAssemblies.Clear();
            _phasedArrayProbeAssemblies.Clear();

            // conventional
            foreach (ConventionalProbeAssembly conventionalProbeAssembly in _typedConventionalProbeAssemblies.Values)
            {
                conventionalProbeAssembly.ConfiguredProbeChanged -= OnConfiguredProbeChanged;
                conventionalProbeAssembly.Dispose();
            }
            _typedConventionalProbeAssemblies.Clear();
            _conventionalProbeAssemblies.Clear();
        }

        private void SubscribeToProbeAssemblyEvents(PhasedArrayProbeAssembly probeAssembly)
        {
            probeAssembly.ConfiguredProbeChanged += OnConfiguredProbeChanged;
            probeAssembly.ConfiguredElementOffsetChanged += OnConfiguredElementOffsetChanged;
        }

        private void UnsubscribeFromProbeAssemblyEvents(PhasedArrayProbeAssembly probeAssembly)
        {
            probeAssembly.ConfiguredProbeChanged -= OnConfiguredProbeChanged;
            probeAssembly.ConfiguredElementOffsetChanged -= OnConfiguredElementOffsetChanged;
        }

        /// <summary>
        /// Forwards a child's event to this class's subscribers. With no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            ConfiguredProbeChanged?.Invoke(probeAssemblyIdentifier);

        }


        /// <summary>
        /// Forwards element offset changes, which only phased array children are subscribed to.
        /// </summary>
        private void OnConfiguredElementOffsetChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            ConfiguredElementOffsetChanged?.Invoke(probeAssemblyIdentifier);

        }
    }
}
