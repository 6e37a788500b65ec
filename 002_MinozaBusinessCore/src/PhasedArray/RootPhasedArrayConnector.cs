/*
 * Wraps one PhasedArrayAdapter and forwards connector lookups, specimen and probe-positioning
 * calls to it, while itself owning the pulser polarity value and the hardware pulse-safety
 * behavior. The constructor validates dependencies, reads the connector capabilities for data
 * programming id 0, builds the polarity choice, then creates the adapter and subscribes to its
 * probe and element-offset events, which this class re-raises unchanged. ExtractSetup,
 * CompareSetupAndRaise and ApplySetup move state between this object and a
 * PhasedArrayConnectorSetup, with the adapter handling its own nested part.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Exceptions;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray;

internal sealed class RootPhasedArrayConnector : IRootPhasedArrayConnector, IConnector
{
    #region fields

    /// <summary>
    /// Read-only to clients; its value starts as the first available polarity and afterwards
    /// changes only through SetValue in ApplySetup.
    /// </summary>
    private readonly ChoiceValue<PulserPolarityType> _pulserPolarity;
    /// <summary>
    /// Filled once in the constructor from the connector capabilities and exposed read-only through
    /// SupportedProbeConfigurationTypes.
    /// </summary>
    private readonly List<ProbeConfigurationType> _supportedProbeConfigurationTypes = [];

    private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
    private readonly PhasedArrayTechnologyCapabilities _technologyCapabilities;
    /// <summary>
    /// Pulse safety is not cached here: GetProbeSafety reads the behavior back from this handle
    /// each time, so the hardware state is the single source of truth.
    /// </summary>
    private readonly HALServiceGatewayBridge.IPulseSafety _halPulseSafety;
    private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
    private readonly PhasedArrayConnectorCapabilities _connectorCapabilities;
    private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
    private readonly ConfigurationParameter _configParams;
    private readonly INotificationLock _notificationLock;
    private readonly PhasedArrayAdapter _phasedArrayAdapter;
    private readonly PhasedArrayEquipmentBuilderFactory _equipmentBuilderFactory;
    #endregion

    #region events

    public event PhasedArrayConnector.ConfiguredProbeChangeHandler? ConfiguredProbeChanged;

    public event ConfiguredElementOffsetChangeHandler? ConfiguredElementOffsetChanged;
    #endregion

    #region properties

    public ConnectorIdentifier Identifier { get; }

    public IChoiceValue<PulserPolarityType> PulserPolarity => _pulserPolarity;


    /// <inheritdoc />
    IPhasedArrayEquipmentBuilderFactory IRootPhasedArrayConnector.EquipmentBuilderFactory => _equipmentBuilderFactory;


    /// <summary>
    /// Always 0 as set in the constructor; it keys the capabilities lookup and is handed to the
    /// adapter.
    /// </summary>
    internal uint DataProgrammingId { get; }

    /// <inheritdoc />
    public IReadOnlyList<IPhasedArrayConnector> PhasedArrayConnectors => _phasedArrayAdapter.PhasedArrayConnectors.Values
        .ToList();

    /// <inheritdoc />
    public IReadOnlyList<IConventionalConnector> ConventionalConnectors => _phasedArrayAdapter.ConventionalConnectors.Values
        .ToList();


    /// <inheritdoc />
    public IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> PhasedArrayConnectorsDictionary =>
        _phasedArrayAdapter.PhasedArrayConnectors;

    /// <inheritdoc />
    public IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> ConventionalConnectorsDictionary => _phasedArrayAdapter.ConventionalConnectors;


    /// <inheritdoc />
    public IReadOnlyCollection<ProbeConfigurationType> SupportedProbeConfigurationTypes => _supportedProbeConfigurationTypes;

    #endregion

    #region ctor

    public RootPhasedArrayConnector(ConnectorIdentifier identifier,
        IDataPipelineScopeFactory dataPipelineScopeFactory,
        HALServiceGatewayBridge.IPhasedArrayConnector halConnector,
        BackupAndCompareGenerator backupAndCompareGenerator,
        PhasedArrayTechnologyCapabilities technologyCapabilities,
        ISetupChangedEventRaiser setupChangedEventRaiser,
        ConfigurationParameter configParams,
        PhasedArrayEquipmentBuilderFactory equipmentBuilderFactory,
        INotificationLock notificationLock,
        ConnectorIdentifierGenerator connectorIdentifierGenerator,
        ISpecimen specimen,
        IGroupsUpdater groupsUpdater)
    {
        Identifier = identifier;
        DataProgrammingId = 0;
        _setupChangedEventRaiser = setupChangedEventRaiser ?? throw new ArgumentNullException(nameof(setupChangedEventRaiser));
        _dataPipelineScopeFactory = dataPipelineScopeFactory ?? throw new ArgumentNullException(nameof(dataPipelineScopeFactory));
        _backupAndCompareGenerator = backupAndCompareGenerator ?? throw new ArgumentNullException(nameof(backupAndCompareGenerator));
        // Checked separately because it is dereferenced below, before it could be stored by a
        // null-coalescing throw.
        if (technologyCapabilities == null)
            throw new ArgumentNullException(nameof(technologyCapabilities));
        _notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
        _configParams = configParams ?? throw new ArgumentNullException(nameof(configParams));
        _technologyCapabilities = technologyCapabilities;
        _equipmentBuilderFactory = equipmentBuilderFactory;
        // Depends on DataProgrammingId already being set. A null capabilities entry or null
        // AvailablePulserVoltages throws ArgumentNullException without a parameter name.
        _connectorCapabilities = technologyCapabilities.PhasedArrayConnectorCapabilities[DataProgrammingId];
        if (_connectorCapabilities?.AvailablePulserVoltages == null)
            throw new ArgumentNullException();
        _supportedProbeConfigurationTypes.AddRange(_connectorCapabilities.SupportedProbeConfigurationTypes);

        // Must follow the _connectorCapabilities assignment, because InitializePulserPolarity
        // reads AvailablePulserPolarities from it.
        _pulserPolarity = InitializePulserPolarity();
        _halPulseSafety = halConnector.GetPulseSafety();

        // Created last because CreateAdapter reads the fields assigned above and subscribes this
        // instance to the adapter's events.
        _phasedArrayAdapter = CreateAdapter(connectorIdentifierGenerator, specimen, groupsUpdater);
    }


    /// <summary>
    /// Starts with the first available polarity, or the enum's default value if the capabilities
    /// list is empty. The choice is marked read-only, so only code in this class can change it.
    /// </summary>
    private ChoiceValue<PulserPolarityType> InitializePulserPolarity()
    {
        var availablePulserPolarities = new LocalObservableList<PulserPolarityType>(_connectorCapabilities.AvailablePulserPolarities, _notificationLock);

        return new ChoiceValueBuilder<PulserPolarityType>(nameof(PulserPolarity))
            {
                NotificationLock = _notificationLock,
            }
            .SetValue(availablePulserPolarities.FirstOrDefault())
            .SetReadOnly(true)
            .SetAvailableItemsLocal(_connectorCapabilities.AvailablePulserPolarities)
            .BuildResult("PulserVoltage");
    }

    /// <summary>
    /// Passes DataProgrammingId and Identifier so the adapter's connectors are tied to this root.
    /// It subscribes before returning, so the adapter's events are forwarded from the first use.
    /// </summary>
    private PhasedArrayAdapter CreateAdapter(ConnectorIdentifierGenerator connectorIdentifierGenerator,
        ISpecimen specimen,
        IGroupsUpdater groupsUpdater)
    {
        var currentAdapter = new PhasedArrayAdapter(_dataPipelineScopeFactory,
            _backupAndCompareGenerator,
            _technologyCapabilities,
            _setupChangedEventRaiser,
            connectorIdentifierGenerator,
            _configParams,
            _notificationLock,
            _equipmentBuilderFactory,
            specimen,
            groupsUpdater,
            DataProgrammingId,
            Identifier);

        SubscribeToAdapterEvents(currentAdapter);
        return currentAdapter;
    }

    #endregion

    #region IConnector (aggregation of the own _phasedArrayAdapter)

    /// <summary>
    /// Reads pulse safety once and passes the same value to the adapter's ExtractSetup, so both
    /// levels of the setup agree. The element offset is written as 0 at this level.
    /// </summary>
    public PhasedArrayConnectorSetup ExtractSetup(IList<ConnectorIdentifier> usedConnectors)
    {
        var probeSafety = GetProbeSafety();
        var phasedArrayConnector = new PhasedArrayConnectorSetup()
        {
            Identifier = Identifier.Identifier,
            PulserPolarity = SetupEnumsConverter.Convert(PulserPolarity.Value),
            PulseSafety = probeSafety,
            PulserElementOffset = 0,
        };
        if (_phasedArrayAdapter != null)
            phasedArrayConnector.Adapter = _phasedArrayAdapter.ExtractSetup(usedConnectors, probeSafety);

        return phasedArrayConnector;
    }

    /// <summary>
    /// Only triggers a change notification for the polarity and does not restore any value. A
    /// backup for another identifier is ignored, and the adapter part is not compared here.
    /// </summary>
    public void CompareSetupAndRaise(PhasedArrayConnectorSetup backup)
    {
        if (backup.Identifier != Identifier.Identifier)
            return;

        if (SetupEnumsConverter.Convert(backup.PulserPolarity) != PulserPolarity.Value)
            _pulserPolarity.NotifyValuePropertyChanged();
    }


    /// <summary>
    /// A null setup or one addressed to another identifier is ignored. SetProbeSafety raises the
    /// setup-changed event only if the hardware behavior actually changes.
    /// </summary>
    public void ApplySetup(PhasedArrayConnectorSetup? newSetup)
    {
        if (newSetup == null)
            return;

        if (newSetup.Identifier != Identifier.Identifier)
            return;

        SetProbeSafety(newSetup.PulseSafety);
        _pulserPolarity.SetValue(SetupEnumsConverter.Convert(newSetup.PulserPolarity));

        // Detaching around the adapter's ApplySetup means probe or offset events the adapter
        // raises while applying are not forwarded. Detaching first also keeps the handlers from
        // being attached twice when they are re-added.
        UnsubscribeFromAdapterEvents(_phasedArrayAdapter);
        _phasedArrayAdapter.ApplySetup(newSetup.Adapter);
        SubscribeToAdapterEvents(_phasedArrayAdapter);
    }

    private void UnsubscribeFromAdapterEvents(PhasedArrayAdapter? adapter)
    {
        // Null-tolerant, unlike SubscribeToAdapterEvents, so it can be called on an adapter that
        // may be absent.
        if (adapter != null)
        {
            adapter.ConfiguredProbeChanged -= OnConfiguredProbeChanged;
            adapter.ConfiguredElementOffsetChanged -= OnConfiguredElementOffsetChanged;
        }
    }

    private void SubscribeToAdapterEvents(PhasedArrayAdapter adapter)
    {
        adapter.ConfiguredProbeChanged += OnConfiguredProbeChanged;
        adapter.ConfiguredElementOffsetChanged += OnConfiguredElementOffsetChanged;
    }

    /// <summary>
    /// Re-raised with the same arguments; the null-conditional invoke makes it a no-op when nobody
    /// listens.
    /// </summary>
    private void OnConfiguredProbeChanged(ConnectorIdentifier connectorIdentifier, bool isReceiver)
    {
        ConfiguredProbeChanged?.Invoke(connectorIdentifier, isReceiver);
    }

    private void OnConfiguredElementOffsetChanged(ConnectorIdentifier connectorIdentifier)
    {
        ConfiguredElementOffsetChanged?.Invoke(connectorIdentifier);
    }

    internal IEnumerable<ConnectorIdentifier> GetAllConnectorIdentifiers()
    {
        // Returns the adapter's identifiers as they are, with no filtering at this level.
        return _phasedArrayAdapter.GetAllConnectorIdentifiers();
    }

    /// <inheritdoc />
    public bool TryGetConnector(ConnectorIdentifier identifier, [NotNullWhen(true)] out IPhasedArrayConnector? connector)
    {
        return _phasedArrayAdapter.TryGetConnector(identifier, out connector);
    }

    /// <inheritdoc />
    public bool TryGetConnector(ConnectorIdentifier identifier, [NotNullWhen(true)] out IConventionalConnector? connector)
    {
        // Same name as the previous overload; the compiler picks one by the type of the out
        // variable, so both searches go to the adapter's matching dictionary.
        return _phasedArrayAdapter.TryGetConnector(identifier, out connector);
    }

    /// <inheritdoc />
    internal bool TryGetConnector(Predicate<IConventionalConnector> predicate, [NotNullWhen(true)] out IConventionalConnector? connector)
    {
        // A predicate-based lookup over the adapter's conventional connectors, kept internal to
        // this assembly.
        return _phasedArrayAdapter.TryGetConnector(predicate, out connector);
    }

    /// <inheritdoc />
    public IPhasedArrayConnector GetPhasedArrayConnector(ConnectorIdentifier connectorIdentifier)
    {
        return _phasedArrayAdapter.GetPhasedArrayConnector(connectorIdentifier);
    }

    /// <inheritdoc />
    public IConventionalConnector GetConventionalConnector(ConnectorIdentifier connectorIdentifier)
    {
        return _phasedArrayAdapter.GetConventionalConnector(connectorIdentifier);
    }

    public IProbePositioning GetProbePositioning(ConnectorIdentifier connectorIdentifier, bool receiver)
    {
        // The receiver flag is passed unchanged to the adapter, which decides which positioning is
        // returned.
        return _phasedArrayAdapter.GetProbePositioning(connectorIdentifier, receiver);
    }

    public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
    {
        // Delegated as is; any skew adjustment happens inside the adapter.
        _phasedArrayAdapter.SetSpecimenIsPlate(isPlate, shouldAdjustSkew);
    }

    public void ExtractProbePositioningSetup(List<ProbePositioningSetup> setup)
    {
        // Fills the caller-supplied list in place instead of returning a new one.
        _phasedArrayAdapter.ExtractProbePositioningSetup(setup);
    }

    public void ApplyProbePositioningSetup(IReadOnlyList<ProbePositioningSetup> setup)
    {
        _phasedArrayAdapter.ApplyProbePositioningSetup(setup);
    }

    /// <inheritdoc />
    public void SetSpecimen(ISpecimen specimen)
    {
        // Only the adapter receives the new specimen; this class keeps no specimen reference.
        _phasedArrayAdapter.SetSpecimen(specimen);
    }

    #endregion

    #region private

    private void RaiseSetupChanged()
    {
        _setupChangedEventRaiser.RaiseSetupChangedEvent();
    }

    /// <summary>
    /// Returns early when the hardware already has the requested behavior, so no redundant
    /// setup-changed event is raised. true maps to ArmBehavior, and false maps to Continuous.
    /// </summary>
    private void SetProbeSafety(bool probeSafety)
    {
        if (GetProbeSafety() == probeSafety)
            return;
        _halPulseSafety.SetBehavior(probeSafety ? PulseBehavior.ArmBehavior : PulseBehavior.Continuous);
        RaiseSetupChanged();
    }

    /// <summary>
    /// Any behavior other than Continuous counts as safety on, so ArmBehavior reads back as true,
    /// matching what SetProbeSafety writes.
    /// </summary>
    private bool GetProbeSafety()
    {
        // return false when the PA Pulse Behavior is Freerun, else return true
        return !_halPulseSafety.GetBehavior().Equals(PulseBehavior.Continuous);
    }

    #endregion
}
