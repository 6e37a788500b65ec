/*
 * Holds the probe setup of one conventional connector: the configured pulser and receiver probes,
 * the pulser and receiver element indices, a fixed pulser polarity and a positioning object for
 * each side. The probes and indices are not stored here; each observable value reads them through
 * a getter lambda from the data programming in `_configParams`, and each setter writes back to it,
 * so observers only learn of a change when an explicit Notify call is made. Probe changes go
 * through the private `ConfigureProbe`, which writes cloned probes, raises notifications and then
 * updates the assembly parameters, wedge geometry, positionings and compliance scale factor.
 * Groups in pulse-echo mode are tracked in a set; while it is non-empty, the receiver index is
 * read-only and follows the pulser index. `ExtractSetup` and `ApplySetup` convert the whole state
 * to and from a `ConventionalProbeAssemblySetup`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Passes itself as the `IProbeGeometryUpdater` to both `ProbePositioning` instances built in
    /// the constructor, so positioning changes can call back into `UpdateWedgeGeometry`.
    /// </summary>
    internal sealed class ConventionalProbeAssembly : IConventionalProbeAssembly, IProbeGeometryUpdater
    {
        /// <summary>
        /// Receives the `Identifier` of the assembly whose configured probe changed; raised only
        /// from `ConfigureProbe` calls made with `updateNeeded` set.
        /// </summary>
        public delegate void ConfiguredProbeChangeHandler(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Read-only from outside; its value is fetched from the data programming on each read, so
        /// a new pulser probe becomes visible only through `ConfigureProbe` and the notification it
        /// raises.
        /// </summary>
        private readonly ObservableValue<IConventionalProbe> _configuredProbePulser;

        private readonly ObservableValue<IConventionalProbe> _configuredProbeReceiver;

        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly ConfigurationParameter _configParams;
        private readonly ChoiceValue<PulserPolarityType> _pulserPolarity;
        /// <summary>
        /// True when the connector has a single element (first index equals last index), which
        /// keeps the receiver index read-only for the life of the object.
        /// </summary>
        private readonly bool _isPulserReceiverIndexReadOnlyByCapabilities;

        private readonly BoundedValue<uint> _pulserIndex;
        private readonly BoundedValue<uint> _receiverIndex;
        private readonly ObservableValue<bool> _canPitchCatch;
        private readonly ObservableValue<bool> _canConfigureReceiver;

        private readonly ConventionalConnectorCapabilities _connectorCapabilities;
        private readonly ProbePositioning _probePositioningPulser;
        private readonly ProbePositioning _probePositioningReceiver;
        /// <summary>
        /// Non-empty means at least one group is in pulse-echo mode; `IsDoingPulseEcho` tests only
        /// the count, so it does not matter which groups are in the set.
        /// </summary>
        private readonly HashSet<GroupIdentifier> _groupsDoingPulseEcho;
        private readonly IGroupsUpdater _groupsUpdater;
        private readonly ConventionalProbeAssemblyParameters _probeAssemblyParameters;
        private ISpecimen _specimen;
        /// <summary>
        /// Written only by the read-only setter of `_receiverIndex`, which state constraints reach
        /// through `StateConstraintUtility.SetReadOnlyFor`; it is one of four inputs to
        /// `GetReceiverIndexIsReadOnly`.
        /// </summary>
        private bool _isReceiverReadOnlyByConstraint;
        public event ConfiguredProbeChangeHandler ConfiguredProbeChanged;
        public ProbeAssemblyIdentifier Identifier { get; }

        public IObservableValue<IConventionalProbe> ConfiguredProbePulser
        {
            get { return _configuredProbePulser; }
        }

        public IObservableValue<IConventionalProbe> ConfiguredProbeReceiver
        {
            get { return _configuredProbeReceiver; }
        }

        public IProbePositioning ProbePositioningPulser
        {
            get { return _probePositioningPulser; }
        }

        public IProbePositioning ProbePositioningReceiver
        {
            get { return _probePositioningReceiver; }
        }

        public IConventionalProbeAssemblyParameters ProbeAssemblyParameters
        {
            get { return _probeAssemblyParameters; }
        }

        public IChoiceValue<PulserPolarityType> PulserPolarity
        {
            get { return _pulserPolarity; }
        }

        public IBoundedValue<uint> PulserIndex
        {
            get { return _pulserIndex; }
        }

        public IBoundedValue<uint> ReceiverIndex
        {
            get { return _receiverIndex; }
        }

        public IObservableValue<bool> CanPitchCatch
        {
            get { return _canPitchCatch; }
        }

        public IObservableValue<bool> CanConfigureReceiver
        {
            get { return _canConfigureReceiver; }
        }

        public IConventionalEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        /// <summary>
        /// Always 0 for this assembly.
        /// </summary>
        internal uint DataProgrammingId
        {
            get { return 0; }
        }

        public ConventionalProbeAssembly(ProbeAssemblyIdentifier identifier,
                                         ConventionalConnectorCapabilities connectorCapabilities,
                                         ISetupChangedEventRaiser setupChangedEventRaiser,
                                         ConfigurationParameter configParams,
                                         IConventionalEquipmentBuilderFactory equipmentBuilderFactory,
                                         INotificationLock notificationLock,
                                         ISpecimen specimen,
                                         IDataPipelineScopeFactory dataPipelineScopeFactory,
                                         IGroupsUpdater groupsUpdater,
                                         ILineSegmentsFactory lineSegmentsFactory)
        {
            // Only these three inputs are checked; the exception carries no parameter name.
            if (connectorCapabilities?.AvailablePulserVoltages == null || configParams == null || notificationLock == null)
            {
                throw new ArgumentNullException();
            }

            _configParams = configParams;
            _connectorCapabilities = connectorCapabilities;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            Identifier = identifier;
            _groupsDoingPulseEcho = new HashSet<GroupIdentifier>();
            _specimen = specimen;
            _groupsUpdater = groupsUpdater;

            // One builder is reused through `Reset` for both probe observables; the name given to
            // `BuildResult` tells them apart.
            var observableBuilder = new ObservableValueBuilder<IConventionalProbe>(".ctor") { NotificationLock = notificationLock };
            _configuredProbePulser = observableBuilder.Reset()
                .SetValue(() => configParams.DataProgramming.GetConfiguredConventionalProbePulser(identifier))
                .SetReadOnly(true)
                .BuildResult($"{nameof(ConventionalProbeAssembly)}.{nameof(ConfiguredProbePulser)}");

            _configuredProbeReceiver = observableBuilder.Reset()
                .SetValue(() => configParams.DataProgramming.GetConfiguredConventionalProbeReceiver(identifier))
                .SetReadOnly(true)
                .BuildResult($"{nameof(ConventionalProbeAssembly)}.{nameof(ConfiguredProbeReceiver)}");

            _probePositioningPulser = new ProbePositioning(Identifier,
                                                           false,
                                                           notificationLock,
                                                           _configParams.DataProgramming.Capabilities.Constraints,
                                                           dataPipelineScopeFactory,
                                                           _setupChangedEventRaiser,
                                                           specimen,
                                                           _groupsUpdater,
                                                           this);

            _probePositioningReceiver = new ProbePositioning(Identifier,
                                                             true,
                                                             notificationLock,
                                                             _configParams.DataProgramming.Capabilities.Constraints,
                                                             dataPipelineScopeFactory,
                                                             _setupChangedEventRaiser,
                                                             specimen,
                                                             _groupsUpdater,
                                                             this);

            // The parameters object gets the probes configured at construction time; later changes
            // reach it through `ChangePulserProbe` and `ChangeProbes`.
            _probeAssemblyParameters = new ConventionalProbeAssemblyParameters(_configuredProbePulser.Value,
                                                                               _probePositioningPulser,
                                                                               _configuredProbeReceiver.Value,
                                                                               _probePositioningReceiver,
                                                                               lineSegmentsFactory,
                                                                               _specimen,
                                                                               _groupsUpdater);

            var constraints = configParams.DataProgramming.Capabilities.Constraints;
            _pulserPolarity = InitializePulserPolarity(notificationLock);
            var boundedValueBuilder = new BoundedValueBuilder<uint>(".ctor") { NotificationLock = notificationLock };

            // Seeds the pulser index at the first element. The third argument is the same flag
            // that `SetPulserIndex` later fills with `IsDoingPulseEcho()`; here it is true when
            // the connector cannot do pitch-catch.
            configParams.DataProgramming.Configuration.Pulser.SetConventionalPulserIndex(Identifier, connectorCapabilities.FirstElementIndex, !connectorCapabilities.IsPitchCatchAvailable);

            var copyObservableBuilder = new ObservableValueBuilder<bool>(".ctor") { NotificationLock = notificationLock };
            // Both flags recompute from the current probes on each read. `_canPitchCatch` must
            // exist before anything reads `_receiverIndex.IsReadOnly`, because
            // `GetReceiverIndexIsReadOnly` dereferences it.
            _canPitchCatch    = copyObservableBuilder.Reset().SetValue(GetCanPitchCatch).SetReadOnly(true).BuildResult($"{nameof(ConventionalProbeAssembly)}.{nameof(CanPitchCatch)}");
            _canConfigureReceiver = copyObservableBuilder.Reset().SetValue(GetCanConfigureReceiver).SetReadOnly(true).BuildResult($"{nameof(ConventionalProbeAssembly)}.{nameof(CanConfigureReceiver)}");

            // Assigned before the receiver index is built, because the read-only getter passed to
            // the builder reads this field.
            _isPulserReceiverIndexReadOnlyByCapabilities = connectorCapabilities.FirstElementIndex == connectorCapabilities.LastElementIndex;
            // Bounded to the connector's element range. Reads come from the data programming,
            // writes go through `SetReceiverIndex`, and the read-only state is computed by
            // `GetReceiverIndexIsReadOnly` rather than stored.
            _receiverIndex = boundedValueBuilder.Reset()
                                                .SetFullBoundary(connectorCapabilities.FirstElementIndex, connectorCapabilities.LastElementIndex)
                                                .SetValue(() => configParams.DataProgramming.Configuration.Receiver.GetReceiverIndex(Identifier), SetReceiverIndex)
                                                .SetReadOnly(GetReceiverIndexIsReadOnly, SetReceiverIndexIsReadOnly)
                                                .BuildResult("ReceiverIndex");

            // Unlike the receiver index, no read-only getter is supplied; the pulser index is made
            // read-only afterwards, either by constraints or for single-element connectors.
            _pulserIndex = boundedValueBuilder.Reset()
                                              .SetFullBoundary(connectorCapabilities.FirstElementIndex, connectorCapabilities.LastElementIndex)
                                              .SetValue(() => configParams.DataProgramming.Configuration.Pulser.GetConventionalPulserIndex(Identifier), SetPulserIndex)
                                              .BuildResult("PulserIndex");

            // IMPORTANT: Must respect the order the values are set because of the implicit comparison when setting the Pulser/Receiver
            // binding constraints (ReceiverIndex should not be less than PulserIndex).
            configParams.DataProgramming.Configuration.Receiver.SetReceiverIndex(Identifier, connectorCapabilities.FirstElementIndex);
            // Passes through `SetPulserIndex`, which notifies the receiver index if the data
            // programming moved it as a side effect.
            _pulserIndex.SetValue(connectorCapabilities.FirstElementIndex);
            _receiverIndex.SetValue(connectorCapabilities.FirstElementIndex);

            // Binds each index's read-only state to its state constraint field; for the receiver
            // this lands in `_isReceiverReadOnlyByConstraint` through
            // `SetReceiverIndexIsReadOnly`.
            StateConstraintUtility.SetReadOnlyFor(constraints, _pulserIndex, ConstraintField.ConnectorPulserIndex);
            StateConstraintUtility.SetReadOnlyFor(constraints, _receiverIndex, ConstraintField.ConnectorReceiverIndex);

            // With a single element, for example first = last = 3, both indices are bounded to [3,
            // 3] and the pulser index is locked as well.
            if (connectorCapabilities.FirstElementIndex == connectorCapabilities.LastElementIndex)
            {
                _pulserIndex.IsReadOnly = true;
            }

            EquipmentBuilderFactory = equipmentBuilderFactory;

            // From here on, any property change on either configured probe observable raises the
            // setup-changed event.
            SubscribeToInputChanges();
        }

        /// <summary>
        /// Releases only the two positioning objects; the handlers attached in
        /// `SubscribeToInputChanges` stay attached.
        /// </summary>
        public void Dispose()
        {
            _probePositioningPulser.Dispose();
            _probePositioningReceiver.Dispose();
        }

        /// <summary>
        /// Offers a single choice, `UnipolarNegative`, set as the value and locked read-only.
        /// </summary>
        private static ChoiceValue<PulserPolarityType> InitializePulserPolarity(INotificationLock notificationLock)
        {
            return new ChoiceValueBuilder<PulserPolarityType>(nameof(InitializePulserPolarity)) { NotificationLock = notificationLock }
                                                   .SetValue(PulserPolarityType.UnipolarNegative)
                                                   .SetReadOnly(true)
                                                   .SetAvailableItemsLocal(new[] { PulserPolarityType.UnipolarNegative })
                                                   .BuildResult(nameof(PulserPolarity));
        }

        private void SetReceiverIndexIsReadOnly(bool isReadOnly)
        {
            _isReceiverReadOnlyByConstraint = isReadOnly;
        }

        private bool GetReceiverIndexIsReadOnly()
        {
            // Read-only if any one of four conditions holds: a single-element connector, a state
            // constraint, no pulser/receiver pair (`_canPitchCatch` false when either probe is
            // null), or any group in pulse-echo.
            return _isPulserReceiverIndexReadOnlyByCapabilities || _isReceiverReadOnlyByConstraint || !_canPitchCatch.Value || IsDoingPulseEcho();
        }

        /// <summary>
        /// Because `IsReadOnly` is computed, the state is sampled before and after the set changes,
        /// and a notification goes out only on a flip. For example, the first group added moves the
        /// count from 0 to 1 and read-only from false to true. Adding a group already present or
        /// removing an absent one leaves the set unchanged. While any group is in pulse-echo, the
        /// receiver index is copied from the pulser index.
        /// </summary>
        public void SetGroupDoingPulseEcho(GroupIdentifier groupId, bool pulseEcho)
        {
            var wasReceiverIndexReadOnly = _receiverIndex.IsReadOnly;

            if (pulseEcho)
            {
                _groupsDoingPulseEcho.Add(groupId);
            }
            else
            {
                _groupsDoingPulseEcho.Remove(groupId);
            }

            var isReceiverIndexReadOnly = _receiverIndex.IsReadOnly;

            if (wasReceiverIndexReadOnly != isReceiverIndexReadOnly)
            {
                _receiverIndex.NotifyReadOnlyPropertyChanged();
            }

            if (IsDoingPulseEcho())
            {
                _receiverIndex.SetValue(_pulserIndex.Value);
            }
        }

        /// <summary>
        /// Configures on the pulser side, updating geometry and resetting the crossing-depth
        /// percentage; the pulser path also writes the probe as the receiver.
        /// </summary>
        public void ConfigureProbe(IConventionalProbe probe, bool updateNeeded)
        {
            ConfigureProbe(probe, false, updateNeeded, true, true);
        }

        public void SetConfiguredProbePulserUserDefinedIdentifiers(IConventionalProbe userPulserProbe)
        {
            SetConfiguredProbeUserDefinedIdentifiers(userPulserProbe, true);
        }

        public void SetConfiguredProbeReceiverUserDefinedIdentifiers(IConventionalProbe userReceiverProbe)
        {
            SetConfiguredProbeUserDefinedIdentifiers(userReceiverProbe, false);
        }

        /// <summary>
        /// A null probe clears both probes through the pulser path. Otherwise it requires a
        /// configured non-dual pulser (`_canConfigureReceiver`) and a non-dual probe, and throws
        /// `NotSupportedException` if either is missing.
        /// </summary>
        public void ConfigureProbeReceiver(IConventionalProbe probe)
        {
            if (probe == null)
            {
                ConfigureProbe(null, true);
                return;
            }

            if (!_canConfigureReceiver.Value)
            {
                throw new NotSupportedException("Cannot configure probe on receiver.");
            }

            if (probe.ProbeConfigurationType == ProbeConfigurationType.DualElement) 
            {
                throw new NotSupportedException("Cannot configure dual probe on receiver.");
            }

            ConfigureProbe(probe, true, true, true, true);
        }

        /// <summary>
        /// Indices and positionings are always captured; each probe is added only when configured.
        /// A probe that is not a `ConventionalProbe` is passed to
        /// `SetupableConventionalProbe.ExtractSetup` as null by the `as` cast.
        /// </summary>
        public ConventionalProbeAssemblySetup ExtractSetup()
        {
            var setup = new ConventionalProbeAssemblySetup
            {
                Identifier = Identifier.Identifier,
                PulserIndex = PulserIndex.Value,
                ReceiverIndex = ReceiverIndex.Value,
                PulserPositioningSetup = _probePositioningPulser.ExtractSetup(),
                ReceiverPositioningSetup = _probePositioningReceiver.ExtractSetup()
            };

            if (_configuredProbePulser.Value != null)
            {
                var extractableProbe = _configuredProbePulser.Value as ConventionalProbe;
                setup.ProbePulser = SetupableConventionalProbe.ExtractSetup(extractableProbe);
            }

            if (_configuredProbeReceiver.Value != null)
            {
                var extractableProbe = _configuredProbeReceiver.Value as ConventionalProbe;
                setup.ProbeReceiver = SetupableConventionalProbe.ExtractSetup(extractableProbe);
            }

            return setup;
        }

        /// <summary>
        /// A null setup resets to defaults, which re-enters this method with a non-null default
        /// setup. Probes are applied without geometry updates or crossing-depth reset. Indices,
        /// positionings and parameters follow, then the index notifications, and wedge geometry is
        /// rebuilt last, for the receiver only when the setup carries a receiver probe.
        /// </summary>
        public void ApplySetup(ConventionalProbeAssemblySetup newSetup, bool hasReceiver)
        {
            if (newSetup == null)
            {
                ResetToDefaultValues();
                return;
            }

            ValidateSetup(newSetup);

            if (newSetup.ProbePulser != null)
            {
                // Each stored probe is rebuilt through a dual-probe builder with `true` before
                // being configured.
                var builder = EquipmentBuilderFactory.CreateDualProbeBuilder(true);
                builder.Initialize(SetupableConventionalProbe.CreateFromSetup(newSetup.ProbePulser));
                ConfigureProbe(builder.BuildResult(), false, true, false, false);
            }

            if (newSetup.ProbeReceiver != null)
            {
                var builder = EquipmentBuilderFactory.CreateDualProbeBuilder(true);
                builder.Initialize(SetupableConventionalProbe.CreateFromSetup(newSetup.ProbeReceiver));
                ConfigureProbe(builder.BuildResult(), true, true, false, false);
            }

            // Calls the private setters directly, bypassing `_pulserIndex` and `_receiverIndex`,
            // so those observables raise nothing here; the explicit notifications further down
            // cover that. The pulser is set first, matching the ordering rule noted in the
            // constructor.
            SetPulserIndex(newSetup.PulserIndex);
            SetReceiverIndex(newSetup.ReceiverIndex);

            _probePositioningPulser.ApplySetup(newSetup.PulserPositioningSetup);
            _probePositioningReceiver.ApplySetup(newSetup.ReceiverPositioningSetup);

            // `hasReceiver` must be set before `UpdateFromProbePositionings` so the refresh sees
            // it.
            _probeAssemblyParameters.InternalSetHasReceiver(hasReceiver);
            _probeAssemblyParameters.UpdateFromProbePositionings();

            _pulserIndex.NotifyValuePropertyChanged();
            _receiverIndex.NotifyValuePropertyChanged();

            UpdateWedgeGeometry(false);

            if (newSetup.ProbeReceiver != null)
            {
                UpdateWedgeGeometry(true);
            }
        }

        /// <summary>
        /// The default setup carries a receiver probe, yet it is applied with `hasReceiver` false.
        /// </summary>
        public void ResetToDefaultValues()
        {
            var defaultSetup = CreateDefaultSetup();
            ApplySetup(defaultSetup, false);
        }

        /// <summary>
        /// Pushes the new specimen to both positionings and the parameters; when `updateGeometry`
        /// is set, the receiver wedge is rebuilt before the pulser wedge. `UpdateWedgeGeometry`
        /// also uses `_specimen`, so the field is assigned first.
        /// </summary>
        public void SetSpecimen(ISpecimen specimen, bool updateGeometry)
        {
            _specimen = specimen;
            _probePositioningPulser.SetSpecimen(specimen);
            _probePositioningReceiver.SetSpecimen(specimen);
            _probeAssemblyParameters.ChangeSpecimen(specimen);

            if (updateGeometry)
            {
                UpdateWedgeGeometry(true);
                UpdateWedgeGeometry(false);
            }
        }

        /// <summary>
        /// The same setup object built from one default probe fills both the pulser and receiver
        /// slots, and both indices start at the connector's first element.
        /// </summary>
        private ConventionalProbeAssemblySetup CreateDefaultSetup()
        {
            var defaultProbe = DefaultProbeHelper.CreateDefaultConventionalProbe(EquipmentBuilderFactory);
            var probeSetup = SetupableConventionalProbe.ExtractSetup(defaultProbe);

            var setup = new ConventionalProbeAssemblySetup
            {
                Identifier = Identifier.Identifier,
                ProbePulser = probeSetup,
                ProbeReceiver = probeSetup,
                PulserIndex = _connectorCapabilities.FirstElementIndex,
                ReceiverIndex = _connectorCapabilities.FirstElementIndex
            };

            return setup;
        }

        /// <summary>
        /// True only when neither a pulser nor a receiver probe is configured.
        /// </summary>
        public bool HasNoProbe()
        {
            return ConfiguredProbePulser.Value == null && _configuredProbeReceiver.Value == null;
        }

        /// <summary>
        /// Sets the pulser before the receiver, the same order the constructor needs so the
        /// receiver is never below the pulser.
        /// </summary>
        public void ResetPulserAndReceiver()
        {
            _pulserIndex.SetValue(_pulserIndex.Minimum);
            _receiverIndex.SetValue(_receiverIndex.Minimum);
        }

        /// <summary>
        /// Only the pulser observable is notified; the null-conditional guards against a call
        /// before it is built.
        /// </summary>
        public void NotifyProbeChanged()
        {
            _configuredProbePulser?.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The data programming may move the receiver index while setting the pulser. The old
        /// receiver value is kept and compared afterwards. For example, in pulse-echo with receiver
        /// 2 and pulser set to 5, a receiver now reading 5 triggers a receiver notification.
        /// </summary>
        private void SetPulserIndex(uint value)
        {
            var previousReceiverIndex = _receiverIndex.Value;
            _configParams.DataProgramming.Configuration.Pulser.SetConventionalPulserIndex(Identifier, value, IsDoingPulseEcho());

            if (previousReceiverIndex != _receiverIndex.Value)
            {
                _receiverIndex.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Writes straight to the data programming; bounds and read-only checks belong to the
        /// `_receiverIndex` observable that calls this.
        /// </summary>
        private void SetReceiverIndex(uint value)
        {
            _configParams.DataProgramming.Configuration.Receiver.SetReceiverIndex(Identifier, value);
        }

        private bool IsDoingPulseEcho()
        {
            return _groupsDoingPulseEcho.Count > 0;
        }

        private void SubscribeToInputChanges()
        {
            _configuredProbePulser.PropertyChanged += RaiseSetupChanged;
            _configuredProbeReceiver.PropertyChanged += RaiseSetupChanged;
        }

        private void RaiseSetupChanged(object sender, PropertyChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// A receiver probe can be set only when a pulser exists and is not dual-element.
        /// </summary>
        private bool GetCanConfigureReceiver()
        {
            return _configuredProbePulser.Value != null && _configuredProbePulser.Value.ProbeConfigurationType != ProbeConfigurationType.DualElement;
        }

        /// <summary>
        /// The interface entry points check the `ConnectorConfigureProbe` constraint first;
        /// internal callers using the public overloads skip that check.
        /// </summary>
        void IConventionalProbeAssembly.ConfigureProbe(IConventionalProbe probe)
        {
            StateConstraintUtility.ValidateMutable(_configParams.DataProgramming.Capabilities.Constraints, ConstraintField.ConnectorConfigureProbe);
            ConfigureProbe(probe, true);
        }

        void IConventionalProbeAssembly.ConfigureProbeReceiver(IConventionalProbe probe)
        {
            StateConstraintUtility.ValidateMutable(_configParams.DataProgramming.Capabilities.Constraints, ConstraintField.ConnectorConfigureProbe);
            ConfigureProbeReceiver(probe);
        }

        /// <summary>
        /// Needs a probe already configured on the chosen side, with non-null `Pulser` and `Wedge`
        /// on both probes. Only the pulser and wedge identifiers are copied. The probe is then
        /// re-configured with geometry update but with no change event and no crossing-depth reset.
        /// </summary>
        private void SetConfiguredProbeUserDefinedIdentifiers(IConventionalProbe userProbe, bool isPulser)
        {
            var configuredProbeObservableValue = isPulser ? _configuredProbePulser : _configuredProbeReceiver;
            var probe = configuredProbeObservableValue.Value;
            probe.Pulser.UserDefinedIdentifier = userProbe.Pulser.UserDefinedIdentifier;

            probe.Wedge.UserDefinedIdentifier = userProbe.Wedge.UserDefinedIdentifier;

            ConfigureProbe(configuredProbeObservableValue.Value, !isPulser, false, true, false);
        }

        /// <summary>
        /// Any `IConventionalProbe` that is not a `ConventionalProbe` is wrapped in one. On the
        /// pulser path, the call returns early when pulser and receiver already equal the probe and
        /// both frequencies match. For example, a null probe with nothing configured makes all four
        /// `Equals` checks true and does nothing.
        /// </summary>
        private void ConfigureProbe(IConventionalProbe probe, bool isReceiver, bool updateNeeded, bool updateGeometry, bool resetCrossingDepthPercentage)
        {
            var castedProbe = probe as ConventionalProbe ?? (probe != null ? new ConventionalProbe(probe) : null);
            if (!isReceiver && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbePulser(Identifier), castedProbe) 
                && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbeReceiver(Identifier), castedProbe)
                && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbePulser(Identifier)?.Pulser?.ProbeFrequency, castedProbe?.Pulser?.ProbeFrequency)
                && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbeReceiver(Identifier)?.Pulser?.ProbeFrequency, castedProbe?.Pulser?.ProbeFrequency))
            {
                return;
            }

            if (castedProbe != null)
            {
                ValidateProbe(castedProbe);
            }

            // Captured before the write so `_canConfigureReceiver` is notified only if its
            // computed value actually flips.
            var canBeDual = _canConfigureReceiver.Value;
            using (new NotifyIfObservableValueChanged<bool>(_canPitchCatch))
            {
                if (!isReceiver)
                {
                    if (castedProbe != null)
                    {
                        // The pulser path writes two separate clones, one as pulser and one as
                        // receiver, so setting a pulser also replaces the receiver. The current
                        // indices go with them.
                        _configParams.DataProgramming.ConfigureConventionalProbes(Identifier,
                                                                                  DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, castedProbe),
                                                                                  DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, castedProbe),
                                                                                  PulserIndex.Value,
                                                                                  ReceiverIndex.Value);
                    }
                    else
                    {
                        // A null probe on the pulser path removes this assembly's probes from the
                        // data programming.
                        _configParams.DataProgramming.RemoveConventionalProbes(Identifier);
                    }

                    _configuredProbePulser.NotifyValuePropertyChanged();
                    _configuredProbeReceiver.NotifyValuePropertyChanged();
                }
                else
                {
                    if (castedProbe != null)
                    {
                        // The receiver path passes null for the pulser argument. A null probe here
                        // writes nothing, though the calls after this block still run.
                        _configParams.DataProgramming.ConfigureConventionalProbes(Identifier, 
                                                                                  null,
                                                                                  DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, castedProbe),
                                                                                  PulserIndex.Value,
                                                                                  ReceiverIndex.Value);

                        _configuredProbeReceiver.NotifyValuePropertyChanged();
                    }
                }
            }

            if (_canConfigureReceiver.Value != canBeDual)
            {
                _canConfigureReceiver.NotifyValuePropertyChanged();
            }

            // `ChangePulserProbe` runs only for a pulser change with `updateNeeded`;
            // `ChangeProbes` below runs in every case that passes the early return.
            if (!isReceiver && updateNeeded)
            {
                _probeAssemblyParameters.ChangePulserProbe(_configuredProbePulser.Value, resetCrossingDepthPercentage);
            }

            if (updateNeeded)
            {
                RaiseConfiguredProbeChanged();
            }

            if (updateGeometry)
            {
                UpdateWedgeGeometry(isReceiver);
            }

            // Runs after the data programming write, so both values are re-read here.
            // `UpdateProbePositionings` then resets the positioning of any side left without a
            // probe.
            _probeAssemblyParameters.ChangeProbes(_configuredProbePulser.Value, _configuredProbeReceiver.Value, resetCrossingDepthPercentage);
            UpdateProbePositionings();
            _groupsUpdater.SetDefaultComplianceScaleFactor(Identifier);
        }

        /// <summary>
        /// Resets the positioning of each side that has no probe, then refreshes the parameters if
        /// either side was missing.
        /// </summary>
        private void UpdateProbePositionings()
        {
            if (_configuredProbePulser.Value == null)
            {
                _probePositioningPulser.ResetToDefaultValues();
            }

            if (_configuredProbeReceiver.Value == null)
            {
                _probePositioningReceiver.ResetToDefaultValues();
            }

            if (_configuredProbePulser.Value == null || _configuredProbeReceiver.Value == null)
            {
                _probeAssemblyParameters.UpdateFromProbePositionings();
            }
        }

        /// <summary>
        /// Positionings are reset before the parameters, so the final `UpdateFromProbePositionings`
        /// reads the default positions.
        /// </summary>
        public void ResetProbesPositions()
        {
            _probePositioningPulser.ResetToDefaultValues();
            _probePositioningReceiver.ResetToDefaultValues();

            _probeAssemblyParameters.ResetToDefaultValues();
            _probeAssemblyParameters.UpdateFromProbePositionings();
        }

        private void RaiseConfiguredProbeChanged()
        {
            ConfiguredProbeChanged?.Invoke(Identifier);
        }

        /// <summary>
        /// Does nothing when that side has no probe or its probe has no wedge. Otherwise each of
        /// the four wedge parts is recomputed against the current specimen and that side's
        /// positioning.
        /// </summary>
        public void UpdateWedgeGeometry(bool isReceiver)
        {
            var probe = isReceiver ? _configuredProbeReceiver.Value : _configuredProbePulser.Value;
            var probePositioning = isReceiver ? _probePositioningReceiver : _probePositioningPulser;

            if (probe == null)
            {
                return;
            }

            var wedge = probe.Wedge;

            if (wedge != null)
            {
                wedge.Shape.UpdateGeometry(_specimen, probePositioning);
                wedge.TopContour.UpdateGeometry(_specimen, probePositioning);
                wedge.SideContour.UpdateGeometry(_specimen, probePositioning);
                wedge.EndContour.UpdateGeometry(_specimen, probePositioning);
            }
        }

        /// <summary>
        /// Only the presence of `Pulser` is checked.
        /// </summary>
        private static void ValidateProbe(IConventionalProbe probe)
        {
            if (probe.Pulser == null)
            {
                throw new NotSupportedException("Invalid Pulser.");
            }
        }

        private void ValidateSetup(ConventionalProbeAssemblySetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException();
            }

            // A setup saved for another connector is rejected by comparing the raw identifiers.
            if (setup.Identifier != Identifier.Identifier)
            {
                throw new ArgumentException("Invalid connector ID.");
            }
        }

        /// <summary>
        /// Pitch-catch needs both a pulser and a receiver probe; it is recomputed on each read.
        /// </summary>
        private bool GetCanPitchCatch()
        {
            return _configuredProbePulser.Value != null && _configuredProbeReceiver.Value != null;
        }
    }
}
