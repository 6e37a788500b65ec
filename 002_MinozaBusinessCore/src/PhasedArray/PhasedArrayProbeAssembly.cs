using System;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    internal sealed class PhasedArrayProbeAssembly :
        IPhasedArrayProbeAssembly,
        IConstraintChangeListener,
        IProbeGeometryUpdater
    {
        /// <summary>
        /// Read-only choice whose starting value is the first available pulser polarity; only
        /// ApplySetup changes it, through SetValue.
        /// </summary>
        private readonly ChoiceValue<PulserPolarityType> _pulserPolarity;
        /// <summary>
        /// The value is fetched from the data programming through a getter, so
        /// NotifyValuePropertyChanged must be called after the data programming changes, or
        /// listeners keep the old probe.
        /// </summary>
        private readonly ObservableValue<IPhasedArrayProbe> _configuredProbePulser;
        private readonly ObservableValue<IPhasedArrayProbe> _configuredProbeReceiver;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
        /// <summary>
        /// Backing store for the pulser offset bounded value; ApplySetup writes it directly, with
        /// no bounds check and no notification.
        /// </summary>
        private uint _pulserElementOffsetValue;
        /// <summary>
        /// Receiver offset backing store; GetReceiverElementOffset returns it only while
        /// IsReceiverConfigured is true.
        /// </summary>
        private uint _receiverElementOffsetValue;
        private readonly BoundedValue<uint> _pulserElementOffset;
        private readonly BackupAndCompareGenerator _backupAndCompareGenerator;
        private readonly PhasedArrayConnectorCapabilities _connectorCapabilities;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly ConfigurationParameter _configParams;
        private readonly INotificationLock _notificationLock;
        private readonly BoundedValue<uint> _receiverElementOffset;
        private readonly ProbePositioning _probePositioningPulser;
        private readonly ProbePositioning _probePositioningReceiver;
        private readonly PhasedArrayProbeAssemblyParameters _probeAssemblyParameters;
        /// <summary>
        /// Replaced by SetSpecimen and passed to every wedge geometry update.
        /// </summary>
        private ISpecimen? _specimen;
        private readonly IGroupsUpdater _groupsUpdater;

        internal delegate void ConfiguredProbeChangeHandler(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        #region Implementation of PhasedArrayProbeAssembly

        public event ConfiguredProbeChangeHandler? ConfiguredProbeChanged;
        public event ConfiguredElementOffsetChangeHandler? ConfiguredElementOffsetChanged;
        
        
        public ProbeAssemblyIdentifier Identifier { get;  }

        public int MaximumChannelQuantity { get;  }

        public int MaximumElementQuantity { get; }

        /// <summary>
        /// The configure paths set this flag and then refresh the receiver offset's read-only
        /// state; GetReceiverElementOffset and UpdateWedgeGeometry both depend on it.
        /// </summary>
        public bool IsReceiverConfigured { get; set; }

        /// <summary>
        /// True only when the data programming returns a probe for both the pulser and the receiver
        /// slot.
        /// </summary>
        public bool CanPitchCatch => _configuredProbePulser.Value!=null && _configuredProbeReceiver.Value != null;

        public IObservableValue<IPhasedArrayProbe> ConfiguredProbePulser => _configuredProbePulser;
         
        public IObservableValue<IPhasedArrayProbe> ConfiguredProbeReceiver => _configuredProbeReceiver;
        
        public IChoiceValue<PulserPolarityType> PulserPolarity => _pulserPolarity;

        public PhasedArrayEquipmentBuilderFactory EquipmentBuilderFactory { get; }
        IPhasedArrayEquipmentBuilderFactory IPhasedArrayProbeAssembly.EquipmentBuilderFactory => EquipmentBuilderFactory;

        public IBoundedValue<uint> PulserElementOffset => _pulserElementOffset;
        
        public IBoundedValue<uint> ReceiverElementOffset => _receiverElementOffset;

        public IProbePositioning ProbePositioningPulser => _probePositioningPulser;

        public IProbePositioning ProbePositioningReceiver => _probePositioningReceiver;

        public IProbeAssemblyParameters ProbeAssemblyParameters => _probeAssemblyParameters;
        
        internal uint DataProgrammingId => 0x00;

        /// <summary>
        /// The order of steps matters: the raiser, groups updater and probe values must exist
        /// before SetConfiguredProbe runs, since it notifies, sets the compliance scale factor and
        /// raises setup changed.
        /// </summary>
        public PhasedArrayProbeAssembly(ProbeAssemblyIdentifier identifier,
            IDataPipelineScopeFactory dataPipelineScopeFactory,
            BackupAndCompareGenerator backupAndCompareGenerator,
            PhasedArrayConnectorCapabilities connectorCapabilities,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            ConfigurationParameter configParams,
            PhasedArrayEquipmentBuilderFactory equipmentBuilderFactory,
            INotificationLock notificationLock,
            ISpecimen? specimen,
            IGroupsUpdater groupsUpdater)
        {
            Identifier = identifier;
            _setupChangedEventRaiser = setupChangedEventRaiser ?? throw new ArgumentNullException(nameof(setupChangedEventRaiser));
            _dataPipelineScopeFactory = dataPipelineScopeFactory ?? throw new ArgumentNullException(nameof(dataPipelineScopeFactory));
            _backupAndCompareGenerator = backupAndCompareGenerator ?? throw new ArgumentNullException(nameof(backupAndCompareGenerator));
            // The null check goes through a discard here; the field is assigned a few lines below
            // and is used for the element and channel counts.
            _ = connectorCapabilities ?? throw new ArgumentNullException(nameof(connectorCapabilities));
            _notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
            _configParams = configParams ?? throw new ArgumentNullException(nameof(configParams));
            _connectorCapabilities = connectorCapabilities;
            _specimen = specimen;
            _groupsUpdater = groupsUpdater;

            EquipmentBuilderFactory = equipmentBuilderFactory;
            MaximumChannelQuantity = connectorCapabilities.ChannelQuantity;
            MaximumElementQuantity = connectorCapabilities.ElementQuantity;

            _configuredProbePulser = CreateConfiguredProbePulser();
            _configuredProbeReceiver = CreateConfiguredProbeReceiver();
            // A default probe is written to the data programming before the offsets exist, so both
            // offsets start from the zero their creators set.
            SetConfiguredProbe(DefaultProbeHelper.CreateDefaultPhasedArrayProbe(EquipmentBuilderFactory));
            _pulserPolarity = InitializePulserPolarity();
            _pulserElementOffset = CreatePulserElementOffset();
            _receiverElementOffset = CreateReceiverElementOffset();
            // The flag is false for the pulser positioning and true for the receiver one; both
            // receive this instance as their geometry updater.
            _probePositioningPulser = new ProbePositioning(Identifier, false, notificationLock, _configParams.DataProgramming.Capabilities.Constraints, _dataPipelineScopeFactory, _setupChangedEventRaiser, specimen, _groupsUpdater, this);
            _probePositioningReceiver = new ProbePositioning(Identifier, true, notificationLock, _configParams.DataProgramming.Capabilities.Constraints, _dataPipelineScopeFactory, _setupChangedEventRaiser, specimen, _groupsUpdater, this);
            _probeAssemblyParameters =
                new PhasedArrayProbeAssemblyParameters(_probePositioningPulser, _probePositioningReceiver,
                    _specimen);
            // Registers for OnStateConstraintsChanged; Dispose removes it again.
            _configParams.AddChangeListener(this);
        }

        public void Dispose()
        {
            // Dispose also unregisters the constraint listener, so no constraint change reaches
            // this assembly once it is disposed.
            _configuredProbePulser.Dispose();
            _receiverElementOffset.Dispose();
            _pulserElementOffset.Dispose();
            _probeAssemblyParameters.Dispose();
            _probePositioningPulser.Dispose();
            _probePositioningReceiver.Dispose();
            _configParams.RemoveChangeListener(this);
        }

        private ObservableValue<IPhasedArrayProbe> CreateConfiguredProbePulser()
        {
            // Read-only from outside: the probe changes only through the configure, remove and
            // setup methods here.
            return new ObservableValueBuilder<IPhasedArrayProbe>(nameof(PhasedArrayProbeAssembly))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetValue(() => _configParams.DataProgramming.GetConfiguredPhasedArrayProbePulser(Identifier), false)
                   .SetReadOnly(true)
                   .BuildResult(nameof(ConfiguredProbePulser));
        }

        private ObservableValue<IPhasedArrayProbe> CreateConfiguredProbeReceiver()
        {
            return new ObservableValueBuilder<IPhasedArrayProbe>(nameof(PhasedArrayProbeAssembly))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetValue(() => _configParams.DataProgramming.GetConfiguredPhasedArrayProbeReceiver(Identifier), false)
                   .SetReadOnly(true)
                   .BuildResult(nameof(ConfiguredProbeReceiver));
        }

        /// <summary>
        /// The range runs from 0 to one less than the element count, for example 0..63 on a
        /// 64-element connector; UpdateElementOffsetLimits later narrows the maximum. Writes go
        /// through SetPulserElementOffset.
        /// </summary>
        private BoundedValue<uint> CreatePulserElementOffset()
        {
            _pulserElementOffsetValue = 0;
            return new BoundedValueBuilder<uint>(nameof(PhasedArrayProbeAssembly))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetFullBoundary(0, (uint)(_connectorCapabilities.ElementQuantity - 1))
                   .SetValue(() => _pulserElementOffsetValue, SetPulserElementOffset)
                   .BuildResult(nameof(PulserElementOffset));
        }

        private ChoiceValue<PulserPolarityType> InitializePulserPolarity()
        {
            // Throws when the voltage list is null, even though the value is built from the
            // polarity list.
            if (_connectorCapabilities?.AvailablePulserVoltages == null)
                throw new ArgumentNullException();
            LocalObservableList<PulserPolarityType> availablePulserPolarities =
                new LocalObservableList<PulserPolarityType>(_connectorCapabilities.AvailablePulserPolarities,
                    _notificationLock);

            // Starts with the first available polarity, or the type's default if the list is
            // empty.
            return new ChoiceValueBuilder<PulserPolarityType>(nameof(PulserPolarity))
            {
                NotificationLock = _notificationLock
            }
                   .SetValue(availablePulserPolarities.FirstOrDefault())
                   .SetReadOnly(true)
                   .SetAvailableItemsLocal(_connectorCapabilities.AvailablePulserPolarities)
                   .BuildResult("PulserVoltage");
        }

        /// <summary>
        /// Same range as the pulser offset, but read-only from the start;
        /// UpdateReceiverElementOffsetReadonlyness unlocks it once a receiver is configured and the
        /// constraint allows it.
        /// </summary>
        private BoundedValue<uint> CreateReceiverElementOffset()
        {
            _receiverElementOffsetValue = 0;
            return new BoundedValueBuilder<uint>(nameof(PhasedArrayProbeAssembly))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetFullBoundary(0, (uint)(_connectorCapabilities.ElementQuantity - 1))
                   .SetValue(GetReceiverElementOffset, SetReceiverElementOffset)
                   .SetReadOnly(true)
                   .BuildResult(nameof(ReceiverElementOffset));
        }

        /// <summary>
        /// With a probe and no separate receiver, the receiver offset follows the pulser: pulser
        /// offset 10 and lowest receiver element number 33 give 43. Without a probe it falls back
        /// to the pulser offset.
        /// </summary>
        private uint GetReceiverElementOffset()
        {
            if (ConfiguredProbePulser.Value != null)
            {
                return IsReceiverConfigured ? _receiverElementOffsetValue : _pulserElementOffsetValue + (uint)ConfiguredProbePulser.Value.Receiver.Elements.Min(e=>e.Number);
            }
            return _pulserElementOffsetValue;
        }

        /// <summary>
        /// Public callers always get validation, scopes and geometry updates through updateGeometry
        /// true.
        /// </summary>
        public void ConfigurePulserOnly(IPhasedArrayProbe probe)
        {
            ConfigurePulserOnly(probe, true);
        }
        
        public void ConfigurePulserAndReceiver(IPhasedArrayProbe probe)
        {
            ConfigurePulserAndReceiver(probe, true);
        }

        /// <summary>
        /// If either slot holds a different probe, both are reconfigured; if the same probe is set
        /// but only as pulser, just the receiver flag is turned on and the receiver wedge updated;
        /// if both already match, nothing happens.
        /// </summary>
        private void ConfigurePulserAndReceiver(IPhasedArrayProbe probe, bool updateGeometry)
        {
            if (probe == null)
                throw new ArgumentNullException(nameof(probe),
                    "Cannot configure pulser and receiver from a null probe, use RemoveProbes to remove the configured probes.");
            // Compared with Equals, so how much counts as the same probe depends on the probe
            // type's equality.
            if (!Equals(_configuredProbePulser.Value, probe) || !Equals(_configuredProbeReceiver.Value, probe))
            {
                ConfigureProbes(probe, true, updateGeometry);
            }
            else if (!IsReceiverConfigured)
            {
                IsReceiverConfigured = true;

                UpdateReceiverElementOffsetReadonlyness();

                OnConfiguredProbeChanged(Identifier, true);
            }
        }

        /// <summary>
        /// Mirrors ConfigurePulserAndReceiver: the same probe with a receiver flag only turns the
        /// flag off and updates the pulser wedge geometry.
        /// </summary>
        private void ConfigurePulserOnly(IPhasedArrayProbe probe, bool updateGeometry)
        {
            if (probe == null)
                throw new ArgumentNullException(nameof(probe),
                    "Cannot configure pulser from a null probe, use RemoveProbes to remove the configured probes.");

            if (!Equals(_configuredProbePulser.Value, probe))
            {
                ConfigureProbes(probe, false, updateGeometry);
            }
            else if (IsReceiverConfigured)
            {
                IsReceiverConfigured = false;

                UpdateReceiverElementOffsetReadonlyness();

                OnConfiguredProbeChanged(Identifier, false);
            }
        }

        /// <summary>
        /// False is used by ApplySetup, which skips validation and scopes and updates wedge
        /// geometry itself once positions are applied.
        /// </summary>
        private void ConfigureProbes(IPhasedArrayProbe probe, bool hasReceiver, bool updateGeometry)
        {
            if (updateGeometry)
                ConfigureProbes(probe, hasReceiver);
            else
                InternalConfigureProbes(probe, hasReceiver);
        }

        private void ConfigureProbes(IPhasedArrayProbe probe, bool hasReceiver)
        {
            // Validation comes first, so a bad probe throws before any scope is opened.
            ValidateProbe(probe);
            // The using blocks end in reverse order, so the backup-and-compare scope closes first
            // and the data pipeline scope last.
            using (_dataPipelineScopeFactory.GetScopeFromAccessor(false, false))
            using (CreateConfiguredProbeChangingScopeWrapper())
            using (_backupAndCompareGenerator.GetScopeFromAccessor())
            {
                InternalConfigureProbes(probe, hasReceiver);
            }
        }

        private void InternalConfigureProbes(IPhasedArrayProbe probe, bool hasReceiver)
        {
            // A probe of another IPhasedArrayProbe type is wrapped in a new PhasedArrayProbe; a
            // PhasedArrayProbe is used as it is, so the receiver fallback below changes the
            // caller's object.
            var phasedArrayProbe = probe as PhasedArrayProbe ?? new PhasedArrayProbe(probe);
            
            // A probe without its own receiver uses its pulser as the receiver.
            if (phasedArrayProbe.Receiver == null)
                phasedArrayProbe.Receiver = phasedArrayProbe.Pulser;

            // Set before SetConfiguredProbe raises setup changed and before the read-only states
            // below are computed from it.
            IsReceiverConfigured = hasReceiver;
            
            SetConfiguredProbe(phasedArrayProbe);

            // Dual linear corrosion probes are held at the minimum pulser offset;
            // UpdateElementOffsetReadonlyness then locks that offset.
            if (probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion)
            {
                _pulserElementOffset.SetValue(_pulserElementOffset.Minimum);
            }

            UpdateElementOffsetReadonlyness();
            UpdateReceiverElementOffsetReadonlyness();
            // The receiver offset may be derived from the new probe's receiver elements, so its
            // listeners are told to read it again.
            _receiverElementOffset.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Null removes both probes from the data programming; otherwise CloneProbe is called once
        /// for the pulser slot and once for the receiver slot. Both paths notify the pulser value
        /// and raise setup changed.
        /// </summary>
        private void SetConfiguredProbe(IPhasedArrayProbe? probe)
        {
            if(probe == null)
            {
                _configParams.DataProgramming.RemovePhasedArrayProbes(Identifier);
                _configuredProbePulser.NotifyValuePropertyChanged();
                RaiseSetupChanged();
                return;
            }
            
            _configParams.DataProgramming.ConfigurePhasedArrayProbes(
                Identifier,
                DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, probe),
                DataProgrammingUtils.CloneProbe(EquipmentBuilderFactory, probe));

            _configuredProbePulser.NotifyValuePropertyChanged();
            // Only a non-null probe resets the groups' compliance scale factor for this assembly.
            _groupsUpdater.SetDefaultComplianceScaleFactor(Identifier);
            
            RaiseSetupChanged();
        }

        /// <summary>
        /// Dual linear corrosion always locks the pulser offset; other types leave it editable only
        /// while the connector element offset constraint is Enabled.
        /// </summary>
        private void UpdateElementOffsetReadonlyness()
        {
            if (_configuredProbePulser.Value == null)
                return;
            
            if (_configuredProbePulser.Value.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion)
            {
                _pulserElementOffset.IsReadOnly = true;
            }
            else
            {
                _pulserElementOffset.IsReadOnly = !(_configParams.DataProgramming.Capabilities.Constraints.GetConstraint(ConstraintField.ConnectorElementOffset) == Constraint.Enabled);
            }
        }
        
        /// <summary>
        /// Pulser-only assemblies always lock the receiver offset, because it is then derived from
        /// the pulser offset.
        /// </summary>
        private void UpdateReceiverElementOffsetReadonlyness()
        {
            if (_configuredProbePulser.Value == null)
                return;
            
            if (!IsReceiverConfigured)
            {
                _receiverElementOffset.IsReadOnly = true;
            }
            else
            {
                _receiverElementOffset.IsReadOnly = !(_configParams.DataProgramming.Capabilities.Constraints.GetConstraint(ConstraintField.ConnectorElementOffset) == Constraint.Enabled);
            }
        }

        public void RemoveProbes()
        {
            // Refused unless the data programming's capabilities allow a null probe.
            if (!_configParams.DataProgramming.Capabilities.AllowNullProbe())
                throw new InvalidOperationException($"Cannot remove probes in acquisition for now");

            using (_dataPipelineScopeFactory.GetScopeFromAccessor(false, false))
            using (CreateConfiguredProbeChangingScopeWrapper())
            using (_backupAndCompareGenerator.GetScopeFromAccessor())
            {
                SetConfiguredProbe(null);
            }

            // Positions are reset after the scopes close, once the probe removal has been
            // announced.
            ResetProbesPositions();
        }

        public void ResetProbesPositions()
        {
            _probePositioningPulser.ResetToDefaultValues();
            _probePositioningReceiver.ResetToDefaultValues();
            _probeAssemblyParameters.UpdateFromProbePositionings();
        }

        /// <summary>
        /// The receiver offset comes from the bounded value, so a pulser-only setup stores the
        /// derived offset and not the backing field.
        /// </summary>
        public PhasedArrayProbeAssemblySetup ExtractSetup()
        {
            var setup = new PhasedArrayProbeAssemblySetup
            {
                Identifier = Identifier.Identifier,
                PulserElementOffset = PulserElementOffset.Value,
                ReceiverElementOffset = ReceiverElementOffset.Value,
                HasReceiver = IsReceiverConfigured,
                PulserPositioningSetup =  _probePositioningPulser.ExtractSetup(),
                ReceiverPositioningSetup = _probePositioningReceiver.ExtractSetup(),
            };

            if (_configuredProbePulser.Value != null)
            {
                // Only the pulser slot's probe is saved; a configured probe that is not a
                // PhasedArrayProbe reaches ExtractSetup as null.
                setup.Probe = SetupablePhasedArrayProbe.ExtractSetup(_configuredProbePulser.Value as PhasedArrayProbe);
            }

            return setup;
        }

        public void ApplySetup(PhasedArrayProbeAssemblySetup newSetup, PulserPolarityType pulserPolarity)
        {
            // A null setup becomes the default setup, which calls back into this method with a
            // non-null one.
            if (newSetup == null)
            {
                ResetToDefaultValues();
                return;
            }

            // Setups for another assembly are ignored without error.
            if (newSetup.Identifier != Identifier.Identifier)
            {
                return;
            }

            _pulserPolarity.SetValue(pulserPolarity);

            // Both offsets are written straight to their fields, bypassing bounds, change events
            // and setup-changed notification.
            _pulserElementOffsetValue = newSetup.PulserElementOffset;
            _receiverElementOffsetValue = newSetup.ReceiverElementOffset;

            if (newSetup.Probe != null)
            {
                var probeConfigurationType =
                    SetupEnumsConverter.Convert(newSetup.Probe.Pulser.ProbeConfigurationType);

                // The probe is rebuilt from the setup data by a builder limited to device
                // capability, then configured without validation or scopes.
                PhasedArrayProbeBuilder builder = EquipmentBuilderFactory.CreateProbeBuilder(
                    probeConfigurationType,
                    limitToDeviceCapability: true);

                builder.Initialize(SetupablePhasedArrayProbe.CreateFromSetup(newSetup.Probe), false);

                PhasedArrayProbe probe = builder.BuildResult();

                if (newSetup.HasReceiver)
                {
                    ConfigurePulserAndReceiver(probe, false);
                }
                else
                {
                    ConfigurePulserOnly(probe, false);
                }
            }
            
            // Positions are applied after the probe, and the assembly parameters are refreshed
            // from them before wedge geometry is recomputed.
            _probePositioningPulser.ApplySetup(newSetup.PulserPositioningSetup);
            _probePositioningReceiver.ApplySetup(newSetup.ReceiverPositioningSetup);
            _probeAssemblyParameters.UpdateFromProbePositionings();

            UpdateWedgeGeometry();
        }
        
        public void ResetToDefaultValues()
        {
            var defaultSetup = CreateDefaultSetup();
            // Same choice as the polarity's starting value: the first available polarity or the
            // type's default.
            var defaultPulserPolarity = _connectorCapabilities.AvailablePulserPolarities.FirstOrDefault();
            
            ApplySetup(defaultSetup, defaultPulserPolarity);
        }
        
        /// <summary>
        /// Both wedges are updated, even when no separate receiver is configured.
        /// </summary>
        public void SetSpecimen(ISpecimen? specimen)
        {
            _specimen = specimen;
            _probePositioningPulser.SetSpecimen(specimen);
            _probePositioningReceiver.SetSpecimen(specimen);
            _probeAssemblyParameters.ChangeSpecimen(specimen);
            UpdateWedgeGeometry(true);
            UpdateWedgeGeometry(false);
        }

        private PhasedArrayProbeAssemblySetup CreateDefaultSetup()
        {
            // The default setup carries the default probe, zero offsets and no receiver; its
            // positioning setups are left unset.
            var probeSetup = SetupablePhasedArrayProbe.ExtractSetup(DefaultProbeHelper.CreateDefaultPhasedArrayProbe(EquipmentBuilderFactory));

            return new PhasedArrayProbeAssemblySetup
            {
                Identifier = Identifier.Identifier,
                Probe = probeSetup,
                PulserElementOffset = 0,
                ReceiverElementOffset = 0,
                HasReceiver = false
            };
        }

        /// <summary>
        /// Goes through the bounded values' setters, so each offset change raises the
        /// offset-changed and setup-changed events.
        /// </summary>
        public void ResetElementOffset()
        {
            _pulserElementOffset.SetValue(_pulserElementOffset.Minimum);
            _receiverElementOffset.SetValue(_receiverElementOffset.Minimum);
        }

        public void SetConfiguredProbeUserDefinedIdentifiers(IPhasedArrayProbe userProbe, bool isPulserProbe)
        {
            // Casts the current pulser or receiver probe; it must be non-null and a
            // PhasedArrayProbe.
            var probeAndWedge = isPulserProbe
                ? (PhasedArrayProbe)_configuredProbePulser.Value!
                : (PhasedArrayProbe)_configuredProbeReceiver.Value!;

            // Only the three user identifiers are copied onto the configured probe object; no
            // notification or setup-changed event is raised here.
            probeAndWedge.Pulser.UserDefinedIdentifier = userProbe.Pulser.UserDefinedIdentifier;
            probeAndWedge.Receiver.UserDefinedIdentifier = userProbe.Receiver.UserDefinedIdentifier;
            probeAndWedge.Wedge.UserDefinedIdentifier = userProbe.Wedge.UserDefinedIdentifier;
        }

        private void RaiseSetupChanged()
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }


        public void UpdateElementOffsetLimits(int lastUsedElement)
        {
            // The constraint is onto the last element, thus
            // The maximum element offset = (total number of elements) - (lastUsedElements)
            ProbeConfigurationType configurationType = _configuredProbePulser.Value!.ProbeConfigurationType;

            // Dual types also subtract the receiver's lowest element number: with 128 elements and
            // lastUsedElement 16, a single probe gives 112, while a dual probe with receiver
            // starting at 33 gives 128 - (33 + 16) = 79.
            int delta =
                configurationType == ProbeConfigurationType.DualMatrixArray ||
                configurationType == ProbeConfigurationType.DualLinearArray
                    ? _connectorCapabilities.ElementQuantity -
                      (ConfiguredProbePulser.Value!.Receiver.Elements.Min(e => e.Number) + lastUsedElement)
                    : _connectorCapabilities.ElementQuantity - lastUsedElement;

            _pulserElementOffset.Maximum = (uint)delta;

            // The receiver maximum changes only while a receiver is configured.
            if (IsReceiverConfigured)
                _receiverElementOffset.Maximum = (uint)delta;
        }

        /// <summary>
        /// The receiver offset is notified too, since a pulser-only receiver offset is derived from
        /// this value.
        /// </summary>
        private void SetPulserElementOffset(uint offset)
        {
            _pulserElementOffsetValue = offset;
            _receiverElementOffset.NotifyValuePropertyChanged();
            OnConfiguredElementOffsetChanged(Identifier);
            RaiseSetupChanged();
        }

        private void SetReceiverElementOffset(uint offset)
        {
            _receiverElementOffsetValue = offset;
            _receiverElementOffset.NotifyValuePropertyChanged();
            OnConfiguredElementOffsetChanged(Identifier);
            RaiseSetupChanged();
        }

        /// <summary>
        /// Every part that is present needs a UserDefinedIdentifier, and a wedge is required even
        /// when both probe parts are absent.
        /// </summary>
        private static void ValidateProbe(IPhasedArrayProbe probe)
        {
            if (probe == null)
            {
                throw new ArgumentNullException(nameof(probe));
            }

            if (probe.Pulser != null && (probe.Pulser.UserDefinedIdentifier == null))
            {
                throw new ArgumentNullException(nameof(probe.Pulser));
            }

            if (probe.Receiver != null && (probe.Receiver.UserDefinedIdentifier == null))
            {
                throw new ArgumentNullException(nameof(probe.Receiver));
            }

            if (probe.Wedge != null && (probe.Wedge.UserDefinedIdentifier == null))
            {
                throw new ArgumentNullException(nameof(probe.Wedge));
            }

            if (probe.Wedge == null)
            {
                throw new ArgumentException($"Must have at least one {nameof(probe.Wedge)} defined between {nameof(probe.Wedge)} and DualWedge");
            }
        }
        
        /// <summary>
        /// The wrapper's first action is empty; its second raises ConfiguredProbeChanged and
        /// recomputes wedge geometry when the using block ends, after the probe is already in the
        /// data programming.
        /// </summary>
        private ScopeWrapper CreateConfiguredProbeChangingScopeWrapper()
        {
            return new ScopeWrapper(() => { }, () =>
            {
                ConfiguredProbeChanged?.Invoke(Identifier);
                UpdateWedgeGeometry();
            });
        }
        
        /// <summary>
        /// Updates only the side named by isReceiver, because the probe itself did not change, only
        /// the receiver flag.
        /// </summary>
        private void OnConfiguredProbeChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver)
        {
            ConfiguredProbeChanged?.Invoke(probeAssemblyIdentifier);
            UpdateWedgeGeometry(isReceiver);
         }
        
        /// <summary>
        /// The pulser wedge is always updated; the receiver wedge only when a receiver is
        /// configured.
        /// </summary>
        private void UpdateWedgeGeometry()
        {
            UpdateWedgeGeometry(false);
            
            if (IsReceiverConfigured)
                UpdateWedgeGeometry(true);
        }

        /// <summary>
        /// Recomputes the wedge shape and its top, side and end contours from the current specimen
        /// and that side's positioning; does nothing when that slot has no probe.
        /// </summary>
        public void UpdateWedgeGeometry(bool isReceiver)
        {
            var probe = isReceiver ? _configuredProbeReceiver.Value : _configuredProbePulser.Value;
            var positioning = isReceiver ? _probePositioningReceiver : _probePositioningPulser;
            if(probe == null)
                return;
            var wedge=probe.Wedge;
            wedge.Shape.UpdateGeometry(_specimen, positioning);
            wedge.TopContour.UpdateGeometry(_specimen, positioning);
            wedge.SideContour.UpdateGeometry(_specimen, positioning);
            wedge.EndContour.UpdateGeometry(_specimen, positioning);
        }

        private void OnConfiguredElementOffsetChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            ConfiguredElementOffsetChanged?.Invoke(probeAssemblyIdentifier);
        }

        #endregion Implementation of PhasedArrayProbeAssembly
        
        #region Interface Implements
        
        /// <summary>
        /// Read-only states follow the connector element offset constraint, so both are computed
        /// again; the method always returns true.
        /// </summary>
        public bool OnStateConstraintsChanged(IStateConstraints newConstraints)
        {
            UpdateElementOffsetReadonlyness();
            UpdateReceiverElementOffsetReadonlyness();
            return true;
        }
        #endregion

    }
}
