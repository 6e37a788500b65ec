/*
 * Holds the acquisition rate settings: the requested rate and its type, the applied rate, the
 * derived pulse repetition frequency, the optimal and maximal rates, and interleave mode. Rates
 * are in hertz here and are converted to and from millihertz for the acquisition configuration. A
 * requested rate is clipped and is programmed only while the state is Setup or Acquisition. Going
 * online reprograms it, and going offline captures the configured rate. Subscriptions to the group
 * list and to each group's pulsers, contexts, pulse width, pulser frequency and averaging keep the
 * pulse repetition frequency equal to the applied rate times the number of firings.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.BusinessCore.Programming.StateConstraints;

namespace Minoza.BusinessCore
{
    public class AcquisitionSettings : IAcquisitionSettings
    {
        /// <summary>
        /// Reported as the read-only optimal rate, in hertz.
        /// </summary>
        private const double OptimalRateValue = 60;
        /// <summary>
        /// Rate applied by the Default rate type. ApplySetup also uses it to recognise a default
        /// setup.
        /// </summary>
        private const double DefaultRateValue = 120;

        /// <summary>
        /// Convert turns millihertz into hertz and ConvertBack turns hertz into millihertz, as used
        /// throughout.
        /// </summary>
        private readonly UnitConverter<double> _milliToHertzConverter = new UnitConverter<double>(UnitType.Hertz, UnitType.Millihertz);

        private readonly IAcquisitionConfiguration _acquisitionConfiguration;
        private readonly ConfigurationParameter _configParams;
        private readonly DeviceCapabilities _caps;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        /// <summary>
        /// Requested rate in hertz, already clipped to the current minimum and maximum.
        /// </summary>
        private double _requestedRateValue;
        internal double PulseRepetitionFrequencyValue => _pulseRepetitionFrequencyValue;
        private double _pulseRepetitionFrequencyValue;

        private AcquisitionRateType _acquisitionRateType;

        private readonly BoundedValue<double> _appliedRate;
        /// <summary>
        /// Applied rate seen at the last rate change, compared against the new value to decide
        /// whether to notify.
        /// </summary>
        private double _backupAppliedRate;
        /// <summary>
        /// Applied rate in millihertz, reported while the state is offline.
        /// </summary>
        private double _appliedRateOffline;

        private readonly BoundedValue<double> _pulseRepetitionFrequency;
        private readonly IContextGroupList _contextGroupList;
        private readonly ObservableValue<bool> _interleaveEnabled;
        private State _currentState;

        internal AcquisitionSettings(IAcquisitionConfiguration acquisitionConfiguration, ConfigurationParameter configParams, DeviceCapabilities deviceCapabilities, IContextGroupList contextGroupList, INotificationLock notificationLock,
            ISetupChangedEventRaiser setupChangedEventRaiser, State state)
        {
            _acquisitionConfiguration = acquisitionConfiguration;
            _configParams = configParams;
            _contextGroupList = contextGroupList;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _currentState = state;

            // Starts at the device minimum, converted to millihertz, until a setup or an
            // online-to-offline change replaces it.
            _appliedRateOffline = _milliToHertzConverter.ConvertBack(deviceCapabilities.AcquisitionRateMinimum);

            OptimalRate = new ObservableValueBuilder<double>
            {
                NotificationLock = notificationLock,
            }
            .SetValue(OptimalRateValue)
            .SetReadOnly(true)
            .SetUnitType(UnitType.Hertz)
            .BuildResult(nameof(OptimalRate));

            // Takes the maximal rate computed now rather than a getter, so the value is read once
            // at construction.
            CurrentMaximalRate = new ObservableValueBuilder<double>
            {
                NotificationLock = notificationLock,
            }
            .SetValue(GetCurrentMaximalRate())
            .SetReadOnly(true)
            .SetUnitType(UnitType.Hertz)
            .BuildResult(nameof(CurrentMaximalRate));

            // Reads through GetAppliedAcquisitionRate, so it shows the configured rate when online
            // and the stored offline rate otherwise.
            _appliedRate = new BoundedValueBuilder<double>
            {
                NotificationLock = notificationLock,
            }
            .SetFullBoundary(deviceCapabilities.AcquisitionRateMinimum, deviceCapabilities.AcquisitionRateMaximum)
            .SetFixedResolution(deviceCapabilities.AcquisitionRateResolution)
            .SetValue(GetAppliedAcquisitionRate)
            .SetReadOnly(true)
            .SetUnitType(UnitType.Hertz)
            .BuildResult(nameof(AppliedRate));

            // Must run after _appliedRate exists because it reads its value.
            // _pulseRepetitionFrequency is still null here, so no notification is sent.
            UpdatePulserFrequencyRate();

            _pulseRepetitionFrequency = new BoundedValueBuilder<double>
            {
                NotificationLock = notificationLock,
            }
            .SetFullBoundary(deviceCapabilities.PulseRepetitionFrequencyMinimum, deviceCapabilities.PulseRepetitionFrequencyMaximum)
            .SetFixedResolution(deviceCapabilities.PulseRepetitionFrequencyResolution)
            .SetValue(() => _pulseRepetitionFrequencyValue)
            .SetReadOnly(true)
            .SetUnitType(UnitType.Hertz)
            .BuildResult(nameof(PulseRepetitionFrequency));

            _caps = deviceCapabilities;
            var constraints = configParams.DataProgramming.Capabilities.Constraints;

            _interleaveEnabled = new ObservableValueBuilder<bool>
            {
                NotificationLock = notificationLock
            }
            .SetValue(
            () => { return _configParams.DataProgramming.GetInterleaveModeEnabled(); },
                value => { _configParams.DataProgramming.SetInterleaveModeEnabled(value); })
            .SetReadOnly(false)
            .BuildResult();

            // Registers the interleave value with the programming constraints for the
            // acquisition-settings field.
            constraints.SetReadOnlyFor(_interleaveEnabled, ConstraintField.AcquisitionSettings);

            LockableEventHandler lockableHandler = new LockableEventHandler(this, notificationLock);
            // Configuration rate changes go through a handler tied to the notification lock and
            // end in OnAppliedRateChanged.
            _acquisitionConfiguration.RateChanged += (_, __) => lockableHandler.RaiseEvent();
            lockableHandler.LockableEvent += OnAppliedRateChanged;

            // Goes through the setter, which returns early if the field already holds Default.
            // Otherwise it clips 120 Hz and programs it when online.
            RateType = AcquisitionRateType.Default;

            // Taken after the rate type is set, because the setter may already have programmed a
            // new rate.
            _backupAppliedRate = GetAppliedAcquisitionRate();

            RegisterToGroupsChanges();
        }

        public double RequestedRate
        {
            get { return _requestedRateValue; }
            // Any direct assignment marks the rate as Custom.
            set { SetRequestedAcquisitionRate(value, AcquisitionRateType.Custom); }
        }

        public double MinimumRequestedRate => _caps.AcquisitionRateMinimum;

        public uint MaxThroughput => _acquisitionConfiguration.MaxThroughput;

        /// <summary>
        /// With only conventional groups the device allows a different maximum. An empty list is
        /// checked first because All() on an empty list would return true.
        /// </summary>
        public double MaximumRequestedRate
        {
            get
            {
                if(NoGroups())
                {
                    return _caps.AcquisitionRateMaximum;
                }

                return AreGroupsOnlyUtConventional() ? _caps.AcquisitionRateMaximumConventionalOnly : _caps.AcquisitionRateMaximum;
            }
        }

        private bool NoGroups()
        {
            return _contextGroupList.Count == 0;
        }

        private bool AreGroupsOnlyUtConventional()
        {
            return _contextGroupList.All(GroupNotTfmOrNotPa);
        }

        /// <summary>
        /// True only when the group is neither full-matrix-capture nor phased-array.
        /// </summary>
        private static bool GroupNotTfmOrNotPa(IContextGroup group)
        {
            return group.GroupTechnology != Technology.FullMatrixCaptureUltrasound && group.GroupTechnology != Technology.PhasedArrayUltrasound;
        }

        private void RegisterToGroupsChanges()
        {
            _contextGroupList.CollectionChanged += OnContextGroupListChanged;
            RegisterToContextGroupsEvents();
        }

        /// <summary>
        /// Maximum and Default reprogram the rate with their fixed values. Any other type, such as
        /// Custom, only records the type and raises the setup-changed event.
        /// </summary>
        public AcquisitionRateType RateType
        {
            get { return _acquisitionRateType; }
            set
            {
                if(value == _acquisitionRateType)
                {
                    return;
                }

                if(value == AcquisitionRateType.Maximum)
                {
                    SetRequestedAcquisitionRate(MaximumRequestedRate, AcquisitionRateType.Maximum);
                }
                else if (value == AcquisitionRateType.Default)
                {
                    SetRequestedAcquisitionRate(DefaultRateValue, AcquisitionRateType.Default);
                }
                else
                {
                    _acquisitionRateType = value;
                    _setupChangedEventRaiser?.RaiseSetupChangedEvent();
                }
            }
        }

        /// <summary>
        /// Notifies listeners of the applied rate only when it differs from the given earlier
        /// value.
        /// </summary>
        private void CompareAppliedRateAndRaise(double appliedRate)
        {
            if (!Comparison.AreApproximatelyEqual(appliedRate, _appliedRate.Value))
            {
                _appliedRate.NotifyValuePropertyChanged();
            }
        }

        public IBoundedValue<double> AppliedRate => _appliedRate;
        public IBoundedValue<double> PulseRepetitionFrequency => _pulseRepetitionFrequency;
        public IObservableValue<bool> InterleaveEnabled => _interleaveEnabled;
        public IObservableValue<double> OptimalRate { get; }
        public IObservableValue<double> CurrentMaximalRate { get; }

        private double GetCurrentMaximalRate()
        {
            return _configParams.DataProgramming.GetMaximalAcquisitionRate();
        }

        private double GetAppliedAcquisitionRate()
        {
            var appliedRateInMillihertz = GetAppliedAcquisitionRateInMillihertz();
            return _milliToHertzConverter.Convert(appliedRateInMillihertz);
        }

        private double GetAppliedAcquisitionRateInMillihertz()
        {
            // Value in millihertz: the live configuration rate while online, otherwise the stored
            // offline rate.
            return IsOnline() ? _acquisitionConfiguration.Rate : _appliedRateOffline;
        }

        private void OnAppliedRateChanged(object sender, EventArgs e)
        {
            ApplyAcquisitionRateChanged();
        }

        private void OnContextGroupListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RegisterToContextGroupsEvents();
            UpdatePulserFrequencyRate();
        }

        /// <summary>
        /// Runs at construction and again on every change to the group list, adding handlers to the
        /// groups present at that moment.
        /// </summary>
        private void RegisterToContextGroupsEvents()
        {
            RegisterTotalFocusingMethodGroups();
            RegisterPhasedArrayGroups();

            // Gives the list the method that removes this object's handlers from a group.
            _contextGroupList.SetUnregisterGroupDelegate(UnregisterGroup);
        }

        private void RegisterTotalFocusingMethodGroups()
        {
            var groups = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>();

            foreach(var group in groups)
            {
                group.FullMatrixCaptureSettings.Pulsers.CollectionChanged += OnPulsersChanged;
            }
        }

        private void RegisterPhasedArrayGroups()
        {
            var groups = _contextGroupList.FilterByType<IPhasedArrayConventionalContextGroup>();

            foreach(var group in groups)
            {
                group.ContextCollection.CollectionChanged += OnContextsChanged;
                group.PulseWidth.ValueChanged += OnAppliedRateChanged;
                group.PulserFrequency.ValueChanged += OnAppliedRateChanged;
                group.AveragingFactor.ValueChanged += OnAveragingChanged;
            }
        }

        private void OnAveragingChanged(object sender, EventArgs e)
        {
            UpdatePulserFrequencyRate();
        }

        private void OnPulsersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdatePulserFrequencyRate();
        }

        private void OnContextsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdatePulserFrequencyRate();
        }

        /// <summary>
        /// Example: an applied rate of 100 Hz, one PA group with averaging 2 and 3 contexts (6
        /// firings), and an FMC group with 16 distinct pulsers give 22 firings, so 2200 Hz.
        /// </summary>
        private void UpdatePulserFrequencyRate()
        {
            var old = _pulseRepetitionFrequencyValue;

            int nbFmcGroupPulser = TotalPulserFmc();
            int nbVsaLawsGroupPulser = TotalVsaLaws();
            int nbContextsPaAndUt = TotalContextsPaAndUt();
            _pulseRepetitionFrequencyValue = _appliedRate.Value * (nbFmcGroupPulser + nbVsaLawsGroupPulser + nbContextsPaAndUt);

            // The null check covers the call made in the constructor before the bounded value is
            // built.
            if(_pulseRepetitionFrequency != null && !Comparison.AreApproximatelyEqual(old, _pulseRepetitionFrequencyValue))
            {
                _pulseRepetitionFrequency.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Removes exactly the handlers that the registration methods add for each group kind.
        /// </summary>
        internal void UnregisterGroup(IContextGroup group)
        {
            if(group is ITotalFocusingMethodContextGroup tfmGroup)
            {
                tfmGroup.FullMatrixCaptureSettings.Pulsers.CollectionChanged -= OnPulsersChanged;
            }
            else if(group is IPhasedArrayConventionalContextGroup paUtGroup)
            {
                paUtGroup.ContextCollection.CollectionChanged -= OnContextsChanged;
                paUtGroup.PulseWidth.ValueChanged -= OnAppliedRateChanged;
                paUtGroup.PulserFrequency.ValueChanged -= OnAppliedRateChanged;
                paUtGroup.AveragingFactor.ValueChanged -= OnAveragingChanged;
            }
        }

        /// <summary>
        /// Snapshot used for setups and for before/after comparisons in CompareSetupAndRaise.
        /// </summary>
        public AcquisitionSettingsSetup ExtractSetup()
        {
            return new AcquisitionSettingsSetup
            {
                Rate = RequestedRate,
                AppliedRate = AppliedRate.Value,
                InterleaveEnabled = InterleaveEnabled.Value,
            };
        }

        /// <summary>
        /// A null backup is ignored. Otherwise listeners are notified for the applied rate and the
        /// interleave flag where they differ from the backup.
        /// </summary>
        public void CompareSetupAndRaise(AcquisitionSettingsSetup backup)
        {
            if(backup == null)
            {
                return;
            }

            CompareAppliedRateAndRaise(backup.AppliedRate);

            if(backup.InterleaveEnabled != InterleaveEnabled.Value)
            {
                _interleaveEnabled.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// While offline, the setup's applied rate is stored in millihertz so that AppliedRate
        /// reports it. A null setup is ignored.
        /// </summary>
        public void ApplySetup(AcquisitionSettingsSetup newSetup)
        {
            if(newSetup == null)
            {
                return;
            }

            if(!IsOnline())
            {
                _appliedRateOffline = _milliToHertzConverter.ConvertBack(newSetup.AppliedRate);
            }
            // Sets the type to Custom. If the clipped rate equals 120 Hz, the next check turns the
            // type back to Default without reprogramming.
            RequestedRate = newSetup.Rate;
            _interleaveEnabled.SetValue(newSetup.InterleaveEnabled);

            if(Comparison.AreApproximatelyEqual(RequestedRate, DefaultRateValue))
            {
                _acquisitionRateType = AcquisitionRateType.Default;
            }
        }

        public event Action RequestedRateChanged;

        /// <summary>
        /// Example: requesting 1,000,000 Hz when the maximum is 10,000 stores 10,000. The value is
        /// stored even offline and programmed later when the state goes online.
        /// </summary>
        private void SetRequestedAcquisitionRate(double value, AcquisitionRateType acquisitionRateType)
        {
            _requestedRateValue = Clipping.Clip(value, MinimumRequestedRate, MaximumRequestedRate);
            _acquisitionRateType = acquisitionRateType;

            if(IsOnline())
            {
                ProgramRequestedRate();
            }
        }

        /// <summary>
        /// Compares in hertz and writes in millihertz. Nothing is written and no event is raised if
        /// the configured rate already matches.
        /// </summary>
        private void ProgramRequestedRate()
        {
            double currentRate = _milliToHertzConverter.Convert(_acquisitionConfiguration.Rate);
            if(Comparison.AreApproximatelyEqual(_requestedRateValue, currentRate))
            {
                return;
            }

            _acquisitionConfiguration.Rate = _milliToHertzConverter.ConvertBack(_requestedRateValue);
            RequestedRateChanged?.Invoke();
            _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        }
        public IAcquisitionSettingsEditor CreateAcquisitionSettingsEditor(State state)
        {
            return new AcquisitionSettingsEditor(this, state);
        }

        /// <summary>
        /// Only transitions between online and offline states act. Changes within either side leave
        /// the rates as they are.
        /// </summary>
        public void OnStateChanged(State state)
        {
            bool isPreviousStateOnline = IsOnline();
            _currentState = state;
            bool isCurrentStateOnline = IsOnline();

            if(!isPreviousStateOnline && isCurrentStateOnline)
            {
                ReApplyRequestedRate();
            }
            else if(isPreviousStateOnline && !isCurrentStateOnline)
            {
                // Keeps the last configured rate, already in millihertz, so that AppliedRate stays
                // stable while offline.
                _appliedRateOffline = _acquisitionConfiguration.Rate;
            }
        }

        /// <summary>
        /// Compares in millihertz. Unlike ProgramRequestedRate, it runs the applied-rate update
        /// directly and does not raise the setup-changed event.
        /// </summary>
        private void ReApplyRequestedRate()
        {
            double currentRate = _milliToHertzConverter.ConvertBack(_requestedRateValue);
            if(!Comparison.AreApproximatelyEqual(_acquisitionConfiguration.Rate, currentRate))
            {
                _acquisitionConfiguration.Rate = currentRate;
                ApplyAcquisitionRateChanged();
                RequestedRateChanged?.Invoke();
            }
        }

        /// <summary>
        /// The order matters: first notify against the previous backup, then store the new value,
        /// then recompute the pulse repetition frequency from it.
        /// </summary>
        private void ApplyAcquisitionRateChanged()
        {
            CompareAppliedRateAndRaise(_backupAppliedRate);
            _backupAppliedRate = _appliedRate.Value;
            UpdatePulserFrequencyRate();
        }

        private bool IsOnline()
        {
            // Only Setup and Acquisition count as online.
            return _currentState == State.Setup || _currentState == State.Acquisition;
        }

        /// <summary>
        /// Full-matrix-capture groups are grouped by probe assembly, and each pulser is counted
        /// once per assembly. For example, groups sharing an assembly with pulsers {1,2} and {2,3}
        /// give 3.
        /// </summary>
        private int TotalPulserFmc()
        {
            var fmcGroupPulsers = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>();
            var fmcPulserSettings = fmcGroupPulsers.Where(group => group.MatrixCaptureType == Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType.FullMatrixCapture).Select(group => group.FullMatrixCaptureSettings);
            var pulserByProbeAssembly = fmcPulserSettings.GroupBy(settings => settings.ProbeAssemblyIdentifier);

            int total = 0;

            foreach (var g in pulserByProbeAssembly)
            {
                total += g.SelectMany(settings => settings.Pulsers).Distinct().Count();
            }

            return total;
        }

        /// <summary>
        /// Each circular-wave-imaging group adds the beam quantity of its firing law.
        /// </summary>
        private int TotalVsaLaws()
        {
            var fmcGroupPulsers = _contextGroupList.FilterByType<ITotalFocusingMethodContextGroup>();
            var fmcVsaLaws = fmcGroupPulsers.Where(group => group.MatrixCaptureType == Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType.CircularWaveImaging).Select(group => group.VsaFiringLaw);

            int total = 0;

            foreach(var i in fmcVsaLaws)
            {
                total += i.BeamQuantity;
            }

            return total;
        }

        /// <summary>
        /// Each PA or UT group adds its averaging factor times its context count. A group with a
        /// null averaging factor adds nothing.
        /// </summary>
        private int TotalContextsPaAndUt()
        {
            var paGroups = _contextGroupList.FilterByType<IPhasedArrayConventionalContextGroup>();

            int total = 0;

            foreach(var group in paGroups)
            {
                int averaging = group.AveragingFactor == null ? 0 : (int)group.AveragingFactor.Value;
                total += averaging * group.Contexts.Count;
            }

            return total;
        }
    }
}
