/*
 * Holds the full matrix capture settings of one connector for TFM: analog gain, pulser frequency
 * and pulse width, pulser and receiver element lists, A-scan timing, filter, FMC mode, envelope
 * flag and transmit sparsity. The constructor builds the bounded and choice values from device
 * capabilities, and DefineApertureForConnectedProbe then narrows the element lists to the probe.
 * Each pulser or receiver swap is reported to the ITFMGroupsSynchronizer, which also supplies the
 * minimum pulser count across groups that sparsity choices depend on. ExtractSetup and ApplySetup
 * convert to and from the setup object, and UpdateDataProducer pushes the final programming
 * parameters to the TFM data layer configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Describes the parameters of the full matrix captures in TFM.
    /// </summary>
    internal class FullMatrixCaptureSettings : IFullMatrixCaptureSettings, IDisposable
    {
        /// <summary>
        /// It notifies if the fmc mode and the general tfm envelope properties have changed
        /// </summary>
        public event Action EnvelopeEnabledChanged;

        /// <summary>
        /// It notifies if the fmc mode and the general tfm envelope properties have changed
        /// </summary>
        public event Action FmcModeChanged;
        /// <summary>
        /// Source of the state constraints, used for read-only bindings, and of the TFM data layer
        /// configuration that mode, filter and programming changes are written to.
        /// </summary>
        private readonly ConfigurationParameter _configParams;

        /// <summary>
        /// When UseDevice is false, the FMC mode list and fallbacks are fixed, and sparsity changes
        /// made while a setup is being applied do not rebuild the pulser list.
        /// </summary>
        internal readonly DeviceCapabilities DeviceCapabilities;
        private BoundedValue<double> _analogGain;
        private BoundedValue<double> _pulserFrequency;
        private BoundedValue<double> _pulseWidth;
        /// <summary>
        /// Active transmitting elements; after a sparsity change this may be a subset such as every
        /// fourth element.
        /// </summary>
        private ObservableList<uint> _pulsers;
        /// <summary>
        /// Pulser list taken from the probe in DefineApertureForConnectedProbe before any sparsity
        /// is applied.
        /// </summary>
        private ObservableList<uint> _pulsersWithoutSparse;
        private ObservableList<uint> _receivers;
        private BoundedValue<double> _elementaryAScanLength;
        private BoundedValue<double> _elementaryAScanStart;
        private BoundedValue<uint> _elementaryAScanDecimationFactor;
        /// <summary>
        /// Elements that could be chosen as pulsers, capped at the usable element count rather than
        /// the pulser quantity limit.
        /// </summary>
        private ObservableList<uint> _availablePulsers;
        private ObservableList<uint> _availableReceivers;
        internal IObservableReadOnlyList<uint> AvailablePulsers => _availablePulsers;
        internal IObservableReadOnlyList<uint> AvailableReceivers => _availableReceivers;
        /// <summary>
        /// Both quantity intervals keep the capability upper bound but force the lower bound to 1;
        /// only the pulser upper bound is read later, to cap the sparsed pulser range.
        /// </summary>
        private SimpleInterval<uint> _pulserQuantityIntervalFromCaps;
        private SimpleInterval<uint> _receiverQuantityIntervalFromCaps;
        /// <summary>
        /// Last element number of the probe pulser list; it stays 0 until a probe is defined, so a
        /// sparsity change before then yields a maximum pulser index of 0.
        /// </summary>
        private uint _maxPulserFromProbe;
        /// <summary>
        /// A value below 0.1 is replaced during initialization by the frequency derived from the
        /// minimum pulse width.
        /// </summary>
        private double _probeFrequencyInHertz;

        /// <summary>
        /// Current value of tfm envelope property
        /// </summary>
        private bool _tfmEnvelopeEnabledValue;

        /// <summary>
        /// Current value of envelope property before using the device with the new version
        /// </summary>
        private bool _previousEnvelopeEnabledValue;

        /// <summary>
        /// Current value of fmc mode property
        /// </summary>
        private FmcMode _fmcModeValue;

        /// <summary>
        /// Current value of matrix sparsity mode
        /// </summary>
        private TxMatrixSparsityType _matrixSparsityValue;

        /// <summary>
        /// Its available items depend on the minimum pulser count across groups, and setting it
        /// rebuilds the pulser list.
        /// </summary>
        private readonly ChoiceValue<TxMatrixSparsityType> _matrixSparsity;

        private readonly ITFMGroupsSynchronizer _tfmGroupsSynchronizer;

        /// <summary>
        /// True only inside ApplySetup; while set, pulser swaps call SynchronizePulsers instead of
        /// FinalizeContextGroupsUpdate, and without a device a sparsity change only stores the
        /// value.
        /// </summary>
        private bool _isApplyingSetup;

        private FilterInfo _filterValue;
        private ChoiceValue<FilterInfo> _filter;

        /// <summary>
        /// Listeners returned by SetReadOnlyFor and kept here are removed from the constraint
        /// registry in Dispose.
        /// </summary>
        private readonly List<IConstraintChangeListener> _constraintChangeListeners;
        private readonly IStateConstraints _stateConstraints;

        /// <summary>
        /// Updated by OnStateChanged and read by the read-only checks for the envelope and FMC
        /// mode.
        /// </summary>
        private State _state;
        /// <summary>
        /// Modes offered for selection, built once at construction; SetFmcMode falls back to one of
        /// them.
        /// </summary>
        private readonly List<FmcMode> _availableFmcModes;

        public virtual uint ID { get; }

        public IBoundedValue<double> AnalogGain => _analogGain;

        public ConnectorIdentifier RootConnectorIdentifier { get; }

        public ConnectorIdentifier ConnectorIdentifier { get; }

        public IBoundedValue<double> PulserFrequency => _pulserFrequency;

        /// <summary>
        /// All channel pulsers
        /// </summary>
        public IObservableList<uint> Pulsers => _pulsers;

        /// <summary>
        /// All channel pulsers without sparse factor
        /// </summary>
        public IObservableList<uint> PulsersWithoutSparse => _pulsersWithoutSparse;

        public IBoundedValue<double> PulseWidth => _pulseWidth;

        /// <summary>
        /// All channel receivers
        /// </summary>
        public IObservableList<uint> Receivers => _receivers;

        /// <summary>
        /// Starts as the full double range and is replaced by the union of group intervals; its
        /// upper bound feeds the A-scan length in UpdateDataProducer.
        /// </summary>
        public Interval IntervalTimeOfFlightInTransmission { get; private set; }
        public Interval IntervalTimeOfFlightInReception { get; private set; }

        public bool TFMEnvelopeEnabled
        {
            get { return _tfmEnvelopeEnabledValue; }
            // The order is significant: local state first, so that the programmed hardware state
            // and the synchronized groups both see the same mode and envelope pair. Setting true
            // also forces the mode to Normal, so the exception in ProgramTfmConfiguration cannot
            // be triggered through this setter with true.
            set
            {
                SetTfmEnvelopeEnabled(value);
                ProgramTfmConfiguration();
                _tfmGroupsSynchronizer.UpdateEnvelopeEnabled(value);

                EnvelopeEnabledChanged?.Invoke();
                // Recorded after the event so that a later switch to a phase TFM mode and back
                // restores this value.
                _previousEnvelopeEnabledValue = _tfmEnvelopeEnabledValue;
            }
        }

        public FmcMode FmcMode
        {
            get { return _fmcModeValue; }
            // SetFmcMode may store a fallback mode and change the envelope flag before the
            // configuration is programmed; the synchronizer and event follow the programming.
            set
            {
                SetFmcMode(value);
                ProgramTfmConfiguration();
                _tfmGroupsSynchronizer.UpdateFmcMode(value);
                FmcModeChanged?.Invoke();
            }
        }

        public IChoiceValue<TxMatrixSparsityType> TxMatrixSparsity => _matrixSparsity;

        /// <summary>
        /// True for every sparsity type except None.
        /// </summary>
        public bool IsSparseApplied { get => _matrixSparsityValue != TxMatrixSparsityType.None; }

        public IChoiceValue<FilterInfo> Filter => _filter;

        #region Setup

        /// <summary>
        /// Leaves all fields at their defaults; no capability-based values, lists or choices are
        /// built.
        /// </summary>
        internal FullMatrixCaptureSettings()
        {
        }

        /// <summary>
        /// Assignment order matters: initialization reads DeviceCapabilities, _configParams and
        /// _probeFrequencyInHertz, and building the sparsity choice calls the synchronizer and
        /// reads _pulsers, so both must exist first.
        /// </summary>
        internal FullMatrixCaptureSettings(uint settingsId, ConfigurationParameter configParam, ConnectorIdentifier rootConnectorIdentifier,
                                            ConnectorIdentifier connectorIdentifier, DeviceCapabilities deviceCapabilities, double probeFrequencyInHertz, ITFMGroupsSynchronizer tmfGroupsSynchronizer,
                                            FmcMode fmcMode, State state)
        {
            ID = settingsId;
            _configParams = configParam;
            _constraintChangeListeners = new List<IConstraintChangeListener>();

            RootConnectorIdentifier = rootConnectorIdentifier;
            ConnectorIdentifier = connectorIdentifier;
            _probeFrequencyInHertz = probeFrequencyInHertz;
            DeviceCapabilities = deviceCapabilities;
            _tfmGroupsSynchronizer = tmfGroupsSynchronizer;

            InitializeFullMatrixCaptureSettingsWithCapabilities();
            _stateConstraints = _configParams.DataProgramming.Capabilities.Constraints;
            _state = state;

            _matrixSparsityValue = TxMatrixSparsityType.None;
            // The setter always passes true, so user changes finalize the context group update
            // unless a setup is being applied.
            _matrixSparsity = new ChoiceValueBuilder<TxMatrixSparsityType>()
                .SetAvailableItemsLocal(GetMatrixSparsityAvailableItems())
                .SetValue(() => _matrixSparsityValue,
                                    matrixSparsityValue =>
                                    {
                                        SetMatrixSparsityValueAndSwapPulsers(matrixSparsityValue, true);
                                    })
                .BuildResult(nameof(FullMatrixCaptureSettings) + "." + nameof(_matrixSparsity));
            // The sparsity choice becomes read-only under the pulser frequency constraint field;
            // the listener is kept for Dispose.
            _constraintChangeListeners.Add(_stateConstraints.SetReadOnlyFor(_matrixSparsity, ConstraintField.FullMatrixCaptureSettingPulserFrequency));

            IntervalTimeOfFlightInTransmission = new Interval(double.MinValue, double.MaxValue);
            IntervalTimeOfFlightInReception = new Interval(double.MinValue, double.MaxValue);

            // The envelope starts enabled and the given mode is stored as is, without the fallback
            // or envelope adjustment that SetFmcMode applies.
            _tfmEnvelopeEnabledValue = true;
            _fmcModeValue = fmcMode;
            _availableFmcModes = CreateAvailableModeAccordingToCapabilities();
            _previousEnvelopeEnabledValue = _tfmEnvelopeEnabledValue;
        }

        /// <summary>
        /// Without a device both Tfm and Normal are offered. With a device only Tfm and Normal from
        /// the capabilities are kept, in capability order; other modes are skipped, so the list can
        /// be empty, and then the fallback's First call throws.
        /// </summary>
        private List<FmcMode> CreateAvailableModeAccordingToCapabilities()
        {
            var availableModeList = new List<FmcMode>();
            if (!DeviceCapabilities.UseDevice)
            {
                availableModeList.Add(FmcMode.Tfm);
                availableModeList.Add(FmcMode.Normal);
                return availableModeList;
            }

            foreach (var mode in DeviceCapabilities.FullMatrixCaptureCapabilities.FmcModes)
            {
                switch (mode)
                {
                    case FmcMode.Tfm:
                        availableModeList.Add(FmcMode.Tfm);
                        break;
                    case FmcMode.Normal:
                        availableModeList.Add(FmcMode.Normal);
                        break;
                    // Unsupported Modes : DLA & DMA
                }
            }

            return availableModeList;
        }

        /// <summary>
        /// Extracts the setup parameter.
        /// </summary>
        /// <returns>The setup.</returns>
        public FullMatrixCaptureSettingsSetup ExtractSetup()
        {
            // An enabled envelope is encoded in the setup as FmcMode.Envelope instead of the
            // stored mode; for example envelope true with mode Normal is written as Envelope,
            // which ApplySetup turns back into envelope true.
            var fmcMode = _tfmEnvelopeEnabledValue ? FmcMode.Envelope : _fmcModeValue;
            var fullMatrixCaptureSettingsSetup = new FullMatrixCaptureSettingsSetup
            {
                Identifier = (int)ID,
                AnalogGain = _analogGain.Value,
                ConnectorIdentifier = ConnectorIdentifier.Identifier,
                PulseWidth = _pulseWidth.Value,
                PulserFrequency = _pulserFrequency.Value,
                Pulsers = _pulsers.Select(pulser => (int)pulser).ToList(),
                Receivers = _receivers.Select(receiver => (int)receiver).ToList(),
                FmcMode = SetupEnumsConverter.Convert(fmcMode),
                TxMatrixSparsity = SetupEnumsConverter.Convert(_matrixSparsityValue),
                IsEnvelopeEnabled = _previousEnvelopeEnabledValue
            };

            // Fills the Filter object already held by the new setup rather than assigning a new
            // one.
            ExtractFilterSetup(fullMatrixCaptureSettingsSetup.Filter);
            return fullMatrixCaptureSettingsSetup;
        }

        private void ExtractFilterSetup(FilterSetup filter)
        {
            FilterInfo f = _filter.Value;
            filter.Type = SetupEnumsConverter.Convert(f.Type);
            filter.LowerCutoffFrequency = f.LowerCutoffFrequency;
            filter.UpperCutoffFrequency = f.UpperCutoffFrequency;
            filter.CenterFreq = f.CenterFreq;
            filter.HasTofdCustomization = f.HasTofdCustomization;
        }

        /// <summary>
        /// Comparesthe setup and raise.
        /// </summary>
        /// <param name="backup">The backup.</param>
        public void CompareSetupAndRaise(FullMatrixCaptureSettingsSetup backup)
        {
        }

        /// <summary>
        /// Unregisters every stored constraint listener before disposing the sparsity choice that
        /// one of them targets.
        /// </summary>
        public void Dispose()
        {
            foreach (var listener in _constraintChangeListeners)
                _stateConstraints.ConstraintChangeRegistry.RemoveChangeListener(listener);

            _matrixSparsity.Dispose();
        }

        public void ApplySetup(FullMatrixCaptureSettingsSetup newSetup)
        {
            // Envelope in the setup means envelope on; any other mode means envelope off.
            var fmcMode = SetupEnumsConverter.Convert(newSetup.FmcMode);
            var isTfmEnvelopeEnabled = fmcMode == FmcMode.Envelope;
            // The two actions set and clear _isApplyingSetup around the block, which changes how
            // pulser swaps and sparsity changes behave inside it.
            using (new ScopeWrapper(() => _isApplyingSetup = true,
                                    () => _isApplyingSetup = false))
            {
                // Envelope is never in the available modes, so it falls back here: to Normal
                // without a device, otherwise to the first available mode. SetTfmEnvelopeEnabled
                // at the end then forces Normal when the envelope is on, so it must stay last.
                SetFmcMode(fmcMode);
                _analogGain.SetValue(newSetup.AnalogGain);
                _pulseWidth.SetValue(newSetup.PulseWidth);
                _pulserFrequency.SetValue(newSetup.PulserFrequency);
                // Pulsers and receivers are swapped directly, without the synchronizer calls that
                // SwapPulsers and SwapReceivers make.
                _pulsers.Swap(newSetup.Pulsers.Select(Convert.ToUInt32));
                _receivers.Swap(newSetup.Receivers.Select(Convert.ToUInt32));
                // If the choice value invokes its setter, a device-backed instance rebuilds the
                // pulser list from the sparsity and probe maximum, replacing the list swapped just
                // above; without a device the list is kept.
                _matrixSparsity.SetValue(SetupEnumsConverter.Convert(newSetup.TxMatrixSparsity));
                ApplyFilterSetup(newSetup.Filter);
                SetTfmEnvelopeEnabled(isTfmEnvelopeEnabled);
            }

            // Set after the scope because SetFmcMode above may have overwritten the previous
            // envelope value.
            _previousEnvelopeEnabledValue = newSetup.IsEnvelopeEnabled;
        }

        #endregion

        /// <summary>
        /// Update the available sparsity types depending on the number of pulsers
        /// </summary>
        public void UpdateMatrixSparsityAvailability()
        {
            // Recomputed from the current minimum pulser count; for example 20 pulsers offer None,
            // One_In_2, One_In_3 and One_In_4.
            var availableSparsityTypes = GetMatrixSparsityAvailableItems();

            _matrixSparsity.Items.Swap(availableSparsityTypes);
        }

        /// <summary>
        /// Swaps pulsers according to the optimal sparse factor
        /// </summary>
        public void SetOptimalSparsity()
        {
            // Passes false, so the swap calls SynchronizePulsers instead of finalizing the context
            // group update.
            var optimalSparsity = GetOptimalSparsity(GetMinimumPulserCountInAllGroups());
            SetMatrixSparsityValueAndSwapPulsers(optimalSparsity, false);
        }

        /// <summary>
        /// Picks a factor from the smallest group's pulser count: 128 or more gives One_In_8, 64
        /// gives One_In_4, 48 gives One_In_3, 32 gives One_In_2; for example 50 gives One_In_3 and
        /// 20 gives None.
        /// </summary>
        private static TxMatrixSparsityType GetOptimalSparsity(int minimumPulserCount)
        {
            if (minimumPulserCount >= 128)
            {
                return TxMatrixSparsityType.One_In_8;
            }

            if (minimumPulserCount >= 64)
            {
                return TxMatrixSparsityType.One_In_4;
            }

            if (minimumPulserCount >= 48)
            {
                return TxMatrixSparsityType.One_In_3;
            }

            if (minimumPulserCount >= 32)
            {
                return TxMatrixSparsityType.One_In_2;
            }

            return TxMatrixSparsityType.None;
        }

        /// <summary>
        /// Without a device Phased maps to Tfm and Envelope to Normal, and every other mode, Dma
        /// included, passes through. With a device an unavailable Phased maps to Tfm even if Tfm is
        /// not listed, and any other unavailable mode maps to the first available one.
        /// </summary>
        private FmcMode FallBackOnAvailableFmcModeValue(IEnumerable<FmcMode> availableChoices, FmcMode newChoice)
        {
            if (!DeviceCapabilities.UseDevice)
            {
                if (newChoice == FmcMode.Phased)
                {
                    return FmcMode.Tfm;
                }
                if (newChoice == FmcMode.Envelope)
                {
                    return FmcMode.Normal;
                }

                return newChoice;
            }

            if (!availableChoices.Contains(newChoice))
            {
                if (newChoice == FmcMode.Phased)
                {
                    return FmcMode.Tfm;
                }

                return availableChoices.First();
            }

            return newChoice;
        }

        private void ApplyFilterSetup(FilterSetup filterSetup)
        {
            // A null filter setup leaves the current filter untouched.
            if (filterSetup == null)
            {
                return;
            }

            var newFilter = new FilterInfo()
            {
                Type = SetupEnumsConverter.Convert(filterSetup.Type),
                LowerCutoffFrequency = filterSetup.LowerCutoffFrequency,
                UpperCutoffFrequency = filterSetup.UpperCutoffFrequency,
                CenterFreq = filterSetup.CenterFreq,
                HasTofdCustomization = filterSetup.HasTofdCustomization
            };

            // Marks whether the requested filter differs from the default FilterInfo; only such a
            // filter is reported as adjusted when it is rejected.
            bool customFilter = !newFilter.Equals(default(FilterInfo));

            if (Filter.AvailableValues.Contains(newFilter))
            {
                // The field is written directly instead of through SetFilter, so no device filter
                // id is sent to the TFM configuration here.
                _filterValue = newFilter;
            }
            else
            {
                // Invalid filter setup from file fallbacks to the first values
                _filterValue = Filter.AvailableValues.First();
                if (customFilter)
                {
                    // Reports that the requested filter was replaced by the current value, which
                    // is now the first available filter.
                    _filter.NotifyValueAdjusted(newFilter, _filter.Value);
                }
            }
        }

        private void InitializeFullMatrixCaptureSettingsWithCapabilities()
        {
            var capabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;

            var baseName = nameof(FullMatrixCaptureSettings);

            SimpleInterval<double> analogGainInterval = capabilities.AnalogGainInterval;
            // Gain starts at the top of the capability interval.
            _analogGain = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetUnitType(UnitType.MediumAttenuation)
                .SetFullBoundary(analogGainInterval.LowerBoundary, analogGainInterval.UpperBoundary)
                .SetValue(analogGainInterval.UpperBoundary)
                .SetFixedResolution(capabilities.AnalogGainResolution)
                .BuildResult(baseName + "." + nameof(_analogGain));

            _configParams.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_analogGain, ConstraintField.FullMatrixCaptureSettingAnalogGain);

            SimpleInterval<uint> pulserQuantityIntervalFromCaps = DeviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval;
            // The pulser list starts as every index from 0 to the capability upper bound minus
            // one, for example 0 to 63 for an upper bound of 64.
            _pulserQuantityIntervalFromCaps = new SimpleInterval<uint>(1, pulserQuantityIntervalFromCaps.UpperBoundary);
            _pulsers = new LocalObservableList<uint>(Enumerable.Range(0, (int)pulserQuantityIntervalFromCaps.UpperBoundary).Select(i => (uint)i));
            _pulsersWithoutSparse = new LocalObservableList<uint>(_pulsers);

            SimpleInterval<uint> usableElementsInterval = DeviceCapabilities.FullMatrixCaptureCapabilities.UsableElementsInterval;
            // Available pulsers span the usable element count, which can exceed the pulser
            // quantity limit.
            List<uint> allAvailablePulsers = Enumerable.Range(0, (int)usableElementsInterval.UpperBoundary).Select(i => (uint)i).ToList();
            _availablePulsers = new LocalObservableList<uint>(allAvailablePulsers);

            var unitConverter = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);

            SimpleInterval<double> pulseWidthInterval = capabilities.PulseWidthInterval;
            // Without a usable probe frequency, the frequency whose half period equals the minimum
            // pulse width is used; a 50e-9 s lower boundary gives 0.5 / 50e-9 = 1e7.
            if (Math.Abs(_probeFrequencyInHertz) < 0.1)
                _probeFrequencyInHertz = 0.5 / pulseWidthInterval.LowerBoundary;

            // The frequency bounds are the inverse of the pulse width bounds, f = 0.5 / width, so
            // the widest pulse gives the lowest frequency.
            _pulserFrequency = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetUnitType(UnitType.Megahertz)
                .SetFullBoundary(0.5 / pulseWidthInterval.UpperBoundary, 0.5 / pulseWidthInterval.LowerBoundary)
                .SetValue(_probeFrequencyInHertz)
                .SetReadOnly(true)
                .BuildResult(baseName + "." + nameof(_pulserFrequency));

            // Bounds, start value and resolution are converted from seconds to nanoseconds before
            // the value is built.
            _pulseWidth = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetFullBoundary(unitConverter.Convert(pulseWidthInterval.LowerBoundary),
                                 unitConverter.Convert(pulseWidthInterval.UpperBoundary))
                .SetValue(unitConverter.Convert(pulseWidthInterval.LowerBoundary))
                .SetUnitType(UnitType.Second)
                .SetFixedResolution(unitConverter.Convert(capabilities.PulseWidthResolution))
                .SetReadOnly(true)
                .BuildResult(baseName + "." + nameof(_pulseWidth));

            // Must follow the creation of _pulserFrequency, because the width is derived from its
            // value and overrides the start value set above.
            SetPulseWidthToHalfInverseOfProbeFrequency();

            SimpleInterval<uint> receiverQuantityIntervalFromCaps = capabilities.ReceiverQuantityInterval;
            _receiverQuantityIntervalFromCaps = new SimpleInterval<uint>(1, receiverQuantityIntervalFromCaps.UpperBoundary);
            // Receivers start as every index below the receiver quantity upper bound, while
            // available receivers span the usable elements.
            _receivers = new LocalObservableList<uint>(Enumerable.Range(0, (int)receiverQuantityIntervalFromCaps.UpperBoundary).Select(i => (uint)i));
            var allAvailableReceivers = Enumerable.Range(0, (int)usableElementsInterval.UpperBoundary).Select(i => (uint)i).ToList();
            _availableReceivers = new LocalObservableList<uint>(allAvailableReceivers);

            SimpleInterval<double> elementaryAScanLengthInterval = capabilities.ElementaryAScanLengthInterval;
            // Length starts at the largest allowed value, start at the smallest, and the
            // decimation factor at its lower bound.
            _elementaryAScanLength = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetUnitType(UnitType.Nanosecond)
                .SetFullBoundary(elementaryAScanLengthInterval.LowerBoundary, elementaryAScanLengthInterval.UpperBoundary)
                .SetValue(elementaryAScanLengthInterval.UpperBoundary)
                .SetFixedResolution(capabilities.ElementaryAScanLengthResolution)
                .BuildResult(baseName + "." + nameof(_elementaryAScanLength));

            SimpleInterval<double> elementaryAScanStartInterval = capabilities.ElementaryAScanStartInterval;
            _elementaryAScanStart = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetUnitType(UnitType.Nanosecond)
                .SetFullBoundary(elementaryAScanStartInterval.LowerBoundary, elementaryAScanStartInterval.UpperBoundary)
                .SetValue(elementaryAScanStartInterval.LowerBoundary)
                .SetFixedResolution(capabilities.ElementaryAScanStartResolution)
                .BuildResult(baseName + "." + nameof(_elementaryAScanStart));

            SimpleInterval<uint> elementaryAScanDecimationFactor = capabilities.ElementaryAScanDecimationFactorInterval;
            _elementaryAScanDecimationFactor = new BoundedValueBuilder<uint>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                .SetFullBoundary(elementaryAScanDecimationFactor.LowerBoundary, elementaryAScanDecimationFactor.UpperBoundary)
                .SetValue(elementaryAScanDecimationFactor.LowerBoundary)
                .BuildResult(baseName + "." + nameof(_elementaryAScanDecimationFactor));

            // Built last; it depends only on the filter capabilities.
            InitializeFilter();
        }

        private void InitializeFilter()
        {
            // Filters map device filter ids to FilterInfo values; the first value becomes the
            // default, so an empty map makes First throw.
            var availablefilters = DeviceCapabilities.FullMatrixCaptureCapabilities.Filters
                                                      .Values.ToList();

            _filterValue = availablefilters.First();
            _filter = new ChoiceValueBuilder<FilterInfo>(nameof(InitializeFilter))
                                    .SetValue(() => _filterValue, SetFilter)
                                    .SetAvailableItemsLocal(availablefilters)
                                    .BuildResult(nameof(Filter));

            _configParams.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_filter, ConstraintField.GroupFilter);
        }

        private void SetFilter(FilterInfo value)
        {
            // Choosing the current filter again sends nothing to the device configuration.
            if (_filterValue.Equals(value))
                return;

            _filterValue = value;
            _configParams.DataProgramming.Configuration.TotalFocusingMethod.SetFilterId(GetDeviceFilterId());
        }

        /// <summary>
        /// Reverse lookup from the current filter to its device id; Single throws unless exactly
        /// one entry has an equal value.
        /// </summary>
        internal ushort GetDeviceFilterId()
        {
            return DeviceCapabilities.FullMatrixCaptureCapabilities.Filters.
                                        Single(f => f.Value.Equals(_filterValue)).Key;
        }

        public void OnStateChanged(State state)
        {
            _state = state;
        }

        private bool IsPhaseTfmEnabled()
        {
            // Tfm, Phased and Dma count as phase TFM; Normal and Envelope do not.
            return _fmcModeValue == FmcMode.Tfm || _fmcModeValue == FmcMode.Phased || _fmcModeValue == FmcMode.Dma;
        }

        private void SetFmcMode(FmcMode fmcMode)
        {
            // For example, with the envelope on, choosing Tfm saves true and clears the flag;
            // choosing Normal afterwards restores true.
            var fallbackFmcMode = FallBackOnAvailableFmcModeValue(_availableFmcModes, fmcMode);
            _fmcModeValue = fallbackFmcMode;

            if (IsPhaseTfmEnabled())
            {
                _previousEnvelopeEnabledValue = _tfmEnvelopeEnabledValue;
                _tfmEnvelopeEnabledValue = false;
            }
            else
            {
                _tfmEnvelopeEnabledValue = _previousEnvelopeEnabledValue;
            }
        }

        /// <summary>
        /// Turning the envelope on forces Normal; turning it off leaves the mode unchanged.
        /// </summary>
        private void SetTfmEnvelopeEnabled(bool value)
        {
            _tfmEnvelopeEnabledValue = value;
            if (value)
            {
                _fmcModeValue = FmcMode.Normal;
            }
        }

        private void ProgramTfmConfiguration()
        {
            IDataLayerTotalFocusingMethodConfiguration tfmConfiguration =
                _configParams.DataProgramming.Configuration.TotalFocusingMethod;

            // Element numbers are narrowed to bytes for the data layer.
            var activeElementsTransmission = _pulsers.ToList().ConvertAll(element => (byte)element);
            var activeElementsReceive = _receivers.ToList().ConvertAll(element => (byte)element);
            var decimationFactor = (byte)_elementaryAScanDecimationFactor.Value;

            // Guards the pair of flags that this class allows only one of at a time.
            if (_tfmEnvelopeEnabledValue && IsPhaseTfmEnabled())
                throw new Exception("Phase TFM and Envelope cannot be enabled together for the first prototype.");

            tfmConfiguration.UpdateFullMatrixCaptureSettings(activeElementsTransmission,
                                                              activeElementsReceive,
                                                              decimationFactor,
                                                              _tfmEnvelopeEnabledValue,
                                                              IsPhaseTfmEnabled());
        }

        private IEnumerable<TxMatrixSparsityType> GetMatrixSparsityAvailableItems()
        {
            return GetMatrixSparsityAvailableItems(GetMinimumPulserCountInAllGroups());
        }

        /// <summary>
        /// A result of 0 from the synchronizer is taken to mean this group is alone, and its own
        /// pulser count is used instead.
        /// </summary>
        private int GetMinimumPulserCountInAllGroups()
        {
            var minimumPulserCount = _tfmGroupsSynchronizer.GetGroupsMinimumPulserCount(this);
            // If the current group is the only one in Context.
            if (minimumPulserCount == 0)
            {
                minimumPulserCount = _pulsers.Count;
            }

            return minimumPulserCount;
        }

        /// <summary>
        /// Each factor needs a minimum count: 8 for One_In_2, 12 for One_In_3, 16 for One_In_4, 32
        /// for One_In_8 and 64 for One_In_16; None is always offered.
        /// </summary>
        private static IEnumerable<TxMatrixSparsityType> GetMatrixSparsityAvailableItems(int pulsersCount)
        {
            var availableSparses = new List<TxMatrixSparsityType>
            {
                TxMatrixSparsityType.None
            };
            if (pulsersCount >= 8)
            {
                availableSparses.Add(TxMatrixSparsityType.One_In_2);
                if (pulsersCount >= 12)
                {
                    availableSparses.Add(TxMatrixSparsityType.One_In_3);
                    if (pulsersCount >= 16)
                    {
                        availableSparses.Add(TxMatrixSparsityType.One_In_4);
                        if (pulsersCount >= 32)
                        {
                            availableSparses.Add(TxMatrixSparsityType.One_In_8);
                            if (pulsersCount >= 64)
                            {
                                availableSparses.Add(TxMatrixSparsityType.One_In_16);
                            }
                        }
                    }
                }
            }

            return availableSparses;
        }

        private void SetMatrixSparsityValueAndSwapPulsers(TxMatrixSparsityType value,
            bool canFinalizeContextGroupsUpdate)
        {
            // The value is stored even when the early return skips rebuilding the pulser list.
            _matrixSparsityValue = value;
            if (_isApplyingSetup && !DeviceCapabilities.UseDevice)
            {
                return;
            }

            // The highest pulser index is the lower of the capability limit minus one and the
            // probe maximum; for example an upper bound of 64 and a probe maximum of 31 give 31,
            // so None yields 0 to 31.
            var maxPulser = Math.Min(_pulserQuantityIntervalFromCaps.UpperBoundary - 1, _maxPulserFromProbe);
            if (_matrixSparsityValue == TxMatrixSparsityType.None)
            {
                SwapPulsers(Enumerable.Range(0, (int)maxPulser + 1).Select(i => (uint)i), canFinalizeContextGroupsUpdate);
            }
            else
            {
                SwapPulsers(GetSparsedPulsers(_matrixSparsityValue, maxPulser), canFinalizeContextGroupsUpdate);
            }
        }

        /// <summary>
        /// The do-while always includes index 0 and then steps by the factor while not past the
        /// maximum; factor 4 with a maximum of 10 gives 0, 4 and 8, and a maximum of 0 gives only
        /// 0.
        /// </summary>
        private static IEnumerable<uint> GetSparsedPulsers(TxMatrixSparsityType apertureValue, uint maxPulser)
        {
            var sparseFactor = GetMatrixSparsityFactor(apertureValue);
            var pulsersArray = new List<uint>();
            uint count = 0;

            do
            {
                pulsersArray.Add(count);
                count += sparseFactor;
            } while (count <= maxPulser);
            return pulsersArray;
        }

        /// <summary>
        /// Callers handle None separately, so only factored types reach this switch; None or an
        /// unknown type throws.
        /// </summary>
        private static uint GetMatrixSparsityFactor(TxMatrixSparsityType sparsityValue)
        {
            switch (sparsityValue)
            {
                case TxMatrixSparsityType.One_In_2:
                    return 2;
                case TxMatrixSparsityType.One_In_3:
                    return 3;
                case TxMatrixSparsityType.One_In_4:
                    return 4;
                case TxMatrixSparsityType.One_In_8:
                    return 8;
                case TxMatrixSparsityType.One_In_16:
                    return 16;
                default:
                    throw new InvalidOperationException();
            }
        }

        internal void DefineApertureForConnectedProbe(IPhasedArrayProbe probe)
        {
            // Dual wedges are rejected unless the debug option allows them.
            if (probe.DualWedge != null && !DebugOptions.SupportTfmDlaDma)
                throw new ArgumentException("FullMatrixCaptureSettings : Dual wedges are not yet supported.");

            // Set available pulsers
            uint usableElements = DeviceCapabilities.FullMatrixCaptureCapabilities.UsableElementsInterval.UpperBoundary;

            var activeProbePulsersDescending = probe.Pulser.Elements.Select(element => (uint)element.Number).ToList();

            // Takes the last element number in the probe pulser list as the highest pulser index
            // for later sparsity changes.
            _maxPulserFromProbe = activeProbePulsersDescending.Last();
            uint maxPulserAvailable = DeviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.UpperBoundary;
            var activeProbeElementCount = activeProbePulsersDescending.Count;
            // The active pulsers are limited by the pulser quantity and the available pulsers by
            // the usable elements; a 128-element probe with a limit of 64 and 128 usable elements
            // offers all 128 and activates the first 64.
            var numberAvailablePulser = (int)Math.Min(maxPulserAvailable, activeProbeElementCount);
            var availablePulsersCount = (int)Math.Min(usableElements, activeProbeElementCount);
            List<uint> newAvailablePulsers = activeProbePulsersDescending.GetRange(0, availablePulsersCount);
            _availablePulsers.Swap(newAvailablePulsers);

            List<uint> newPulsers = activeProbePulsersDescending.GetRange(0, numberAvailablePulser);
            // The unsparsed list is stored before the swap so that it reflects the probe aperture
            // regardless of sparsity.
            _pulsersWithoutSparse.Swap(newPulsers);

            // Called without finalizing, so the synchronizer only synchronizes pulsers.
            SwapPulsers(newPulsers);

            // Runs after the swap because, when this group is alone, the sparsity options depend
            // on the new pulser count.
            UpdateMatrixSparsityAvailability();

            // Set available receivers
            var activeProbeReceiversAscending = probe.Receiver.Elements.Select(element => (uint)element.Number).ToList();
            uint maxReceiverAvailable = DeviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.UpperBoundary;
            var activeProbeReceiverCount = activeProbeReceiversAscending.Count;
            // Receivers follow the same limits as pulsers: the receiver quantity for the active
            // list and the usable elements for the available list.
            var availableReceiverCount = (int)Math.Min(maxReceiverAvailable, activeProbeReceiverCount);
            var availableAvailableReceiverCount = (int)Math.Min(usableElements, activeProbeReceiverCount);
            List<uint> newAvailableReceivers = activeProbeReceiversAscending.GetRange(0, availableAvailableReceiverCount);
            _availableReceivers.Swap(newAvailableReceivers);

            List<uint> newReceivers = activeProbeReceiversAscending.GetRange(0, availableReceiverCount);
            SwapReceivers(newReceivers);
        }

        /// <summary>
        /// Finalizing the context group update needs both the caller's permission and no setup in
        /// progress; in every other case the pulsers are only synchronized.
        /// </summary>
        private void SwapPulsers(IEnumerable<uint> newPulsers, bool canFinalizeContextGroupsUpdate = false)
        {
            _pulsers.Swap(newPulsers);
            if (canFinalizeContextGroupsUpdate && !_isApplyingSetup)
            {
                _tfmGroupsSynchronizer.FinalizeContextGroupsUpdate(IsSparseApplied, true, true);
            }
            else
            {
                _tfmGroupsSynchronizer.SynchronizePulsers(this);
            }
        }

        private void SwapReceivers(IEnumerable<uint> newReceivers)
        {
            _receivers.Swap(newReceivers);
            _tfmGroupsSynchronizer.SynchronizeReceivers(this);
        }

        /// <summary>
        /// Builds the union of the group intervals from the smallest lower bound and the largest
        /// upper bound; [1, 3] and [2, 5] give [1, 5]. An empty input leaves lower at
        /// double.MaxValue and upper at double.MinValue.
        /// </summary>
        internal void UpdateIntervalTimeOfFlightInTransmission(IEnumerable<Interval>
            intervalsTimeOfFlightInTransmissionFromGroups)
        {
            var lowerBoundary = double.MaxValue;
            var upperBoundary = double.MinValue;
            foreach (var intervalFromGroup in intervalsTimeOfFlightInTransmissionFromGroups)
            {
                lowerBoundary = intervalFromGroup.LowerBoundary < lowerBoundary
                                    ? intervalFromGroup.LowerBoundary
                                    : lowerBoundary;
                upperBoundary = intervalFromGroup.UpperBoundary > upperBoundary
                                    ? intervalFromGroup.UpperBoundary
                                    : upperBoundary;
            }

            IntervalTimeOfFlightInTransmission = new Interval(lowerBoundary, upperBoundary);
        }

        /// <summary>
        /// Same union as for transmission, applied to the reception intervals.
        /// </summary>
        internal void UpdateIntervalTimeOfFlightInReception(IEnumerable<Interval>
            intervalsTimeOfFlightInReceptionFromGroups)
        {
            var lowerBoundary = double.MaxValue;
            var upperBoundary = double.MinValue;
            foreach (var intervalFromGroup in intervalsTimeOfFlightInReceptionFromGroups)
            {
                lowerBoundary = intervalFromGroup.LowerBoundary < lowerBoundary
                                    ? intervalFromGroup.LowerBoundary
                                    : lowerBoundary;
                upperBoundary = intervalFromGroup.UpperBoundary > upperBoundary
                                    ? intervalFromGroup.UpperBoundary
                                    : upperBoundary;
            }

            IntervalTimeOfFlightInReception = new Interval(lowerBoundary, upperBoundary);
        }

        /// <summary>
        /// The length is the longest transmit time plus the longest receive time plus a 1e-6
        /// margin; for example 2e-5 and 3e-5 give 5.1e-5.
        /// </summary>
        private void UpdateAScanLength()
        {
            var upperBoundaryOfIntervalTimeOfFlightOfAllGroupsInTransmission =
                IntervalTimeOfFlightInTransmission.UpperBoundary;
            var upperBoundaryOfIntervalTimeOfFlightOfAllGroupsInReception =
                IntervalTimeOfFlightInReception.UpperBoundary;

            var aScanLengthMargin = 1e-6;

            _elementaryAScanLength.Value = upperBoundaryOfIntervalTimeOfFlightOfAllGroupsInTransmission +
                                           upperBoundaryOfIntervalTimeOfFlightOfAllGroupsInReception +
                                           aScanLengthMargin;
        }

        public void UpdateDataProducer()
        {
            IDataLayerTotalFocusingMethodConfiguration tfmConfiguration =
                _configParams.DataProgramming.Configuration.TotalFocusingMethod;

            // The captures are created before their programming parameters are sent.
            tfmConfiguration.CreateFullMatrixCaptures();

            var activeElementsTransmission = _pulsers.ToList().ConvertAll(element => (byte)element);
            var activeElementsReceive = _receivers.ToList().ConvertAll(element => (byte)element);
            var decimationFactor = (byte)_elementaryAScanDecimationFactor.Value;

            var currentValueUnitTimeElementAScanStart =
                UnitUtils.Convert(_elementaryAScanStart.Value, UnitType.Nanosecond, UnitType.Second);
            // Must run before the length is read, so the length reflects the latest time-of-flight
            // intervals.
            UpdateAScanLength();
            var currentValueUnitTimeElementAScanLength =
                UnitUtils.Convert(_elementaryAScanLength.Value, UnitType.Nanosecond, UnitType.Second);
            // The gain is converted to centibels and truncated to a ushort.
            var userGain = (ushort)UnitUtils.Convert(_analogGain.Value, UnitType.MediumAttenuation, UnitType.Centibel);
            var pulseWidth = _pulseWidth.Value;

            var phaseTfmEnabled = IsPhaseTfmEnabled();
            tfmConfiguration.SetFullMatrixCaptureProgrammingParameters(
                activeElementsTransmission,
                activeElementsReceive,
                decimationFactor,
                _tfmEnvelopeEnabledValue,
                currentValueUnitTimeElementAScanStart,
                currentValueUnitTimeElementAScanLength,
                userGain,
                pulseWidth,
                phaseTfmEnabled);
        }

        /// <summary>
        /// Sets the value of the pulse width proportionally to the excitation frequency.
        /// </summary>
        private void SetPulseWidthToHalfInverseOfProbeFrequency()
        {
            // The pulse width is half the period of the pulser frequency, rounded to the device
            // resolution in nanoseconds; 5e6 gives 1 / 5e6 / 2 = 1e-7 s, which is 100 ns before
            // rounding.
            var nanosecondUnitConverter = new UnitConverter<double>(UnitType.Second, UnitType.Nanosecond);

            var capabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;

            _pulseWidth.SetValue(Rounding.RoundToResolutionLikeMXU42(
                                            nanosecondUnitConverter.Convert(1 / _pulserFrequency.Value / 2),
                                            nanosecondUnitConverter.Convert(capabilities.PulseWidthResolution)));
        }

        internal void UpdatePulserFrequencyWithProbeFrequency(IPhasedArrayProbe probe)
        {
            // Uses the inspection frequency of the probe's pulser.
            UpdatePulserFrequencyWithProbeFrequency(probe.Pulser.InspectionFrequency);
        }

        internal void UpdatePulserFrequencyWithProbeFrequency(double probeFrequency)
        {
            // The frequency must be set first, because the pulse width is derived from the stored
            // frequency value.
            _pulserFrequency.SetValue(probeFrequency);
            SetPulseWidthToHalfInverseOfProbeFrequency();
        }

        /// <summary>
        /// The envelope cannot be changed in offline manual state or while a phase TFM mode is
        /// active, since SetFmcMode clears it there.
        /// </summary>
        public bool IsTfmEnvelopeReadonly() => _state == State.OfflineManual || IsPhaseTfmEnabled();

        public bool IsFmcModeReadonly() => _state == State.OfflineManual;

        /// <summary>
        /// Returns the list built at construction; it does not change with later state or mode
        /// changes.
        /// </summary>
        public IReadOnlyList<FmcMode> GetAvailableFmcModes()
        {
            return _availableFmcModes;
        }
    }
}
