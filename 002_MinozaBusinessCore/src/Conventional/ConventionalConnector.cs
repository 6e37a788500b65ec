/*
 * Wraps one conventional probe connector and exposes its configured pulser and receiver probes,
 * element indexes and probe positionings as observable values whose getters read through to
 * configParams.DataProgramming. Because those values are read-only views over the data
 * programming, every write goes to DataProgramming first and is followed by an explicit
 * NotifyValuePropertyChanged. The private ConfigureProbe is the single write path for probes. It
 * validates the probe, stores clones, re-announces CanPitchCatch and CanConfigureReceiver, raises
 * ConfiguredProbeChanged and recomputes wedge geometry against the current specimen. A set of
 * groups doing pulse-echo makes the receiver index read-only and keeps it equal to the pulser
 * index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Conventional Equipment (aka. Minoza Probe Connector, Physical Connector) as seen from data producing and data consuming clients.
    /// Clients should use this interface as opposed to the data programming interface which is intended only for the phased array builder part of the code.
    /// </summary>
    internal sealed class ConventionalConnector : IConventionalConnector, IDisposable
    {
        public ConnectorIdentifier Identifier { get; }
        public IObservableValue<IConventionalProbe> ConfiguredProbePulser => _configuredProbePulser;
        public IObservableValue<IConventionalProbe> ConfiguredProbeReceiver => _configuredProbeReceiver;
        public IProbePositioning ProbePositioningPulser => _probePositioningPulser;
        public IProbePositioning ProbePositioningReceiver => _probePositioningReceiver;
        public IChoiceValue<PulserPolarityType> PulserPolarity => _pulserPolarity;
        public IBoundedValue<uint> PulserIndex => _pulserIndex;
        public IBoundedValue<uint> ReceiverIndex => _receiverIndex;
        public IObservableValue<bool> CanPitchCatch => _canPitchCatch;
        public IObservableValue<bool> CanConfigureReceiver => _canConfigureReceiver;

        public IConventionalEquipmentBuilderFactory EquipmentBuilderFactory { get; }

        public delegate void ConfiguredProbeChangeHandler(ConnectorIdentifier connectorIdentifier, bool isReceiver);
        /// <summary>
        /// Raised through RaiseConfiguredProbeChanged with the side that changed. A pulser-side
        /// configuration with updateNeeded raises it twice, first with false and then with true.
        /// </summary>
        public event ConfiguredProbeChangeHandler ConfiguredProbeChanged;

        /// <summary>
        /// Constant 0 for every instance.
        /// </summary>
        internal uint DataProgrammingId => 0;

        private readonly ObservableValue<IConventionalProbe> _configuredProbePulser;
        private readonly ObservableValue<IConventionalProbe> _configuredProbeReceiver;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly ConfigurationParameter _configParams;
        private readonly ChoiceValue<PulserPolarityType> _pulserPolarity;
        private readonly BoundedValue<uint> _pulserIndex;
        private readonly BoundedValue<uint> _receiverIndex;
        /// <summary>
        /// Fixed at construction: true when the connector has a single element, e.g.
        /// FirstElementIndex 0 and LastElementIndex 0. A range of 0..63 gives false.
        /// </summary>
        private readonly bool _isPulserReceiverIndexReadOnlyByCapabilities;
        private readonly ObservableValue<bool> _canPitchCatch;
        private readonly ObservableValue<bool> _canConfigureReceiver;
        private readonly ConventionalConnectorCapabilities _connectorCapabilities;
        /// <summary>
        /// Holds the groups currently doing pulse-echo; a non-empty set means IsDoingPulseEcho is
        /// true. Adding an id twice keeps one entry, and removing an absent id does nothing.
        /// </summary>
        private readonly HashSet<GroupIdentifier> _groupsDoingPulseEcho;
        private readonly ProbePositioning _probePositioningPulser;
        private readonly ProbePositioning _probePositioningReceiver;
        private ISpecimen _specimen;
        private readonly IGroupsUpdater _groupsUpdater;
        /// <summary>
        /// Written only by SetReceiverIndexIsReadOnly, which the receiver bounded value calls when
        /// its read-only flag is set from outside, e.g. by StateConstraintUtility.SetReadOnlyFor in
        /// the constructor.
        /// </summary>
        private bool _isReceiverReadOnlyByConstraint;

        public ConventionalConnector(ConnectorIdentifier identifier, ConventionalConnectorCapabilities connectorCapabilities,
            ISetupChangedEventRaiser setupChangedEventRaiser, ConfigurationParameter configParams,
            IConventionalEquipmentBuilderFactory equipmentBuilderFactory, BaseUtil.Net.Lock.INotificationLock notificationLock, ISpecimen specimen,
            IDataPipelineScopeFactory dataPipelineScopeFactory, IGroupsUpdater groupsUpdater)
        {
            // Throws an ArgumentNullException with no parameter name. The check covers
            // capabilities, their AvailablePulserVoltages, configParams and notificationLock; the
            // other arguments are not checked here.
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

            IStateConstraints stateConstraints = configParams.DataProgramming.Capabilities.Constraints;

            // One builder is reused for both probe values, so Reset is called before each build.
            // Each value fetches its probe from DataProgramming on read rather than holding a
            // copy.
            var observableValueBuilder = new ObservableValueBuilder<IConventionalProbe>(".ctor")
            {
                NotificationLock = notificationLock
            };

            this._configuredProbePulser = observableValueBuilder.Reset()
                .SetValue(() => configParams.DataProgramming.GetConfiguredConventionalProbePulser(identifier), false)
                .SetReadOnly(true)
                .BuildResult($"{nameof(ConventionalConnector)}.{nameof(ConfiguredProbePulser)}");

            this._configuredProbeReceiver = observableValueBuilder.Reset()
                .SetValue(() => configParams.DataProgramming.GetConfiguredConventionalProbeReceiver(identifier), false)
                .SetReadOnly(true)
                .BuildResult($"{nameof(ConventionalConnector)}.{nameof(ConfiguredProbeReceiver)}");

            // The two positionings differ only in the bool flag: false for the pulser side and
            // true for the receiver side. OnProbePositioningPropertyChanged later reads that flag
            // back through sender.IsReceiver.
            _probePositioningPulser = new ProbePositioning(Identifier, false, notificationLock, configParams.DataProgramming.Capabilities.Constraints,
                dataPipelineScopeFactory, _setupChangedEventRaiser, specimen);
            _probePositioningReceiver = new ProbePositioning(Identifier, true, notificationLock, configParams.DataProgramming.Capabilities.Constraints,
                dataPipelineScopeFactory, _setupChangedEventRaiser, specimen);

            // Polarity is fixed at UnipolarNegative and is read-only.
            this._pulserPolarity = InitializePulserPolarity(notificationLock);

            var valueBuilder = new BoundedValueBuilder<uint>(".ctor")
            {
                NotificationLock = notificationLock
            };

            // Seeds the pulser index in DataProgramming before the bounded values exist. The third
            // argument fills the same slot that SetPulserIndex fills with IsDoingPulseEcho(), here
            // true when the capabilities allow no pitch-catch.
            configParams.DataProgramming.Configuration.Pulser.SetConventionalPulserIndex(Identifier, connectorCapabilities.FirstElementIndex,
                !connectorCapabilities.IsPitchCatchAvailable);

            var canCatchValueBuilder = new ObservableValueBuilder<bool>(".ctor")
            {
                NotificationLock = notificationLock
            };

            // Both flags are read-only and computed from the configured probes on each read. They
            // must be built before _receiverIndex, because GetReceiverIndexIsReadOnly dereferences
            // _canPitchCatch.
            this._canPitchCatch = canCatchValueBuilder.Reset().SetValue(GetCanPitchCatch, false).SetReadOnly(true).BuildResult($"{nameof(ConventionalConnector)}.{nameof(CanPitchCatch)}");
            this._canConfigureReceiver = canCatchValueBuilder.Reset().SetValue(GetCanConfigureReceiver, false).SetReadOnly(true).BuildResult($"{nameof(ConventionalConnector)}.{nameof(CanConfigureReceiver)}");
            this._isPulserReceiverIndexReadOnlyByCapabilities = connectorCapabilities.FirstElementIndex == connectorCapabilities.LastElementIndex;

            // Bounded to the connector's element range. Reads and writes go to the DataProgramming
            // receiver configuration, and its read-only state is computed by
            // GetReceiverIndexIsReadOnly instead of being stored.
            this._receiverIndex = valueBuilder.Reset()
                .SetFullBoundary(connectorCapabilities.FirstElementIndex, connectorCapabilities.LastElementIndex)
                .SetValue(() => configParams.DataProgramming.Configuration.Receiver.GetReceiverIndex(Identifier), SetReceiverIndex)
                .SetReadOnly(GetReceiverIndexIsReadOnly, SetReceiverIndexIsReadOnly)
                .BuildResult("ReceiverIndex");

            // The pulser index has no read-only getter. Its read-only flag is set only by the
            // constraint call and the single-element check below.
            this._pulserIndex = valueBuilder.Reset()
                .SetFullBoundary(connectorCapabilities.FirstElementIndex, connectorCapabilities.LastElementIndex)
                .SetValue(() => configParams.DataProgramming.Configuration.Pulser.GetConventionalPulserIndex(Identifier), SetPulserIndex)
                .BuildResult("PulserIndex");

            // The receiver index is first seeded in DataProgramming directly. Both bounded values
            // are then set to FirstElementIndex, so the stored indexes start at the bottom of the
            // range.
            configParams.DataProgramming.Configuration.Receiver.SetReceiverIndex(Identifier, connectorCapabilities.FirstElementIndex);
            this._pulserIndex.SetValue(connectorCapabilities.FirstElementIndex);
            this._receiverIndex.SetValue(connectorCapabilities.FirstElementIndex);

            // Constraints can mark either index read-only. For the receiver index this lands in
            // _isReceiverReadOnlyByConstraint through the setter delegate.
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _pulserIndex,
                ConstraintField.ConnectorPulserIndex);
            StateConstraintUtility.SetReadOnlyFor(stateConstraints, _receiverIndex,
                ConstraintField.ConnectorReceiverIndex);

            // A single-element connector cannot move its pulser. The receiver side is covered by
            // _isPulserReceiverIndexReadOnlyByCapabilities inside GetReceiverIndexIsReadOnly.
            if (connectorCapabilities.FirstElementIndex == connectorCapabilities.LastElementIndex)
            {
                _pulserIndex.IsReadOnly = true;
            }

            EquipmentBuilderFactory = equipmentBuilderFactory;

            // Any change to either configured probe raises the setup-changed event from here on.
            this.SubscribeToInputChanges();

            // Both sides share one handler, which tells the groups updater about the change and
            // refreshes the wedge geometry of the side that moved.
            _probePositioningPulser.ValuePropertyChanged += OnProbePositioningPropertyChanged;
            _probePositioningReceiver.ValuePropertyChanged += OnProbePositioningPropertyChanged;
        }

        public void Dispose()
        {
            // Disposes the two positionings this connector created.
            _probePositioningPulser.Dispose();
            _probePositioningReceiver.Dispose();
        }

        private void OnProbePositioningPropertyChanged(IProbePositioning sender, string propertyName, double previousValue)
        {
            // The cast requires the sender to be a concrete ProbePositioning; only the two
            // instances created in the constructor are subscribed.
            var eventArgs = new ProbePositioningChangeEventArgs((ProbePositioning)sender, propertyName, previousValue);
            _groupsUpdater.UpdateGroupAfterProbePositioningChanged(eventArgs);
            UpdateWedgeGeometry(sender.IsReceiver);
        }

        private static ChoiceValue<PulserPolarityType> InitializePulserPolarity(BaseUtil.Net.Lock.INotificationLock notificationLock)
        {
            var builder = new ChoiceValueBuilder<PulserPolarityType>("InitializePulserPolarity")
            {
                NotificationLock = notificationLock
            };
            // The available items are a one-element array holding the enum's default value.
            var pulserPolarity = builder.SetValue(PulserPolarityType.UnipolarNegative).SetReadOnly(true).SetAvailableItemsLocal(new PulserPolarityType[1]).BuildResult("PulserPolarity");
            return pulserPolarity;
        }

        private void SetReceiverIndexIsReadOnly(bool isReadOnly)
        {
            _isReceiverReadOnlyByConstraint = isReadOnly;
        }

        private bool GetReceiverIndexIsReadOnly()
        {
            // Read-only if any condition holds: single element, a constraint, no pitch-catch
            // (either side has no probe), or at least one group in pulse-echo. Example: both
            // probes configured, range 0..63 and no constraint gives false, and adding one
            // pulse-echo group makes it true.
            return _isPulserReceiverIndexReadOnlyByCapabilities || _isReceiverReadOnlyByConstraint || !_canPitchCatch.Value || IsDoingPulseEcho();
        }

        public void SetGroupDoingPulseEcho(GroupIdentifier groupId, bool pulseEcho)
        {
            // Read-only state is derived, so it is sampled before and after the set changes and a
            // notification is sent only when it flips.
            bool wasReadOnly = _receiverIndex.IsReadOnly;

            if (pulseEcho)
            {
                _groupsDoingPulseEcho.Add(groupId);
            }
            else
            {
                _groupsDoingPulseEcho.Remove(groupId);
            }

            bool isReadOnly = _receiverIndex.IsReadOnly;
            if (wasReadOnly != isReadOnly)
            {
                _receiverIndex.NotifyReadOnlyPropertyChanged();
            }

            // While any group is in pulse-echo, the receiver follows the pulser. Example: pulser 5
            // and receiver 9 become receiver 5 as soon as the first group is added.
            if (IsDoingPulseEcho())
            {
                _receiverIndex.SetValue(_pulserIndex.Value);
            }
        }

        public void ConfigureProbe(IConventionalProbe probe, bool updateNeeded)
        {
            // Pulser-side configuration, which also writes the same probe to the receiver side.
            ConfigureProbe(probe, false, updateNeeded);
        }

        public void SetConfiguredProbePulserUserDefinedIdentifiers(IConventionalProbe userPulserProbe)
        {
            SetConfiguredProbeUserDefinedIdentifiers(userPulserProbe, true);
        }

        public void SetConfiguredProbeReceiverUserDefinedIdentifiers(IConventionalProbe userReceiverProbe)
        {
            SetConfiguredProbeUserDefinedIdentifiers(userReceiverProbe, false);
        }

        public void ConfigureProbeReceiver(IConventionalProbe probe)
        {
            if (probe == null)
            {
                // Null goes through the pulser path, so it removes the probes from both sides, not
                // only the receiver.
                ConfigureProbe(null, true);
                return;
            }

            // Requires a configured pulser probe that is not dual-element, and the receiver probe
            // itself must not be dual-element; both failures throw NotSupportedException.
            if (!_canConfigureReceiver.Value)
            {
                throw new NotSupportedException("Cannot configure probe on receiver.");
            }

            if (probe.ProbeConfigurationType == ProbeConfigurationType.DualElement)
            {
                throw new NotSupportedException("Cannot configure dual probe on receiver.");
            }

            ConfigureProbe(probe, true, true);
        }

        public ConventionalConnectorSetup ExtractSetup()
        {
            // The indexes come from the bounded values. Probe setups are filled only for the sides
            // that have a probe.
            var setup = new ConventionalConnectorSetup
            {
                Identifier = Identifier.Identifier,
                PulserIndex = PulserIndex.Value,
                ReceiverIndex = ReceiverIndex.Value
            };

            if (_configuredProbePulser.Value != null)
            {
                setup.ProbePulser = SetupableConventionalProbe.ExtractSetup(_configuredProbePulser.Value as ConventionalProbe);
            }

            if (_configuredProbeReceiver.Value != null)
            {
                setup.ProbeReceiver = SetupableConventionalProbe.ExtractSetup(_configuredProbeReceiver.Value as ConventionalProbe);
            }

            return setup;
        }

        public void ApplySetup(ConventionalConnectorSetup newSetup, bool applyPulserVoltage)
        {
            // Null resets to defaults. ResetToDefaultValues calls back here with a non-null setup,
            // so the call nests only once.
            if (newSetup == null)
            {
                this.ResetToDefaultValues();
                return;
            }

            ValidateSetup(newSetup);

            // The pulser probe is applied before the receiver probe because configuring the pulser
            // overwrites the receiver side too. The receiver probe, when present, then replaces
            // it.
            if (newSetup.ProbePulser != null)
            {
                IConventionalProbeBuilder builder = EquipmentBuilderFactory.CreateDualProbeBuilder(true);
                builder.Initialize(SetupableConventionalProbe.CreateFromSetup(newSetup.ProbePulser));
                ConfigureProbe(builder.BuildResult(), false, true);
            }

            if (newSetup.ProbeReceiver != null)
            {
                IConventionalProbeBuilder builder = EquipmentBuilderFactory.CreateDualProbeBuilder(true);
                builder.Initialize(SetupableConventionalProbe.CreateFromSetup(newSetup.ProbeReceiver));
                // This call bypasses the CanConfigureReceiver and dual-element checks of
                // ConfigureProbeReceiver.
                ConfigureProbe(builder.BuildResult(), true, true);
            }

            // The indexes are written to DataProgramming through the private setters rather than
            // through the bounded values. The two notifications that follow are what inform
            // observers.
            SetPulserIndex(newSetup.PulserIndex);
            SetReceiverIndex(newSetup.ReceiverIndex);
            _pulserIndex.NotifyValuePropertyChanged();
            _receiverIndex.NotifyValuePropertyChanged();
        }

        public void ResetToDefaultValues()
        {
            // Defaults put one default probe setup on both sides and both indexes at
            // FirstElementIndex.
            ConventionalConnectorSetup defaultSetup = this.CreateDefaultSetup();
            this.ApplySetup(defaultSetup, false);
        }

        public void SetSpecimen(ISpecimen specimen)
        {
            // The specimen is replaced here and in both positionings before the wedges are
            // recomputed, because UpdateWedgeGeometry reads _specimen. A side without a probe is
            // skipped.
            _specimen = specimen;
            _probePositioningPulser.SetSpecimen(specimen);
            _probePositioningReceiver.SetSpecimen(specimen);
            UpdateWedgeGeometry(true);
            UpdateWedgeGeometry(false);
        }

        private ConventionalConnectorSetup CreateDefaultSetup()
        {
            var defaultProbeSetup = SetupableConventionalProbe.ExtractSetup(DefaultProbeHelper.CreateDefaultConventionalProbe(EquipmentBuilderFactory));

            return new ConventionalConnectorSetup
            {
                Identifier = this.Identifier.Identifier,
                ProbePulser = defaultProbeSetup,
                ProbeReceiver = defaultProbeSetup,
                PulserIndex = _connectorCapabilities.FirstElementIndex,
                ReceiverIndex = _connectorCapabilities.FirstElementIndex,
            };
        }

        /// <summary>
        /// Whether this connector has no conventional probe configured on either the pulser or the receiver side.
        /// </summary>
        public bool HasNoProbe()
        {
            return ConfiguredProbePulser.Value == null && _configuredProbeReceiver.Value == null;
        }

        /// <summary>
        /// Resets pulser's and receiver's index to their default values according to the connector's capabilities.
        /// </summary>
        public void ResetPulserAndReceiver()
        {
            // Minimum equals the FirstElementIndex boundary set in the constructor.
            _pulserIndex.SetValue(_pulserIndex.Minimum);
            _receiverIndex.SetValue(_receiverIndex.Minimum);
        }

        public void NotifyProbeChanged()
        {
            // Only the pulser observable is notified.
            _configuredProbePulser?.NotifyValuePropertyChanged();
        }

        private void SetPulserIndex(uint value)
        {
            // Sampled before the write because the DataProgramming call can move the receiver
            // index as well. Example: in pulse-echo, setting the pulser from 0 to 3 can move the
            // receiver from 0 to 3, which triggers the receiver notification.
            uint previousReceiverIndex = _receiverIndex.Value;

            _configParams.DataProgramming.Configuration.Pulser.SetConventionalPulserIndex(Identifier, value, IsDoingPulseEcho());

            //Defensive coding for waves paramterisation (U71472) in the case of an uncoupling of pulser and receiver index for a role.
            if (previousReceiverIndex != _receiverIndex.Value)
            {
                _receiverIndex.NotifyValuePropertyChanged();
            }
        }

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
            // Both configured-probe observables feed the setup-changed event through
            // RaiseSetupChanged.
            _configuredProbePulser.PropertyChanged += RaiseSetupChanged;
            _configuredProbeReceiver.PropertyChanged += RaiseSetupChanged;
        }

        private void RaiseSetupChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private bool GetCanConfigureReceiver()
        {
            // Example: a single-element pulser probe gives true, while a dual-element pulser probe
            // or no pulser probe gives false.
            return _configuredProbePulser.Value != null
                   && _configuredProbePulser.Value.ProbeConfigurationType != ProbeConfigurationType.DualElement;
        }

        void IConventionalConnector.ConfigureProbe(IConventionalProbe probe)
        {
            // Both explicit interface methods check the ConnectorConfigureProbe constraint before
            // delegating; the class's own public overloads skip this check.
            StateConstraintUtility.ValidateMutable(
                _configParams.DataProgramming.Capabilities.Constraints,
                ConstraintField.ConnectorConfigureProbe);
            ConfigureProbe(probe, true);
        }

        void IConventionalConnector.ConfigureProbeReceiver(IConventionalProbe probe)
        {
            StateConstraintUtility.ValidateMutable(
                _configParams.DataProgramming.Capabilities.Constraints,
                ConstraintField.ConnectorConfigureProbe);
            ConfigureProbeReceiver(probe);
        }

        /// <summary>
        /// Both identifiers are copied onto the configured probe object itself, and the probe is
        /// then configured again on the path of its own side.
        /// </summary>
        private void SetConfiguredProbeUserDefinedIdentifiers(IConventionalProbe userProbe, bool isPulser)
        {
            // Throws if the chosen side has no probe or holds a non-ConventionalProbe
            // implementation.
            var observableProbeToMove = isPulser ? _configuredProbePulser : _configuredProbeReceiver;

            var probe = ((ConventionalProbe)observableProbeToMove.Value);
            probe.Pulser.UserDefinedIdentifier = userProbe.Pulser.UserDefinedIdentifier;
            probe.Wedge.UserDefinedIdentifier = userProbe.Wedge.UserDefinedIdentifier;

            // updateNeeded is false, so no ConfiguredProbeChanged events and no wedge updates
            // follow. The pulser case rewrites both sides.
            ConfigureProbe(observableProbeToMove.Value, !isPulser, false);
        }

        private void ConfigureProbe(IConventionalProbe probe, bool isReceiver, bool updateNeeded)
        {
            // A ConventionalProbe is used as-is, any other implementation is copied into a
            // ConventionalProbe, and null stays null.
            ConventionalProbe conventionalProbe = probe as ConventionalProbe ?? (probe != null ? new ConventionalProbe(probe) : null);

            // Only the pulser path short-circuits, and only when DataProgramming already holds an
            // equal probe on both sides. Both sides being null counts, so clearing an empty
            // connector raises nothing.
            if (!isReceiver
                && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbePulser(Identifier), conventionalProbe)
                && Equals(_configParams.DataProgramming.GetConfiguredConventionalProbeReceiver(Identifier), conventionalProbe))
            {
                return;
            }

            if (conventionalProbe != null)
            {
                // The only check is that Pulser is non-null; a probe without one throws
                // NotSupportedException.
                ValidateProbe(conventionalProbe);
            }

            // Captured before the writes because CanConfigureReceiver is computed from the pulser
            // probe and has to be compared afterwards.
            bool previousCanConfigure = _canConfigureReceiver.Value;

            // All DataProgramming writes happen inside this scope around _canPitchCatch, which
            // depends on both sides.
            using (new NotifyIfObservableValueChanged<bool>(_canPitchCatch))
            {
                if (isReceiver)
                {
                    if (conventionalProbe != null)
                    {
                        // Null is passed for the pulser probe, and the receiver gets a clone. A
                        // null receiver probe writes nothing on this path, but the events below
                        // still fire when updateNeeded is set.
                        _configParams.DataProgramming.ConfigureConventionalProbes(Identifier, null,
                            DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, conventionalProbe), PulserIndex.Value,
                            ReceiverIndex.Value);
                        _configuredProbeReceiver.NotifyValuePropertyChanged();
                    }
                }
                else
                {
                    if (conventionalProbe != null)
                    {
                        // Each side receives its own clone of the same probe, so configuring the
                        // pulser also replaces the receiver. Null removes the probes from both
                        // sides.
                        _configParams.DataProgramming.ConfigureConventionalProbes(Identifier, DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory,
                            conventionalProbe), DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, conventionalProbe), PulserIndex.Value,
                            ReceiverIndex.Value);
                    }
                    else
                    {
                        _configParams.DataProgramming.RemoveConventionalProbes(Identifier);
                    }

                    _configuredProbePulser.NotifyValuePropertyChanged();
                    _configuredProbeReceiver.NotifyValuePropertyChanged();
                }
            }

            // CanConfigureReceiver is read-only and derived, so it is announced manually only when
            // it actually changed.
            if (_canConfigureReceiver.Value != previousCanConfigure)
            {
                _canConfigureReceiver.NotifyValuePropertyChanged();
            }

            // A pulser-side update raises the pulser event and then the receiver event, while a
            // receiver-side update raises only the receiver event. Each raise recomputes that
            // side's wedge geometry.
            if (!isReceiver && updateNeeded)
            {
                RaiseConfiguredProbeChanged(false);
            }

            if (updateNeeded)
            {
                RaiseConfiguredProbeChanged(true);
            }
        }

        private void RaiseConfiguredProbeChanged(bool isReceiver)
        {
            ConfiguredProbeChanged?.Invoke(Identifier, isReceiver);
            UpdateWedgeGeometry(isReceiver);
        }

        private void UpdateWedgeGeometry(bool isReceiver)
        {
            // Picks that side's probe and positioning, and returns early when there is no probe or
            // it has no wedge.
            IConventionalProbe probe = isReceiver ? _configuredProbeReceiver.Value : _configuredProbePulser.Value;
            ProbePositioning probePositioning = isReceiver ? _probePositioningReceiver : _probePositioningPulser;
            if (probe == null) { return; }

            IConventionalWedge wedge = probe.Wedge;
            if (wedge != null)
            {
                // The shape and the three contours are all recomputed against the current specimen
                // and the chosen positioning.
                wedge.Shape.UpdateGeometry(_specimen, probePositioning);
                wedge.TopContour.UpdateGeometry(_specimen, probePositioning);
                wedge.SideContour.UpdateGeometry(_specimen, probePositioning);
                wedge.EndContour.UpdateGeometry(_specimen, probePositioning);
            }
        }

        private static void ValidateProbe(IConventionalProbe probe)
        {
            if (probe.Pulser == null)
            {
                throw new NotSupportedException("Invalid Pulser.");
            }
        }

        private void ValidateSetup(ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException();
            }

            // The setup's identifier must match this connector's identifier; otherwise an
            // ArgumentException is thrown.
            if (setup.Identifier != Identifier.Identifier)
            {
                throw new ArgumentException("Invalid connector ID.");
            }
        }

        private bool GetCanPitchCatch()
        {
            // Example: a pulser probe with no receiver probe gives false, which also makes
            // ReceiverIndex read-only.
            return _configuredProbePulser.Value != null && _configuredProbeReceiver.Value != null;
        }
    }
}
