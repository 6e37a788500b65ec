/*
 * Presents one gate of one beam context as observable values that read and write the data
 * programming on every access, so the gate never keeps its own copy of a programmed value. Each
 * user-facing value (enable, threshold, peak type, configuration type, synchronization source) is
 * built in the constructor from a getter on CScanGate and a protected setter that programs the
 * value and then calls RaiseSetupChanged. The Internal* methods let the owner change values the
 * user may not edit, and the read-only flags affect only user edits. ExtractSetup, ApplySetup and
 * CompareSetupAndRaise save, restore and compare the gate as a GateSetup. The list of selectable
 * synchronization sources is rebuilt from the earlier gates by
 * UpdateAvailableSynchronizationSources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// One gate of one beam context. Every value is read from and written to the data programming,
    /// so the gate always shows what is programmed: enable, configuration and event type are per
    /// group, the others per context.
    /// </summary>
    internal class ContextGate : IGate, IDisposable
    {
        /// <summary>
        /// Range given to the threshold's BoundedValue; values outside 0..100 fall outside its
        /// boundary.
        /// </summary>
        private const double ThresholdMinimum = 0;
        private const double ThresholdMaximum = 100;

        /// <summary>
        /// Protected so derived gates can reach the data programming and raise setup changes the
        /// same way this class does.
        /// </summary>
        protected readonly ConfigurationParameter _configParams;
        protected readonly GroupIdentifier _groupId;
        protected readonly IDataPipelineScopeFactory _pipelineScopeFactory;
        protected readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        private readonly uint _contextId;
        /// <summary>
        /// Reads the group-wide enable from CScanGate on each access; its setter is SetEnabled.
        /// </summary>
        private readonly ObservableValue<bool> _isEnabled;
        private readonly BoundedValue<double> _threshold;
        private readonly ChoiceValue<GatePeakType> _peakType;
        private readonly ChoiceValue<GateSignalPolarity> _signalPolarity;
        private readonly ChoiceValue<GateConfigurationType> _configurationType;
        private readonly LocalObservableList<SynchronizationSource> _availableSynchronizationSources;
        private readonly ChoiceValue<SynchronizationSource> _synchronizationSource;
        private readonly ContextCscanWindow _cscanWindow;

        /// <summary>
        /// The gate the A-scan is synchronized on, or the main bang. It must never be null, because
        /// GetAvailableSynchronizationSources reads IsMainBang on it.
        /// </summary>
        private SynchronizationSource _aScanSynchronizationSource;
        /// <summary>
        /// These two flags only change what the value objects report as read-only. The Internal*
        /// methods call the setters directly, so they still write the programming.
        /// </summary>
        private bool _isEnabledReadOnly;
        private bool _isConfigurationTypeReadOnly;
        /// <summary>
        /// Null until SaveStartAndWidth runs; ReApplyStartAndWidth does nothing while either one is
        /// null.
        /// </summary>
        private double? _savedStartInTime;
        private double? _savedRangeInTime;

        public ContextGate(
            ConfigurationParameter configParams,
            uint id,
            GroupIdentifier groupId,
            uint contextId,
            IDataPipelineScopeFactory pipelineScopeFactory,
            double refractedAngle,
            Func<double> getVelocity,
            ISetupChangedEventRaiser setupChangedEventRaiser)
            : this(configParams, id, groupId, contextId, pipelineScopeFactory, setupChangedEventRaiser,
                   configurationType => new ContextCscanWindow(configParams, groupId, contextId, id, refractedAngle, getVelocity, configurationType))
        {
        }

        /// <summary>
        /// The window is made by the given factory from the gate's configuration type.
        /// </summary>
        protected ContextGate(
            ConfigurationParameter configParams,
            uint id,
            GroupIdentifier groupId,
            uint contextId,
            IDataPipelineScopeFactory pipelineScopeFactory,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            Func<IObservableValue<GateConfigurationType>, ContextCscanWindow> createCscanWindow)
        {
            _configParams = configParams;
            ID = id;
            _groupId = groupId;
            _contextId = contextId;
            _pipelineScopeFactory = pipelineScopeFactory;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            // Set before the sources list is built below, because
            // GetAvailableSynchronizationSources reads this field.
            _aScanSynchronizationSource = Minoza.BusinessCore.SynchronizationSource.CreateMainBang();

            // The getter lambda queries the programming each time, so the value follows changes
            // made elsewhere. It only needs its notification raised, as NotifyValuesChanged does.
            _isEnabled = new ObservableValueBuilder<bool>(".ctor")
                .SetValue(() => CScanGate.GetGateEnabled(_groupId, ID), SetEnabled)
                .SetReadOnly(() => _isEnabledReadOnly)
                .BuildResult(nameof(IsEnabled));

            // Threshold is per context, so it is read with _contextId, unlike enable and
            // configuration type, which are per group.
            _threshold = new BoundedValueBuilder<double>(".ctor")
                .SetFullBoundary(ThresholdMinimum, ThresholdMaximum)
                .SetValue(() => CScanGate.GetGateThreshold(_groupId, _contextId, ID), SetThreshold)
                .BuildResult(nameof(Threshold));

            _peakType = new ChoiceValueBuilder<GatePeakType>(".ctor")
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GatePeakType)).Cast<GatePeakType>())
                .SetValue(() => CScanGate.GetGatePeakType(_groupId, _contextId, ID), SetPeakType)
                .BuildResult(nameof(PeakType));

            // The polarity shown to the user is kept by the gate; the programmed one follows the
            // rectification (see UpdateSignalPolarity).
            _signalPolarity = new ChoiceValueBuilder<GateSignalPolarity>(".ctor")
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GateSignalPolarity)).Cast<GateSignalPolarity>())
                .SetValue(GateSignalPolarity.Absolute)
                .SetCallback((oldValue, newValue) => RaiseSetupChanged())
                .BuildResult(nameof(SignalPolarity));

            // Read-only is a lambda over _isConfigurationTypeReadOnly, so
            // InternalSetConfigurationType can change it after construction without rebuilding the
            // value.
            _configurationType = new ChoiceValueBuilder<GateConfigurationType>(".ctor")
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GateConfigurationType)).Cast<GateConfigurationType>())
                .SetValue(() => CScanGate.GetGateConfiguration(_groupId, ID), SetConfigurationType)
                .SetReadOnly(() => _isConfigurationTypeReadOnly)
                .BuildResult(nameof(ConfigurationType));

            // The choice below uses this list as its available items. Swapping its content in
            // UpdateAvailableSynchronizationSources changes what the user can pick without
            // replacing the choice object.
            _availableSynchronizationSources = new LocalObservableList<SynchronizationSource>(GetAvailableSynchronizationSources());
            _synchronizationSource = new ChoiceValueBuilder<SynchronizationSource>(".ctor")
                .SetAvailableItemsExternal(_availableSynchronizationSources)
                .SetValue(() => CScanGate.GetGateSynchronization(_groupId, _contextId, ID), SetSynchronizationSource)
                .BuildResult(nameof(SynchronizationSource));

            // Created last, from the finished configuration-type value, so the window receives the
            // gate's own observable configuration type.
            _cscanWindow = createCscanWindow(_configurationType);
        }

        /// <inheritdoc />
        public event Action EventTypeChanged;

        /// <inheritdoc />
        public uint ID { get; }

        /// <inheritdoc />
        public IObservableValue<bool> IsEnabled => _isEnabled;

        /// <inheritdoc />
        public IBoundedValue<double> Threshold => _threshold;

        /// <inheritdoc />
        public GateEventType EventType
        {
            // Event type is not an observable value. Listeners learn of changes through
            // EventTypeChanged, raised by the setter and by CompareSetupAndRaise.
            get => CScanGate.GetGateEventType(_groupId, ID);
            set
            {
                // An unchanged value returns early, so neither the setup-changed event nor
                // EventTypeChanged fires.
                if (value == EventType)
                {
                    return;
                }

                // The order is program, then report the setup change, then EventTypeChanged.
                // Listeners therefore read the new event type from the programming. Gates placed
                // after this one take it into their synchronization sources (see
                // GetAvailableSynchronizationSources).
                CScanGate.SetGateEventType(_groupId, ID, value);
                RaiseSetupChanged();
                EventTypeChanged?.Invoke();
            }
        }

        /// <inheritdoc />
        public IChoiceValue<GatePeakType> PeakType => _peakType;

        /// <inheritdoc />
        public IChoiceValue<GateSignalPolarity> SignalPolarity => _signalPolarity;

        /// <inheritdoc />
        public IChoiceValue<GateConfigurationType> ConfigurationType => _configurationType;

        /// <inheritdoc />
        public IChoiceValue<SynchronizationSource> SynchronizationSource => _synchronizationSource;

        /// <inheritdoc />
        public ICscanWindow CscanWindow => _cscanWindow;

        /// <inheritdoc />
        public uint AmplitudeDataSize => CScanGate.GetAmplitudeDataSize(_groupId, ID);

        /// <summary>
        /// Looked up through _configParams on every access rather than stored in a field.
        /// </summary>
        protected IDataLayerCScanGateConfiguration CScanGate => _configParams.DataProgramming.Configuration.CScanGate;

        /// <summary>
        /// Programs the gate polarity, which the data programming derives from the rectification.
        /// </summary>
        public void UpdateSignalPolarity()
        {
            CScanGate.SetGateSignalPolarity(_groupId, _contextId, ID);
        }

        /// <summary>
        /// Sets the polarity shown to the user even when it is read-only.
        /// </summary>
        public void InternalSetSignalPolarity(GateSignalPolarity polarity)
        {
            // Goes straight to the value object with no read-only check and no programming call.
            // Its callback then raises the setup change.
            _signalPolarity.SetValue(polarity);
        }

        /// <summary>
        /// Sets the synchronization source even when it is read-only.
        /// </summary>
        public void InternalSetSynchronizationSource(SynchronizationSource source)
        {
            // Calls the setter directly, which bypasses the read-only check. The notification is
            // raised every time, even when the source did not change.
            SetSynchronizationSource(source);
            _synchronizationSource.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Re-reads every value from the data programming after it was programmed from elsewhere.
        /// </summary>
        public virtual void UpdateValuesFromDataProgramming()
        {
            NotifyValuesChanged();
        }

        /// <inheritdoc />
        public void SaveStartAndWidth()
        {
            // Copies the window's current start and range in time, so a later ReApplyStartAndWidth
            // can put them back.
            _savedStartInTime = CscanWindow.StartInTime.Value;
            _savedRangeInTime = CscanWindow.RangeInTime.Value;
        }

        /// <inheritdoc />
        public void ReApplyStartAndWidth()
        {
            // The saved values are kept after being reapplied, so repeated calls keep restoring
            // the same start and range.
            if (!_savedStartInTime.HasValue || !_savedRangeInTime.HasValue)
            {
                return;
            }

            CscanWindow.SetInTime(_savedStartInTime.Value, _savedRangeInTime.Value);
        }

        /// <summary>
        /// Records what the A-scan is synchronized on; it stays selectable for this gate as long as
        /// it is a gate placed before this one.
        /// </summary>
        public void SetAScanSynchronizationSource(SynchronizationSource source)
        {
            // A null source is treated as the main bang, which keeps the field non-null.
            _aScanSynchronizationSource = source ?? Minoza.BusinessCore.SynchronizationSource.CreateMainBang();
        }

        /// <summary>
        /// A gate can be synchronized on the main bang or on an enabled gate placed before it: gate I
        /// on its crossing, the other gates on their programmed event type. Gate I itself is always on
        /// the main bang.
        /// </summary>
        public void UpdateAvailableSynchronizationSources()
        {
            // Replaces the whole list in place. Any choice bound to it sees the new items at once.
            var sources = GetAvailableSynchronizationSources();
            _availableSynchronizationSources.Swap(sources);
            // A source that is no longer selectable falls back to the main bang.
            if (!sources.Contains(CScanGate.GetGateSynchronization(_groupId, _contextId, ID)))
            {
                // Element 0 is always the main bang, because GetAvailableSynchronizationSources
                // adds it first. The value notification is raised only after the programming has
                // been rewritten.
                CScanGate.SetGateSynchronization(_groupId, _contextId, ID, sources[0]);
                _synchronizationSource.NotifyValuePropertyChanged();
            }
        }

        private List<SynchronizationSource> GetAvailableSynchronizationSources()
        {
            // The main bang is always present, so the list is never empty. For gate ID 0 the loop
            // below does not run and the main bang is the only source.
            var sources = new List<SynchronizationSource> { Minoza.BusinessCore.SynchronizationSource.CreateMainBang() };
            // Only gates with a lower ID are candidates, so a gate can never be synchronized on
            // itself or on a gate placed after it.
            for (uint gateId = 0; gateId < ID; gateId++)
            {
                // The gate the A-scan is synchronized on stays listed even when it is disabled.
                // Example: for gate 2, with gate 0 enabled and gate 1 disabled but serving as the
                // A-scan source, the list is main bang, gate 0, gate 1.
                bool isAScanSource = !_aScanSynchronizationSource.IsMainBang && _aScanSynchronizationSource.GateId == gateId;
                if (!CScanGate.GetGateEnabled(_groupId, gateId) && !isAScanSource)
                {
                    continue;
                }

                GateEventType eventType = gateId == GateId.I ? GateEventType.Crossing : CScanGate.GetGateEventType(_groupId, gateId);
                sources.Add(Minoza.BusinessCore.SynchronizationSource.CreateGate(gateId, eventType));
            }

            return sources;
        }

        /// <summary>
        /// Start and width are truncated to long here. CompareSetupAndRaise therefore compares the
        /// truncated values too.
        /// </summary>
        public GateSetup ExtractSetup()
        {
            // A null source or the main bang becomes a null SynchronizationSourceGateId, which
            // ToSynchronizationSource turns back into the main bang.
            var synchronizationSource = SynchronizationSource.Value;
            return new GateSetup
            {
                ID = ID,
                IsEnabled = IsEnabled.Value,
                Start = (long)CscanWindow.StartInTime.Value,
                Width = (long)CscanWindow.RangeInTime.Value,
                Threshold = Threshold.Value,
                EventType = SetupEnumsConverter.Convert(EventType),
                PeakType = SetupEnumsConverter.Convert(PeakType.Value),
                ConfigurationType = SetupEnumsConverter.Convert(ConfigurationType.Value),
                SynchronizationSourceGateId = synchronizationSource == null || synchronizationSource.IsMainBang ? null : synchronizationSource.GateId,
            };
        }

        /// <summary>
        /// The output setup holds the programmed values as they are (start and range in
        /// microseconds).
        /// </summary>
        public GateOutputSetup ExtractOutputSetup()
        {
            // Reads the programming directly instead of the observable values, including
            // SoftProcessed, which no observable value exposes.
            return new GateOutputSetup
            {
                ID = ID,
                GateEnabled = CScanGate.GetGateEnabled(_groupId, ID),
                GateConfiguration = SetupEnumsConverter.Convert(CScanGate.GetGateConfiguration(_groupId, ID)),
                GateStart = CScanGate.GetGateStart(_groupId, _contextId, ID),
                GateRange = CScanGate.GetGateWidth(_groupId, _contextId, ID),
                Threshold = CScanGate.GetGateThreshold(_groupId, _contextId, ID),
                SoftProcessed = CScanGate.GetSoftProcessed(_groupId, _contextId, ID),
            };
        }

        /// <summary>
        /// Writes the programming only. No value notifications and no setup-changed event are
        /// raised here; CompareSetupAndRaise, given the setup extracted before this call, raises
        /// what differs.
        /// </summary>
        public void ApplySetup(GateSetup setup)
        {
            CScanGate.SetGateEnabled(_groupId, ID, setup.IsEnabled);
            CScanGate.SetGateConfiguration(_groupId, ID, SetupEnumsConverter.Convert(setup.ConfigurationType));
            CScanGate.SetGateEventType(_groupId, ID, SetupEnumsConverter.Convert(setup.EventType));
            CScanGate.SetGatePeakType(_groupId, _contextId, ID, SetupEnumsConverter.Convert(setup.PeakType));
            CScanGate.SetGateThreshold(_groupId, _contextId, ID, setup.Threshold);
            // The gate ID is turned back into a source using the event type currently programmed
            // for that gate, or Crossing for gate I.
            CScanGate.SetGateSynchronization(_groupId, _contextId, ID, ToSynchronizationSource(setup.SynchronizationSourceGateId));
            // The window is set last, after the configuration type, through the window's own
            // SetInTime.
            CscanWindow.SetInTime(setup.Start, setup.Width);
        }

        /// <summary>
        /// Raises the change notifications of every value that differs from the backup.
        /// </summary>
        public void CompareSetupAndRaise(GateSetup backup)
        {
            // The comparison runs on fresh values read back from the programming, so only what
            // really changed from the backup is notified. Signal polarity is not part of GateSetup
            // and is never raised here.
            GateSetup current = ExtractSetup();
            if (current.IsEnabled != backup.IsEnabled)
            {
                _isEnabled.NotifyValuePropertyChanged();
            }

            if (current.Threshold != backup.Threshold)
            {
                _threshold.NotifyValuePropertyChanged();
            }

            if (current.PeakType != backup.PeakType)
            {
                _peakType.NotifyValuePropertyChanged();
            }

            if (current.ConfigurationType != backup.ConfigurationType)
            {
                _configurationType.NotifyValuePropertyChanged();
            }

            if (current.SynchronizationSourceGateId != backup.SynchronizationSourceGateId)
            {
                _synchronizationSource.NotifyValuePropertyChanged();
            }

            // Event type has no value object, so its change is reported through the event instead.
            if (current.EventType != backup.EventType)
            {
                EventTypeChanged?.Invoke();
            }

            if (current.Start != backup.Start)
            {
                _cscanWindow.NotifyStartChanged();
            }

            if (current.Width != backup.Width)
            {
                _cscanWindow.NotifyRangeChanged();
            }
        }

        /// <summary>
        /// Makes the enable editable or not by the user; internal changes still go through.
        /// </summary>
        public void InternalSetEnabledReadOnly(bool isReadOnly)
        {
            _isEnabledReadOnly = isReadOnly;
            _isEnabled.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Sets the configuration type even when it is read-only, then makes it read-only or not.
        /// </summary>
        public void InternalSetConfigurationType(GateConfigurationType configurationType, bool isReadOnly)
        {
            // The setter is called directly so read-only does not block it, with the
            // NotifyIfObservableValueChanged scope around the call. The read-only flag is changed
            // afterwards, with its own notification.
            using (new NotifyIfObservableValueChanged<GateConfigurationType>(_configurationType))
            {
                SetConfigurationType(configurationType);
            }

            _isConfigurationTypeReadOnly = isReadOnly;
            _configurationType.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Enables the gate even when its enable is read-only.
        /// </summary>
        public void InternalSetEnabled()
        {
            InternalSetEnabled(true);
        }

        /// <summary>
        /// Disables the gate even when its enable is read-only.
        /// </summary>
        public void InternalSetDisabled()
        {
            InternalSetEnabled(false);
        }

        /// <summary>
        /// Raises the change notifications of all the values, after they were programmed from
        /// elsewhere.
        /// </summary>
        internal void NotifyValuesChanged()
        {
            _isEnabled.NotifyValuePropertyChanged();
            _threshold.NotifyValuePropertyChanged();
            _peakType.NotifyValuePropertyChanged();
            _signalPolarity.NotifyValuePropertyChanged();
            _configurationType.NotifyValuePropertyChanged();
            _synchronizationSource.NotifyValuePropertyChanged();
            _cscanWindow.NotifyStartChanged();
            _cscanWindow.NotifyRangeChanged();
        }

        /// <summary>
        /// Disposes the six value objects built in the constructor.
        /// </summary>
        public virtual void Dispose()
        {
            _isEnabled.Dispose();
            _threshold.Dispose();
            _peakType.Dispose();
            _signalPolarity.Dispose();
            _configurationType.Dispose();
            _synchronizationSource.Dispose();
        }

        /// <summary>
        /// The raiser may be null, in which case setup changes go unreported.
        /// </summary>
        protected void RaiseSetupChanged()
        {
            _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        }

        protected SynchronizationSource ToSynchronizationSource(uint? gateId)
        {
            if (!gateId.HasValue)
            {
                return Minoza.BusinessCore.SynchronizationSource.CreateMainBang();
            }

            GateEventType eventType = gateId.Value == GateId.I ? GateEventType.Crossing : CScanGate.GetGateEventType(_groupId, gateId.Value);
            return Minoza.BusinessCore.SynchronizationSource.CreateGate(gateId.Value, eventType);
        }

        /// <summary>
        /// Shared by InternalSetEnabled and InternalSetDisabled. The direct SetEnabled call skips
        /// the read-only check that user edits go through.
        /// </summary>
        private void InternalSetEnabled(bool value)
        {
            using (new NotifyIfObservableValueChanged<bool>(_isEnabled))
            {
                SetEnabled(value);
            }
        }

        /// <summary>
        /// Each setter programs the value first and then raises the setup change. Overrides in
        /// derived gates replace both steps.
        /// </summary>
        protected virtual void SetEnabled(bool value)
        {
            CScanGate.SetGateEnabled(_groupId, ID, value);
            RaiseSetupChanged();
        }

        protected virtual void SetThreshold(double value)
        {
            CScanGate.SetGateThreshold(_groupId, _contextId, ID, value);
            RaiseSetupChanged();
        }

        protected virtual void SetPeakType(GatePeakType value)
        {
            CScanGate.SetGatePeakType(_groupId, _contextId, ID, value);
            RaiseSetupChanged();
        }

        protected virtual void SetConfigurationType(GateConfigurationType value)
        {
            CScanGate.SetGateConfiguration(_groupId, ID, value);
            RaiseSetupChanged();
        }

        protected virtual void SetSynchronizationSource(SynchronizationSource value)
        {
            CScanGate.SetGateSynchronization(_groupId, _contextId, ID, value);
            RaiseSetupChanged();
        }
    }
}
