/*
 * Keeps the transducer and wedge chosen for one probe, the candidate lists that fit its connector
 * and current probe configuration type, and the pulser and receiver connector properties,
 * mechanical settings and geometry built from a phased array or conventional business probe. The
 * candidate lists are filtered from the shared probe collection and kept in step with it through
 * its CollectionChanged event; a full rebuild can move the selection to the first remaining entry.
 * Choosing a transducer goes through an observable value whose setter refreshes the wedge list,
 * installs or removes an integrated wedge and raises ProbeWedgeChanged. Changing the configuration
 * type rebuilds both lists, falls back to the default transducer and wedge when both exist, and
 * raises ProbeConfigurationChanged. The constructor sets the configuration type before building
 * the lists and builds the transducer before the wedge, because the filters and the wedge
 * read-only state read those fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Playback;
using Minoza.Model.Probe.Conventional;
using Minoza.Model.Probe.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Probe
{
    internal sealed class ConfiguredProbe
        : IInternalProbe

    {
        /// <summary>
        /// Transducers from the shared collection that pass IsTransducerCompatible; the configured
        /// transducer is expected to be one of them, and a full rebuild reselects the first entry
        /// when it is not.
        /// </summary>
        private readonly ObservableList<IProbeData> _compatibleTransducers = new LocalObservableList<IProbeData>();

        /// <summary>
        /// Wedges that pass IsWedgeCompatible, plus any integrated wedge created from the current
        /// transducer by SetIntegratedWedge.
        /// </summary>
        private readonly ObservableList<IProbeData> _compatibleWedges = new LocalObservableList<IProbeData>();

        /// <summary>
        /// Backing store for the selected transducer; the observable value reads it through a
        /// getter delegate and writes it through SetConfiguredTransducer.
        /// </summary>
        private IProbeData _configuredTransducer;

        private IProbeData _configuredWedge;

        /// <summary>
        /// Wraps _configuredTransducer with a getter and the SetConfiguredTransducer setter, so
        /// SetValue on it runs the full transducer change logic.
        /// </summary>
        private readonly ObservableValue<IProbeData> _configuredTransducerValue;

        /// <summary>
        /// Property layer exposed to callers; its source is _configuredTransducerValue, so edits
        /// flow into the same setter.
        /// </summary>
        private readonly ValueProperty<IProbeData> _configuredTransducerProperty;

        /// <summary>
        /// Wedge counterpart of _configuredTransducerValue; its read-only flag follows whether the
        /// configured transducer has an integrated wedge.
        /// </summary>
        private readonly ObservableValue<IProbeData> _configuredWedgeValue;

        private readonly ValueProperty<IProbeData> _configuredWedgeProperty;

        private readonly NumericProperty<uint> _firstPulsingConnectorProperty;

        private readonly NumericProperty<uint> _firstReceivingConnectorProperty;

        private readonly MechanicalSettings _mechanicalSettings;

        private readonly ProbeGeometry _geometry;

        /// <summary>
        /// When false the geometry is built and then emptied, and business probe updates skip
        /// recomputing it.
        /// </summary>
        private bool _hasGeometry;

        /// <summary>
        /// Filter supplied by the owner that limits candidates to keys usable on this probe's
        /// connector.
        /// </summary>
        private readonly Predicate<ProbeKey> _isProbeCompatibleWithConnector;

        private readonly Predicate<ProbeConfigurationType> _isProbeConfigurationTypeSupported;

        private readonly ProbeAssemblyIdentifier _probeAssemblyIdentifier;

        private IPhasedArrayProbe _phasedArrayBusinessProbe;

        private readonly IProbePositioning _probePositioning;

        private readonly IProbeCollection _allProbes;

        /// <summary>
        /// Cleared only while a conventional business probe is copied into the transducer adapter,
        /// so the adapter's Changed events raised during that copy do not surface as
        /// ProbeWedgeChanged.
        /// </summary>
        private bool _raiseEvents = true;

        /// <summary>
        /// Drives which keys count as compatible in IsProbeConfigurationTypeCondition and whether
        /// editable default adapters get their Changed event watched.
        /// </summary>
        private ProbeConfigurationType _probeConfigurationTypeValue;

        public ProbeId Id { get; }

        public ProbeConfigurationType ProbeConfiguration
        {
            get => _probeConfigurationTypeValue;
            // Assigning the same value is a no-op; any other value rebuilds the candidate lists
            // and resets the selection to the defaults.
            set => SetProbeConfigurationType(value);
        }

        public event Action ProbeConfigurationChanged;

        public IValueProperty<IProbeData> ConfiguredTransducer => _configuredTransducerProperty;

        public IValueProperty<IProbeData> ConfiguredWedge => _configuredWedgeProperty;

        public INumericProperty<uint> FirstPulsingConnector => _firstPulsingConnectorProperty;

        public INumericProperty<uint> FirstReceivingConnector => _firstReceivingConnectorProperty;

        public IMechanicalSettings MechanicalSettings => _mechanicalSettings;

        public IProbeGeometry Geometry => _geometry;

        /// <summary>
        /// Same property object as ConfiguredTransducer, exposed on the internal interface.
        /// </summary>
        public IValueProperty<IProbeData> InternalConfiguredTransducer => _configuredTransducerProperty;

        public IInternalMechanicalSettings InternalMechanicalSettings => _mechanicalSettings;

        /// <summary>
        /// Unlike ConfiguredWedge this exposes the raw observable value, whose read-only flag
        /// tracks the integrated wedge state.
        /// </summary>
        public IObservableValue<IProbeData> InternalConfiguredWedge => _configuredWedgeValue;

        /// <summary>
        /// Set from the constructor or from UpdateBusinessProbe; together with
        /// _phasedArrayBusinessProbe at least one is non-null after construction.
        /// </summary>
        public IConventionalProbe ConventionalBusinessProbe { get; private set; }

        public IPhasedArrayProbe PhasedArrayBusinessProbe => _phasedArrayBusinessProbe;

        public IObservableReadOnlyList<IProbeData> CompatibleTransducers => _compatibleTransducers;

        public IObservableReadOnlyList<IProbeData> CompatibleWedges => _compatibleWedges;

        /// <summary>
        /// returns true if the configured probe have a valid Dual Probe Near Field value or when the probe type doesn't apply.
        /// </summary>
        public bool IsCompatibleWithDgs => GetIsCompatibleWithDgs();

        public ConfiguredProbe(IProbeCollection allProbes,
            Predicate<ProbeKey> isProbeCompatibleWithConnector,
            ProbeAssemblyIdentifier probeAssemblyIdentifier,
            IProbePositioning probePositioning,
            IBoundedValue<uint> businessPulserIndex,
            IBoundedValue<uint> businessReceiverIndex,
            object businessProbe,
            ProbeId id,
            bool hasGeometry,
            Predicate<ProbeConfigurationType> isProbeConfigurationTypeSupported,
            IPlaybackCommandManager playbackCommandManager)
        {
            if (allProbes == null)
            {
                throw new ArgumentNullException(nameof(allProbes));
            }

            if (isProbeCompatibleWithConnector == null)
            {
                throw new ArgumentNullException(nameof(isProbeCompatibleWithConnector));
            }

            if (probeAssemblyIdentifier == null)
            {
                throw new ArgumentNullException(nameof(probeAssemblyIdentifier));
            }

            if (probePositioning == null)
            {
                throw new ArgumentNullException(nameof(probePositioning));
            }

            // The business probe arrives untyped; both casts are tried so an object implementing
            // both interfaces fills both fields.
            var businessPhasedArrayProbe = businessProbe as IPhasedArrayProbe;
            var businessConventionalProbe = businessProbe as IConventionalProbe;

            // A business probe of neither kind is rejected here, since the configuration type,
            // geometry and default keys all read one of the two fields.
            if (businessPhasedArrayProbe == null && businessConventionalProbe == null)
            {
                throw new ArgumentNullException(nameof(allProbes),
                    $"Must have either a phased array probe or a conventional probe");
            }

            ConventionalBusinessProbe = businessConventionalProbe;
            _phasedArrayBusinessProbe = businessPhasedArrayProbe;
            _allProbes = allProbes;
            _isProbeCompatibleWithConnector = isProbeCompatibleWithConnector;
            _probeAssemblyIdentifier = probeAssemblyIdentifier;
            _hasGeometry = hasGeometry;

            // Stored without a null check; only IsProbeConfigurationTypeSupported calls it.
            _isProbeConfigurationTypeSupported = isProbeConfigurationTypeSupported;
            _probePositioning = probePositioning;

            Id = id;

            // Must run first: the compatibility filters and RegisterToEditableTransducer used by
            // the next two steps read _probeConfigurationTypeValue.
            InitializeProbeConfigurationType();
            // Passing the readonly fields as out arguments lets the helpers assign them; because
            // out aliases the field, the helper can read _configuredTransducerValue right after
            // assigning it.
            InitializeConfiguredTransducer(out _configuredTransducerValue, out _configuredTransducerProperty);
            // Runs after the transducer step because the wedge's initial read-only flag is taken
            // from the configured transducer.
            InitializeConfiguredWedge(out _configuredWedgeValue, out _configuredWedgeProperty);
            InitializeFirstPulsingConnector(out _firstPulsingConnectorProperty, businessPulserIndex);
            InitializeFirstReceivingConnector(out _firstReceivingConnectorProperty, businessReceiverIndex);
            InitializeMechanicalSettings(out _mechanicalSettings, probePositioning, playbackCommandManager);

            // Rebuilds both lists from the collection; a selected item missing from its rebuilt
            // list is replaced by the first entry.
            UpdateAllProbes();

            // Built after the lists so it is created from whichever business probe field is set;
            // without geometry it is emptied straight away.
            _geometry = InitializeGeometry();

            // Subscribed last so collection changes cannot reach a half-built object; Dispose
            // removes this handler.
            _allProbes.CollectionChanged += OnAllProbesCollectionChanged;
        }

        /// <summary>
        /// Toggles only the public property layer; the observable value stays writable, so
        /// SetTransducer still works.
        /// </summary>
        public void UpdateTransducerReadonly(bool value)
        {
            _configuredTransducerProperty.IsReadOnly = value;
        }

        /// <summary>
        /// Goes through the observable value, so the full SetConfiguredTransducer logic and its
        /// events run.
        /// </summary>
        public void SetTransducer(IProbeData probeData)
        {
            _configuredTransducerValue.SetValue(probeData);
        }

        /// <summary>
        /// Goes through the observable value, so SetConfiguredWedge runs and raises
        /// ProbeWedgeChanged(false, true) on a real change.
        /// </summary>
        public void SetWedge(IProbeData probeData)
        {
            _configuredWedgeValue.SetValue(probeData);
        }

        /// <summary>
        /// Both calls are null-conditional, so each business probe that is set is updated with the
        /// shared probe positioning.
        /// </summary>
        public void UpdateBusinessGeometry(ISpecimen specimen)
        {
            _phasedArrayBusinessProbe?.UpdateGeometry(specimen, _probePositioning);
            ConventionalBusinessProbe?.UpdateGeometry(specimen, _probePositioning);
        }

        private void InitializeFirstReceivingConnector(out NumericProperty<uint> firstReceivingConnectorProperty, IBoundedValue<uint> businessReceiverIndex)
        {
            // Offers steps of 1, 5 and 10 connectors when the value is stepped.
            var connectorIncrement = new PredefinedStrategy<uint>(new uint[] { 1, 5, 10 }, null);
            // The builder comes from a shared pool, so Reset clears state left from its previous
            // use before this property is configured.
            var builder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<uint>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeFirstReceivingConnector))
                                                 .Reset()
                                                 .SetSourceValue(businessReceiverIndex)
                                                 .SetUnit(UnitType.None)
                                                 .SetReadonly(GetFirstReceivingConnectorIsReadOnly())
                                                 .SetIncrementPreDefined(connectorIncrement);

            // A zero-based business index is shown one-based to the user.
            if (businessReceiverIndex.Minimum == 0)
            {
                // One direction adds 1 and the other clamps to at least 1 before subtracting 1, so
                // unsigned values never wrap: 0 and 1 both map to 0, and 4 maps to 3.
                var converter = new CustomUnitConverter<uint>(UnitType.None, businessReceiverIndex.Unit, value => value + 1u, value => Math.Max(1, value) - 1u);
                builder.SetUnitConverter(converter);
            }

            firstReceivingConnectorProperty = builder.BuildResult(nameof(FirstReceivingConnector));
            firstReceivingConnectorProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeFirstReceivingConnector));
        }

        private bool GetFirstPulsingConnectorIsReadOnly()
        {
            // Pulsing and receiving connectors share one rule: both are read-only exactly when the
            // assembly identifier passes IsUtUt.
            return IsConnectorUtOnUt();
        }

        private bool GetFirstReceivingConnectorIsReadOnly()
        {
            return IsConnectorUtOnUt();
        }

        private bool IsConnectorUtOnUt()
        {
            return ProbeAssemblyIdentifierGenerator.IsUtUt(_probeAssemblyIdentifier.Identifier);
        }

        private void InitializeFirstPulsingConnector(out NumericProperty<uint> firstPulsingConnectorProperty, IBoundedValue<uint> businessPulserIndex)
        {
            // Same construction as the receiving connector, applied to the pulser index.
            var connectorIncrement = new PredefinedStrategy<uint>(new uint[] { 1, 5, 10 }, null);
            var builder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<uint>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeFirstPulsingConnector))
                                                 .Reset()
                                                 .SetSourceValue(businessPulserIndex)
                                                 .SetUnit(UnitType.None)
                                                 .SetReadonly(GetFirstPulsingConnectorIsReadOnly())
                                                 .SetIncrementPreDefined(connectorIncrement);

            // With a zero-based pulser index the same one-based display converter is installed;
            // otherwise the index is shown as stored.
            if (businessPulserIndex.Minimum == 0)
            {
                var converter = new CustomUnitConverter<uint>(UnitType.None, businessPulserIndex.Unit, value => value + 1u, value => Math.Max(1, value) - 1u);
                builder.SetUnitConverter(converter);
            }

            firstPulsingConnectorProperty = builder.BuildResult(nameof(FirstPulsingConnector));
            firstPulsingConnectorProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeFirstPulsingConnector));
        }

        private void InitializeProbeConfigurationType()
        {
            // The phased array probe wins when present; otherwise the conventional probe, which
            // the constructor has already ensured is non-null, supplies the type.
            _probeConfigurationTypeValue = _phasedArrayBusinessProbe?.ProbeConfigurationType ?? ConventionalBusinessProbe.ProbeConfigurationType;
        }

        private void SetProbeConfigurationType(ProbeConfigurationType value)
        {
            if (_probeConfigurationTypeValue == value)
            {
                return;
            }

            // The new value is stored before rebuilding, because the compatibility filters read
            // it.
            _probeConfigurationTypeValue = value;
            // Rebuilds both lists without reselecting anything, so ResetProbeWedgeToDefault can
            // choose the default pair itself.
            UpdateCompatibleTransducersAndWedges();
            ResetProbeWedgeToDefault();

            // Recomputed after each type change; the rule itself reads only the assembly
            // identifier.
            _firstPulsingConnectorProperty.IsReadOnly = GetFirstPulsingConnectorIsReadOnly();
            _firstReceivingConnectorProperty.IsReadOnly = GetFirstReceivingConnectorIsReadOnly();
            ProbeConfigurationChanged?.Invoke();
        }

        /// <summary>
        /// Switches to the default transducer and wedge for the current configuration type, but
        /// only when both are found in the rebuilt lists; otherwise the previous selection is left
        /// in place.
        /// </summary>
        private void ResetProbeWedgeToDefault()
        {
            // For a conventional business probe the default key is the editable unknown key tied
            // to this assembly; for phased array it is the plain unknown key.
            var defaultTransducerKey = GetDefaultProbeKey(ProbeKeyType.Probe, _probeConfigurationTypeValue);
            var transducer = _compatibleTransducers.FirstOrDefault(probeData => probeData.ProbeKey == defaultTransducerKey);
            if (transducer == null)
            {
                return;
            }

            var defaultWedgeKey = GetDefaultProbeKey(ProbeKeyType.Wedge, _probeConfigurationTypeValue);
            // A SingleMatrixArray default transducer is paired with the SingleElement default
            // wedge instead of a SingleMatrixArray one.
            if (_probeConfigurationTypeValue == ProbeConfigurationType.SingleMatrixArray
                && transducer.ProbeKey == GetDefaultProbeKey(ProbeKeyType.Probe, ProbeConfigurationType.SingleMatrixArray))
            {
                defaultWedgeKey = GetDefaultProbeKey(ProbeKeyType.Wedge,
                    ProbeConfigurationType.SingleElement);
            }

            var wedge = _compatibleWedges.FirstOrDefault(probeData => probeData.ProbeKey == defaultWedgeKey);
            if (wedge == null)
            {
                return;
            }

            // Nothing to do if the defaults are already selected, so no event is raised in that
            // case.
            if (transducer == _configuredTransducer && wedge == _configuredWedge)
            {
                return;
            }

            // Internal setters bypass SetConfiguredTransducer, skipping integrated wedge handling
            // and the wedge list refresh, and do not notify through the observable values.
            InternalSetTransducer(transducer);
            InternalSetWedge(wedge);
            // One combined event reports both parts changed, in place of the two separate ones the
            // public setters would raise.
            ProbeWedgeChanged?.Invoke(true, true);
            // Needed because the internal setters changed the backing fields without telling the
            // observable values' listeners.
            ForceNotifyPropertyChanged();
        }

        private void InitializeConfiguredTransducer(out ObservableValue<IProbeData> configuredTransducerValue, out ValueProperty<IProbeData> configuredTransducerProperty)
        {
            // Filled directly rather than through UpdateCompatibleTransducers, because the
            // observable value that method would use does not exist yet.
            _compatibleTransducers.AddRange(GetCompatibleTransducers());

            if (_compatibleTransducers.Count == 0)
            {
                throw new InvalidOperationException("No compatible probe available.");
            }

            // Starts on the first compatible entry, in the collection's key order.
            _configuredTransducer = _compatibleTransducers.First();
            RegisterToEditableTransducer();
            // The getter and setter delegates bind the value to the field and to
            // SetConfiguredTransducer, so every later SetValue runs the change logic.
            configuredTransducerValue = new ObservableValueBuilder<IProbeData>(nameof(InitializeConfiguredTransducer))
                                       .SetValue(() => _configuredTransducer, SetConfiguredTransducer)
                                       .SetReadOnly(false)
                                       .BuildResult();
            // Reads the field just assigned through the out parameter.
            configuredTransducerProperty = new ValuePropertyBuilder<IProbeData>(nameof(InitializeConfiguredTransducer))
                                          .SetSourceValue(_configuredTransducerValue)
                                          .SetReadOnly(false)
                                          .BuildResult(nameof(ConfiguredTransducer));
            configuredTransducerProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeConfiguredTransducer));
        }

        private void InitializeConfiguredWedge(out ObservableValue<IProbeData> configuredWedgeValue, out ValueProperty<IProbeData> configuredWedgeProperty)
        {
            // Needs _probeConfigurationTypeValue already set, as the wedge filter reads it.
            _compatibleWedges.AddRange(GetCompatibleWedges());
            if (_compatibleWedges.Count == 0)
            {
                throw new InvalidOperationException("No compatible wedge available.");
            }

            _configuredWedge = _compatibleWedges.First();
            RegisterToEditableWedge();
            configuredWedgeValue = new ObservableValueBuilder<IProbeData>(nameof(InitializeConfiguredWedge))
                                  .SetValue(() => _configuredWedge, SetConfiguredWedge)
                                  .SetReadOnly(IsConfiguredWedgeReadonly())
                                  .BuildResult();
            configuredWedgeProperty = new ValuePropertyBuilder<IProbeData>(nameof(InitializeConfiguredWedge))
                                     .SetSourceValue(_configuredWedgeValue)
                                     .SetReadOnly(false)
                                     .BuildResult(nameof(ConfiguredWedge));
            configuredWedgeProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeConfiguredWedge));
        }

        private static void InitializeMechanicalSettings(out MechanicalSettings mechanicalSettings, IProbePositioning probePositioning, IPlaybackCommandManager playbackCommandManager)
        {
            mechanicalSettings = new MechanicalSettings(probePositioning, playbackCommandManager);
        }

        /// <summary>
        /// Prefers the phased array business probe when both are present, matching
        /// InitializeProbeConfigurationType.
        /// </summary>
        private ProbeGeometry InitializeGeometry()
        {
            ProbeGeometry geometry;
            if (_phasedArrayBusinessProbe != null)
            {
                geometry = new ProbeGeometry(_phasedArrayBusinessProbe);
            }
            else if (ConventionalBusinessProbe != null)
            {
                geometry = new ProbeGeometry(ConventionalBusinessProbe);
            }
            else
            {
                throw new InvalidOperationException("Invalid configured probe");
            }

            // The object is still created without geometry so Geometry is never null;
            // SetHasGeometry can fill it later.
            if (!_hasGeometry)
            {
                geometry.RemoveGeometry();
            }

            return geometry;
        }

        private bool IsConfiguredWedgeReadonly()
        {
            // Read whenever the transducer changes, to keep the wedge value read-only while the
            // transducer carries its own wedge.
            return _configuredTransducer.IsIntegratedWedge.Value;
        }

        /// <summary>
        /// Conditions are checked in order and short-circuit, so the connector predicate only sees
        /// probe keys.
        /// </summary>
        private bool IsTransducerCompatible(ProbeKey probeKey)
        {
            return probeKey.ProbeKeyType == ProbeKeyType.Probe
                   && _isProbeCompatibleWithConnector(probeKey)
                   && IsProbeConfigurationTypeCondition(probeKey);
        }

        private bool IsWedgeCompatible(ProbeKey probeKey)
        {
            return probeKey.ProbeKeyType == ProbeKeyType.Wedge
                   && _isProbeCompatibleWithConnector(probeKey)
                   && IsProbeConfigurationTypeCondition(probeKey);
        }

        /// <summary>
        /// Decides whether a key's configuration type fits the probe's current type, with some
        /// rules differing for wedges and probes.
        /// </summary>
        private bool IsProbeConfigurationTypeCondition(ProbeKey probeKey)
        {
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleMatrixArray:
                case ProbeConfigurationType.SingleElement:
                    // Probe keys of these types must match the current type exactly.
                    if (probeKey.ProbeKeyType != ProbeKeyType.Wedge)
                    {
                        return _probeConfigurationTypeValue == probeKey.ProbeConfigurationType;
                    }

                    // Wedge keys of these types are accepted whenever the current type is
                    // compatible with conventional wedges.
                    return _probeConfigurationTypeValue.IsCompatibleWith(WedgeConfigurationType.Conventional);
                case ProbeConfigurationType.SingleLinearArray:
                    if (probeKey.ProbeKeyType != ProbeKeyType.Wedge)
                    {
                        return _probeConfigurationTypeValue == probeKey.ProbeConfigurationType;
                    }

                    // A SingleLinearArray wedge also fits DualLinearArray: with current type
                    // DualLinearArray, a SingleLinearArray wedge key passes but a
                    // SingleLinearArray probe key fails.
                    return _probeConfigurationTypeValue == ProbeConfigurationType.SingleLinearArray ||
                           _probeConfigurationTypeValue == ProbeConfigurationType.DualLinearArray;

                case ProbeConfigurationType.DualMatrixArray:
                    return _probeConfigurationTypeValue == probeKey.ProbeConfigurationType;
                // DualLinearCorrosion keys, probes and wedges alike, are accepted only when the
                // current type is DualElement.
                case ProbeConfigurationType.DualLinearCorrosion:
                case ProbeConfigurationType.DualElement:
                    return _probeConfigurationTypeValue == ProbeConfigurationType.DualElement;
                case ProbeConfigurationType.DualLinearArray:
                    return _probeConfigurationTypeValue == ProbeConfigurationType.DualLinearArray;

                // Any other key configuration type is never compatible.
                default:
                    return false;
            }
        }

        private IEnumerable<IProbeData> GetCompatibleTransducers()
        {
            // Deferred query: it is evaluated when AddRange enumerates it, using the configuration
            // type at that moment.
            return _allProbes.Keys.Where(probeKey => IsTransducerCompatible(probeKey)).Select(probeKey => _allProbes[probeKey]);
        }

        private IEnumerable<IProbeData> GetCompatibleWedges()
        {
            return _allProbes.Keys.Where(probeKey => IsWedgeCompatible(probeKey)).Select(probeKey => _allProbes[probeKey]);
        }

        /// <summary>
        /// Setter behind the transducer observable value; equal references are ignored, so
        /// re-setting the same transducer raises nothing.
        /// </summary>
        private void SetConfiguredTransducer(IProbeData transducer)
        {
            if (transducer == _configuredTransducer)
            {
                return;
            }

            // The integrated wedge flag is captured before the switch, to know whether an
            // integrated wedge has to be replaced afterwards.
            bool wasIntegratedTransducer = _configuredTransducer.IsIntegratedWedge.Value;

            InternalSetTransducer(transducer);

            bool isIntegratedTransducer = _configuredTransducer.IsIntegratedWedge.Value;

            // Runs before installing the integrated wedge, because this rebuild clears the list
            // and would drop a wedge added earlier.
            UpdateCompatibleWedges();

            // New transducer has its own wedge: it is added and selected. Only when leaving such a
            // transducer for one without is the wedge switched to the default contact wedge.
            if (isIntegratedTransducer)
            {
                SetIntegratedWedge();
            }
            else if (wasIntegratedTransducer)
            {
                RemoveIntegratedWedge();
            }

            // Reports a transducer-only change; any wedge change above has already raised its own
            // event through SetConfiguredWedge.
            ProbeWedgeChanged?.Invoke(true, false);

        }

        /// <summary>
        /// Moves the Changed subscription from the old transducer to the new one, so only the
        /// selected editable adapter feeds ProbeWedgeChanged.
        /// </summary>
        private void InternalSetTransducer(IProbeData transducer)
        {
            UnregisterFromCurrentTransducer();
            _configuredTransducerProperty.DebugInformation.DebugName = $"ConfiguredTransducer - Name={transducer.LongName}";
            _configuredTransducer = transducer;
            RegisterToEditableTransducer();
            // Keeps the wedge value read-only for as long as the selected transducer carries an
            // integrated wedge.
            _configuredWedgeValue.IsReadOnly = IsConfiguredWedgeReadonly();
        }

        private void InternalSetWedge(IProbeData wedge)
        {
            UnregisterFromCurrentWedge();
            _configuredWedgeProperty.DebugInformation.DebugName = $"ConfiguredWedge - Name={wedge.LongName}";
            _configuredWedge = wedge;
            RegisterToEditableWedge();
        }

        /// <summary>
        /// Setter behind the wedge observable value; equal references are ignored.
        /// </summary>
        private void SetConfiguredWedge(IProbeData wedge)
        {
            if (wedge == _configuredWedge)
            {
                return;
            }

            InternalSetWedge(wedge);
            ProbeWedgeChanged?.Invoke(false, true);
        }

        private void SetIntegratedWedge()
        {
            // The observable value's getter returns _configuredTransducer, so this uses the
            // transducer just selected.
            SetIntegratedWedge(_configuredTransducerValue.Value);
        }

        private void SetIntegratedWedge(IProbeData transducer)
        {
            var wedge = GetIntegratedWedge(transducer);
            if (wedge == null)
            {
                return;
            }

            // The created wedge is added to the candidate list before selection; it is not in the
            // shared collection, so the next wedge list rebuild drops it.
            _compatibleWedges.Add(wedge);
            _configuredWedgeValue.SetValue(wedge);
        }

        private static IProbeData GetIntegratedWedge(IProbeData transducer)
        {
            // A conventional transducer is expected to be a SingleElementProbeAdapter, any other a
            // MultiElementProbeAdapter; a different type gives null and the caller leaves the
            // wedge unchanged.
            if (transducer.ProbeKey.ProbeConfigurationType.IsConventional())
            {
                return (transducer as SingleElementProbeAdapter)?.CreateWedgeAdapterFromIntegratedWedge();
            }

            return (transducer as MultiElementProbeAdapter)?.CreateWedgeAdapterFromIntegratedWedge();
        }

        /// <summary>
        /// Replaces the wedge with the default contact wedge of the same family, if the shared
        /// collection holds one; otherwise the wedge stays as it is.
        /// </summary>
        private void RemoveIntegratedWedge()
        {
            var wedge = _configuredWedgeValue.Value;
            if (wedge != null)
            {
                ProbeKey contactWedgeKey = GetContactWedgeKey(wedge.ProbeKey.ProbeConfigurationType);
                if (_allProbes.TryGetValue(contactWedgeKey, out var probe))
                {
                    // Selected through SetValue, so SetConfiguredWedge runs and raises its event.
                    _configuredWedgeValue.SetValue(probe);
                }
            }
        }

        /// <summary>
        /// Handler for Changed on an editable default adapter; the argument is ignored and both
        /// parts are always reported as changed.
        /// </summary>
        private void OnWedgeOrTransducerChanged(bool shapeChanged)
        {
            if (!_raiseEvents)
            {
                return;
            }

            ProbeWedgeChanged?.Invoke(true, true);
        }

        public event ProbeWedgeChangedHandler ProbeWedgeChanged;

        private ProbeKey GetDefaultProbeKey(ProbeKeyType probeKeyType, ProbeConfigurationType probeConfigurationType)
        {
            // Editable unknown keys carry the assembly identifier, so each conventional probe gets
            // its own default entries.
            if (ConventionalBusinessProbe != null)
            {
                return ProbeKey.CreateUnknownEditable(_probeAssemblyIdentifier, probeKeyType, probeConfigurationType);
            }

            return ProbeKey.CreateUnknown(probeKeyType, probeConfigurationType);
        }

        private static ProbeKey GetWedgeKey(string serie, string model, ProbeConfigurationType probeConfigurationType, string serial = null)
        {
            // A missing serial becomes an empty string; the two other text fields are always empty
            // for these keys.
            return new ProbeKey(ProbeKeyType.Wedge, serie, model, serial ?? "", "", "", probeConfigurationType);
        }

        /// <summary>
        /// Conventional configurations map to the SingleElement contact wedge and all others to the
        /// SingleLinearArray one.
        /// </summary>
        private static ProbeKey GetContactWedgeKey(ProbeConfigurationType probeConfigurationType)
        {
            return probeConfigurationType.IsConventional()
                       ? GetWedgeKey("Default", "Contact", ProbeConfigurationType.SingleElement)
                       : GetWedgeKey("Default", "Contact", ProbeConfigurationType.SingleLinearArray);
        }

        /// <summary>
        /// Called for added collection items; each item must be a ProbeKey, since the foreach casts
        /// it. The current selection is not changed here.
        /// </summary>
        private void AddNewProbes(System.Collections.IEnumerable keys)
        {
            foreach (ProbeKey probeKey in keys)
            {
                // Probe and wedge keys are disjoint by key type, so at most one list receives each
                // key.
                if (IsTransducerCompatible(probeKey))
                {
                    _compatibleTransducers.Add(_allProbes[probeKey]);
                }
                else if (IsWedgeCompatible(probeKey))
                {
                    _compatibleWedges.Add(_allProbes[probeKey]);
                }
            }
        }

        /// <summary>
        /// Removes the first entry with a matching key from each list; the current selection is
        /// left as it is even if its entry is removed.
        /// </summary>
        private void RemoveProbes(System.Collections.IEnumerable keys)
        {
            foreach (ProbeKey key in keys)
            {
                var probeTransducer = _compatibleTransducers.FirstOrDefault(probe => probe.ProbeKey == key);
                if (probeTransducer != null)
                {
                    _compatibleTransducers.Remove(probeTransducer);
                }

                var probeWedge = _compatibleWedges.FirstOrDefault(probe => probe.ProbeKey == key);
                if (probeWedge != null)
                {
                    _compatibleWedges.Remove(probeWedge);
                }
            }
        }

        /// <summary>
        /// Transducers are refreshed first, since a transducer change can itself rebuild the wedge
        /// list and install an integrated wedge.
        /// </summary>
        private void UpdateAllProbes()
        {
            UpdateCompatibleTransducers();
            UpdateCompatibleWedges();
        }

        private void UpdateCompatibleTransducers()
        {
            _compatibleTransducers.Clear();
            _compatibleTransducers.AddRange(GetCompatibleTransducers());
            if (!_compatibleTransducers.Contains(_configuredTransducer))
            {
                // Goes through SetValue so the full transducer change logic runs, including wedge
                // updates and events.
                _configuredTransducerValue.SetValue(_compatibleTransducers.First());
            }
        }

        private void UpdateCompatibleWedges()
        {
            _compatibleWedges.Clear();
            _compatibleWedges.AddRange(GetCompatibleWedges());
            if (!_compatibleWedges.Contains(_configuredWedge))
            {
                // Reselection goes through SetValue, so SetConfiguredWedge raises its event.
                _configuredWedgeValue.SetValue(_compatibleWedges.First());
            }
        }

        /// <summary>
        /// Rebuilds both lists but never touches the selection; the caller chooses the new
        /// defaults.
        /// </summary>
        private void UpdateCompatibleTransducersAndWedges()
        {
            _compatibleTransducers.Clear();
            _compatibleTransducers.AddRange(GetCompatibleTransducers());
            _compatibleWedges.Clear();
            _compatibleWedges.AddRange(GetCompatibleWedges());
        }

        /// <summary>
        /// Releases owned properties and lists, stops listening to the shared collection and
        /// detaches from the selected adapters' Changed events.
        /// </summary>
        public void Dispose()
        {
            _compatibleTransducers?.Dispose();
            _configuredTransducerProperty?.Dispose();
            _compatibleWedges?.Dispose();
            _configuredWedgeProperty?.Dispose();
            _firstPulsingConnectorProperty?.Dispose();
            _firstReceivingConnectorProperty?.Dispose();
            _mechanicalSettings?.Dispose();
            _geometry?.Dispose();

            if (_allProbes != null)
            {
                _allProbes.CollectionChanged -= OnAllProbesCollectionChanged;
            }

            UnregisterFromCurrentTransducer();
            UnregisterFromCurrentWedge();
        }

        /// <summary>
        /// Only the default-model, default-serie transducer under SingleElement is editable, so
        /// only then is its Changed event watched.
        /// </summary>
        private void RegisterToEditableTransducer()
        {
            if (_configuredTransducer.IsDefaultModel() && _configuredTransducer.IsDefaultSerie()
                                                       && _probeConfigurationTypeValue == ProbeConfigurationType.SingleElement)
            {
                if (_configuredTransducer is ProbeAdapter adapter)
                {
                    // Removing the handler first keeps repeated registration on the same adapter
                    // from subscribing twice.
                    UnregisterFromUnknownAdapter(adapter);
                    adapter.Changed += OnWedgeOrTransducerChanged;
                }
            }
        }

        /// <summary>
        /// Same rule as for the transducer: only a default-model, default-serie wedge under
        /// SingleElement is watched.
        /// </summary>
        private void RegisterToEditableWedge()
        {
            if (_configuredWedge.IsDefaultModel()
                && _configuredWedge.IsDefaultSerie()
                && _probeConfigurationTypeValue == ProbeConfigurationType.SingleElement)
            {
                if (_configuredWedge is ProbeAdapter adapter)
                {
                    UnregisterFromUnknownAdapter(adapter);
                    adapter.Changed += OnWedgeOrTransducerChanged;
                }
            }
        }

        private void UnregisterFromCurrentTransducer()
        {
            UnregisterFromUnknownAdapter(_configuredTransducer as ProbeAdapter);
        }

        private void UnregisterFromCurrentWedge()
        {
            UnregisterFromUnknownAdapter(_configuredWedge as ProbeAdapter);
        }

        /// <summary>
        /// Removing a handler that was never added has no effect, so this is called on any adapter,
        /// watched or not.
        /// </summary>
        private void UnregisterFromUnknownAdapter(IProbeData probeAdapter)
        {
            if (probeAdapter != null)
            {
                probeAdapter.Changed -= OnWedgeOrTransducerChanged;
            }
        }

        /// <summary>
        /// Raises change notifications on both observable values without changing them, for
        /// listeners that must see updates made through internal setters.
        /// </summary>
        public void ForceNotifyPropertyChanged()
        {
            _configuredTransducerValue.NotifyValuePropertyChanged();
            _configuredWedgeValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Rebuilds geometry from the current business probe when geometry is enabled; phased array
        /// geometry is rebuilt for both transducer and wedge.
        /// </summary>
        private void UpdateGeometry()
        {
            if (_hasGeometry)
            {
                if (_phasedArrayBusinessProbe != null)
                {
                    _geometry.UpdateGeometry(_phasedArrayBusinessProbe, true, true);
                }
                else if (ConventionalBusinessProbe != null)
                {
                    _geometry.UpdateGeometry(ConventionalBusinessProbe);
                }
                else
                {
                    throw new NotSupportedException("Invalid probe.");
                }
            }
        }

        private void RemoveGeometry()
        {
            _geometry.RemoveGeometry();
        }

        /// <summary>
        /// Dispatches on the runtime type; an object implementing both interfaces takes the phased
        /// array path.
        /// </summary>
        public void UpdateBusinessProbe(object businessProbe, bool updateTransducer, bool updateWedge)
        {
            if (businessProbe is IPhasedArrayProbe phasedArrayProbe)
            {
                UpdateBusinessProbe(phasedArrayProbe, updateTransducer, updateWedge);
                return;
            }

            if (businessProbe is IConventionalProbe conventionalProbe)
            {
                UpdateBusinessProbe(conventionalProbe);
                return;
            }

            throw new ArgumentException("Invalid business probe");
        }

        /// <summary>
        /// Only the phased array field is replaced; the flags choose which parts of the geometry
        /// are recomputed.
        /// </summary>
        private void UpdateBusinessProbe(IPhasedArrayProbe phasedArrayProbe, bool updateTransducer, bool updateWedge)
        {
            phasedArrayProbe.ThrowIfNull();
            _phasedArrayBusinessProbe = phasedArrayProbe;
            if (_hasGeometry)
            {
                _geometry.UpdateGeometry(_phasedArrayBusinessProbe, updateTransducer, updateWedge);
            }
        }

        private void UpdateBusinessProbe(IConventionalProbe conventionalProbe)
        {
            conventionalProbe.ThrowIfNull();
            ConventionalBusinessProbe = conventionalProbe;
            // Copies business values into an unknown transducer adapter before geometry is
            // refreshed from the new probe.
            UpdateBuilderFromBusiness(conventionalProbe);
            if (_hasGeometry)
            {
                _geometry.UpdateGeometry(ConventionalBusinessProbe);
            }
        }

        private void UpdateBuilderFromBusiness(IConventionalProbe conventionalProbe)
        {
            if (_configuredTransducer == null)
            {
                return;
            }

            // Only a transducer whose model is Unknown, on a pulser probe, takes values from the
            // business probe.
            if (_configuredTransducer.Model.Value != "Unknown")
            {
                return;
            }

            if (!Id.IsPulserProbe)
            {
                return;
            }

            // Suppresses ProbeWedgeChanged while the adapter raises Changed for each copied value,
            // then re-enables it.
            _raiseEvents = false;
            (_configuredTransducer as ProbeAdapter)?.UpdateBuilderFromBusiness(conventionalProbe);
            _raiseEvents = true;
        }

        /// <summary>
        /// Switching on rebuilds geometry from the current business probe; switching off empties
        /// it; the same value is ignored.
        /// </summary>
        public void SetHasGeometry(bool hasGeometry)
        {
            if (_hasGeometry == hasGeometry)
            {
                return;
            }

            _hasGeometry = hasGeometry;
            if (_hasGeometry)
            {
                UpdateGeometry();
            }
            else
            {
                RemoveGeometry();
            }
        }

        /// <summary>
        /// Delegates to the predicate supplied at construction.
        /// </summary>
        public bool IsProbeConfigurationTypeSupported(ProbeConfigurationType probeConfigurationType)
        {
            return _isProbeConfigurationTypeSupported(probeConfigurationType);
        }

        /// <summary>
        /// Keeps the candidate lists in step with the shared collection: incremental updates for
        /// Add, Remove and Replace, a full rebuild with possible reselection on Reset, and nothing
        /// for Move.
        /// </summary>
        private void OnAllProbesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddNewProbes(e.NewItems);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveProbes(e.OldItems);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    RemoveProbes(e.OldItems);
                    AddNewProbes(e.NewItems);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    UpdateAllProbes();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only SingleMatrixArray probes are checked; for them a transducer model whose dual probe
        /// near field is zero or less makes the probe unusable with DGS.
        /// </summary>
        private bool GetIsCompatibleWithDgs()
        {
            if (_probeConfigurationTypeValue != ProbeConfigurationType.SingleMatrixArray)
            {
                return true;
            }

            return DualProbeNearField.GetDualProbeNearField(_configuredTransducer.Model.Value) > 0;
        }
    }
}
