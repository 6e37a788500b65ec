/*
 * Represents one phased-array connector and bridges the HAL connector with the probe assemblies
 * attached to it. The constructor reads the capabilities for programming id 0, builds a read-only
 * pulser polarity choice and then creates the ProbeAssemblies collection, to which most queries
 * and specimen updates are delegated. Configured-probe and element-offset events from that
 * collection are re-raised as this connector's own events. ExtractSetup and ApplySetup move pulse
 * safety, polarity and the assembly setups to and from a PhasedArrayConnectorSetup.
 * TryDetectConnectedProbe reads the probe description reported by the HAL.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Lock;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;

    using HALServiceGatewayBridge;

    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.Conventional;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Setup;
    using Minoza.BusinessCore.Setup.PhasedArray;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Probe;
    using Minoza.Model.UltrasoundTechnology;

    internal sealed class PhasedArrayConnector : IPhasedArrayConnector
    {
        public ConnectorIdentifier Identifier { get; }

        public IChoiceValue<PulserPolarityType> PulserPolarity => this._pulserPolarity;

        IPhasedArrayEquipmentBuilderFactory IPhasedArrayConnector.EquipmentBuilderFactory => this._equipmentBuilderFactory;
        /// <summary>
        /// Always 0, as set in the constructor. It selects this connector's entry in the technology
        /// capabilities and is passed on to ProbeAssemblies.
        /// </summary>
        internal uint DataProgrammingId { get; }

        /// <summary>
        /// Each read builds a new list from the dictionary values, so a list already obtained does
        /// not change when the collection changes later.
        /// </summary>
        public IReadOnlyList<IPhasedArrayProbeAssembly> PhasedArrayProbeAssemblies => this._probeAssemblies.PhasedArrayProbeAssemblies.Values.ToList();

        public IReadOnlyList<IConventionalProbeAssembly> ConventionalProbeAssemblies => this._probeAssemblies.ConventionalProbeAssemblies.Values.ToList();

        public IReadOnlyDictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> PhasedArrayProbeAssembliesDictionary => this._probeAssemblies.PhasedArrayProbeAssemblies;

        public IReadOnlyDictionary<ProbeAssemblyIdentifier, IConventionalProbeAssembly> ConventionalProbeAssembliesDictionary => this._probeAssemblies.ConventionalProbeAssemblies;

        public IReadOnlyCollection<ProbeConfigurationType> SupportedProbeConfigurationTypes => this._supportedProbeConfigurationTypes;

        /// <summary>
        /// Filled once in the constructor from the connector capabilities and exposed read-only
        /// through SupportedProbeConfigurationTypes.
        /// </summary>
        private readonly List<ProbeConfigurationType> _supportedProbeConfigurationTypes = new List<ProbeConfigurationType>();

        private readonly ChoiceValue<PulserPolarityType> _pulserPolarity;

        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
        private readonly PhasedArrayTechnologyCapabilities _technologyCapabilities;
        private readonly IPulseSafety _halPulseSafety;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly PhasedArrayConnectorCapabilities _connectorCapabilities;
        private readonly ConfigurationParameter _configParams;
        private readonly INotificationLock _notificationLock;
        private readonly ProbeAssemblies _probeAssemblies;
        private readonly PhasedArrayEquipmentBuilderFactory _equipmentBuilderFactory;

        // Services
        private readonly HALServiceGatewayBridge.IPhasedArrayConnector _halConnector;

        #region Public events

        public event PhasedArrayProbeAssembly.ConfiguredProbeChangeHandler ConfiguredProbeChanged;
        public event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;

        #endregion

        #region Constructor(s)

        public PhasedArrayConnector(ConnectorIdentifier identifier, IDataPipelineScopeFactory dataPipelineScopeFactory,
                                    HALServiceGatewayBridge.IPhasedArrayConnector halConnector, BackupAndCompareGenerator backupAndCompareGenerator,
                                    PhasedArrayTechnologyCapabilities technologyCapabilities, ISetupChangedEventRaiser setupChangedEventRaiser,
                                    ConfigurationParameter configParams, PhasedArrayEquipmentBuilderFactory equipmentBuilderFactory,
                                    INotificationLock notificationLock, ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
                                    ISpecimen specimen, IGroupsUpdater groupsUpdater, ILineSegmentsFactory lineSegmentsFactory)
        {
            this.Identifier = identifier;
            // Set before the capabilities lookup below, which depends on it.
            this.DataProgrammingId = 0;

            // Each dependency checked below fails construction at once with an
            // ArgumentNullException naming the parameter.
            this._setupChangedEventRaiser = setupChangedEventRaiser ?? throw new ArgumentNullException(nameof(setupChangedEventRaiser));

            this._dataPipelineScopeFactory = dataPipelineScopeFactory ?? throw new ArgumentNullException(nameof(dataPipelineScopeFactory));

            this._backupAndCompareGenerator = backupAndCompareGenerator ?? throw new ArgumentNullException(nameof(backupAndCompareGenerator));
            this._technologyCapabilities = technologyCapabilities ?? throw new ArgumentNullException(nameof(technologyCapabilities));
            this._notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
            this._configParams = configParams ?? throw new ArgumentNullException(nameof(configParams));

            this._halConnector = halConnector ?? throw new ArgumentNullException(nameof(halConnector));

            this._equipmentBuilderFactory = equipmentBuilderFactory;

            // Must come before the polarity and supported-type steps below, because both read
            // _connectorCapabilities.
            this._connectorCapabilities = technologyCapabilities.PhasedArrayConnectorCapabilities[this.DataProgrammingId];

            // Null capabilities or a missing voltage list both stop construction here, and the
            // exception carries no parameter name.
            if (this._connectorCapabilities?.AvailablePulserVoltages == null)
            {
                throw new ArgumentNullException();
            }

            this._supportedProbeConfigurationTypes.AddRange(this._connectorCapabilities.SupportedProbeConfigurationTypes);

            this._pulserPolarity = this.InitializePulserPolarity();

            // The HAL pulse-safety handle is fetched once and reused by GetProbeSafety and
            // SetProbeSafety.
            this._halPulseSafety = halConnector.GetPulseSafety();

            // Created last because CreateProbeAssemblies reads the fields assigned above. It also
            // subscribes this connector to the collection's events.
            this._probeAssemblies = this.CreateProbeAssemblies(probeAssemblyIdentifierGenerator, specimen, groupsUpdater, lineSegmentsFactory);
        }

        private ChoiceValue<PulserPolarityType> InitializePulserPolarity()
        {
            // The initial value is the first available polarity, or the type's default when the
            // capability list is empty.
            var pulserPolarities = new LocalObservableList<PulserPolarityType>(this._connectorCapabilities.AvailablePulserPolarities, this._notificationLock);

            // Marked read-only, with the capability list as its choices. ApplySetup later assigns
            // it through SetValue.
            return new ChoiceValueBuilder<PulserPolarityType>("PulserPolarity") { NotificationLock = this._notificationLock }
                .SetValue(pulserPolarities.FirstOrDefault())
                .SetReadOnly(true)
                .SetAvailableItemsLocal(this._connectorCapabilities.AvailablePulserPolarities)
                .BuildResult("PulserVoltage");
        }

        private ProbeAssemblies CreateProbeAssemblies(ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator, ISpecimen specimen, IGroupsUpdater groupsUpdater, ILineSegmentsFactory lineSegmentsFactory)
        {
            var probeAssemblies = new ProbeAssemblies(this._dataPipelineScopeFactory, this._backupAndCompareGenerator, this._technologyCapabilities,
                                                      this._setupChangedEventRaiser, probeAssemblyIdentifierGenerator, this._configParams, this._notificationLock,
                                                      this._equipmentBuilderFactory, specimen, groupsUpdater, this.DataProgrammingId, this.Identifier, lineSegmentsFactory);

            this.SubscribeToProbeAssembliesEvents(probeAssemblies);

            return probeAssemblies;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Pulse safety is read back from the HAL rather than cached. usedConnectors is passed
        /// unchanged to both the phased-array and the conventional extraction.
        /// </summary>
        public PhasedArrayConnectorSetup ExtractSetup(IList<ProbeAssemblyIdentifier> usedConnectors)
        {
            var probeSafety = this.GetProbeSafety();

            return new PhasedArrayConnectorSetup
            {
                Identifier = this.Identifier.Identifier,
                PulseSafety = probeSafety,
                PulserPolarity = Setup.SetupEnumsConverter.Convert(this._pulserPolarity.Value),
                PhasedArrayProbeAssemblySetups = this._probeAssemblies.ExtractPhasedArraySetup(usedConnectors),
                ConventionalProbeAssemblySetups = this._probeAssemblies.ExtractConventionalSetup(usedConnectors)
            };
        }

        /// <summary>
        /// Applies a setup only when it is non-null and its Identifier matches this connector's.
        /// Any other setup is ignored without error.
        /// </summary>
        public void ApplySetup(PhasedArrayConnectorSetup newSetup, IReadOnlyDictionary<int, bool> hasReceiverMap)
        {
            if (newSetup == null) return;

            if (newSetup.Identifier != this.Identifier.Identifier) return;

            // Raises SetupChanged only if the pulse-safety state actually changes.
            this.SetProbeSafety(newSetup.PulseSafety);

            // The converted polarity is both stored here and passed to the probe assemblies below,
            // so both hold the same value.
            var pulserPolarity = SetupEnumsConverter.Convert(newSetup.PulserPolarity);
            this._pulserPolarity.SetValue(pulserPolarity);

            // Event forwarding is detached while the assemblies apply their setup. Any
            // ConfiguredProbeChanged or ConfiguredElementOffsetChanged raised during that bulk
            // update therefore does not reach this connector's listeners. Forwarding is reattached
            // right afterwards.
            this.UnsubscribeFromProbeAssembliesEvents(this._probeAssemblies);

            this._probeAssemblies.ApplySetup(newSetup, pulserPolarity, hasReceiverMap);

            this.SubscribeToProbeAssembliesEvents(this._probeAssemblies);
        }

        private void UnsubscribeFromProbeAssembliesEvents(ProbeAssemblies probeAssemblies)
        {
            // Tolerates null, unlike SubscribeToProbeAssembliesEvents, which needs a collection.
            if (probeAssemblies != null)
            {
                probeAssemblies.ConfiguredProbeChanged -= this.OnConfiguredProbeChanged;
                probeAssemblies.ConfiguredElementOffsetChanged -= this.OnConfiguredElementOffsetChanged;
            }
        }

        /// <summary>
        /// Pairing each call with a preceding unsubscribe keeps exactly one handler attached. A
        /// second subscribe without it would forward each event twice.
        /// </summary>
        private void SubscribeToProbeAssembliesEvents(ProbeAssemblies probeAssemblies)
        {
            probeAssemblies.ConfiguredProbeChanged += this.OnConfiguredProbeChanged;
            probeAssemblies.ConfiguredElementOffsetChanged += this.OnConfiguredElementOffsetChanged;
        }

        private void OnConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Re-raises with the same identifier. With no listeners attached, the event is simply
            // dropped.
            this.ConfiguredProbeChanged?.Invoke(probeAssemblyIdentifier);
        }

        private void OnConfiguredElementOffsetChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            this.ConfiguredElementOffsetChanged?.Invoke(probeAssemblyIdentifier);
        }

        internal IEnumerable<ProbeAssemblyIdentifier> GetAllConnectorIdentifiers()
        {
            return this._probeAssemblies.GetAllConnectorIdentifiers();
        }

        /// <summary>
        /// The two public overloads differ only in the out parameter type, so the declared type of
        /// the caller's variable picks the phased-array or the conventional lookup.
        /// </summary>
        public bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IPhasedArrayProbeAssembly probeAssembly)
        {
            return this._probeAssemblies.TryGetProbeAssembly(identifier, out probeAssembly);
        }

        public bool TryGetProbeAssembly(ProbeAssemblyIdentifier identifier, out IConventionalProbeAssembly probeAssembly)
        {
            return this._probeAssemblies.TryGetProbeAssembly(identifier, out probeAssembly);
        }

        internal bool TryGetProbeAssembly(Predicate<IConventionalProbeAssembly> predicate, out IConventionalProbeAssembly probeAssembly)
        {
            return this._probeAssemblies.TryGetProbeAssembly(predicate, out probeAssembly);
        }

        public IPhasedArrayProbeAssembly GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return this._probeAssemblies.GetPhasedArrayProbeAssembly(probeAssemblyIdentifier);
        }

        public IConventionalProbeAssembly GetConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            return this._probeAssemblies.GetConventionalProbeAssembly(probeAssemblyIdentifier);
        }

        public IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver)
        {
            return this._probeAssemblies.GetProbePositioning(probeAssemblyIdentifier, receiver);
        }

        public void SetSpecimenIsPlate(bool isPlate, bool shouldAdjustSkew)
        {
            this._probeAssemblies.SetSpecimenIsPlate(isPlate, shouldAdjustSkew);
        }

        public void SetSpecimen(ISpecimen specimen, bool updateGeometry)
        {
            this._probeAssemblies.SetSpecimen(specimen, updateGeometry);
        }

        public void ResetAllProbes()
        {
            this._probeAssemblies.ResetAllProbes();
        }

        /// <summary>
        /// Returns false with a null result when the HAL reports no connected probe or no info for
        /// it. Otherwise it fills the result from the probe's info and returns true.
        /// </summary>
        public bool TryDetectConnectedProbe(out ConnectedProbeInfos connectedProbeInfos)
        {
            connectedProbeInfos = null;

            var halProbeInfo = this._halConnector.GetConnectedProbe()?.GetInfo();
            if (halProbeInfo == null)
            {
                return false;
            }

            // A null model name stays null; otherwise surrounding whitespace is removed.
            var modelName = halProbeInfo.GetModelName()?.Trim();
            connectedProbeInfos = new ConnectedProbeInfos(modelName);
            connectedProbeInfos.Frequency = halProbeInfo.GetFrequency();
            connectedProbeInfos.ElementQuantity = (int)halProbeInfo.GetElementQuantity();
            connectedProbeInfos.FirstElement = (int)halProbeInfo.GetFirstElement();
            connectedProbeInfos.Pitch = halProbeInfo.GetElementPitch();
            // Aperture is taken from the active surface's Y dimension and Elevation from its X
            // dimension.
            connectedProbeInfos.Aperture = halProbeInfo.GetActiveSurfaceDimY();
            connectedProbeInfos.Elevation = halProbeInfo.GetActiveSurfaceDimX();
            connectedProbeInfos.ReferencePoint = halProbeInfo.GetReferencePoint();
            // The integrated wedge model is set only when the probe reports a wedge; otherwise it
            // keeps its default.
            var wedgeInfo = halProbeInfo.GetIntegratedWedgeInfo();
            if (wedgeInfo != null)
            {
                connectedProbeInfos.IntegratedWedgeModelName = wedgeInfo.GetModelName();
            }

            return true;
        }

        #endregion

        #region SetupChanged Helper methods

        private void RaiseSetupChanged()
        {
            this._setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Maps true to ArmBehavior and false to Continuous. The early return means SetupChanged
        /// fires only on a real change: for example, true while the HAL is Continuous sets
        /// ArmBehavior and raises the event once.
        /// </summary>
        private void SetProbeSafety(bool probeSafety)
        {
            if (this.GetProbeSafety() == probeSafety)
            {
                return;
            }

            this._halPulseSafety.SetBehavior(probeSafety ? PulseBehavior.ArmBehavior : PulseBehavior.Continuous);

            this.RaiseSetupChanged();
        }

        private bool GetProbeSafety()
        {
            // Any behavior other than Continuous counts as safety on, so this reads true after
            // SetProbeSafety(true).
            return this._halPulseSafety.GetBehavior() != PulseBehavior.Continuous;
        }



        #endregion
    }
}
