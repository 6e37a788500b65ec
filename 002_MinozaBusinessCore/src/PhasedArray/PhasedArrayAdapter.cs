/*
 * Owns a fixed set of conventional and phased array connectors under one root connector and copies
 * setups between them and setup objects. The constructor creates all connectors at once, with
 * their count taken from the technology capabilities. Each connector is stored twice, in a
 * concrete-typed dictionary used internally and an interface-typed dictionary exposed to callers,
 * and both are kept in step when connectors are added and cleared. Setup extraction and
 * application, specimen changes and probe positioning are passed on to each connector. Probe and
 * element-offset change events from the connectors are raised again from the adapter until Dispose
 * removes the connectors.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

using Minoza.BusinessCore.Conventional;
using System.Linq;
using BaseUtil.Net.Lock;

namespace Minoza.BusinessCore.PhasedArray
{
    internal sealed class PhasedArrayAdapter : IPhasedArrayAdapter, IDisposable
    {
#region Fields

        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly PhasedArrayTechnologyCapabilities _technologyCapabilities;
        /// <summary>
        /// Concrete views of the connectors, keyed by the identifier they were created with; the
        /// same instances are stored in the interface dictionaries below, so any add or clear must
        /// touch both pairs.
        /// </summary>
        private readonly Dictionary<ConnectorIdentifier, PhasedArrayConnector> _typedPhasedArrayConnectors = new Dictionary<ConnectorIdentifier, PhasedArrayConnector>();
        private readonly Dictionary<ConnectorIdentifier, ConventionalConnector> _typedConventionalConnectors = new Dictionary<ConnectorIdentifier, ConventionalConnector>();
        /// <summary>
        /// Interface views handed out through PhasedArrayConnectors and ConventionalConnectors as
        /// read-only dictionaries, so callers cannot add or remove entries.
        /// </summary>
        private readonly Dictionary<ConnectorIdentifier, IPhasedArrayConnector> _phasedArrayConnectors = new Dictionary<ConnectorIdentifier, IPhasedArrayConnector>();
        private readonly Dictionary<ConnectorIdentifier, IConventionalConnector> _conventionalConnectors = new Dictionary<ConnectorIdentifier, IConventionalConnector>();
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly ConnectorIdentifierGenerator _connectorIdentifierGenerator;
        private readonly ConfigurationParameter _configParams;
        private readonly INotificationLock _notificationLock;
        private readonly PhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;

        #endregion

        #region Properties

        public IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> PhasedArrayConnectors => _phasedArrayConnectors;
        public IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> ConventionalConnectors => _conventionalConnectors;
        /// <summary>
        /// Index into the per-connector capability tables of the technology capabilities, used when
        /// each connector is built.
        /// </summary>
        private readonly uint _dataProgrammingId;
        /// <summary>
        /// Parent identifier that every child connector is linked to in the data programming
        /// configuration.
        /// </summary>
        private readonly ConnectorIdentifier _rootConnectorIdentifier;

        #endregion

        #region Events

        public event PhasedArrayConnector.ConfiguredProbeChangeHandler ConfiguredProbeChanged;
        public event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;

        #endregion

    #region Constructor

    /// <summary>
    /// specimen and groupsUpdater are not checked here and are only passed on to each connector as
    /// it is built.
    /// </summary>
    public PhasedArrayAdapter(IDataPipelineScopeFactory dataPipelineScopeFactory, BackupAndCompareGenerator backupAndCompareGenerator, PhasedArrayTechnologyCapabilities technologyCapabilities, ISetupChangedEventRaiser setupChangedEventRaiser, ConnectorIdentifierGenerator connectorIdentifierGenerator, ConfigurationParameter configParams, INotificationLock notificationLock, PhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory, ISpecimen specimen, IGroupsUpdater groupsUpdater, uint dataProgrammingId, ConnectorIdentifier rootConnectorIdentifier)
    {
      if (dataPipelineScopeFactory == null)
        throw new ArgumentNullException(nameof(dataPipelineScopeFactory));
      if (backupAndCompareGenerator == null)
        throw new ArgumentNullException(nameof(backupAndCompareGenerator));
      if (technologyCapabilities == null)
        throw new ArgumentNullException(nameof(technologyCapabilities));
      if (setupChangedEventRaiser == null)
        throw new ArgumentNullException(nameof(setupChangedEventRaiser));
      if (connectorIdentifierGenerator == null)
        throw new ArgumentNullException(nameof(connectorIdentifierGenerator));
      if (configParams == null)
        throw new ArgumentNullException(nameof(configParams));
      if (notificationLock == null)
        throw new ArgumentNullException(nameof(notificationLock));
      if (phasedArrayEquipmentBuilderFactory == null)
        throw new ArgumentNullException(nameof(phasedArrayEquipmentBuilderFactory));

      _setupChangedEventRaiser = setupChangedEventRaiser;
      _dataPipelineScopeFactory = dataPipelineScopeFactory;
      _backupAndCompareGenerator = backupAndCompareGenerator;
      _technologyCapabilities = technologyCapabilities;
      _connectorIdentifierGenerator = connectorIdentifierGenerator;
      _configParams = configParams;
      _notificationLock = notificationLock;
      _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
      _dataProgrammingId = dataProgrammingId;
      _rootConnectorIdentifier = rootConnectorIdentifier;

      // Connectors are built last because the creation methods read the fields assigned above.
      AddConnectorsFromCapabilities(specimen, groupsUpdater);
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      ClearChildren();
    }

    #endregion


    /// <summary>
    /// Filters by ICollection.Contains, so with an IList each connector costs a linear scan of the
    /// used identifiers; identifiers with no matching connector are ignored.
    /// </summary>
    private IEnumerable<IConventionalConnector> GetUsedConventionalConnectors(ICollection<ConnectorIdentifier> usedConnectors)
    {
      return ConventionalConnectors.Values.Where(connector=>usedConnectors.Contains(connector.Identifier));
    }

    private IEnumerable<IPhasedArrayConnector> GetUsedPhasedArrayConnectors(ICollection<ConnectorIdentifier> usedConnectors)
    {
      return PhasedArrayConnectors.Values.Where(connector => usedConnectors.Contains(connector.Identifier));
    }
     

    /// <summary>
    /// Builds a setup holding only the connectors whose identifiers appear in usedConnectors, with
    /// Model fixed to "Unknown"; an empty list gives a setup with two empty connector lists.
    /// </summary>
    public PhasedArrayAdapterSetup ExtractSetup(IList<ConnectorIdentifier> usedConnectors,bool pulseSafety)
    {
      PhasedArrayAdapterSetup setup = new PhasedArrayAdapterSetup { Model = "Unknown", PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>(), ConventionalConnectorSetups = new List<ConventionalConnectorSetup>() };

      IEnumerable<IPhasedArrayConnector> usedPhasedArrayConnector = GetUsedPhasedArrayConnectors(usedConnectors);
      IEnumerable<IConventionalConnector> usedConventionalConnector = GetUsedConventionalConnectors(usedConnectors);
      // The foreach casts each interface to PhasedArrayConnector, which holds because AddConnector
      // stores only that concrete type.
      foreach (PhasedArrayConnector usedConnector in usedPhasedArrayConnector)
      {
        PhasedArrayConnectorSetup usedSetup = usedConnector.ExtractSetup();
        // pulseSafety is written onto every phased array connector setup, replacing the value that
        // connector extracted; conventional setups have no such field here.
        usedSetup.PulseSafety = pulseSafety;
        
        setup.PhasedArrayConnectorSetups.Add(usedSetup);
      }

      foreach (ConventionalConnector usedConnector in usedConventionalConnector)
      {
        setup.ConventionalConnectorSetups.Add(usedConnector.ExtractSetup());
      }
      return setup;
    }

    /// <summary>
    /// Every existing connector is either given its matching setup or reset, so connectors left out
    /// of the setup do not keep stale values.
    /// </summary>
    public void ApplySetup(PhasedArrayAdapterSetup setup)
    {
      // A null setup or a null phased array list returns at once, leaving every connector,
      // conventional ones included, untouched.
      if (setup?.PhasedArrayConnectorSetups == null)
      {
        return;
      }
      
      foreach (KeyValuePair<ConnectorIdentifier, PhasedArrayConnector> phasedArrayConnector in _typedPhasedArrayConnectors)
      {
        // Matches on the inner Identifier member of the dictionary key rather than on the whole
        // ConnectorIdentifier; if several setups share an identifier, the first one wins.
        PhasedArrayConnectorSetup connectorSetup = setup.PhasedArrayConnectorSetups.FirstOrDefault(x => x.Identifier == phasedArrayConnector.Key.Identifier);
        
        if (connectorSetup != null)
        {
          phasedArrayConnector.Value.ApplySetup(connectorSetup);
        }
        else
        {
          // Connector not present in setup, set it to default values
          phasedArrayConnector.Value.ResetToDefaultValues();
        }
      }

      foreach (KeyValuePair<ConnectorIdentifier, ConventionalConnector> conventionalConnector in _typedConventionalConnectors)
      {
        ConventionalConnectorSetup connectorSetup = setup.ConventionalConnectorSetups.FirstOrDefault(x => x.Identifier == conventionalConnector.Key.Identifier);

        if (connectorSetup != null)
        {
          conventionalConnector.Value.ApplySetup(connectorSetup, false);
        }
        else
        {
          // Connector not present in setup, set it to default values
          conventionalConnector.Value.ResetToDefaultValues();
        }
      }
    }

    #region Creation

    /// <summary>
    /// The data pipeline scope stays open for the whole creation and is disposed when both loops
    /// end.
    /// </summary>
    private void AddConnectorsFromCapabilities(ISpecimen specimen, IGroupsUpdater groupsUpdater)
    {
      using (_dataPipelineScopeFactory.GetScopeFromAccessor())
      {
        // Conventional connectors take their identifiers first, then phased array connectors, so
        // with a quantity of 2 the generator yields two conventional identifiers followed by two
        // phased array ones.
        for (uint connectorIndex = 0; connectorIndex < _technologyCapabilities.UniversalAdapterConnectorQuantity; connectorIndex++)
        {
          var connectorId = _connectorIdentifierGenerator.GetNextChildConnectorIdentifier("child conventional connector");
          AddConnector(connectorId, CreateConventionalConnector(connectorId, specimen, groupsUpdater));
        }

        for (uint connectorIndex = 0; connectorIndex < _technologyCapabilities.UniversalAdapterConnectorQuantity; connectorIndex++)
        {
          var connectorId = _connectorIdentifierGenerator.GetNextChildConnectorIdentifier("child phased array connector");
          AddConnector(connectorId, CreatePhasedArrayConnector(connectorId, specimen, groupsUpdater));
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a new list, phased array identifiers first, then conventional ones, so later changes
    /// to the connectors do not affect it.
    /// </summary>
    internal IEnumerable<ConnectorIdentifier> GetAllConnectorIdentifiers()
    {
      List<ConnectorIdentifier> allIdentifiers = new List<ConnectorIdentifier>();
      foreach (IPhasedArrayConnector connector in _phasedArrayConnectors.Values)
      {
        allIdentifiers.Add(connector.Identifier);
      }

      foreach (IConventionalConnector connector in _conventionalConnectors.Values)
      {
        allIdentifiers.Add(connector.Identifier);
      }
       

      return allIdentifiers;
    }

    #region Identifier based

    /// <summary>
    /// The overloads are told apart by the type of the out argument; when the lookup fails,
    /// connector is set to null.
    /// </summary>
    internal bool TryGetConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector connector)
    {
      return _phasedArrayConnectors.TryGetValue(identifier, out connector);
    }

    internal bool TryGetConnector(ConnectorIdentifier identifier, out IConventionalConnector connector)
    {
      return _conventionalConnectors.TryGetValue(identifier, out connector);
    }

    /// <summary>
    /// Returns the first conventional connector the predicate accepts, in the dictionary's
    /// enumeration order; a null predicate throws before any search.
    /// </summary>
    internal bool TryGetConnector(Predicate<IConventionalConnector> predicate, out IConventionalConnector connector)
    {
      if (predicate == null)
      {
        throw new ArgumentNullException(nameof(predicate));
      }

      connector = _conventionalConnectors.Values.FirstOrDefault(c => predicate(c));
      return connector != null;
    }

    /// <summary>
    /// Returns null rather than throwing when no connector has this identifier; the other Get
    /// methods below follow the same rule.
    /// </summary>
    private PhasedArrayConnector GetTypedPhasedArrayConnector(ConnectorIdentifier connectorIdentifier)
    {
      if (_typedPhasedArrayConnectors.TryGetValue(connectorIdentifier, out PhasedArrayConnector connectorValue))
      {
        return connectorValue;
      }

      return null;
    }

    internal IPhasedArrayConnector GetPhasedArrayConnector(ConnectorIdentifier connectorIdentifier)
    {
      if (_phasedArrayConnectors.TryGetValue(connectorIdentifier, out IPhasedArrayConnector connectorValue))
      {
        return connectorValue;
      }

      return null;
    }

    internal ConventionalConnector GetTypedConventionalConnector(ConnectorIdentifier connectorIdentifier)
    {
      if (_typedConventionalConnectors.TryGetValue(connectorIdentifier, out ConventionalConnector connectorValue))
      {
        return connectorValue;
      }

      return null;
    }

    internal IConventionalConnector GetConventionalConnector(ConnectorIdentifier connectorIdentifier)
    {
      if (_conventionalConnectors.TryGetValue(connectorIdentifier, out IConventionalConnector connectorValue))
      {
        return connectorValue;
      }

      return null;
    }


    #endregion

    #region Specimen

    /// <summary>
    /// Only phased array connectors are updated; the pulser and receiver get the same plate flag
    /// and skew choice, differing only in the second argument, false for the pulser and true for
    /// the receiver.
    /// </summary>
    public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
    {
      foreach (PhasedArrayConnector connector in _typedPhasedArrayConnectors.Values)
      {
        connector.ProbePositioningPulser.SetIsOnPlate(isPlate, false, shouldAdjustSkew);
        connector.ProbePositioningReceiver.SetIsOnPlate(isPlate, true, shouldAdjustSkew);
      }
    }

    #endregion

    /// <summary>
    /// Appends to the caller's list without clearing it, two entries per connector with the pulser
    /// before the receiver, and phased array connectors before conventional ones.
    /// </summary>
    public void ExtractProbePositioningSetup(List<ProbePositioningSetup> setup)
    {
      foreach (PhasedArrayConnector connector in _typedPhasedArrayConnectors.Values)
      {
        ProbePositioningSetup pulserSetup = connector.ProbePositioningPulser.ExtractSetup();
        ProbePositioningSetup receiverSetup = connector.ProbePositioningReceiver.ExtractSetup();

        setup.Add(pulserSetup);
        setup.Add(receiverSetup);
      }

      foreach (ConventionalConnector connector in _typedConventionalConnectors.Values)
      {
        ProbePositioningSetup pulserSetup = connector.ProbePositioningPulser.ExtractSetup();
        ProbePositioningSetup receiverSetup = connector.ProbePositioningReceiver.ExtractSetup();

        setup.Add(pulserSetup);
        setup.Add(receiverSetup);
      }
    }

    /// <summary>
    /// Each entry goes to the receiver or pulser of its connector according to IsReceiver; entries
    /// whose identifier matches no connector are skipped without error.
    /// </summary>
    public void ApplyProbePositioningSetup(IReadOnlyList<ProbePositioningSetup> setup)
    {
      foreach (ProbePositioningSetup applySetup in setup)
      {
        // The key is built from the stored identifier with an empty second argument, so finding a
        // connector depends on how ConnectorIdentifier compares as a dictionary key.
        var connectorIdentifier = new ConnectorIdentifier(applySetup.ConnectorIdentifier, string.Empty);
        var phaseArrayConnector = GetTypedPhasedArrayConnector(connectorIdentifier);
        // Phased array connectors are searched first; the conventional dictionary is tried only
        // when no phased array connector matches.
        if (phaseArrayConnector != null)
        {
          if (applySetup.IsReceiver)
          {
            phaseArrayConnector.ProbePositioningReceiver.ApplySetup(applySetup);
          }
          else
          {
            phaseArrayConnector.ProbePositioningPulser.ApplySetup(applySetup);
          }
        }
        else
        {
          var conventionalConnector = GetTypedConventionalConnector(connectorIdentifier);
          if (conventionalConnector != null)
          {
            if (applySetup.IsReceiver)
            {
              conventionalConnector.ProbePositioningReceiver.ApplySetup(applySetup);
            }
            else
            {
              conventionalConnector.ProbePositioningPulser.ApplySetup(applySetup);
            }
          }
        }
      }
    }

    /// <summary>
    /// Linear scan using ==, checking phased array connectors before conventional ones; returns
    /// null when neither holds the identifier.
    /// </summary>
    public IProbePositioning GetProbePositioning(ConnectorIdentifier connectorIdentifier, bool receiver)
    {
      foreach (PhasedArrayConnector connector in _typedPhasedArrayConnectors.Values)
      {
        if (connector.Identifier == connectorIdentifier)
        {
          if (receiver)
          {
            return connector.ProbePositioningReceiver;
          }
          else
          {
            return connector.ProbePositioningPulser;
          }
        }
      }

      foreach (ConventionalConnector connector in _typedConventionalConnectors.Values)
      {
        if (connector.Identifier == connectorIdentifier)
        {
          if (receiver)
          {
            return connector.ProbePositioningReceiver;
          }
          else
          {
            return connector.ProbePositioningPulser;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Passes the same specimen to every connector of both kinds.
    /// </summary>
    public void SetSpecimen(ISpecimen specimen)
    {
      foreach (PhasedArrayConnector connector in _typedPhasedArrayConnectors.Values)
      {
        connector.SetSpecimen(specimen);
      }

      foreach (ConventionalConnector connector in _typedConventionalConnectors.Values)
      {
        connector.SetSpecimen(specimen);
      }
    }

    #endregion

    /// <summary>
    /// Events are subscribed before the connector is stored; ClearChildren removes the same two
    /// handlers before disposing.
    /// </summary>
    private void AddConnector(ConnectorIdentifier identifier, PhasedArrayConnector connector)
    {
      if (connector == null)
        throw new ArgumentNullException(nameof(connector));

      SubscribeConnectorEvents(connector);

      // Dictionary.Add throws on a duplicate identifier, so each connector must have a distinct
      // key.
      _typedPhasedArrayConnectors.Add(identifier, connector);
      _phasedArrayConnectors.Add(identifier, connector);
      // Records the connector as a child of the root connector in the data programming
      // configuration.
      _configParams.DataProgramming.SetConnectorConnectorRelation(_rootConnectorIdentifier, connector.Identifier);
    }

    /// <summary>
    /// Conventional connectors are subscribed only to ConfiguredProbeChanged; they raise no element
    /// offset event through this adapter.
    /// </summary>
    private void AddConnector(ConnectorIdentifier identifier, ConventionalConnector connector)
    {
      if (connector == null)
        throw new ArgumentNullException(nameof(connector));

      _typedConventionalConnectors.Add(identifier, connector);
      _conventionalConnectors.Add(identifier, connector);

      connector.ConfiguredProbeChanged += OnConfiguredProbeChanged;

      _configParams.DataProgramming.SetConnectorConnectorRelation(_rootConnectorIdentifier, connector.Identifier);
    }

    private ConventionalConnector CreateConventionalConnector(ConnectorIdentifier identifier, ISpecimen specimen, IGroupsUpdater groupsUpdater)
    {
      // Conventional connectors all share the one conventional equipment builder factory from the
      // phased array factory.
      return new ConventionalConnector(identifier, _technologyCapabilities.ConventionalConnectorCapabilities[_dataProgrammingId], _setupChangedEventRaiser, _configParams, _phasedArrayEquipmentBuilderFactory.ConventionalEquipmentBuilderFactory, _notificationLock, specimen, _dataPipelineScopeFactory, groupsUpdater);
    }

    private PhasedArrayConnector CreatePhasedArrayConnector(ConnectorIdentifier identifier, ISpecimen specimen, IGroupsUpdater groupsUpdater)
    {
      // Each phased array connector gets its own copy of the equipment builder factory through
      // CreateCopy instead of the shared instance.
      return new PhasedArrayConnector(identifier, _dataPipelineScopeFactory, _backupAndCompareGenerator, _technologyCapabilities.PhasedArrayConnectorCapabilities[_dataProgrammingId], _setupChangedEventRaiser, _configParams, PhasedArrayEquipmentBuilderFactory.CreateCopy(_phasedArrayEquipmentBuilderFactory), _notificationLock, specimen, groupsUpdater);
    }

    /// <summary>
    /// Handlers are detached before each Dispose so the connectors no longer reference this
    /// adapter, then both dictionaries of each kind are cleared together.
    /// </summary>
    private void ClearChildren()
    {
      foreach (PhasedArrayConnector connector in _typedPhasedArrayConnectors.Values)
      {
        UnsubscribeConnectorEvents(connector);
        connector.Dispose();
      }

      _typedPhasedArrayConnectors.Clear();
      _phasedArrayConnectors.Clear();

      foreach (ConventionalConnector connector in _typedConventionalConnectors.Values)
      {
        connector.ConfiguredProbeChanged -= OnConfiguredProbeChanged;
        connector.Dispose();
      }

      _typedConventionalConnectors.Clear();
      _conventionalConnectors.Clear();
    }

    #region Events

    private void SubscribeConnectorEvents(PhasedArrayConnector connector)
    {
      connector.ConfiguredProbeChanged += OnConfiguredProbeChanged;
      connector.ConfiguredElementOffsetChanged += OnConfiguredElementOffsetChanged;
    }


    private void UnsubscribeConnectorEvents(PhasedArrayConnector connector)
    {
      connector.ConfiguredProbeChanged -= OnConfiguredProbeChanged;
      connector.ConfiguredElementOffsetChanged -= OnConfiguredElementOffsetChanged;
    }

    /// <summary>
    /// Re-raises the connector's event with the same arguments; with no subscribers the
    /// null-conditional call does nothing.
    /// </summary>
    private void OnConfiguredProbeChanged(ConnectorIdentifier connectorIdentifier, bool isReceiver)
    {
      ConfiguredProbeChanged?.Invoke(connectorIdentifier, isReceiver);
    }

    /// <summary>
    /// Only phased array connectors are wired to this handler, so the event is raised only for
    /// phased array connector identifiers.
    /// </summary>
    private void OnConfiguredElementOffsetChanged(ConnectorIdentifier connectorIdentifier)
    {
      ConfiguredElementOffsetChanged?.Invoke(connectorIdentifier);
    }

    #endregion
  }
}
