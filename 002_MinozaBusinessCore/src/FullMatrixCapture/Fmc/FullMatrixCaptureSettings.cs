/*
 * Holds one probe's full matrix capture acquisition settings and writes them to the TFM data
 * programming configuration. The constructor builds gain, A-scan window and decimation bounded
 * values, default pulser and receiver index lists, the filter, and the FMC and TFM mode lists from
 * device capabilities. DefineApertureForConnectedProbe then narrows the lists to the probe's
 * element numbers. A sparsity change rewrites the pulser list and tells the groups synchronizer,
 * which either finalizes the context groups update or only resynchronizes pulsers. ExtractSetup
 * and ApplySetup round-trip a setup object. UpdateDataProducer converts values to device units and
 * should follow the time-of-flight updates, because the A-scan length is derived from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.BusinessCore.Capabilities;
using Interval = BaseUtil.Net.Interval;
using FullMatrixCaptureSettingsSetup = Minoza.BusinessCore.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    /// <summary>
    /// The settings are mostly based on data programming but not a data producer.
    /// </summary>
    internal class FullMatrixCaptureSettings : IFullMatrixCaptureSettings, IDisposable
    {
        #region Changed Notification

        /// <summary>
        /// Raised only by the MatrixCaptureType setter, after sparsity has been recomputed.
        /// ApplySetup writes the field directly, so restoring a setup does not raise it.
        /// </summary>
        public event Action MatrixCaptureTypeChanged;

        #endregion

        #region Fields

        /// <summary>
        /// The choice value's setter routes to SetMatrixSparsityValueAndSwapPulsers. Its item list
        /// depends on the smallest pulser count across the synchronized groups.
        /// </summary>
        private readonly ChoiceValue<TxMatrixSparsityType> _matrixSparsity;
        /// <summary>
        /// Shared with the other TFM groups. It supplies the minimum pulser count and receives
        /// pulser and receiver change notifications.
        /// </summary>
        private readonly ITFMGroupsSynchronizer _tfmGroupsSynchronizer;

        private readonly ConfigurationParameter _configParams;
        /// <summary>
        /// Listeners registered with the state constraints registry. Dispose removes each one.
        /// </summary>
        private readonly IList<IConstraintChangeListener> _constraintChangeListeners;
        private readonly IStateConstraints _stateConstraints;

        /// <summary>
        /// Built once in the constructor from capabilities and never rebuilt afterwards.
        /// </summary>
        private readonly List<TfmMode> _availableTfmModes;
        private readonly List<FmcMode> _availableFmcModes;

        /// <summary>
        /// ApplySetup assigns this field directly, which skips the sparsity recompute and the
        /// change event that the property setter performs.
        /// </summary>
        private MatrixCaptureType _matrixCaptureType; // Can be modified by a ContextGroup

        private BoundedValue<double> _analogGain;
        /// <summary>
        /// Under a sparse setting this holds only every n-th index, counted from index 0.
        /// </summary>
        private ObservableList<uint> _pulsers; // List of pulser's indexes in use
        /// <summary>
        /// The unsparsed default pulser set from DefineApertureForConnectedProbe. Sparsity changes
        /// leave it alone, and UpdateDataProducer sends it instead of _pulsers when a VSA firing
        /// law is given.
        /// </summary>
        private ObservableList<uint> _pulsersWithoutSparse;
        private ObservableList<uint> _receivers; // List of receiver's indexes in use
        /// <summary>
        /// Candidate element numbers, limited to the usable element count from capabilities.
        /// </summary>
        private ObservableList<uint> _availablePulsers;
        private ObservableList<uint> _availableReceivers;
        private BoundedValue<double> _elementaryAScanLength;
        private BoundedValue<double> _elementaryAScanStart;
        private BoundedValue<uint> _elementaryAScanDecimationFactor;
        /// <summary>
        /// Lower bound forced to 1. The upper bound minus one is used as the highest pulser index
        /// when the pulser list is regenerated.
        /// </summary>
        private SimpleInterval<uint> _pulserQuantityIntervalFromCaps;
        /// <summary>
        /// Number of the probe's last pulser element. It stays 0 until
        /// DefineApertureForConnectedProbe runs, so a sparsity change before then produces the
        /// single pulser 0.
        /// </summary>
        private uint _maxPulserFromProbe;
        private FmcMode _fmcModeValue;
        private TxMatrixSparsityType _matrixSparsityValue;
        /// <summary>
        /// True only inside ApplySetup's scope. It blocks context group finalization and, when not
        /// adjusting to capabilities, blocks the pulser rewrite.
        /// </summary>
        private bool _isApplyingSetup;
        private FilterInfo _filterValue;
        private List<FilterInfo> _availableFilters;
        /// <summary>
        /// Owns both the pulse width and the pulser frequency values.
        /// </summary>
        private readonly PulserFrequency _pulserFrequency;
        internal readonly DeviceCapabilities DeviceCapabilities;
        /// <summary>
        /// Set from outside through SetIsConfiguringProbe. The sparsity choice setter passes its
        /// negation as the finalize flag.
        /// </summary>
        private bool _isConfiguringProbe;
        private readonly IConfigurationGetter _configurationGetter;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// This constructor is needed by the tests.
        /// </summary>
        internal FullMatrixCaptureSettings()
        {
        }
        /// <summary>
        /// Field order matters here. _configParams must be set before capability initialization,
        /// which registers a gain constraint. _pulsers and the synchronizer must exist before the
        /// sparsity items are computed, because the minimum pulser count can fall back to
        /// _pulsers.Count.
        /// </summary>
        internal FullMatrixCaptureSettings(uint settingsId, ConfigurationParameter configParam, ConnectorIdentifier rootConnectorIdentifier,
            ProbeAssemblyIdentifier probeAssemblyIdentifier, DeviceCapabilities deviceCapabilities, double probeFrequencyInHertz, ITFMGroupsSynchronizer tmfGroupsSynchronizer,
            IConfigurationGetter configurationGetter, FmcMode fmcMode)
        {
            ID = settingsId;
            _configParams = configParam;
            _constraintChangeListeners = new List<IConstraintChangeListener>();
            RootConnectorIdentifier = rootConnectorIdentifier;
            ProbeAssemblyIdentifier = probeAssemblyIdentifier;
            DeviceCapabilities = deviceCapabilities;
            _tfmGroupsSynchronizer = tmfGroupsSynchronizer;
            _configurationGetter = configurationGetter;

            // Built from the FMC capabilities and the probe frequency. The adjust flag is passed
            // along so it applies the same capability policy.
            _pulserFrequency = new PulserFrequency(DeviceCapabilities.FullMatrixCaptureCapabilities, probeFrequencyInHertz, DeviceCapabilities.AdjustToDeviceCapabilities);

            InitializeFullMatrixCaptureSettingsWithCapabilities();

            _stateConstraints = _configParams.DataProgramming.Capabilities.Constraints;

            // Sparsity starts at full matrix, so IsSparseApplied is false until a change.
            _matrixSparsityValue = TxMatrixSparsityType.Full_Matrix;
            _isConfiguringProbe = false;
            // User changes made through this choice value finalize the context groups update,
            // unless a probe configuration is in progress.
            _matrixSparsity = new ChoiceValueBuilder<TxMatrixSparsityType>()
                .SetAvailableItemsLocal(GetMatrixSparsityAvailableItems())
                .SetValue(() => _matrixSparsityValue, matrixSparsityValue => SetMatrixSparsityValueAndSwapPulsers(matrixSparsityValue, !_isConfiguringProbe))
                .BuildResult(nameof(FullMatrixCaptureSettings) + "." + nameof(_matrixSparsity));

            // Sparsity becomes read-only under the pulser-frequency constraint field. The listener
            // is kept so Dispose can unregister it.
            _constraintChangeListeners.Add(StateConstraintUtility.SetReadOnlyFor(_stateConstraints, _matrixSparsity, ConstraintField.FullMatrixCaptureSettingPulserFrequency));
            // Both intervals start as the widest possible doubles until the group updates replace
            // them with union intervals.
            IntervalTimeOfFlightInTransmission = new Interval.Interval(double.MinValue, double.MaxValue);
            IntervalTimeOfFlightInReception = new Interval.Interval(double.MinValue, double.MaxValue);

            // The mode is stored as given, without the capability fallback that SetFmcMode
            // applies.
            _fmcModeValue = fmcMode;
            _availableTfmModes = CreateAvailableTfmModeAccordingToCapabilities();
            _availableFmcModes = CreateAvailableFmcModeAccordingToCapabilities();
            // Assigned through the property, so SetOptimalSparsity and the event run unless the
            // field already holds FullMatrixCapture. It comes last because it needs the sparsity
            // choice value and the synchronizer.
            MatrixCaptureType = MatrixCaptureType.FullMatrixCapture;
        }

        /// <summary>
        /// This interface is aimed to look like Dispose but it must be called before the probe is disconnected.
        /// </summary>
        public void Dispose()
        {
            // Unregisters each stored listener before disposing the choice value those listeners
            // watch.
            foreach (IConstraintChangeListener changeListener in _constraintChangeListeners)
            {
                _stateConstraints.ConstraintChangeRegistry.RemoveChangeListener(changeListener);
            }

            _matrixSparsity.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a boundary observable value reflecting the analog gain 
        /// used with these settings.
        /// </summary>
        public IBoundedValue<double> AnalogGain => _analogGain;

        /// <summary>
        /// Delegates to the PulserFrequency helper, which owns the bounds and the adjustment.
        /// </summary>
        public IBoundedValue<double> PulseWidth
        {
            get
            {
                return _pulserFrequency.PulseWidth;
            }
        }

        /// <summary>
        /// Same value object that ApplySetup updates through _pulserFrequency.ApplySetup.
        /// </summary>
        public IBoundedValue<double> PulserFrequency
        {
            get
            {
                return _pulserFrequency.Frequency;
            }
        }

        internal IObservableReadOnlyList<uint> AvailablePulsers => _availablePulsers;
        internal IObservableReadOnlyList<uint> AvailableReceivers => _availableReceivers;

        /// <summary>
        /// Setting a value here rewrites _pulsers through SetMatrixSparsityValueAndSwapPulsers.
        /// </summary>
        public IChoiceValue<TxMatrixSparsityType> TxMatrixSparsity
        {
            get { return _matrixSparsity; }
        }
        /// <summary>
        /// The setter also pushes the device filter id to the TFM configuration. ApplySetup
        /// bypasses this and only stores the adjusted filter.
        /// </summary>
        public FilterInfo Filter
        {
            get { return _filterValue; }
            set
            {
                SetFilter(value);
            }
        }

        /// <summary>
        /// Filled from the capability filter dictionary's values at construction.
        /// </summary>
        public IReadOnlyList<FilterInfo> AvailableFilters => _availableFilters;

        /// <summary>
        /// Pulsers TFM setting.
        /// </summary>
        public IObservableList<uint> Pulsers => _pulsers;

        /// <summary>
        /// PulsersWithoutSparse TFM setting.
        /// </summary>
        public IObservableList<uint> PulsersWithoutSparse => _pulsersWithoutSparse;

        /// <summary>
        /// Receivers TFM setting.
        /// </summary>
        public IObservableList<uint> Receivers => _receivers;

        /// <summary>
        /// Gets the connector identifier of the probe.
        /// </summary>
        public ConnectorIdentifier RootConnectorIdentifier{ get; }

        /// <summary>
        /// Gets the probe assembly identifier of the probe.
        /// </summary>
        public ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }

        /// <summary>
        /// Gets the interval time of flight value (µs) on transmission for the last Law configured in TFM.
        /// </summary>
        public Interval.Interval IntervalTimeOfFlightInTransmission { get; private set; }

        /// <summary>
        /// Gets the interval time of flight value (µs) on reception for the last Law configured in TFM.
        /// </summary>
        public Interval.Interval IntervalTimeOfFlightInReception { get; private set; }


        public virtual uint ID { get; }
        /// <summary>
        /// Read-only view. Changes go through SetFmcMode, which may substitute a supported mode.
        /// </summary>
        public FmcMode FmcMode { get { return _fmcModeValue; } }

        /// <summary>
        /// Any value other than Full_Matrix counts as sparse. This flag is forwarded to
        /// FinalizeContextGroupsUpdate.
        /// </summary>
        public bool IsSparseApplied
        {
            get { return _matrixSparsityValue != TxMatrixSparsityType.Full_Matrix; }
        }

        public MatrixCaptureType MatrixCaptureType
        {
            get
            {
                return _matrixCaptureType;
            }
            set
            {
                // Equal values return early, so no sparsity recompute and no event.
                if (_matrixCaptureType == value)
                {
                    return;
                }
                _matrixCaptureType = value;
                // Sparsity is recomputed before the event, so handlers already see the new pulser
                // list.
                SetOptimalSparsity();
                MatrixCaptureTypeChanged?.Invoke();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Snapshot for persistence. Element indexes become ints and enums are converted to their
        /// setup forms. The connector identifier comes from the probe assembly identifier.
        /// </summary>
        public FullMatrixCaptureSettingsSetup ExtractSetup()
        {
            var setup = new FullMatrixCaptureSettingsSetup
            {
                Identifier = (int)ID,
                AnalogGain = _analogGain.Value,
                ConnectorIdentifier = ProbeAssemblyIdentifier.Identifier,
                PulseWidth = _pulserFrequency.PulseWidth.Value,
                PulserFrequency = _pulserFrequency.Frequency.Value,
                Pulsers = _pulsers.Select(pulser => (int)pulser).ToList(),
                Receivers = _receivers.Select(receiver => (int)receiver).ToList(),
                FmcMode = _fmcModeValue.Convert(),
                TxMatrixSparsity = _matrixSparsityValue.Convert(),
                MatrixCaptureType = _matrixCaptureType.Convert()
            };
            // Fills the setup's own filter object in place. With no current filter, it keeps
            // whatever the setup constructor put there.
            ExtractFilterSetup(setup.Filter);
            return setup;
        }

        /// <summary>
        /// Restores a snapshot with _isApplyingSetup set. The setup's pulser list is swapped in
        /// first. The sparsity SetValue may then regenerate it from the sparsity when capabilities
        /// are adjusted. With adjustment off, the early return keeps the saved list.
        /// </summary>
        public void ApplySetup(FullMatrixCaptureSettingsSetup newSetup)
        {
            FmcMode fmcMode = newSetup.FmcMode.Convert();
            // The flag is reset when the using block exits, including when one of the steps
            // throws.
            using (new ScopeWrapper(() => _isApplyingSetup = true, () => _isApplyingSetup = false))
            {
                // Goes through the capability fallback, so a saved mode the device lacks can be
                // replaced.
                SetFmcMode(fmcMode);
                _analogGain.SetValue(newSetup.AnalogGain);
                _pulserFrequency.ApplySetup(newSetup);
                // This is a direct list swap with no synchronizer call. Only the later sparsity
                // step may notify the groups.
                _pulsers.Swap(newSetup.Pulsers.Select(Convert.ToUInt32));
                _receivers.Swap(newSetup.Receivers.Select(Convert.ToUInt32));
                _matrixSparsity.SetValue(newSetup.TxMatrixSparsity.Convert());
                ApplyFilterSetup(newSetup.Filter);
                // Written to the field directly, which skips SetOptimalSparsity so the restored
                // sparsity is not overwritten.
                _matrixCaptureType = newSetup.MatrixCaptureType.Convert();
            }
        }

        /// <summary>
        /// Refreshes only the offered items from the current minimum pulser count. The selected
        /// value is not changed here.
        /// </summary>
        public void UpdateMatrixSparsityAvailability()
        {
            IEnumerable<TxMatrixSparsityType> choices = GetMatrixSparsityAvailableItems();
            _matrixSparsity.Items.Swap(choices);
        }

        /// <summary>
        /// Modify the behavior of SetMatrixSparsityValueAndSwapPulsers() according to a probe configuration, 
        /// due to the fact that the Setup of the TFM settings is set before the Configuration.
        /// When true, a matrix sparsity change does not finalize the context groups update.
        /// </summary>
        public void SetIsConfiguringProbe(bool isConfiguringProbe)
        {
            _isConfiguringProbe = isConfiguringProbe;
        }

        /// <summary>
        /// Picks a sparsity and regenerates pulsers without finalizing context groups. The field is
        /// set directly, not through the choice value's setter.
        /// </summary>
        public void SetOptimalSparsity()
        {
            // Plane wave imaging always uses every pulser.
            if (_matrixCaptureType == MatrixCaptureType.PlaneWaveImaging)
            {
                SetMatrixSparsityValueAndSwapPulsers(TxMatrixSparsityType.Full_Matrix, false);
            }
            else
            {
                // For example, a minimum count of 64 across the groups gives Sparse_1_4.
                TxMatrixSparsityType newValue = GetOptimalSparsity(GetMinimumPulserCountInAllGroups());
                SetMatrixSparsityValueAndSwapPulsers(newValue, false);
            }
        }

        /// <summary>
        /// Fixed at construction, so later capability changes are not reflected.
        /// </summary>
        public IReadOnlyList<TfmMode> GetAvailableTfmModes()
        {
            return _availableTfmModes;
        }

        /// <summary>
        /// Dual probes and axial configurations are limited to plain full matrix capture. Other
        /// cases get every type listed in the capabilities.
        /// </summary>
        public IReadOnlyList<MatrixCaptureType> GetAvailableFullMatrixCaptureType()
        {
            ProbeType? probeType = _configurationGetter.GetProbeType(ProbeAssemblyIdentifier);
            if (probeType == ProbeType.Dual || _configurationGetter.IsAxial())
            {
                return new[] { MatrixCaptureType.FullMatrixCapture };
            }
            return DeviceCapabilities.FullMatrixCaptureCapabilities.MatrixCaptureTypes;
        }

        public int GetMaximumFiringLawQuantity()
        {
            return DeviceCapabilities.FullMatrixCaptureCapabilities.MaximumFiringLawQuantity;
        }

        /// <summary>
        /// Replaces the index-based defaults with the probe's real element numbers, taken in probe
        /// order. For example, with 128 elements, 64 usable elements and a pulser quantity of 32,
        /// the first 64 numbers become available and the first 32 become the default pulsers. An
        /// empty element list makes Last throw.
        /// </summary>
        internal void DefineApertureForConnectedProbe(IPhasedArrayProbe probe)
        {
            uint usableElementCount = DeviceCapabilities.FullMatrixCaptureCapabilities.UsableElementsInterval.UpperBoundary;
            var allPulsers = probe.Pulser.Elements.Select(element => (uint)element.Number).ToList();
            // Later capped by the capability pulser count when sparse lists are generated.
            _maxPulserFromProbe = allPulsers.Last();
            uint pulserQuantityMax = DeviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.UpperBoundary;
            int allPulserCount = allPulsers.Count;
            // Taking the minimum keeps GetRange within the probe's element count.
            int adjustedPulserQty = (int)Math.Min(pulserQuantityMax, allPulserCount);
            int adjustedUsableElementCount = (int)Math.Min(usableElementCount, allPulserCount);

            List<uint> availablePulsers = allPulsers.GetRange(0, adjustedUsableElementCount);
            _availablePulsers.Swap(availablePulsers);

            List<uint> defaultPulsers = allPulsers.GetRange(0, adjustedPulserQty);
            _pulsersWithoutSparse.Swap(defaultPulsers);
            // Called without the finalize flag, so the synchronizer only resynchronizes pulsers.
            SwapPulsers(defaultPulsers);

            // Runs after the pulser swap because the minimum pulser count can fall back to
            // _pulsers.Count.
            UpdateMatrixSparsityAvailability();

            List<uint> allReceivers = probe.Receiver.Elements.Select(element => (uint)element.Number).ToList();

            uint receiverQuantityMax = DeviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.UpperBoundary;
            int allReceiverCount = allReceivers.Count;
            // Receivers follow the same capping as pulsers, but with the receiver quantity limit.
            int adjustedreceiverQty = (int)Math.Min(receiverQuantityMax, allReceiverCount);
            int adjustedUsableElementQty = (int)Math.Min(usableElementCount, allReceiverCount);

            List<uint> availableReceivers = allReceivers.GetRange(0, adjustedUsableElementQty);
            _availableReceivers.Swap(availableReceivers);

            List<uint> defaultReceivers = allReceivers.GetRange(0, adjustedreceiverQty);
            // Also notifies the synchronizer so the other groups get the receiver list.
            SwapReceivers(defaultReceivers);
        }

        /// <summary>
        /// Stores the union span of all groups' intervals: the lowest lower bound and the highest
        /// upper bound. For example, [2, 10] and [5, 20] give [2, 20]. An empty sequence leaves the
        /// inverted interval (MaxValue, MinValue).
        /// </summary>
        internal void UpdateIntervalTimeOfFlightInTransmission(IEnumerable<Interval.Interval> intervalsTimeOfFlightInTransmissionFromGroups)
        {
            double lowerBoundary = double.MaxValue;
            double upperBoundary = double.MinValue;
            foreach (Interval.Interval intervalTimeOfFlightInTransmission in intervalsTimeOfFlightInTransmissionFromGroups)
            {
                lowerBoundary = intervalTimeOfFlightInTransmission.LowerBoundary < lowerBoundary ? intervalTimeOfFlightInTransmission.LowerBoundary : lowerBoundary;
                upperBoundary = intervalTimeOfFlightInTransmission.UpperBoundary > upperBoundary ? intervalTimeOfFlightInTransmission.UpperBoundary : upperBoundary;
            }

            IntervalTimeOfFlightInTransmission = new Interval.Interval(lowerBoundary, upperBoundary);
        }

        /// <summary>
        /// Same union as for transmission, applied to the reception intervals. UpdateAScanLength
        /// reads its upper boundary.
        /// </summary>
        internal void UpdateIntervalTimeOfFlightInReception(IEnumerable<Interval.Interval> intervalsTimeOfFlightInReceptionFromGroups)
        {
            double lowerBoundary = double.MaxValue;
            double upperBoundary = double.MinValue;
            foreach (Interval.Interval intervalTimeOfFlightInTransmission in intervalsTimeOfFlightInReceptionFromGroups)
            {
                lowerBoundary = intervalTimeOfFlightInTransmission.LowerBoundary < lowerBoundary ? intervalTimeOfFlightInTransmission.LowerBoundary : lowerBoundary;
                upperBoundary = intervalTimeOfFlightInTransmission.UpperBoundary > upperBoundary ? intervalTimeOfFlightInTransmission.UpperBoundary : upperBoundary;
            }

            IntervalTimeOfFlightInReception = new Interval.Interval(lowerBoundary, upperBoundary);
        }

        /// <summary>
        /// Sends the current settings to the TFM data layer. It first applies the requested FMC
        /// mode, then creates the captures, then passes pulsers, receivers and A-scan values
        /// converted to device units.
        /// </summary>
        internal void UpdateDataProducer(FmcMode fmcMode, IReadOnlyList<IReadOnlyList<double>> vsaDelays, IVsaFiringLaw vsaFiringLaw)
        {
            SetFmcMode(fmcMode);

            IDataLayerTotalFocusingMethodConfiguration
                dataProducer = _configParams.DataProgramming.Configuration.TotalFocusingMethod;
            dataProducer.CreateFullMatrixCaptures();

            // With a VSA firing law, the unsparsed pulser set is sent. Otherwise the current,
            // possibly sparse list is sent. Each index is narrowed to a byte.
            List<byte> tfmPulsers = (vsaFiringLaw == null ? _pulsers : _pulsersWithoutSparse)
                .ToList()
                .ConvertAll(element => (byte)element);

            List<byte> tfmReceivers = _receivers
               .ToList()
               .ConvertAll(element => (byte)element);
            byte tfmRxAScanDecimationFactor = ((byte)_elementaryAScanDecimationFactor.Value);
            // Seconds to nanoseconds. For example, 2e-6 s becomes 2000 ns.
            double tfmRxElemScanStartOffsetNano = _elementaryAScanStart.Value.Convert(UnitType.Second, UnitType.Nanosecond);
            // Recomputes the length from the time-of-flight intervals before it is read on the
            // next line.
            UpdateAScanLength();
            double tfmRxElemScanLengthNano = _elementaryAScanLength.Value.Convert(UnitType.Second, UnitType.Nanosecond);
            // Decibels to centidecibels. For example, 12.5 dB becomes 1250, stored as an unsigned
            // 16-bit value.
            ushort analogGainCentiDecibel = (ushort)_analogGain.Value.Convert(UnitType.Decibel, UnitType.CentiDecibel);
            double pulseWidthMicroSecond = _pulserFrequency.PulseWidth.Value;
            // Derived from _fmcModeValue after SetFmcMode, so a fallback mode is already taken
            // into account.
            bool isPcieEnabled = IsPciEnabled();
            dataProducer.SetFullMatrixCaptureProgrammingParameters(
                tfmPulsers,
                tfmReceivers,
                tfmRxAScanDecimationFactor,
                tfmRxElemScanStartOffsetNano,
                tfmRxElemScanLengthNano,
                analogGainCentiDecibel,
                pulseWidthMicroSecond,
                isPcieEnabled,
                fmcMode,
                vsaDelays,
                vsaFiringLaw);
        }

        internal void UpdatePulserFrequencyWithProbeFrequency(IPhasedArrayProbe probe)
        {
            // Uses the probe's pulser inspection frequency.
            UpdatePulserFrequencyWithProbeFrequency(probe.Pulser.InspectionFrequency);
        }

        internal void UpdatePulserFrequencyWithProbeFrequency(double probeFrequency)
        {
            _pulserFrequency.UpdatePulserFrequency(probeFrequency);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a pulser count to the densest-skipping sparsity whose threshold it meets. For
        /// example, 100 gives Sparse_1_4, 40 gives Sparse_1_2 and 31 gives Full_Matrix. Sparse_1_16
        /// is never chosen here.
        /// </summary>
        private static TxMatrixSparsityType GetOptimalSparsity(int minimumPulserCount)
        {
            TxMatrixSparsityType newValue;
            if (minimumPulserCount >= 128)
            {
                newValue = TxMatrixSparsityType.Sparse_1_8;
            }
            else if (minimumPulserCount >= 64)
            {
                newValue = TxMatrixSparsityType.Sparse_1_4;
            }
            else if (minimumPulserCount >= 48)
            {
                newValue = TxMatrixSparsityType.Sparse_1_3;
            }
            else if (minimumPulserCount >= 32)
            {
                newValue = TxMatrixSparsityType.Sparse_1_2;
            }
            else
            {
                newValue = TxMatrixSparsityType.Full_Matrix;
            }

            return newValue;
        }

        /// <summary>
        /// Without capability adjustment, combined modes are reduced to a single one and the
        /// available list is ignored. With adjustment, a supported mode passes unchanged. An
        /// unsupported Real_Img_Phase becomes Phase, and any other unsupported mode becomes the
        /// first available one, which throws on an empty list.
        /// </summary>
        private FmcMode FallBackOnAvailableFmcModeValue(ICollection<FmcMode> availableChoices, FmcMode newChoice)
        {
            if (DeviceCapabilities.AdjustToDeviceCapabilities == false)
            {
                switch (newChoice)
                {
                    case FmcMode.FMC_Mode_Real_Img:
                        newChoice = FmcMode.FMC_Mode_Real;
                        break;
                    case FmcMode.FMC_Mode_Real_Img_Phase:
                        newChoice = FmcMode.FMC_Mode_Phase;
                        break;
                }
            }
            else
            {
                if (availableChoices.Contains(newChoice) == false)
                {
                    if (newChoice == FmcMode.FMC_Mode_Real_Img_Phase)
                    {
                        newChoice = FmcMode.FMC_Mode_Phase;
                    }
                    else
                    {
                        newChoice = availableChoices.First();
                    }
                }
            }

            return newChoice;
        }
        #endregion

        /// <summary>
        /// Stores the adjusted filter without sending a filter id to the TFM configuration.
        /// </summary>
        private void ApplyFilterSetup(FilterSetup filterSetup)
        {
            FilterInfo filterInfo = ConversionUtils.ConvertFilterInfoSetup(filterSetup);
            _filterValue = AdjustFilter(filterInfo);
        }

        /// <summary>
        /// Without capability adjustment the filter is kept as is. With it, an unknown filter is
        /// replaced by the first available one, or by null when none exist.
        /// </summary>
        private FilterInfo AdjustFilter(FilterInfo filterInfo)
        {
            if (DeviceCapabilities.AdjustToDeviceCapabilities == false)
            {
                return filterInfo;
            }
            if (_availableFilters.Contains(filterInfo))
            {
                return filterInfo;
            }
            return _availableFilters.FirstOrDefault();
        }

        /// <summary>
        /// Builds every capability-bound value with its start point. Gain and A-scan length start
        /// at their maximum, and A-scan start and decimation at their minimum. Pulsers and
        /// receivers start as 0..n-1 for the quantity limits, and the available lists as 0..n-1 for
        /// the usable element count.
        /// </summary>
        private void InitializeFullMatrixCaptureSettingsWithCapabilities()
        {
            var fullMatrixCaptureTechnologyCapabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;
            const string fullName = "FullMatrixCaptureSettings";
            {
                //Probe Getters, Device Capabilities  
                //From Device Capabilities
                SimpleInterval<double> gainInterval = fullMatrixCaptureTechnologyCapabilities.AnalogGainInterval;
                // Gain is in decibels and snapped to the capability resolution.
                _analogGain = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                    .SetUnitType(UnitType.Decibel)
                    .SetFullBoundary(gainInterval.LowerBoundary, gainInterval.UpperBoundary)
                    .SetValue(gainInterval.UpperBoundary)
                    .SetFixedResolution(fullMatrixCaptureTechnologyCapabilities.AnalogGainResolution)
                    .BuildResult(fullName + "." + nameof(_analogGain));
                // Makes gain read-only under the analog-gain constraint field.
                StateConstraintUtility.SetReadOnlyFor(_configParams.DataProgramming.Capabilities.Constraints, _analogGain, ConstraintField.FullMatrixCaptureSettingAnalogGain);

                //Pulsers_Receivers_Multiplex
                //From Device Capabilities
                SimpleInterval<uint> pulserQuantityInterval = DeviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval;
                // For example, an upper bound of 64 gives highest pulser index 63 in
                // SetMatrixSparsityValueAndSwapPulsers.
                _pulserQuantityIntervalFromCaps = new SimpleInterval<uint>(1, pulserQuantityInterval.UpperBoundary);

                _pulsers = new LocalObservableList<uint>(Enumerable.Range(0, (int)pulserQuantityInterval.UpperBoundary).Select(i => (uint)i));
                // Starts as a copy of the default pulsers. DefineApertureForConnectedProbe
                // replaces it later.
                _pulsersWithoutSparse = new LocalObservableList<uint>(_pulsers);
                SimpleInterval<uint> usableElementsInterval = DeviceCapabilities.FullMatrixCaptureCapabilities.UsableElementsInterval;
                var allPulsers = Enumerable.Range(0, (int)usableElementsInterval.UpperBoundary).Select(i => (uint)i).ToList();
                _availablePulsers = new LocalObservableList<uint>(allPulsers);

                SimpleInterval<uint> receiverQuantityInterval = fullMatrixCaptureTechnologyCapabilities.ReceiverQuantityInterval;
                _receivers = new LocalObservableList<uint>(Enumerable.Range(0, (int)receiverQuantityInterval.UpperBoundary).Select(i => (uint)i));
                var allReceivers = Enumerable.Range(0, (int)usableElementsInterval.UpperBoundary).Select(i => (uint)i).ToList();
                _availableReceivers = new LocalObservableList<uint>(allReceivers);

                //Ascan
                //From Device Capabilities
                SimpleInterval<double> aScanLengthInterval = fullMatrixCaptureTechnologyCapabilities.ElementaryAScanLengthInterval;
                // Length and start are stored in seconds. UpdateDataProducer converts them to
                // nanoseconds.
                _elementaryAScanLength = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                    .SetUnitType(UnitType.Second)
                    .SetFullBoundary(aScanLengthInterval.LowerBoundary, aScanLengthInterval.UpperBoundary)
                    .SetValue(aScanLengthInterval.UpperBoundary)
                    .SetFixedResolution(fullMatrixCaptureTechnologyCapabilities.ElementaryAScanLengthResolution)
                    .BuildResult(fullName + "." + nameof(_elementaryAScanLength));
                SimpleInterval<double> aScanStartOffsetInterval = fullMatrixCaptureTechnologyCapabilities.ElementaryAScanStartInterval;
                _elementaryAScanStart = new BoundedValueBuilder<double>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                    .SetUnitType(UnitType.Second)
                    .SetFullBoundary(aScanStartOffsetInterval.LowerBoundary, aScanStartOffsetInterval.UpperBoundary)
                    .SetValue(aScanStartOffsetInterval.LowerBoundary)
                    .SetFixedResolution(fullMatrixCaptureTechnologyCapabilities.ElementaryAScanStartResolution)
                    .BuildResult(fullName + "." + nameof(_elementaryAScanStart));
                SimpleInterval<uint> aScanDecimationFactorInterval = fullMatrixCaptureTechnologyCapabilities.ElementaryAScanDecimationFactorInterval;
                // This one has no unit or fixed resolution. The data layer receives it as a byte.
                _elementaryAScanDecimationFactor = new BoundedValueBuilder<uint>(nameof(InitializeFullMatrixCaptureSettingsWithCapabilities))
                    .SetFullBoundary(aScanDecimationFactorInterval.LowerBoundary, aScanDecimationFactorInterval.UpperBoundary)
                    .SetValue(aScanDecimationFactorInterval.LowerBoundary)
                    .BuildResult(fullName + "." + nameof(_elementaryAScanDecimationFactor));
            }

            InitializeFilter();
        }

        /// <summary>
        /// The default is the first value in the capability dictionary, or null when it is empty.
        /// </summary>
        private void InitializeFilter()
        {
            _availableFilters = DeviceCapabilities.FullMatrixCaptureCapabilities.Filters.Values.ToList();
            _filterValue = _availableFilters.FirstOrDefault();
        }

        /// <summary>
        /// Skips equal filters, so the device is only reprogrammed on a real change.
        /// </summary>
        private void SetFilter(FilterInfo value)
        {
            if (FilterInfo.Equals(_filterValue, value))
            {
                return;
            }

            _filterValue = value;
            _configParams.DataProgramming.Configuration.TotalFocusingMethod.SetFilterId(GetDeviceFilterId());
        }

        /// <summary>
        /// Looks up the capability key whose filter equals the current one. No match gives the
        /// default pair's key, 0. More than one match makes SingleOrDefault throw.
        /// </summary>
        internal UInt16 GetDeviceFilterId()
        {
            return DeviceCapabilities.FullMatrixCaptureCapabilities.Filters
                  .SingleOrDefault(f => f.Value.Equals(_filterValue))
                  .Key;
        }

        /// <summary>
        /// True for each mode that includes phase data.
        /// </summary>
        private bool IsPciEnabled()
        {
            return _fmcModeValue == FmcMode.FMC_Mode_Phase
                || _fmcModeValue == FmcMode.FMC_Mode_Real_Img_Phase
                || _fmcModeValue == FmcMode.FMC_Mode_Real_Phase;
        }

        /// <summary>
        /// Only a different mode goes through the capability fallback.
        /// </summary>
        private void SetFmcMode(FmcMode fmcMode)
        {
            if (fmcMode == _fmcModeValue)
            {
                return;
            }

            FmcMode availableMode = FallBackOnAvailableFmcModeValue(_availableFmcModes, fmcMode);

            _fmcModeValue = availableMode;
        }

        /// <summary>
        /// Sizes the choices by the smallest group, so every group can apply the selected sparsity.
        /// </summary>
        private IEnumerable<TxMatrixSparsityType> GetMatrixSparsityAvailableItems()
        {
            return GetMatrixSparsityAvailableItems(GetMinimumPulserCountInAllGroups());
        }

        /// <summary>
        /// A zero from the synchronizer falls back to this object's own pulser count.
        /// </summary>
        private int GetMinimumPulserCountInAllGroups()
        {
            int minCount = _tfmGroupsSynchronizer.GetGroupsMinimumPulserCount(this);
            if (minCount == 0)
            {
                minCount = _pulsers.Count;
            }
            return minCount;
        }
        /// <summary>
        /// Each option is offered only if it leaves at least 4 pulsers: 8/2, 12/3, 16/4, 32/8 and
        /// 64/16. For example, a count of 40 offers everything except Sparse_1_16.
        /// </summary>
        private static IEnumerable<TxMatrixSparsityType> GetMatrixSparsityAvailableItems(int pulsersCount)
        {
            // Always added : this choice will be always true
            List<TxMatrixSparsityType> items = new List<TxMatrixSparsityType> { TxMatrixSparsityType.Full_Matrix };
            if (pulsersCount >= 8)
            {
                items.Add(TxMatrixSparsityType.Sparse_1_2);
                if (pulsersCount >= 12)
                {
                    items.Add(TxMatrixSparsityType.Sparse_1_3);
                    if (pulsersCount >= 16)
                    {
                        items.Add(TxMatrixSparsityType.Sparse_1_4);
                        if (pulsersCount >= 32)
                        {
                            items.Add(TxMatrixSparsityType.Sparse_1_8);
                            if (pulsersCount >= 64)
                                items.Add(TxMatrixSparsityType.Sparse_1_16);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Stores the value first, so IsSparseApplied and ExtractSetup reflect it even when the
        /// early return skips the swap. Pulser indexes are regenerated from 0 up to min(capability
        /// quantity - 1, last probe element). For example, 64 and 127 give 63: Full_Matrix yields
        /// 0..63 and Sparse_1_4 yields 0, 4, ..., 60.
        /// </summary>
        private void SetMatrixSparsityValueAndSwapPulsers(TxMatrixSparsityType value, bool canFinalizeContextGroupsUpdate)
        {
            _matrixSparsityValue = value;
            // When restoring a setup without capability adjustment, the pulser list from the setup
            // is kept.
            if (_isApplyingSetup && DeviceCapabilities.AdjustToDeviceCapabilities == false)
            {
                return;
            }
            uint pulserCount = Math.Min((_pulserQuantityIntervalFromCaps.UpperBoundary - 1), _maxPulserFromProbe);
            if (_matrixSparsityValue == TxMatrixSparsityType.Full_Matrix)
            {
                // Range takes a count, so pulserCount + 1 includes the highest index.
                SwapPulsers(Enumerable.Range(0, (int)pulserCount + 1).Select(i => (uint)i), canFinalizeContextGroupsUpdate);
            }
            else
            {
                SwapPulsers(GetSparsedPulsers(_matrixSparsityValue, pulserCount), canFinalizeContextGroupsUpdate);
            }
        }

        /// <summary>
        /// The do-while always includes 0, even when maxPulser is 0. For example, a factor of 3
        /// with maximum 10 gives 0, 3, 6, 9.
        /// </summary>
        private static IEnumerable<uint> GetSparsedPulsers(TxMatrixSparsityType apertureValue, uint maxPulser)
        {
            uint factor = GetMatrixSparsityFactor(apertureValue);
            List<uint> sparsePulsers = new List<uint>();
            uint pulser = 0;
            do
            {
                sparsePulsers.Add(pulser);
                pulser += factor;
            }
            while (pulser <= maxPulser);

            return sparsePulsers;
        }

        /// <summary>
        /// Full_Matrix and any unlisted value throw. Callers only pass sparse values.
        /// </summary>
        private static uint GetMatrixSparsityFactor(TxMatrixSparsityType sparsityValue)
        {
            switch (sparsityValue)
            {
                case TxMatrixSparsityType.Sparse_1_2:
                    return 2;
                case TxMatrixSparsityType.Sparse_1_3:
                    return 3;
                case TxMatrixSparsityType.Sparse_1_4:
                    return 4;
                case TxMatrixSparsityType.Sparse_1_8:
                    return 8;
                case TxMatrixSparsityType.Sparse_1_16:
                    return 16;
                default:
                    throw new InvalidOperationException();
            };
        }

        /// <summary>
        /// Finalizes the context groups only when asked and outside ApplySetup. Every other case
        /// just resynchronizes pulsers across the groups.
        /// </summary>
        private void SwapPulsers(IEnumerable<uint> newPulsers, bool canFinalizeContextGroupsUpdate = false)
        {
            _pulsers.Swap(newPulsers);
            if (canFinalizeContextGroupsUpdate && _isApplyingSetup == false)
            {
                _tfmGroupsSynchronizer.FinalizeContextGroupsUpdate(IsSparseApplied, true, true);
            }
            else
            {
                _tfmGroupsSynchronizer.SynchronizePulsers(this);
            }
        }

        /// <summary>
        /// Unlike pulsers, receivers are always just synchronized and never trigger a finalize.
        /// </summary>
        private void SwapReceivers(IEnumerable<uint> newReceivers)
        {
            _receivers.Swap(newReceivers);
            _tfmGroupsSynchronizer.SynchronizeReceivers(this);
        }

        private void UpdateAScanLength()
        {
            // Uses the largest time of flight each way, taken from the union intervals built by
            // the Update methods.
            double tsTime = IntervalTimeOfFlightInTransmission.UpperBoundary;
            double trTime = IntervalTimeOfFlightInReception.UpperBoundary;

            // The A-scan length equals the largest transmit time of flight plus the largest
            // receive time of flight, plus this constant, in seconds. For example, 20 us + 25 us gives
            // 46 us. The BoundedValue may clamp the result to its bounds.
            const double shortStandByEndDelay = 1e-06;

            double aScanDuration = tsTime + trTime + shortStandByEndDelay;
            _elementaryAScanLength.Value = aScanDuration;
        }

        /// <summary>
        /// Only the Phase and Real modes can appear. Combined capability modes add nothing, so
        /// FallBackOnAvailableFmcModeValue maps them down. Without adjustment, both modes are
        /// listed.
        /// </summary>
        private List<FmcMode> CreateAvailableFmcModeAccordingToCapabilities()
        {
            List<FmcMode> result = new List<FmcMode>();
            if (DeviceCapabilities.AdjustToDeviceCapabilities == false)
            {
                result.Add(FmcMode.FMC_Mode_Phase);
                result.Add(FmcMode.FMC_Mode_Real);
                return result;
            }
            foreach (FmcMode mode in DeviceCapabilities.FullMatrixCaptureCapabilities.FmcModes)
            {
                switch (mode)
                {
                    case FmcMode.FMC_Mode_Phase:
                        result.Add(FmcMode.FMC_Mode_Phase);
                        break;
                    case FmcMode.FMC_Mode_Real:
                        result.Add(FmcMode.FMC_Mode_Real);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// A HashSet removes duplicates when several FMC modes map to the same TFM mode. Combined
        /// modes contribute both DelayAndSum and Pci, and an unlisted mode throws
        /// ArgumentException.
        /// </summary>
        private List<TfmMode> CreateAvailableTfmModeAccordingToCapabilities()
        {
            HashSet<TfmMode> result = new HashSet<TfmMode>();
            if (DeviceCapabilities.AdjustToDeviceCapabilities == false)
            {
                result.Add(TfmMode.DelayAndSum);
                result.Add(TfmMode.Pci);
                return result.ToList();
            }
            foreach (FmcMode mode in DeviceCapabilities.FullMatrixCaptureCapabilities.FmcModes)
            {
                switch (mode)
                {
                    case FmcMode.FMC_Mode_Real_Img:
                    case FmcMode.FMC_Mode_Real:
                        result.Add(TfmMode.DelayAndSum);
                        break;
                    case FmcMode.FMC_Mode_Phase:
                        result.Add(TfmMode.Pci);
                        break;
                    case FmcMode.FMC_Mode_Real_Img_Phase:
                    case FmcMode.FMC_Mode_Real_Phase:
                        result.Add(TfmMode.DelayAndSum);
                        result.Add(TfmMode.Pci);
                        break;
                    default:
                        throw new ArgumentException("mode");
                }

            }
            return result.ToList();
        }

        /// <summary>
        /// A null current filter leaves the target untouched. Otherwise each field is copied and
        /// the type is converted to its setup form.
        /// </summary>
        private void ExtractFilterSetup(FilterSetup filter)
        {
            if (_filterValue == null)
            {
                return;
            }
            filter.CenterFreq = _filterValue.CenterFreq;
            filter.Type = _filterValue.Type.Convert();
            filter.LowerCutoffFrequency = _filterValue.LowerCutoffFrequency;
            filter.UpperCutoffFrequency = _filterValue.UpperCutoffFrequency;
            filter.HasTofdCustomization = _filterValue.HasTofdCustomization;
        }
    }
}
