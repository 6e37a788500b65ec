/*
 * Presents one business gate to the UI as bindable properties: enabled flag, start, width,
 * threshold, event type, peak type, polarity, synchronization type and configuration type, each
 * built over the business values through the property builders. Start and width are shown in the
 * unit and path/angle correction chosen by the group settings, through an ultrasound unit
 * converter. User edits to them go through SetCscanWindow. It turns both numbers with one factor
 * into millimetres of true depth or tenths of a nanosecond of full path, depending on the local
 * configuration type, and programs the business window. The threshold is shown scaled by a
 * percentage mode held in a field. Business change events and the wave type are subscribed in the
 * constructor and released in Dispose, and most edits end by asking the playback command manager
 * to reprocess and raising events so owners refresh readings and synchronization.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.BusinessCore;
    using Minoza.Model.Diagnostic;
    using Minoza.Model.Playback;
    using Minoza.Model.Tool;
    using Minoza.Model.Tool.Converter;
    using Minoza.Model.Tool.Property;
    using Minoza.Model.UltrasoundTechnology;
    using UltrasoundFoundation;
    using UltrasoundFoundation.Unit;
    using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
    using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
    using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
    using UltrasoundUnitType = Minoza.Model.UltrasoundTechnology.UltrasoundUnitType;

    /// <summary>
    /// One instance per business gate, identified by that gate's ID. It owns every property and
    /// observable value it builds, and Dispose releases all of them.
    /// </summary>
    public sealed class Gate : IInternalGate
    {
        #region Fields

        /// <summary>
        /// Millimetre step sizes for both start and width. Inch and microsecond displays use the
        /// finer lists below instead.
        /// </summary>
        private static readonly double[] GateIncrements = { 0.01, 0.1, 1, 10 };

        // For gates in inch or time where you usually need to set resolution smaller than 0.01.
        private static readonly double[] ImperialAndTimeGateStartIncrements = { 0.001, 0.05, 0.5, 1 };

        // For gates in inch or time where you usually need to set resolution smaller than 0.01.
        private static readonly double[] ImperialAndTimeGateRangeIncrements = { 0.001, 0.005, 0.05, 0.5, 1 };

        /// <summary>
        /// Business gate behind every property. It is the source of every displayed value and the
        /// target of every write, and the constructor rejects null.
        /// </summary>
        private readonly Minoza.BusinessCore.IGate _gate;
        private readonly UltrasoundUnitConverter<double> _ultrasoundUnitConverter;
        /// <summary>
        /// Threshold as the user sees it: the business value passed through the percentage-mode
        /// converter. It is bounded from the converted business minimum up to 100.
        /// </summary>
        private readonly BoundedValue<double> _thresholdScaledWithPercentageMode;
        private readonly IVelocity _velocity;
        private readonly NumericProperty<double> _startProperty;
        private readonly NumericProperty<double> _rangeProperty;
        /// <summary>
        /// Refracted angle handed to the unit converter in degrees. It only affects values when the
        /// angle correction is TrueDepth.
        /// </summary>
        private readonly double _refractedAngle;
        private readonly NumericProperty<double> _thresholdProperty;
        private readonly ChoiceProperty<GateConfigurationType> _configurationTypeProperty;
        private readonly ChoiceValue<GateConfigurationType> _configurationTypeValue;
        private readonly SimpleChoiceProperty<GateEventType> _eventTypeProperty;
        private readonly ChoiceProperty<GatePeakType> _peakTypeProperty;
        /// <summary>
        /// PeakType exposes this decorator rather than the raw property, with SetGatePeakType as
        /// its setter action.
        /// </summary>
        private readonly SetterActionChoicePropertyDecorator<GatePeakType> _peakTypeDecorator;
        private readonly ChoiceProperty<GateSignalPolarity> _signalPolarityProperty;
        private readonly ConvertibleChoiceProperty<SynchronizationSource, GateSynchronizationType> _synchronizationTypeProperty;
        private readonly SetterActionChoicePropertyDecorator<GateSynchronizationType> _synchronizationTypeDecorator;
        /// <summary>
        /// Computed flag read from GetSynchronizationTypeReadOnlyStatus. It is pull-based, so it
        /// only changes for listeners when NotifyValuePropertyChanged is called.
        /// </summary>
        private readonly ObservableValue<bool> _synchronizationTypeExternalReadOnly;
        private readonly ValueProperty<bool> _isEnabled;
        private readonly ValueProperty<bool> _isEditing;
        private readonly ObservableValue<bool> _thresholdExternalReadOnly;
        private readonly ObservableValue<bool> _configurationTypeExternalReadOnly;
        private readonly Color _gateColor;
        private readonly IGateSynchronizerSourceUpdater _gateSynchronizerSourceUpdater;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        /// <summary>
        /// Computed from GetSynchronizationReadOnly and passed to the delegated setters of Start
        /// and Width, which blocks those setters while it is true.
        /// </summary>
        private readonly ObservableValue<bool> _synchronizationReadOnly;
        /// <summary>
        /// Writable flag that callers set from outside. Its change callback re-notifies
        /// _synchronizationReadOnly.
        /// </summary>
        private readonly ValueProperty<bool> _aScanSynchronizationReadOnly;
        /// <summary>
        /// Backing value of _aScanSynchronizationReadOnly. It starts false, and
        /// SetGateEnabledCallback re-notifies it.
        /// </summary>
        private readonly ObservableValue<bool> _aScanSynchronizationReadOnlyValue;
        /// <summary>
        /// Local copy of the business configuration type. SetCscanWindow and
        /// GetBusinessProgrammationInfos read it to choose depth or time programming.
        /// </summary>
        private GateConfigurationType _configurationType;
        /// <summary>
        /// True only while the threshold setter writes the business value.
        /// OnBusinessThresholdPropertyChanged uses it to ignore the echo of that write.
        /// </summary>
        private bool _settingThreshold;
        /// <summary>
        /// Read by the percentage-mode converter through a lambda on every conversion, so a new
        /// mode takes effect without rebuilding the threshold value.
        /// </summary>
        private double _percentageMode;
        /// <summary>
        /// External lock on the configuration type, set through SetConfigurationTypeReadOnly and
        /// combined with the enabled state in GetConfigurationTypeReadOnly.
        /// </summary>
        private bool _configurationTypeReadOnly;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// External lock on the synchronization type, set through SetSynchronizationTypeReadOnly.
        /// </summary>
        private bool _isSynchronizationTypeReadOnly;

        #endregion

        #region Events

        /// <summary>
        /// Raised by SetSynchronizationType, and when gate 0's event type is set while the business
        /// event type is Peak.
        /// </summary>
        public event EventHandler SynchronizationTypeChanged;
        public event Action IsEnabledChanged;
        /// <summary>
        /// Raised with this gate by RaiseUpdateGateCycleHandler, including on a configuration type
        /// change before the window is reprogrammed.
        /// </summary>
        public event Action<IGate> UpdateGateCycleHandler;
        /// <summary>
        /// Raised after a user change of event type or peak type.
        /// </summary>
        public event Action ConfigureReadings;
        public event Action UpdateThicknessAfterPeakTypeChange;
        public event Action UpdateThicknessAfterEventTypeChange;

        #endregion

        #region Properties

        public uint ID
        {
            get { return _gate.ID; }
        }

        public IChoiceProperty<GateEventType> EventType
        {
            get
            {
                return _eventTypeProperty;
            }
        }

        public IValueProperty<bool> IsEnabled
        {
            get
            {
                return _isEnabled;
            }
        }

        /// <summary>
        /// Returns the decorator, so a user write also runs SetGatePeakType.
        /// </summary>
        public IChoiceProperty<GatePeakType> PeakType
        {
            get
            {
                return _peakTypeDecorator;
            }
        }

        public IChoiceProperty<GateSignalPolarity> SignalPolarity
        {
            get
            {
                return _signalPolarityProperty;
            }
        }

        public INumericProperty<double> Threshold
        {
            get
            {
                return _thresholdProperty;
            }
        }

        public INumericProperty<double> Start
        {
            get
            {
                return _startProperty;
            }
        }

        /// <summary>
        /// Exposes the range property. Its builder name is "Width" although the business field is a
        /// range.
        /// </summary>
        public INumericProperty<double> Width
        {
            get
            {
                return _rangeProperty;
            }
        }

        /// <summary>
        /// Returns the decorator, so a user write also runs
        /// SetSynchronizationTypeAndPlaySoftProcess.
        /// </summary>
        public IChoiceProperty<GateSynchronizationType> SynchronizationType
        {
            get
            {
                return _synchronizationTypeDecorator;
            }
        }

        public IValueProperty<bool> IsEditing
        {
            get
            {
                return _isEditing;
            }
        }

        public IChoiceProperty<GateConfigurationType> ConfigurationType
        {
            get
            {
                return _configurationTypeProperty;
            }
        }

        /// <summary>
        /// Taken directly from the business gate, with no conversion.
        /// </summary>
        public uint AmplitudeDataSize
        {
            get
            {
                return _gate.AmplitudeDataSize;
            }
        }

        public IValueProperty<bool> AScanSynchronizationReadOnly
        {
            get
            {
                return _aScanSynchronizationReadOnly;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Validates gate, velocity and playback manager, then builds every property in a fixed
        /// order and subscribes to the velocity's wave type last.
        /// </summary>
        public Gate(Minoza.BusinessCore.IGate gate, double percentageMode, IVelocity velocity, double refractedAngle,
            UltrasoundCorrectionType groupUltrasoundCorrection, UltrasoundUnitType groupUltrasoundUnit, IGateSynchronizerSourceUpdater gateSynchronizerSourceUpdater,
            IPlaybackCommandManager playbackCommandManager, RectificationType rectificationType, AScanSynchronizationType ascanSynchronizationType)
        {
            if (gate == null)
            {
                throw new ArgumentNullException("gate");
            }

            if (velocity == null)
            {
                throw new ArgumentNullException("velocity");
            }

            if (playbackCommandManager == null)
            {
                throw new ArgumentNullException("playbackCommandManager");
            }

            _gate = gate;
            _percentageMode = percentageMode;
            _velocity = velocity;
            // GetGateColor reads ID, which reads _gate, so this must come after the gate is
            // stored. The color is fixed for the gate's lifetime.
            _gateColor = GetGateColor();
            _refractedAngle = refractedAngle;
            _gateSynchronizerSourceUpdater = gateSynchronizerSourceUpdater;
            _playbackCommandManager = playbackCommandManager;
            // The order of these initializers matters. Start and Width take
            // _synchronizationReadOnly for their delegated setters, and most properties read
            // IsEnabled.Value for their initial read-only state. The converter must exist before
            // Start and Width because they read its TargetUnit.
            InitializeAScanSynchronizationReadOnly(out _synchronizationReadOnly, out _aScanSynchronizationReadOnly, out _aScanSynchronizationReadOnlyValue);
            // The out arguments assign the fields directly, so each field is already set when the
            // next initializer reads it.
            InitializeIsEnabled(ascanSynchronizationType, out _isEnabled);
            InitializeConfigurationType(out _configurationTypeProperty, out _configurationTypeExternalReadOnly, out _configurationTypeValue);
            InitializeUltrasoundUnitConverter(out _ultrasoundUnitConverter, groupUltrasoundCorrection, groupUltrasoundUnit);
            InitializeStart(out _startProperty);
            InitializeRange(out _rangeProperty);
            // Passing the field by out makes it share storage with the parameter, so the null
            // check inside the threshold setter sees it become non-null as soon as the build
            // result is assigned.
            InitializeThreshold(out _thresholdProperty, out _thresholdScaledWithPercentageMode, out _thresholdExternalReadOnly);
            InitializeEventType(out _eventTypeProperty);
            InitializePeakType(out _peakTypeProperty, out _peakTypeDecorator);
            InitializeSignalPolarity(out _signalPolarityProperty);
            InitializeSynchronizationType(out _synchronizationTypeProperty, out _synchronizationTypeDecorator,
                out _synchronizationTypeExternalReadOnly);
            _isEditing = InitializeIsEditing();
            // Subscribed after the converter exists, because OnWaveTypeChanged writes its
            // velocity.
            _velocity.WaveType.PropertyChanged += OnWaveTypeChanged;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches every handler the constructor attached, then disposes each owned property and
        /// observable value. The null-conditional calls let it run even if a field was never
        /// assigned.
        /// </summary>
        public void Dispose()
        {
            if (_velocity?.WaveType != null)
            {
                _velocity.WaveType.PropertyChanged -= OnWaveTypeChanged;
            }

            // These three handlers were attached in InitializeThreshold and
            // InitializeConfigurationType. They must be removed, or the business gate would keep
            // this wrapper alive and keep calling it.
            _gate.Threshold.PropertyChanged -= OnBusinessThresholdPropertyChanged;
            _gate.ConfigurationType.ReadOnlyChanged -= OnConfigurationTypeReadOnlyChanged;
            _gate.ConfigurationType.ValueChanged -= OnConfigurationTypeValueChanged;
            _isEnabled?.Dispose();
            _configurationTypeProperty?.Dispose();
            _configurationTypeValue?.Dispose();
            _startProperty?.Dispose();
            _rangeProperty?.Dispose();
            _thresholdProperty?.Dispose();
            _peakTypeProperty?.Dispose();
            _peakTypeDecorator?.Dispose();
            _signalPolarityProperty?.Dispose();
            _synchronizationTypeExternalReadOnly?.Dispose();
            _synchronizationTypeDecorator?.Dispose();
            _synchronizationTypeProperty?.Dispose();
            _isEditing?.Dispose();
            _thresholdScaledWithPercentageMode?.Dispose();
            _thresholdExternalReadOnly?.Dispose();
            _configurationTypeExternalReadOnly?.Dispose();
            _synchronizationReadOnly?.Dispose();
            _aScanSynchronizationReadOnly?.Dispose();
            _aScanSynchronizationReadOnlyValue?.Dispose();
        }

        #endregion

        /// <summary>
        /// Read lazily by _synchronizationReadOnly. Start and width setters are blocked when the
        /// business gate is disabled or the A-scan flag is set.
        /// </summary>
        private bool GetSynchronizationReadOnly()
        {
            return !_gate.IsEnabled.Value || _aScanSynchronizationReadOnly.Value;
        }

        #region Public Methods

        /// <summary>
        /// Only the event type's read-only predicate depends on the synchronizer's A-scan state, so
        /// re-notifying it is enough to refresh after the source changes.
        /// </summary>
        public void UpdateAvailableSynchronizationSource()
        {
            _eventTypeProperty.NotifyIsReadonlyPropertyChanged();
        }

        /// <summary>
        /// Reads the threshold in the old scale before the mode changes. With needToUpdate, the
        /// same displayed number is written back, so ConvertBack under the new mode changes the
        /// business level. Without it, listeners are only told to recompute the display from the
        /// unchanged business value.
        /// </summary>
        internal void OnPercentageModeChanged(double percentageMode, bool needToUpdate)
        {
            double currentValue = Threshold.Value;
            _percentageMode = percentageMode;

            if (needToUpdate)
            {
                _thresholdScaledWithPercentageMode.Value = currentValue;
            }
            else
            {
                _thresholdScaledWithPercentageMode.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// Only full path (the time of flight) shows the round trip. True depth and half path show
        /// the one-way path, and only true depth corrects it by the angle.
        /// </summary>
        internal void OnGroupUltrasoundCorrectionTypeChanged(UltrasoundCorrectionType groupUltrasoundCorrection)
        {
            if (groupUltrasoundCorrection == UltrasoundCorrectionType.FullPath)
            {
                _ultrasoundUnitConverter.TargetPathCorrection = PathCorrectionType.Full;
            }
            else
            {
                _ultrasoundUnitConverter.TargetPathCorrection = PathCorrectionType.Half;
            }
            // Angle correction is chosen separately from path correction: only TrueDepth maps to
            // angle-corrected, and every other correction type maps to None.
            _ultrasoundUnitConverter.TargetAngleCorrection = GetAngleCorrection(groupUltrasoundCorrection);
        }

        /// <summary>
        /// Time display always uses microseconds, as the A-scan window does. Any other unit type
        /// follows the global distance unit.
        /// </summary>
        internal void OnGroupUltrasoundUnitTypeChanged(UltrasoundUnitType groupUltrasoundUnit)
        {
            if (groupUltrasoundUnit == UltrasoundUnitType.Time)
            {
                _ultrasoundUnitConverter.TargetUnit = UnitType.Microsecond;
            }
            else
            {
                _ultrasoundUnitConverter.TargetUnit = Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value;
            }
        }

        /// <summary>
        /// Refreshes the distance unit only when the gate is not showing time, so a microsecond
        /// display is left untouched.
        /// </summary>
        internal void OnDistanceUnitChanged()
        {
            // The category check lets a microsecond target survive a distance unit change, while
            // an inch or millimetre target follows the new unit.
            if (UnitUtils.GetUnitTypeCategory(_ultrasoundUnitConverter.TargetUnit) != UnitCategory.Time)
            {
                _ultrasoundUnitConverter.TargetUnit = Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value;
            }
        }

        #endregion

        #region Initializer

        /// <summary>
        /// Binds IsEnabled to the business flag and locks it only for gate 0 under GateICrossing
        /// A-scan synchronization. Every change goes through SetGateEnabledCallback.
        /// </summary>
        private void InitializeIsEnabled(AScanSynchronizationType ascanSynchronizationType, out ValueProperty<bool> isEnabled)
        {
            bool isGateEnabledReadonly = IsGateEnabledReadonly(ascanSynchronizationType);
            // The property is built from a shared pooled builder, so Reset clears settings left by
            // any earlier build before this one is configured.
            isEnabled = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, "InitializeIsEnabled")
                .Reset()
                .SetSourceValue(_gate.IsEnabled)
                .SetValueChangedCallback(SetGateEnabledCallback)
                .SetReadOnly(isGateEnabledReadonly)
                .BuildResult(String.Format("{0}_Gate{1}", "IsEnabled", ID));
            isEnabled.UpdateDebugInformation(GetType().FullName, "InitializeIsEnabled");
        }

        /// <summary>
        /// The null check avoids invoking an event with no subscribers. Subscribers receive this
        /// gate as the argument.
        /// </summary>
        public void RaiseUpdateGateCycleHandler()
        {
            if (UpdateGateCycleHandler != null)
            {
                UpdateGateCycleHandler(this);
            }
        }

        /// <summary>
        /// Runs after the enabled flag changes. It restarts playback with the matching processing,
        /// informs listeners, then re-derives every property's read-only state from the new value.
        /// </summary>
        private void SetGateEnabledCallback()
        {
            if (_isEnabled.Value)
            {
                // Enabling reprocesses all data without display, while disabling only replays when
                // a gate is synchronized.
                _playbackCommandManager.PlayAllWithSoftProcessingNoDisplay();
            }
            else
            {
                _playbackCommandManager.PlayAtIfGateSynchronized();
            }

            if (IsEnabledChanged != null)
            {
                IsEnabledChanged();
            }

            bool gatePropertyReadOnly = !_isEnabled.Value;
            _startProperty.IsReadOnly = gatePropertyReadOnly;
            _rangeProperty.IsReadOnly = gatePropertyReadOnly;
            _thresholdProperty.IsReadOnly = gatePropertyReadOnly;
            _peakTypeProperty.IsReadOnly = gatePropertyReadOnly;
            // Configuration type and polarity use their own rules. The configuration type also
            // respects the external lock, and polarity stays locked.
            _configurationTypeProperty.IsReadOnly = GetConfigurationTypeReadOnly();
            _signalPolarityProperty.IsReadOnly = GetSignalPolarityReadOnly();
            // Other gates may offer or lose this gate as a synchronization source when it is
            // enabled or disabled.
            _gateSynchronizerSourceUpdater.UpdateAvailableSynchronizationSource((GateID)ID);
            // These three flags are computed on read and do not watch IsEnabled, so they must be
            // re-notified here or the UI would show stale locks.
            _aScanSynchronizationReadOnlyValue.NotifyValuePropertyChanged();
            _eventTypeProperty.NotifyIsReadonlyPropertyChanged();
            _synchronizationTypeExternalReadOnly.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Stores the external lock and re-notifies the computed flag. The stored flag is combined
        /// with the enabled state when read.
        /// </summary>
        public void SetConfigurationTypeReadOnly(bool isReadOnly)
        {
            _configurationTypeReadOnly = isReadOnly;
            _configurationTypeExternalReadOnly.NotifyValuePropertyChanged();
        }

        private bool GetConfigurationTypeReadOnly()
        {
            return (_configurationTypeReadOnly || !_isEnabled.Value);
        }

        /// <summary>
        /// Recomputes only the enabled flag's lock. The flag's value itself is left unchanged.
        /// </summary>
        public void SetAscanSynchronizationType(AScanSynchronizationType ascanSynchronizationType)
        {
            _isEnabled.IsReadOnly = IsGateEnabledReadonly(ascanSynchronizationType);
        }

        /// <summary>
        /// Stores the lock first, so the re-notified flag reads the new value.
        /// </summary>
        public void SetSynchronizationTypeReadOnly(bool isReadOnly)
        {
            _isSynchronizationTypeReadOnly = isReadOnly;
            _synchronizationTypeExternalReadOnly.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// True only for gate 0 under GateICrossing. For example, ID 0 with GateICrossing gives
        /// true, and ID 1 with the same type gives false.
        /// </summary>
        private bool IsGateEnabledReadonly(AScanSynchronizationType ascanSynchronizationType)
        {
            return (ID == 0 && ascanSynchronizationType == AScanSynchronizationType.GateICrossing);
        }

        /// <summary>
        /// Builds three linked pieces: a writable backing value that starts false, a property over
        /// it whose change callback re-notifies the third piece, and a read-only computed value
        /// that evaluates GetSynchronizationReadOnly.
        /// </summary>
        private void InitializeAScanSynchronizationReadOnly(out ObservableValue<bool> synchronizationReadOnly, out ValueProperty<bool> aScanSynchronizationReadOnly, out ObservableValue<bool> aScanSynchronizationReadOnlyValue)
        {
            aScanSynchronizationReadOnlyValue = new ObservableValueBuilder<bool>("_aScanSynchronizationReadOnly")
                .SetReadOnly(false)
                .SetValue(false)
                .BuildResult("_aScanSynchronizationReadOnly");

            aScanSynchronizationReadOnly = PropertyBuilderPool.Instance
                .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, "InitializeAScanSynchronizationReadOnly")
                .Reset()
                .SetSourceValue(aScanSynchronizationReadOnlyValue)
                .SetValueChangedCallback(AScanReadOnlyValueChangedCallback)
                .BuildResult(String.Format("{0}_Gate{1}", "AScanSynchronizationReadOnly", ID));

            // Built read-only with a getter, so its value is never stored. It is re-evaluated each
            // time it is read or notified.
            synchronizationReadOnly = new ObservableValueBuilder<bool>("InitializeAScanSynchronizationReadOnly")
                .SetReadOnly(true)
                .SetValue(GetSynchronizationReadOnly, false)
                .BuildResult(null);
        }

        private void AScanReadOnlyValueChangedCallback()
        {
            _synchronizationReadOnly.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Binds Start to the business depth start, shown in the converter's target unit. Writes go
        /// to SetStart instead of the source value, so start and width are always programmed
        /// together.
        /// </summary>
        private void InitializeStart(out NumericProperty<double> start)
        {
            start = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeStart")
                .SetSourceValue(_gate.CscanWindow.StartInDepth)
                .SetUnit(_ultrasoundUnitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter, GateIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Microsecond, ImperialAndTimeGateStartIncrements, 0.05, 3)
                .AddUnitParameters(UnitType.Inch, ImperialAndTimeGateStartIncrements, 0.05, 3)
                .SetColor(_gateColor)
                .SetUnitConverter(_ultrasoundUnitConverter)
                .SetDelegatedSetter(SetStart, _synchronizationReadOnly)
                .SetReadonly(!IsEnabled.Value)
                .BuildResult(String.Format("{0}_Gate{1}", "Start", ID));
            start.UpdateDebugInformation(GetType().FullName, "InitializeStart");
        }

        private void InitializeRange(out NumericProperty<double> range)
        {
            // Same shape as Start over the business depth range, with the range step list for inch
            // and microsecond displays. Writes go to SetRange.
            range = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeRange")
                .SetSourceValue(_gate.CscanWindow.RangeInDepth)
                .SetUnit(_ultrasoundUnitConverter.TargetUnit)
                .AddUnitParameters(UnitType.Millimeter, GateIncrements, 1.0, 2)
                .AddUnitParameters(UnitType.Microsecond, ImperialAndTimeGateRangeIncrements, 0.05, 3)
                .AddUnitParameters(UnitType.Inch, ImperialAndTimeGateRangeIncrements, 0.05, 3)
                .SetColor(_gateColor)
                .SetUnitConverter(_ultrasoundUnitConverter)
                .SetDelegatedSetter(SetRange, _synchronizationReadOnly)
                .SetReadonly(!IsEnabled.Value)
                .BuildResult(String.Format("{0}_Gate{1}", "Width", ID));
            range.UpdateDebugInformation(GetType().FullName, "InitializeRange");
        }

        /// <summary>
        /// Builds the threshold in layers. A computed read-only flag mirrors the business lock, a
        /// bounded value converts between the business level and the percentage scale, and the
        /// public numeric property wraps that value.
        /// </summary>
        private void InitializeThreshold(out NumericProperty<double> threshold, out BoundedValue<double> thresholdScaledWidthPercentageMode,
            out ObservableValue<bool> thresholdExternalReadOnly)
        {
            thresholdExternalReadOnly = new ObservableValueBuilder<bool>("InitializeThreshold")
                .SetReadOnly(true)
                .SetValue(() => _gate.Threshold.IsReadOnly, false)
                .BuildResult(null);

            PercentageModeUnitConverter percentageModeUnitConverter = new PercentageModeUnitConverter(() => _percentageMode);
            var businessThreshold = _gate.Threshold;
            // The minimum is converted once, at build time, under the percentage mode current
            // then. The upper bound is fixed at 100 in the displayed scale.
            double fullMinimum = percentageModeUnitConverter.Convert(businessThreshold.Minimum);
            thresholdScaledWidthPercentageMode = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeThreshold")
                .SetValue(() => percentageModeUnitConverter.Convert(businessThreshold.Value), value =>
                {
                    // A level clipped to the bounds while this value is built (its field is set
                    // once the build returns) is not written back: the model is rebuilt at 200 %
                    // before a setup's own percentage is applied, where 60 % at 100 % shows 120.
                    if (_thresholdScaledWithPercentageMode == null)
                    {
                        return;
                    }

                    // The flag surrounds the business write, so the PropertyChanged it raises is
                    // not turned back into a notification on this same value.
                    _settingThreshold = true;
                    businessThreshold.Value = percentageModeUnitConverter.ConvertBack(value);
                    _settingThreshold = false;
                    // The threshold changes C-scan results, so the data is reprocessed after every
                    // accepted write.
                    _playbackCommandManager.PlayAllWithCScanSoftProcessing(false);
                })
                .SetFullBoundary(fullMinimum, 100.0)
                .SetDelegatedResolution(() => businessThreshold.Resolution, resolution =>
                {
                    // Resolution is only read through the business threshold. Any attempt to set
                    // it here throws.
                    throw new NotSupportedException("Cannot change resolution from this wrapper.");
                })
                .SetUnitType(businessThreshold.Unit)
                .SetReadOnly(() => businessThreshold.IsReadOnly)
                .BuildResult("Threshold_value");

            // Subscribed after the bounded value exists, because the handler notifies it. Dispose
            // removes it.
            businessThreshold.PropertyChanged += OnBusinessThresholdPropertyChanged;
            // The field read by SetSourceValue is the same storage as the
            // thresholdScaledWidthPercentageMode parameter, so this wraps the value just built.
            // The steps are 1 and 10 in the business unit.
            threshold = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeThreshold")
                .SetSourceValue(_thresholdScaledWithPercentageMode)
                .SetUnit(businessThreshold.Unit)
                .AddUnitParameters(businessThreshold.Unit, new[] { 1.0, 10.0 }, 1.0, 0)
                .SetReadonly(!IsEnabled.Value)
                .SetExternalReadOnly(thresholdExternalReadOnly)
                .SetColor(_gateColor)
                .BuildResult(String.Format("{0}_Gate{1}", "Threshold", ID));
            threshold.UpdateDebugInformation(GetType().FullName, "InitializeThreshold");
        }

        /// <summary>
        /// Only Crossing and Peak are offered. The setter writes the business event type first,
        /// then refreshes synchronization sources and raises the dependent events.
        /// </summary>
        private void InitializeEventType(out SimpleChoiceProperty<GateEventType> eventType)
        {
            GateEventType[] availableItems = { GateEventType.Crossing, GateEventType.Peak };

            eventType = new SimpleChoiceProperty<GateEventType>(() => _gate.EventType, gateEventType =>
            {
                _gate.EventType = gateEventType;
                _gateSynchronizerSourceUpdater.UpdateAvailableSynchronizationSource((GateID)ID);
                // Must come after the business write, since it checks the new event type.
                RaiseSynchronizationTypeChangedWhenGateIEventTypeChangesToPeak();
                        
                if (ConfigureReadings != null)
                {
                    ConfigureReadings();
                }

                if (UpdateThicknessAfterEventTypeChange != null)
                {
                    UpdateThicknessAfterEventTypeChange();
                }
            }, availableItems, () => !IsEnabled.Value || ID == 0 && _gateSynchronizerSourceUpdater.IsAScanSynchronizationEnabled, UnitType.None, _gateColor);
        }
       
        /// <summary>
        /// The raw property is bound to the business peak type, and the decorator adds
        /// SetGatePeakType as the setter action.
        /// </summary>
        private void InitializePeakType(out ChoiceProperty<GatePeakType> peakType, out SetterActionChoicePropertyDecorator<GatePeakType> peakTypeDecorator)
        {
            peakType = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<GatePeakType>(DiagnosticSingleton.HandlePropertyLogging, "InitializePeakType")
                .SetSourceValue(_gate.PeakType)
                .SetReadOnly(!IsEnabled.Value)
                .SetColor(_gateColor)
                .BuildResult(String.Format("{0}_Gate{1}", "PeakType", ID));
            peakType.UpdateDebugInformation(GetType().FullName, "InitializePeakType");
            peakTypeDecorator = new SetterActionChoicePropertyDecorator<GatePeakType>(peakType, SetGatePeakType);
        }

        /// <summary>
        /// Does not write the business value itself. It reprocesses C-scan data, then raises the
        /// readings and thickness events.
        /// </summary>
        private void SetGatePeakType(GatePeakType gatePeakType)
        {
            _playbackCommandManager.PlayAllWithCScanSoftProcessing(false);
            if (ConfigureReadings != null)
            {
                ConfigureReadings();
            }

            if (UpdateThicknessAfterPeakTypeChange != null)
            {
                UpdateThicknessAfterPeakTypeChange();
            }
        }

        /// <summary>
        /// The initial lock comes from GetSignalPolarityReadOnly, which SetGateEnabledCallback also
        /// reapplies.
        /// </summary>
        private void InitializeSignalPolarity(out ChoiceProperty<GateSignalPolarity> signalPolarity)
        {
            signalPolarity = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<GateSignalPolarity>(DiagnosticSingleton.HandlePropertyLogging, "InitializeSignalPolarity")
                .SetSourceValue(_gate.SignalPolarity)
                .SetReadOnly(GetSignalPolarityReadOnly())
                .SetColor(_gateColor)
                .BuildResult("SignalPolarity");
            signalPolarity.UpdateDebugInformation(GetType().FullName, "InitializeSignalPolarity");
        }

        /// <summary>
        /// Returns true in every case, so polarity stays read-only whether the gate is enabled or
        /// not.
        /// </summary>
        private static bool GetSignalPolarityReadOnly()
        {
            return true;
        }

        /// <summary>
        /// Subscribes to the business configuration type and builds a choice over the local copy,
        /// offering every enum value. A user choice goes to SetConfigurationType, which reprograms
        /// the window in the new mode.
        /// </summary>
        private void InitializeConfigurationType(out ChoiceProperty<GateConfigurationType> configurationType, out ObservableValue<bool> configurationTypeExternalReadOnly,
            out ChoiceValue<GateConfigurationType> configurationTypeChoiceValue)
        {
            configurationTypeExternalReadOnly = new ObservableValueBuilder<bool>("ConfigurationType")
                .SetReadOnly(true)
                .SetValue(GetConfigurationTypeReadOnly, false)
                .BuildResult("ConfigurationType");
            // Business read-only changes re-notify the computed lock, and business value changes
            // refresh the local copy.
            _gate.ConfigurationType.ReadOnlyChanged += OnConfigurationTypeReadOnlyChanged;
            _gate.ConfigurationType.ValueChanged += OnConfigurationTypeValueChanged;
            _configurationType = _gate.ConfigurationType.Value;
            // The local copy _configurationType is what SetCscanWindow reads. It is kept in sync by
            // OnConfigurationTypeValueChanged and SetConfigurationType.
            configurationTypeChoiceValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<GateConfigurationType>(DiagnosticSingleton.HandlePropertyLogging, "InitializeConfigurationType")
                .SetValue(() => _configurationType, SetConfigurationType)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GateConfigurationType)).Cast<GateConfigurationType>())
                .BuildResult(null);
            configurationType = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<GateConfigurationType>(DiagnosticSingleton.HandlePropertyLogging, "InitializeConfigurationType")
                .SetSourceValue(configurationTypeChoiceValue)
                .SetReadOnly(!IsEnabled.Value)
                .SetExternalReadOnly(configurationTypeExternalReadOnly)
                .SetColor(_gateColor)
                .BuildResult(String.Format("{0}_Gate{1}", "ConfigurationType", ID));
            configurationType.UpdateDebugInformation(GetType().FullName, "InitializeConfigurationType");
        }

        /// <summary>
        /// Binds the business synchronization source to a GateSynchronizationType choice through a
        /// two-way converter. The decorator adds reprocessing on user writes.
        /// </summary>
        private void InitializeSynchronizationType(out ConvertibleChoiceProperty<SynchronizationSource, GateSynchronizationType> synchronizationType,
            out SetterActionChoicePropertyDecorator<GateSynchronizationType> synchronizationTypeDecorator, out ObservableValue<bool> synchronizationTypeExternalReadOnly)
        {
            synchronizationTypeExternalReadOnly = new ObservableValueBuilder<bool>("InitializeSynchronizationType")
                .SetReadOnly(true)
                .SetValue(GetSynchronizationTypeReadOnlyStatus, false)
                .BuildResult(null);
            DelegatedConverter<GateSynchronizationType, SynchronizationSource> converter = new DelegatedConverter<GateSynchronizationType, SynchronizationSource>(
                GateSynchronizerSourceUpdater.SynchronizationSourceToType, GateSynchronizerSourceUpdater.SynchronizationTypeToSource);
            synchronizationType = PropertyBuilderPool.Instance
                .GetConvertibleChoicePropertyBuilderInstance<SynchronizationSource, GateSynchronizationType>(null, "InitializeSynchronizationType")
                .SetSourceValue(_gate.SynchronizationSource)
                .SetConverter(converter)
                .SetExternalReadOnly(synchronizationTypeExternalReadOnly)
                .SetColor(_gateColor)
                .BuildResult(String.Format("{0}_Gate{1}", "SynchronizationType", ID));
            synchronizationType.UpdateDebugInformation(GetType().FullName, "InitializeSynchronizationType");
            synchronizationTypeDecorator = new SetterActionChoicePropertyDecorator<GateSynchronizationType>(synchronizationType, SetSynchronizationTypeAndPlaySoftProcess);
        }

        /// <summary>
        /// Locked when the gate is disabled, when locked from outside, or when there is at most one
        /// choice. The field is only read when the flag is evaluated, after construction has
        /// assigned it.
        /// </summary>
        private bool GetSynchronizationTypeReadOnlyStatus()
        {
            return (!IsEnabled.Value || _isSynchronizationTypeReadOnly || _synchronizationTypeProperty.AvailableValues.Count <= 1);
        }

        /// <summary>
        /// The business source is updated before reprocessing, so the new synchronization is used.
        /// </summary>
        private void SetSynchronizationTypeAndPlaySoftProcess(GateSynchronizationType synchronizationType)
        {
            SetSynchronizationType(synchronizationType);
            _playbackCommandManager.PlayAllWithCScanSoftProcessing(true);
        }

        /// <summary>
        /// Pulse maps directly to the main bang source, and every other type goes through the
        /// shared type-to-source mapping. Listeners are told after the business write.
        /// </summary>
        private void SetSynchronizationType(GateSynchronizationType synchronizationType)
        {
            _gate.SynchronizationSource.Value = synchronizationType == GateSynchronizationType.Pulse ?
                SynchronizationSource.CreateMainBang() : GateSynchronizerSourceUpdater.SynchronizationTypeToSource(synchronizationType);

            if (SynchronizationTypeChanged != null)
            {
                SynchronizationTypeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A standalone writable flag that starts false and is not bound to the business gate.
        /// </summary>
        private static ValueProperty<bool> InitializeIsEditing()
        {
            return PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(null, "InitializeIsEditing")
                .SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(null, "InitializeIsEditing")
                    .SetValue(false)
                    .SetReadOnly(false)
                    .BuildResult(null))
                .SetReadOnly(false)
                .BuildResult(null);
        }

        /// <summary>
        /// The source side is fixed to the business start's unit with half path and true depth
        /// correction. The target side follows the group settings. For example, FullPath with Time
        /// gives microseconds, full path and no angle correction.
        /// </summary>
        private void InitializeUltrasoundUnitConverter(out UltrasoundUnitConverter<double> ultrasoundUnitConverter, UltrasoundCorrectionType groupUltrasoundCorrection, UltrasoundUnitType groupUltrasoundUnit)
        {
            PathCorrectionType pathCorrection = GetPathCorrection(groupUltrasoundCorrection);
            AngleCorrectionType angleCorrection = GetAngleCorrection(groupUltrasoundCorrection);
            UnitType valueUnitType = GetGateUnitType(groupUltrasoundUnit);
            // Only a snapshot of the velocity value and unit is passed here. OnWaveTypeChanged
            // refreshes it later.
            INumericProperty<double> velocity = GetCurrentVelocity();
            ultrasoundUnitConverter = new UltrasoundUnitConverter<double>(
                _gate.CscanWindow.StartInDepth.Unit, PathCorrectionType.Half, AngleCorrectionType.TrueDepth,
                valueUnitType, pathCorrection, angleCorrection,
                velocity.Value, velocity.Unit, _refractedAngle, UnitType.Degree);
        }

        /// <summary>
        /// Falls back to the first available wave type when the current one has no entry. With an
        /// empty dictionary, First throws InvalidOperationException.
        /// </summary>
        private INumericProperty<double> GetCurrentVelocity()
        {
            WaveType waveType = _velocity.WaveType.Value;
            IObservableReadOnlyDictionary<WaveType, IWaveTypeVelocity> velocities = _velocity.WaveTypeVelocities;

            if (!velocities.Keys.Contains(waveType))
            {
                waveType = velocities.Keys.First();
            }

            return (velocities[waveType].TotalVelocity);
        }

        /// <summary>
        /// Reacts only to changes of Value, then copies the new total velocity and unit into the
        /// converter, so start and width re-express in the new velocity.
        /// </summary>
        private void OnWaveTypeChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "Value")
            {
                return;
            }

            var totalVelocity = GetCurrentVelocity();
            _ultrasoundUnitConverter.Velocity = totalVelocity.Value;
            _ultrasoundUnitConverter.VelocityUnit = totalVelocity.Unit;
        }

        #endregion

        #region Set Methods

        /// <summary>
        /// Start and Width are captured in display units before the switch. They are then
        /// reprogrammed in the new mode, so the user keeps the same numbers while the hardware
        /// window is recomputed in the new mode.
        /// </summary>
        private void SetConfigurationType(GateConfigurationType configurationType)
        {
            // Read under the old mode, so the same displayed numbers are reprogrammed under the
            // new one.
            double currentStart = Start.Value;
            double currentRange = Width.Value;
            _configurationType = configurationType;
            // Raised before reprogramming, so subscribers see the new configuration type.
            RaiseUpdateGateCycleHandler();
            SetCscanWindow(currentStart, currentRange);
        }

        /// <summary>
        /// Start and width are always programmed as a pair, so a start edit resends the current
        /// width.
        /// </summary>
        private void SetStart(double start)
        {
            SetCscanWindow(start, _rangeProperty.Value);
        }

        /// <summary>
        /// A width edit resends the current start together with the new width.
        /// </summary>
        private void SetRange(double range)
        {
            SetCscanWindow(_startProperty.Value, range);
        }

        #endregion

        #region Getter Methods

        /// <summary>
        /// Time maps to microseconds, and every other unit type uses the global distance unit read
        /// at call time.
        /// </summary>
        private static UnitType GetGateUnitType(UltrasoundUnitType groupUltrasoundUnit)
        {
            return (groupUltrasoundUnit == UltrasoundUnitType.Time) ?
                UnitType.Microsecond : Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value;
        }

        /// <summary>
        /// Only FullPath gives full path. TrueDepth and HalfPath both give half path.
        /// </summary>
        private static PathCorrectionType GetPathCorrection(UltrasoundCorrectionType groupUltrasoundCorrection)
        {
            return (groupUltrasoundCorrection == UltrasoundCorrectionType.FullPath) ?
                PathCorrectionType.Full : PathCorrectionType.Half;
        }

        /// <summary>
        /// Only TrueDepth gives angle correction. FullPath and HalfPath give None.
        /// </summary>
        private static AngleCorrectionType GetAngleCorrection(UltrasoundCorrectionType groupUltrasoundCorrection)
        {
            return (groupUltrasoundCorrection == UltrasoundCorrectionType.TrueDepth) ?
                AngleCorrectionType.TrueDepth : AngleCorrectionType.None;
        }

        /// <summary>
        /// Describes the business-side units. Depth mode uses millimetres of sound path, angle
        /// corrected. Time mode uses tenths of a nanosecond, path corrected, with no angle.
        /// </summary>
        private void GetBusinessProgrammationInfos(out UnitType unit, out PathCorrectionType pathCorrection, out AngleCorrectionType angleCorrection)
        {
            if (_configurationType == GateConfigurationType.TrueDepth)
            {
                unit = UnitType.Millimeter;
                pathCorrection = PathCorrectionType.Half;
                angleCorrection = AngleCorrectionType.TrueDepth;
            }
            else
            {
                unit = UnitType.TenthOfNanosecond;
                pathCorrection = PathCorrectionType.Full;
                angleCorrection = AngleCorrectionType.None;
            }
        }

        #endregion

        #region Misc.
        /// <summary>
        /// Converts display values to the business frame with one multiplicative factor that covers
        /// unit, path, angle and velocity, and programs depth or time accordingly. With a factor of
        /// 2, start 10 and width 5 become 20 and 10.
        /// </summary>
        public void SetCscanWindow(double start, double range)
        {
            _stopwatch.Start();
            UnitType unit;
            PathCorrectionType pathCorrection;
            AngleCorrectionType angleCorrection;
            GetBusinessProgrammationInfos(out unit, out pathCorrection, out angleCorrection);

            // Source is the converter's display frame and target is the business frame from
            // GetBusinessProgrammationInfos. The converter's current velocity and angle are used,
            // so a wave type change is reflected.
            double conversionFactor = ConversionUtils.GetConversionFactor(
                _ultrasoundUnitConverter.TargetUnit,
                _ultrasoundUnitConverter.TargetPathCorrection,
                _ultrasoundUnitConverter.TargetAngleCorrection,
                unit,
                pathCorrection,
                angleCorrection,
                _ultrasoundUnitConverter.Velocity,
                _ultrasoundUnitConverter.VelocityUnit,
                _ultrasoundUnitConverter.Angle,
                _ultrasoundUnitConverter.AngleUnit);
            double startInPhysicalUnit = start * conversionFactor;
            double rangeInPhysicalUnit = range * conversionFactor;

            if (_configurationType == GateConfigurationType.TrueDepth)
            {
                _gate.CscanWindow.SetInDepth(startInPhysicalUnit, rangeInPhysicalUnit);
            }
            else
            {
                // Time is programmed as whole tenths of a nanosecond, rounded to the nearest: a
                // truncation would take 9 us, carried as 89999.99, to 89999.
                _gate.CscanWindow.SetInTime(Math.Round(startInPhysicalUnit), Math.Round(rangeInPhysicalUnit));
            }

            // Reprocessing is limited to this gate's ID, narrowed to ushort.
            _playbackCommandManager.PlayAllWithCScanSoftProcessing(false, (ushort)_gate.ID);
            _stopwatch.Stop();
            _stopwatch.Reset();
        }

        /// <summary>
        /// Looks up the color by this gate's ID. Every property built here uses it.
        /// </summary>
        private Color GetGateColor()
        {
            return Display.Colors.UltrasoundColors.GetGateColor((GateID)ID);
        }

        /// <summary>
        /// Ignores changes caused by the wrapper's own write. Otherwise it forwards Value changes
        /// to the displayed threshold and IsReadOnly changes to the computed lock; other property
        /// names are ignored.
        /// </summary>
        private void OnBusinessThresholdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_settingThreshold)
            {
                return;
            }
            
            if (e.PropertyName == "Value")
            {
                _thresholdScaledWithPercentageMode.NotifyValuePropertyChanged();
            }
            else if (e.PropertyName == "IsReadOnly")
            {
                _thresholdExternalReadOnly.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// The computed configuration lock reads the business lock lazily, so it only needs a
        /// notification here.
        /// </summary>
        private void OnConfigurationTypeReadOnlyChanged(object sender, EventArgs e)
        {
            _configurationTypeExternalReadOnly.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Keeps the local copy in step with the business value and notifies the UI. The window is
        /// not reprogrammed on this path.
        /// </summary>
        private void OnConfigurationTypeValueChanged(object sender, EventArgs e)
        {
            _configurationType = _gate.ConfigurationType.Value;
            _configurationTypeValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Fires only for gate 0 when the business event type is Peak. Switching it to Crossing
        /// raises nothing here.
        /// </summary>
        private void RaiseSynchronizationTypeChangedWhenGateIEventTypeChangesToPeak()
        {
            if (ID == 0 && _gate.EventType == GateEventType.Peak)
            {
                if (SynchronizationTypeChanged != null)
                {
                    SynchronizationTypeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Includes only the ID, for example "GateId=1".
        /// </summary>
        public override string ToString()
        {
            return string.Format("GateId={0}", ID);
        }

        #endregion
    }
}
