/*
 * Runs a two-echo velocity calibration for one ultrasound group. The constructor connects the
 * group's pipeline, gates, echo targets, readings and an A-scan layout, and the instance stays
 * usable until Leave clears the initialized flag. The user sets two target distances, which are
 * stored as metres in bounded values and shown through unit converters. The converters are chosen
 * by echo type and refreshed when the context angle changes, and each target places a moving gate
 * around it. Once both calibration gates have grabbed a position, CalibrateVelocity sends the
 * measured times and target distances to the business calibration service and applies a valid
 * result provisionally; AcceptCalibration commits it, Reset reverts it, and Leave restores gate B,
 * unsubscribes and disposes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Builders;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Reading;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Zoom;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using Comparison = BaseUtil.Net.Math.Comparison;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
    using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;

    /// <summary>
    /// Instances are single-use: the constructor sets _isInitialized after building both
    /// calibration gates, and Leave clears it. After that the guarded properties return null and
    /// the public operations throw through EnsureInitialized.
    /// </summary>
    internal class VelocityCalibration : IVelocityCalibration, ILeavable, IDisposable
    {
        /// <summary>
        /// Increment tables copied once from the default increments and attached to the echo
        /// properties, one table per display unit: microseconds, millimetres and inches.
        /// </summary>
        private static readonly double[] TimeIncrements = Minoza.Model.Inspection.Increments.DefaultIncrements.MicrosecondIncrements.ToArray();
        private static readonly double[] MetricIncrements = Minoza.Model.Inspection.Increments.DefaultIncrements.MillimeterIncrements.ToArray();
        private static readonly double[] ImperialIncrements = Minoza.Model.Inspection.Increments.DefaultIncrements.InchesIncrements.ToArray();
        /// <summary>
        /// Readings shown for each echo type: amplitude with sound path for radius targets, and
        /// amplitude with depth for depth targets. Both the constructor and SetEchoType copy these
        /// arrays into fresh lists before handing them out.
        /// </summary>
        private static readonly ReadingType[] SoundPathReadingTypes = { ReadingType.Amplitude, ReadingType.SoundPath };
        private static readonly ReadingType[] TrueDepthReadingTypes = { ReadingType.Amplitude, ReadingType.Depth };

        /// <summary>
        /// Default target positions in millimetres, written whenever the echo type is set: depth
        /// targets at 10 and 20, radius targets at 50 and 100. They are converted to the current
        /// distance unit and then back to metres.
        /// </summary>
        private const double DefaultFirstTargetDepth = 10;
        private const double DefaultSecondTargetDepth = 20;
        private const double DefaultFirstTargetRadius = 50;
        private const double DefaultSecondTargetRadius = 100;
        /// <summary>
        /// Placement of the moving gate whenever an echo target moves: this threshold, a start 10
        /// mm before the target and a width of 20 mm, so the gate reaches 10 mm past the target.
        /// </summary>
        private const double DefaultMovingGateThreshold = 10;
        private const double DefaultMovingGateStartOffset = 10;
        private const double DefaultMovingGateWidth = 20;

        /// <summary>
        /// The group is read once from the selector and kept in _targetGroup; every later step
        /// works on that same group.
        /// </summary>
        private readonly IChoiceProperty<IGroup> _groupSelector;
        private readonly Group _targetGroup;
        private readonly CalibrationContextSelector _contextSelector;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly ConfigurationGatePositionsAccessor _configurationGatePositionsAccessor;
        private readonly ICalibrationService _businessCalibration;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        /// <summary>
        /// Result of the most recent ComputeCalibration call. It is null until a calibration runs
        /// and again after Reset, and AcceptCalibration refuses to run while it is null.
        /// </summary>
        private IVelocityCalibrationResult _lastCalibrationResult;
        private readonly ICalibrationReadingConfigurator _readingsConfigurator;
        private readonly CalibrationReadingSetter _calibrationReadingSetter;
        /// <summary>
        /// Current echo type. The converter choice, the boundary delegates and the initial readings
        /// read it, and only InitializeEchoType, SetEchoType and SetDepthEchoType write it.
        /// </summary>
        private EchoType _echoType;
        private readonly IInternalLayout _layoutDisplayed;
        private readonly IPalettes _palettes;
        /// <summary>
        /// Velocity that Leave restores when the group is not calibrated. It is taken from the
        /// group's total velocity at construction and taken again, in metres per second, after each
        /// Reset.
        /// </summary>
        private double _baseVelocityBeforeCalibration;
        /// <summary>
        /// Echo targets held in metres. Their bounds are delegates over the group's A-scan window,
        /// so when the window moves they are notified rather than rebuilt.
        /// </summary>
        private readonly BoundedValue<double> _firstEchoValue;
        private readonly BoundedValue<double> _secondEchoValue;
        private readonly NumericProperty<double> _currentVelocityProperty;
        private readonly NumericProperty<double> _calibratedVelocityProperty;
        private readonly NumericProperty<double> _materialVelocityProperty;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        /// <summary>
        /// Converters between the metre values and the displayed distance unit. Both map full path
        /// without angle correction to half path, and the depth one also adds true-depth angle
        /// correction. Their velocity is fixed at construction, while their angle follows the
        /// context angle.
        /// </summary>
        private readonly UltrasoundUnitConverter<double> _modelHalfPathToBusinessTimeConverter;
        private readonly UltrasoundUnitConverter<double> _modelDepthToBusinessTimeConverter;
        private readonly NumericProperty<double> _firstEchoProperty;
        private readonly NumericProperty<double> _secondEchoProperty;
        private readonly ChoiceValue<EchoType> _echoTypeValue;
        private readonly ChoiceProperty<EchoType> _echoTypeProperty;
        private readonly BoundedValue<double> _materialVelocity;
        private readonly BoundedValue<double> _calibratedVelocity;
        /// <summary>
        /// Calibration wrappers around gate A and gate B. They grab the measured positions and call
        /// back into CalibrateVelocity and CalibrateWedgeDelay.
        /// </summary>
        private readonly CalibrationGate _velocityCalibationGateA;
        private readonly CalibrationGate _velocityCalibationGateB;
        /// <summary>
        /// Decorators over the group's A-scan start, A-scan range and total gain, whose read-only
        /// state follows the calibrated flag.
        /// </summary>
        private readonly NumericPropertyDecorator<double> _groupStart;
        private readonly NumericPropertyDecorator<double> _groupRange;
        private readonly NumericPropertyDecorator<double> _groupGain;
        private readonly IDisplaySettings _displaySettings;
        /// <summary>
        /// Triggers from PropertyChangeActionTriggerFactory. Leave disposes them through Dispose
        /// and then drops the references.
        /// </summary>
        private PropertyChangeActionTrigger _converterAngleSynchronizer;
        private PropertyChangeActionTrigger _calibratedStatusSynchronizer;
        private bool _isInitialized;
        /// <summary>
        /// Set and cleared together with the echo and angle subscriptions. The handlers also test
        /// it, so they ignore notifications raised while UpdateConvertersAngle rewrites the echo
        /// values.
        /// </summary>
        private bool _isListeningToEchoAndAngleChanged;
        private readonly IObservableReadOnlyList<IGate> _gates;
        /// <summary>
        /// The gate with ID 2 in the group's C-scan gate list. It is looked up again whenever that
        /// list changes, and its event type on entry is kept in _initialGateBEventType so Leave can
        /// put it back.
        /// </summary>
        private IGate _gateB;
        private GateEventType _initialGateBEventType;
        private readonly IInternalSpecimen _specimen;
        /// <summary>
        /// Switches handed to both calibration gates: velocity calibration starts on and wedge
        /// delay starts off.
        /// </summary>
        private readonly ObservableValue<bool> _performVelocityValue;
        private readonly ValueProperty<bool> _performVelocityProperty;
        private readonly ObservableValue<bool> _performWedgeDelayValue;
        private readonly ValueProperty<bool> _performWedgeDelayProperty;
        /// <summary>
        /// Read-only flag telling whether the group has a zero-degree beam; it decides the starting
        /// echo type.
        /// </summary>
        private readonly ObservableValue<bool> _haveZeroDegreeAngleValue;
        private readonly ValueProperty<bool> _haveZeroDegreeAngleProperty;

        public event LeavedEventHandler Leaved;

        /// <summary>
        /// Like the other guarded members, returns null before the constructor completes and after
        /// Leave, so callers must handle null rather than expect an exception.
        /// </summary>
        public INumericProperty<double> AScanRange
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _groupRange;
            }
        }

        public INumericProperty<double> AScanStart
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _groupStart;
            }
        }

        public INumericProperty<double> MaterialVelocity
        {
            get { return _materialVelocityProperty; }
        }

        public INumericProperty<double> CalibratedVelocity
        {
            get { return _calibratedVelocityProperty; }
        }

        public IContextSelector ContextSelector
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _contextSelector;
            }
        }

        public INumericProperty<double> CurrentVelocity
        {
            get { return _currentVelocityProperty; }
        }

        public IChoiceProperty<EchoType> EchoType
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _echoTypeProperty;
            }
        }

        public INumericProperty<double> FirstEcho
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _firstEchoProperty;
            }
        }

        public IBoundedValue<double> FirstEchoValue
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _firstEchoValue;
            }
        }

        public ICalibrationGate GateA
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _velocityCalibationGateA;
            }
        }

        public ICalibrationGate GateB
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _velocityCalibationGateB;
            }
        }

        public INumericProperty<double> GeneralGain
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _groupGain;
            }
        }

        /// <summary>
        /// The calibrated state belongs to the group, not to this instance. Leave reads it before
        /// clearing _isInitialized, because this getter returns null afterwards.
        /// </summary>
        public IValueProperty<bool> IsCalibrated
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _targetGroup.CalibrationStates.VelocityCalibrated;
            }
        }

        public INumericProperty<double> SecondEcho
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _secondEchoProperty;
            }
        }

        public IBoundedValue<double> SecondEchoValue
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _secondEchoValue;
            }
        }

        /// <summary>
        /// Group identity and formation are read from the group on each call and are not guarded by
        /// the initialized flag.
        /// </summary>
        public uint SourceGroupId
        {
            get { return _targetGroup.ID; }
        }

        public string SourceGroupAutoName
        {
            get { return _targetGroup.AutoName.Value; }
        }

        public string SourceGroupUserName
        {
            get { return _targetGroup.UserName.Value; }
        }

        public FormationType LawConfiguration
        {
            get { return _targetGroup.FormationSettings.Type.Value; }
        }

        public IObservableReadOnlyList<IReading> Readings
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _readingsConfigurator.SelectedActiveReadings;
            }
        }

        public ILayout LayoutDisplayed
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _layoutDisplayed;
            }
        }

        /// <summary>
        /// Whether grabbing an echo calibrates the velocity (on by default) and the wedge delay
        /// (off by default).
        /// </summary>
        public IValueProperty<bool> PerformVelocity => _isInitialized ? _performVelocityProperty : null;

        /// <summary>
        /// Returns null outside the initialized window, like PerformVelocity. Both calibration
        /// gates receive this flag, and they call CalibrateWedgeDelay through their callback.
        /// </summary>
        public IValueProperty<bool> PerformWedgeDelay => _isInitialized ? _performWedgeDelayProperty : null;

        /// <summary>
        /// Not guarded, because InitializeEchoType reads it during construction, before
        /// _isInitialized is set, to choose the starting echo type.
        /// </summary>
        public IValueProperty<bool> HaveZeroDegreeAngle
        {
            get { return _haveZeroDegreeAngleProperty; }
        }

        /// <summary>
        /// Gives callers inside the assembly the concrete second-echo property; it is guarded like
        /// SecondEcho.
        /// </summary>
        internal NumericProperty<double> InternalSecondEcho
        {
            get
            {
                if (!_isInitialized)
                {
                    return null;
                }

                return _secondEchoProperty;
            }
        }

        /// <summary>
        /// Resolved through null-conditional steps, so it is null when the group has no ultrasound
        /// formation, A-scan window or unit type settings. The constructor and Leave check for null
        /// before subscribing or unsubscribing.
        /// </summary>
        internal IObservableValue<Color> UnitColor
        {
            get
            {
                return _targetGroup.InternalFormationSettings.GetInternalUltrasoundFormation()
                    ?.InternalAScanWindow?.UltrasoundUnitTypeSettings?.UnitColor;
            }
        }

        /// <summary>
        /// The order of steps matters. Zero-degree detection feeds the echo type, the current
        /// velocity feeds the converters, and the converters feed the echo properties. SetEchoType
        /// needs both calibration gates, and CreateLayout, UpdateGateDisplacement and
        /// RegisterEchoAndAngleEvents go through guarded properties, so all of these run after
        /// _isInitialized is set.
        /// </summary>
        public VelocityCalibration(
            IChoiceProperty<IGroup> groupSelector,
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationReadingConfiguratorFactory readingConfiguratorFactory,
            ICalibrationService businessCalibration,
            IDisplaySettings displaySettings,
            IReadingDescriptorFactory readingDescriptorFactory,
            IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher,
            IMergedAxisUpdater mergedAxisUpdater,
            IInternalSpecimen specimen
            )
        {
            groupSelector.ThrowIfNull(nameof(groupSelector));
            calibrationAcquisitionController.ThrowIfNull(nameof(calibrationAcquisitionController));
            businessPipelineConfigurator.ThrowIfNull(nameof(businessPipelineConfigurator));
            readingConfiguratorFactory.ThrowIfNull(nameof(readingConfiguratorFactory));
            businessCalibration.ThrowIfNull(nameof(businessCalibration));
            displaySettings.ThrowIfNull(nameof(displaySettings));
            readingDescriptorFactory.ThrowIfNull(nameof(readingDescriptorFactory));
            palettes.ThrowIfNull(nameof(palettes));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            mergedAxisUpdater.ThrowIfNull(nameof(mergedAxisUpdater));

            _groupSelector = groupSelector;
            // The selected group is cast to the concrete Group type; the cast throws if the
            // selection holds another IGroup implementation.
            _targetGroup = (Group) _groupSelector.Value;

            _businessPipelineConfigurator = businessPipelineConfigurator;
            _businessCalibration = businessCalibration;
            _displaySettings = displaySettings;
            // The base velocity is captured before any calibration step changes the group, so
            // Leave has a value to restore.
            _baseVelocityBeforeCalibration = _targetGroup.PhasedArrayConventionalVelocity.TotalVelocityValue.Value;

            _palettes = palettes;
            _emptyCyclePublisher = emptyCyclePublisher;
            _mergedAxisUpdater = mergedAxisUpdater;
            _specimen = specimen;

            // Recomputes the read-only states whenever the group's velocity-calibrated flag
            // changes. UpdateAvailabilityAndReadOnly returns early while construction is still
            // running.
            _calibratedStatusSynchronizer = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _targetGroup.CalibrationStates.VelocityCalibrated,
                value => UpdateAvailabilityAndReadOnly());

            // Calibration context selector over the group's contexts, allowed to update its
            // source. Its current context angle drives the converters and the angle handler.
            _contextSelector = new CalibrationContextSelector(
                _targetGroup.FormationSettings.Contexts.Value.ContextSelector,
                _businessPipelineConfigurator,
                _targetGroup.ID,
                false) {CanUpdateSource = true};

            // This group's C-scan cycle data is sent to the acquisition controller's WriteData,
            // the controller receives the resulting accessor, and the configurator follows the
            // selected context.
            ISingleContextCScanDataConfigurator cScanDataConfigurator =
                _businessPipelineConfigurator.SingleContextCScanData[5, _targetGroup.ID];

            IGroupDataAccessor cScanGroupDataAccessor = cScanDataConfigurator.RegisterCycleDataHandler(
                calibrationAcquisitionController.WriteData);

            calibrationAcquisitionController.SetCScanGroupDataAccessor(cScanGroupDataAccessor);

            cScanDataConfigurator.SetContextSource(_contextSelector.Contexts.Value.ID);

            if (_targetGroup.AScanSynchronization.Value == AScanSynchronizationType.GateICrossing)
            {
                IGateWindowConfigurator gateWindowConfigurator =
                    _businessPipelineConfigurator.GateWindows[5, _targetGroup.ID];

                gateWindowConfigurator.SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType.None);
                gateWindowConfigurator.SwapGateIds(new ushort[] {1, 2});
            }

            // Null when the group has no ultrasound formation, in which case the range decorator
            // wraps null.
            INumericProperty<double> ascanRange = _targetGroup.InternalFormationSettings
                .GetInternalUltrasoundFormation()
                ?.InternalAScanWindow.Range;

            // Decorated so that UpdateAvailabilityAndReadOnly can override their read-only state
            // while the group is calibrated; Dispose releases the decorators.
            _groupStart = new NumericPropertyDecorator<double>(_targetGroup.AScanStart);
            _groupRange = new NumericPropertyDecorator<double>(ascanRange);
            _groupGain = new NumericPropertyDecorator<double>(_targetGroup.AmplitudeSettings.TotalGain);

            // Pooled builders shared by both echo initializers.
            ValueBuilderPool valueBuilderPool = ValueBuilderPool.Instance;
            BoundedValueBuilder<double> doubleBoundedValueBuilder = valueBuilderPool.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);

            PropertyBuilderPool propertyBuilderPool = PropertyBuilderPool.Instance;
            NumericPropertyBuilder<double> doubleNumericPropertyBuilder = propertyBuilderPool.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);

            // Zero-degree detection comes first because InitializeEchoType reads
            // HaveZeroDegreeAngle. The current velocity must exist before the converters take its
            // value and unit.
            InitializeFromFormationSettings(out _haveZeroDegreeAngleValue, out _haveZeroDegreeAngleProperty);
            InitializeEchoType(valueBuilderPool, propertyBuilderPool, out _echoTypeValue, out _echoTypeProperty);
            InitializeCurrentVelocity(out _currentVelocityProperty);

            // The depth converter applies true-depth angle correction on the display side, and the
            // half-path converter below does not. Both start from the current velocity and the
            // current context angle.
            _modelDepthToBusinessTimeConverter = new UltrasoundUnitConverter<double>(UnitType.Meter,
                PathCorrectionType.Full, AngleCorrectionType.None, Units.Instance.DistanceUnitType.ChoiceValue.Value, PathCorrectionType.Half, AngleCorrectionType.TrueDepth,
                _currentVelocityProperty.Value, _currentVelocityProperty.Unit,
                _contextSelector.CurrentContextAngle.Value, _contextSelector.CurrentContextAngle.Unit);

            _modelHalfPathToBusinessTimeConverter = new UltrasoundUnitConverter<double>(UnitType.Meter,
                PathCorrectionType.Full, AngleCorrectionType.None, Units.Instance.DistanceUnitType.ChoiceValue.Value, PathCorrectionType.Half, AngleCorrectionType.None,
                _currentVelocityProperty.Value, _currentVelocityProperty.Unit,
                _contextSelector.CurrentContextAngle.Value, _contextSelector.CurrentContextAngle.Unit);

            // Keeps both converters on the current context angle and re-expresses the echo values
            // through UpdateConvertersAngle.
            _converterAngleSynchronizer =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_contextSelector.CurrentContextAngle,
                    UpdateConvertersAngle);

            // The first echo needs _modelDepthToBusinessTimeConverter, and the second echo copies
            // the first echo's value, so this order is required.
            InitializeFirstEcho(doubleBoundedValueBuilder, doubleNumericPropertyBuilder, out _firstEchoValue, out _firstEchoProperty);

            InitializeSecondEcho(doubleBoundedValueBuilder, doubleNumericPropertyBuilder, out _secondEchoValue, out _secondEchoProperty);
            InitializeMaterialVelocity(out _materialVelocityProperty, out _materialVelocity);
            InitializeCalibratedVelocity(out _calibratedVelocityProperty, out _calibratedVelocity);

            _readingsConfigurator = readingConfiguratorFactory.CreateCalibrationReadingConfigurator(_targetGroup);

            // The reading setter starts with the readings that match the echo type chosen from
            // zero-degree detection.
            _calibrationReadingSetter = new CalibrationReadingSetter(
                _readingsConfigurator,
                GetInitialReadingsList(_echoType)
                );

            // Gate list of the current C-scan gate selector; any change to it re-runs UpdateGates.
            _gates = _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues;

            _gates.CollectionChanged += OnGateCollectionChange;

            // Gate A is the gate with ID 1, and First throws if the list has none.
            IGate gateA = _gates.First(g => g.ID == 1);

            // Gate B takes gate A's event type.
            InitializeGateB(gateA.EventType.Value);

            // The positions accessor uses the acquisition controller's data lock and starts with
            // both gates, whether or not gate B is enabled.
            _configurationGatePositionsAccessor =
                new ConfigurationGatePositionsAccessor(calibrationAcquisitionController.DataLock);

            _configurationGatePositionsAccessor.AddGate(gateA);
            _configurationGatePositionsAccessor.AddGate(_gateB);

            InitializePerformVelocity(out _performVelocityValue, out _performVelocityProperty);
            InitializePerformWedgeDelay(out _performWedgeDelayValue, out _performWedgeDelayProperty);

            // Gate geometry follows the echo type: depth gives true depth, and radius gives sound
            // path.
            GeometryType currentGeometry = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth ? Model.UltrasoundTechnology.Calibration.GeometryType.TrueDepth : Model.UltrasoundTechnology.Calibration.GeometryType.SoundPath;
            // Each calibration gate receives the velocity calibration and a wedge-delay callback
            // bound to its own echo target. The lambdas read the gate fields only when called, and
            // by then both fields are assigned.
            _velocityCalibationGateA = new CalibrationGate(
                gateA,
                false,
                cScanDataConfigurator,
                calibrationAcquisitionController,
                CalibrateVelocity,
                () => CalibrateWedgeDelay(_velocityCalibationGateA, _firstEchoValue),
                currentGeometry,
                _performVelocityProperty,
                _performWedgeDelayProperty,
                _targetGroup.AScanSynchronization.Value);

            _velocityCalibationGateB = new CalibrationGate(
                _gateB,
                false,
                cScanDataConfigurator,
                calibrationAcquisitionController,
                CalibrateVelocity,
                () => CalibrateWedgeDelay(_velocityCalibationGateB, _secondEchoValue),
                currentGeometry,
                _performVelocityProperty,
                _performWedgeDelayProperty,
                _targetGroup.AScanSynchronization.Value);

            // From here on the guarded properties return their values.
            _isInitialized = true;

            // Applies the converters, correction type, gate geometry, readings and default targets
            // for the starting echo type. The layout does not exist yet, so the second-echo
            // visibility step does nothing here.
            SetEchoType(_echoType);

            // Gives each gate a default start, width and threshold from its echo target;
            // UpdateGateDisplacement moves them again once the layout exists.
            UpdateAvailabilityAndReadOnly();
            SetGateToDefaultValues(_velocityCalibationGateA, _firstEchoProperty.Value);
            SetGateToDefaultValues(_velocityCalibationGateB, _secondEchoProperty.Value);

            // Any gain change clears the A-scan envelope.
            _groupGain.PropertyChanged += OnGeneralGainPropertyChanged;

            // Listening starts only now, so the echo writes made by SetEchoType above did not
            // reset any gate.
            RegisterEchoAndAngleEvents();

            // The echo rulers take the unit color when one exists: it is applied once now and then
            // again on each change.
            IObservableValue<Color> unitColor = UnitColor;

            if (unitColor != null)
            {
                unitColor.ValueChanged += OnUnitColorValueChanged;
                OnUnitColorValueChanged(unitColor, null);
            }

            // To launch at least one calibration on idle pipeline to start animation.
            _businessPipelineConfigurator.SingleContextAScan[60, _targetGroup.ID]
                .SetContextSourceNormal(_contextSelector.Contexts.Value.ID);

            // Built after initialization because CreateLayout reads FirstEcho and SecondEcho
            // through their guards.
            _layoutDisplayed = CreateLayout();

            // Places each moving gate around its echo target, as UpdateGateDisplacement describes.
            UpdateGateDisplacement(GateA, FirstEcho);
            UpdateGateDisplacement(GateB, SecondEcho);

            // The echo bounds depend on the A-scan window, so changes to its start and range raise
            // boundary notifications; Leave removes these handlers.
            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInTime
                .PropertyChanged += OnAscanWindowPropertyChanged;

            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInTime
                .PropertyChanged += OnAscanWindowPropertyChanged;
        }

        /// <summary>
        /// The second echo starts at the first echo's value and reuses the same pooled builders
        /// without calling Reset on them.
        /// </summary>
        private void InitializeSecondEcho(BoundedValueBuilder<double> doubleBoundedValueBuilder, NumericPropertyBuilder<double> doubleNumericPropertyBuilder, out BoundedValue<double> secondEchoValue, out NumericProperty<double> secondEchoProperty)
        {
            secondEchoValue = doubleBoundedValueBuilder.
                SetValue(_firstEchoValue.Value)
                .BuildResult("SecondEcho_FullPathDistanceValue");

            secondEchoProperty = doubleNumericPropertyBuilder
                .SetSourceValue(_secondEchoValue)
                .BuildResult("SecondEcho_Property");

            secondEchoProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeSecondEcho));
        }

        private void InitializeFirstEcho(BoundedValueBuilder<double> doubleBoundedValueBuilder, NumericPropertyBuilder<double> doubleNumericPropertyBuilder, out BoundedValue<double> firstEchoValue, out NumericProperty<double> firstEchoProperty)
        {
            // The echo is stored as the full-path distance in metres that BusinessCore's
            // calibrations take, its bounds following the group's A-scan window. It starts at the
            // window start.
            firstEchoValue = doubleBoundedValueBuilder
                .SetUnitType(UnitType.Meter)
                .SetUnlimitedResolution()
                .SetDelegatedBoundary(GetGroupFullPathDistanceStart, GetGroupFullPathDistanceEnd)
                .SetValue(GetGroupFullPathDistanceStart())
                .BuildResult("FirstEcho_FullPathDistanceValue");

            // The display starts through the depth converter; SetEchoType and
            // UpdateConvertersAngle swap in the half-path converter for radius targets. Each
            // display unit gets its own increment table.
            firstEchoProperty = doubleNumericPropertyBuilder
                .Reset()
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue.Value).SetUnitConverter(_modelDepthToBusinessTimeConverter)
                .SetColor(GetUltrasoundColorFromEchoType(_echoType))
                .AddUnitParameters(UnitType.Millimeter, MetricIncrements, 1, 2)
                .AddUnitParameters(UnitType.Inch, ImperialIncrements, 1, 3)
                .AddUnitParameters(UnitType.Microsecond, TimeIncrements, 1, 2)
                .SetSourceValue(_firstEchoValue)
                .BuildResult("FirstEcho_Property");

            firstEchoProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeFirstEcho));

            firstEchoProperty.IncrementsChoice.Value = 1;
        }

        /// <summary>
        /// The echo type starts as depth when a zero-degree beam exists and as radius otherwise.
        /// The choice value reads _echoType and writes through SetEchoType, so choosing a value in
        /// the property re-runs the whole echo-type setup.
        /// </summary>
        private void InitializeEchoType(ValueBuilderPool valueBuilderPool, PropertyBuilderPool propertyBuilderPool, out ChoiceValue<EchoType> echoTypeValue, out ChoiceProperty<EchoType> echoTypeProperty)
        {
            _echoType = HaveZeroDegreeAngle.Value ? Model.UltrasoundTechnology.Calibration.EchoType.Depth : Model.UltrasoundTechnology.Calibration.EchoType.Radius;
            echoTypeValue = valueBuilderPool.GetChoiceValueBuilderInstance<EchoType>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeEchoType))
                .SetAvailableItemsLocal((EchoType[]) Enum.GetValues(typeof(EchoType)))
                .SetValue(() => _echoType, SetEchoType)
                .BuildResult("EchoType_Value");

            echoTypeProperty = propertyBuilderPool.GetChoicePropertyBuilderInstance<EchoType>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeEchoType))
                .SetSourceValue(echoTypeValue)
                .BuildResult("EchoType_Property");

            echoTypeProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeEchoType));
        }

        /// <summary>
        /// Releases the gates, accessor, context selector, decorators, perform properties, velocity
        /// properties and triggers. Leave calls this during teardown and also disposes the context
        /// selector and the positions accessor itself.
        /// </summary>
        public void Dispose()
        {
            _velocityCalibationGateA?.Dispose();
            _velocityCalibationGateB?.Dispose();
            _configurationGatePositionsAccessor?.Dispose();
            _contextSelector?.Dispose();
            _groupGain?.Dispose();
            _groupRange?.Dispose();
            _groupStart?.Dispose();
            _performVelocityProperty.Dispose();
            _performVelocityValue.Dispose();
            _performWedgeDelayProperty.Dispose();
            _performWedgeDelayValue.Dispose();
            _materialVelocityProperty?.Dispose();
            _currentVelocityProperty?.Dispose();
            _calibratedVelocityProperty?.Dispose();
            _converterAngleSynchronizer?.Dispose();
            _calibratedStatusSynchronizer?.Dispose();
        }

        /// <summary>
        /// Only Value changes matter. When the window start or range moves, the delegated bounds
        /// shift, so both echoes announce a new minimum and maximum.
        /// </summary>
        private void OnAscanWindowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(BaseUtil.Net.Value.ObservableValue<double>.Value))
            {
                return;
            }

            _firstEchoValue.NotifyMinimumPropertyChanged();
            _firstEchoValue.NotifyMaximumPropertyChanged();
            _secondEchoValue.NotifyMinimumPropertyChanged();
            _secondEchoValue.NotifyMaximumPropertyChanged();
        }

        /// <summary>
        /// Phased array sectorial and compound groups qualify when their beam range includes zero.
        /// Linear, linear-at-zero and coupling-check groups, and conventional groups, qualify when
        /// their refracted angle is within 1e-6 of zero. Any other technology or formation stays
        /// false.
        /// </summary>
        private void InitializeFromFormationSettings(out ObservableValue<bool> haveZeroDegreeAngleValue, out ValueProperty<bool> haveZeroDegreeAngleProperty)
        {
            haveZeroDegreeAngleValue = ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeFromFormationSettings))
                .SetReadOnly(true)
                .SetValue(false)
                .BuildResult("HaveZeroDegreeAngleValue");

            haveZeroDegreeAngleProperty = PropertyBuilderPool.Instance
                .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeFromFormationSettings))
                .SetSourceValue(haveZeroDegreeAngleValue)
                .BuildResult("HaveZeroDegreeAngleProperty");

            bool result = false;

            if (_groupSelector.Value.GroupTechnology.Value == Technology.PhasedArrayUltrasound)
            {
                FormationType formationType = _groupSelector.Value.FormationSettings.Type.Value;

                switch (formationType)
                {
                    case FormationType.Sectorial:
                        double firstBeamAngle =
                            _groupSelector.Value.FormationSettings.Sectorial.Value.FirstBeamAngle.Value;
                        double lastBeamAngle =
                            _groupSelector.Value.FormationSettings.Sectorial.Value.LastBeamAngle.Value;

                        result = HasZeroDegreeAngle(firstBeamAngle, lastBeamAngle);
                        break;
                    case FormationType.Compound:
                        double firstBeamAngle2 =
                            _groupSelector.Value.FormationSettings.Compound.Value.FirstBeamAngle.Value;
                        double lastBeamAngle2 = _groupSelector.Value.FormationSettings.Compound.Value.LastBeamAngle.Value;

                        result = HasZeroDegreeAngle(firstBeamAngle2, lastBeamAngle2);
                        break;
                    case FormationType.LinearAtZero:
                    case FormationType.Linear:
                    case FormationType.CouplingCheck:
                        double refractedAngle =
                            _groupSelector.Value.FormationSettings.Linear.Value.BeamRefractedAngle.Value;

                        // Exact zero is not required: a refracted angle of 5e-7 counts as zero.
                        result = Math.Abs(refractedAngle) < 1e-6;
                        break;
                }
            }
            else if (_groupSelector.Value.GroupTechnology.Value == Technology.ConventionalUltrasound)
            {
                double refractedAngle =
                    _groupSelector.Value.FormationSettings.Conventional.Value.RefractedAngle.Value;

                result = Math.Abs(refractedAngle) < 1e-6;
            }

            // The flag is read-only to users, so it is written through SetValue.
            haveZeroDegreeAngleValue.SetValue(result);

            // With a zero-degree beam and more than one context, the selector is moved to angle 0
            // when the angle is writable, or else CurrentContextVPA is set to 1 when that is
            // writable.
            if (!HaveZeroDegreeAngle.Value)
            {
                return;
            }

            if (_contextSelector.Contexts.AvailableValues.Count <= 1)
            {
                return;
            }

            if (!_contextSelector.IsAngleReadOnly)
            {
                _contextSelector.CurrentContextAngle.Value = 0;
            }

            else if (!_contextSelector.IsVpaReadOnly)
            {
                _contextSelector.CurrentContextVPA.Value = 1;
            }
        }

        /// <summary>
        /// Gives false when the first angle equals double.MinValue or the last equals
        /// double.MaxValue. Otherwise the range must start at or below zero and end above it: -30
        /// to 30 and 0 to 70 give true, while -20 to 0 and 10 to 70 give false.
        /// </summary>
        private static bool HasZeroDegreeAngle(double firstBeamAngle, double lastBeamAngle)
        {
            bool first = double.MinValue.CompareTo(firstBeamAngle) != 0 && double.MaxValue.CompareTo(lastBeamAngle) != 0;
            return first && firstBeamAngle <= 0 && lastBeamAngle > 0;
        }

        /// <summary>
        /// Refuses to run on an already calibrated group, before any calibration result exists, or
        /// on an invalid result. CalibrateVelocity already applied this result with false; it is
        /// applied again here with true, and the gates are refreshed afterwards.
        /// </summary>
        public virtual void AcceptCalibration()
        {
            EnsureInitialized();

            if (IsCalibrated.Value)
            {
                throw new InvalidOperationException("Cannot accept calibration over a calibrated group. Reset first.");
            }

            if (_lastCalibrationResult == null)
            {
                throw new InvalidOperationException("Cannot accept calibration before grabbing all positions.");
            }

            if (!_lastCalibrationResult.IsValid)
            {
                throw new InvalidOperationException("Cannot accept invalid calibration.");
            }

            _lastCalibrationResult.Apply(null, true);
            UpdateGates();
        }

        /// <summary>
        /// Clears the envelope on the same A-scan configurator that the constructor set to the
        /// normal context source.
        /// </summary>
        public void ClearEnvelope()
        {
            EnsureInitialized();
            _businessPipelineConfigurator.SingleContextAScan[60, _targetGroup.ID].ClearEnvelope();
        }

        public void LeaveCalibrationState()
        {
            Leave();
        }

        /// <summary>
        /// Inside one pipeline configuration scope, applies a velocity reset result to the group.
        /// It then takes the group's resulting velocity as the new base and calibrated value,
        /// forgets the last result, resets both gates and refreshes the gate list.
        /// </summary>
        public virtual void Reset()
        {
            using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
            {
                EnsureInitialized();
                _businessCalibration
                    .CreateResetCalibrationResult(
                        _targetGroup.BusinessPhasedArrayConventionalGroup, Minoza.BusinessCore.Calibration.CalibrationType.Velocity)
                    .Apply(null, false);

                EnsureInitialized();
                // Converted to metres per second because _calibratedVelocity is built with that
                // unit type. Later, Leave restores this value when the group is still
                // uncalibrated.
                _baseVelocityBeforeCalibration = UnitUtils.Convert(CurrentVelocity.Value, CurrentVelocity.Unit, UnitType.MeterPerSecond);
                _calibratedVelocity.SetValue(_baseVelocityBeforeCalibration);
                _lastCalibrationResult = null;
                _velocityCalibationGateA.Reset();
                _velocityCalibationGateB.Reset();

                UpdateGates();
            }

        }

        /// <summary>
        /// Gate B's entry event type is restored while its handler is still attached, and listeners
        /// are told through Leaved before the layout is disposed. The calibrated state is read into
        /// resetToBaseVelocity before _isInitialized is cleared, because IsCalibrated returns null
        /// after that.
        /// </summary>
        public virtual void Leave()
        {
            EnsureInitialized();

            UnInitializeGateB();

            Leaved?.Invoke();

            _layoutDisplayed.Dispose();
            _velocityCalibationGateA.Leave();
            _velocityCalibationGateB.Leave();

            bool resetToBaseVelocity = !IsCalibrated.Value;
            // The reading setter is given an empty list before the readings configurator is
            // disposed.
            _calibrationReadingSetter.SetCurrentReadings(new List<ReadingType>());

            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInTime
                .PropertyChanged -= OnAscanWindowPropertyChanged;

            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInTime
                .PropertyChanged -= OnAscanWindowPropertyChanged;

            // The echo properties are disposed before their source values, and the values before
            // Dispose handles the gates and the velocity properties.
            _firstEchoProperty.Dispose();
            _secondEchoProperty.Dispose();

            _firstEchoValue.Dispose();
            _secondEchoValue.Dispose();
            _materialVelocity.Dispose();
            _calibratedVelocity.Dispose();
            _readingsConfigurator.Dispose();
            _echoTypeProperty.Dispose();

            _contextSelector?.Dispose();
            _haveZeroDegreeAngleProperty?.Dispose();
            _haveZeroDegreeAngleValue?.Dispose();
            _echoTypeValue?.Dispose();

            // Dispose runs while _isInitialized is still true, so the UnregisterEchoAndAngleEvents
            // call that follows still reaches the context selector through ContextSelector.
            Dispose();
            UnregisterEchoAndAngleEvents();

            _isInitialized = false;
            _converterAngleSynchronizer = null;
            _calibratedStatusSynchronizer = null;

            // Gate list, gain and unit color handlers are removed so that later changes to the
            // group no longer reach this instance.
            _gates.CollectionChanged -= OnGateCollectionChange;
            _configurationGatePositionsAccessor.Dispose();
            _groupGain.PropertyChanged -= OnGeneralGainPropertyChanged;

            if (UnitColor != null)
            {
                UnitColor.ValueChanged -= OnUnitColorValueChanged;
            }

            // An uncalibrated group gets its total velocity set back to the value taken on entry
            // or at the last Reset.
            if (resetToBaseVelocity)
            {
                ResetToBaseVelocity();
            }
        }

        /// <summary>
        /// Puts back the event type recorded when gate B was first looked up, then stops following
        /// its enabled state.
        /// </summary>
        private void UnInitializeGateB()
        {
            SetEventTypeGateB(_initialGateBEventType);
            _gateB.IsEnabled.PropertyChanged -= OnGateBIsEnabledPropertyChanged;
        }

        /// <summary>
        /// The computation and, for a valid result, the calibrated velocity update and provisional
        /// apply run in one pipeline configuration scope. An invalid result returns
        /// InvalidComputedVelocity. If anything throws, the exception goes into LastError, and
        /// TryGetErrorType decides whether it becomes a result type or is rethrown.
        /// </summary>
        public VelocityCalibrationResult CalibrateVelocity(VelocityCalibrationInputs velocityCalibrationInputs)
        {
            VelocityCalibrationResult result = default(VelocityCalibrationResult);

            try
            {
                using ((_businessPipelineConfigurator.GetPipelineConfigurationScope()))
                {
                    _lastCalibrationResult = _businessCalibration.ComputeCalibration(velocityCalibrationInputs);

                    if (_lastCalibrationResult.IsValid)
                    {
                        result.Type = VelocityCalibrationResult.ResultType.Valid;
                        _calibratedVelocity.SetValue(_lastCalibrationResult.Velocity);
                        _lastCalibrationResult.Apply(null, false);
                    }
                    else
                    {
                        result.Type = VelocityCalibrationResult.ResultType.InvalidComputedVelocity;
                    }
                }
            }
            catch (Exception x)
            {
                result.LastError = x;

                // Equal target distances and equal grabbed times map to their own result types.
                // Otherwise the exception is swallowed only when the last stored result is valid,
                // and the type is then Valid.
                if (!TryGetErrorType(velocityCalibrationInputs, _lastCalibrationResult, out VelocityCalibrationResult.ResultType type))
                {
                    throw;
                }
                result.Type = type;
            }

            return result;
        }

        /// <summary>
        /// Both gates must have grabbed a position, or the result is NotAllGatePositionGrabbed. The
        /// grabbed positions go in as the measured echo times, and the echo values, in metres, go
        /// in as the target full-path distances.
        /// </summary>
        public VelocityCalibrationResult CalibrateVelocity()
        {
            VelocityCalibrationResult result = default(VelocityCalibrationResult);

            if (!_velocityCalibationGateA.PositionGrabbed.Value || !_velocityCalibationGateB.PositionGrabbed.Value)
            {
                result.Type = VelocityCalibrationResult.ResultType.NotAllGatePositionGrabbed;
                return result;
            }

            VelocityCalibrationInputs velocityCalibrationInputs = new VelocityCalibrationInputs
            {
                TargetContextGroup = _targetGroup.BusinessPhasedArrayConventionalGroup,
                FirstMeasuredEchoTime = (double) _velocityCalibationGateA.GrabbedPosition.Value,
                SecondMeasuredEchoTime = (double) _velocityCalibationGateB.GrabbedPosition.Value,
                FirstTargetEchoFullpathDistance = _firstEchoValue.Value,
                SecondTargetEchoFullpathDistance = _secondEchoValue.Value
            };

            return CalibrateVelocity(velocityCalibrationInputs);
        }

        /// <summary>
        /// A velocity calibration calibrates no wedge delay: the result is the one a switched-off
        /// calibration gives.
        /// </summary>
        protected virtual WedgeDelayCalibrationResult CalibrateWedgeDelay(CalibrationGate gate, IBoundedValue<double> targetEcho)
        {
            return new WedgeDelayCalibrationResult();
        }

        /// <summary>
        /// CalibrationUtils sets start and width from the echo value; the threshold is the same 10
        /// used for moving gates.
        /// </summary>
        public static void SetGateToDefaultValues(ICalibrationGate gate, double echo)
        {
            CalibrationUtils.SetGateToDefaultValues(gate.Start, gate.Width, echo);
            gate.Threshold.Value = DefaultMovingGateThreshold;
        }

        /// <summary>
        /// Read-only view of the group's total velocity, shown in the current velocity unit with
        /// its default digits and a step of 1.
        /// </summary>
        private void InitializeCurrentVelocity(out NumericProperty<double> numericProperty)
        {
            IBoundedValue<double> currentVelocityValue = _targetGroup.PhasedArrayConventionalVelocity.TotalVelocityValue;

            numericProperty = PropertyBuilderPool.Instance
                .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeCurrentVelocity))
                .SetSourceValue(currentVelocityValue)
                .SetReadonly(true)
                .SetUnit(Units.Instance.VelocityUnitType.ChoiceValue.Value)
                .SetDecimalDigits(UnitProperties.GetDefaultDecimalDigitCount(Units.Instance.VelocityUnitType.ChoiceValue.Value))
                .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 1.0 }, PropertyBuilderPool.Instance.NotificationLock))
                .BuildResult("CurrentVelocity_Property");
        }

        /// <summary>
        /// SetSourceValue reads _performVelocityValue, which is the storage the constructor bound
        /// to the out parameter, so the value assigned just above is already there.
        /// </summary>
        private void InitializePerformVelocity(out ObservableValue<bool> performVelocityValue, out ValueProperty<bool> performVelocityProperty)
        {
            performVelocityValue = ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<bool>(null, nameof(InitializePerformVelocity))
                .Reset()
                .SetValue(true)
                .BuildResult();

            performVelocityProperty = PropertyBuilderPool.Instance
                .GetValuePropertyBuilderInstance<bool>(null, nameof(InitializePerformVelocity))
                .Reset()
                .SetSourceValue(_performVelocityValue)
                .BuildResult();
        }

        private void InitializePerformWedgeDelay(out ObservableValue<bool> performWedgeDelayValue, out ValueProperty<bool> performWedgeDelayProperty)
        {
            performWedgeDelayValue = ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<bool>(null, nameof(InitializePerformWedgeDelay))
                .Reset()
                .SetValue(false)
                .BuildResult();

            performWedgeDelayProperty = PropertyBuilderPool.Instance
                .GetValuePropertyBuilderInstance<bool>(null, nameof(InitializePerformWedgeDelay))
                .Reset()
                .SetSourceValue(_performWedgeDelayValue)
                .BuildResult();
        }

        /// <summary>
        /// Starts at the current velocity in metres per second, cannot go below 0 and is read-only
        /// to users. CalibrateVelocity writes each valid computed velocity into it, and Reset
        /// writes the new base.
        /// </summary>
        private void InitializeCalibratedVelocity(out NumericProperty<double> numericProperty, out BoundedValue<double> boundedValue)
        {
            boundedValue = ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeCalibratedVelocity))
                .SetUnitType(UnitType.MeterPerSecond)
                .SetReadOnly(true)
                .SetMinimumBoundary(0.0)
                .SetValue(UnitUtils.Convert(CurrentVelocity.Value, CurrentVelocity.Unit, UnitType.MeterPerSecond))
                .BuildResult("CalibratedVelocity_Value");

            _secondEchoProperty.IncrementsChoice.Value = 1;

            numericProperty = PropertyBuilderPool.Instance
                .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeCalibratedVelocity))
                .SetUnit(Units.Instance.VelocityUnitType.ChoiceValue.Value)
                .SetDecimalDigits(GetVelocityDecimalDigits())
                .SetSourceValue(_calibratedVelocity)
                .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 1.0 }, PropertyBuilderPool.Instance.NotificationLock))
                .BuildResult("CalibratedVelocity_Property");
        }

        /// <summary>
        /// Takes the specimen material's velocity for the group's wave type once, at construction,
        /// as a read-only value whose unit type is metres per second.
        /// </summary>
        private void InitializeMaterialVelocity(out NumericProperty<double> numericProperty, out BoundedValue<double> boundedValue)
        {
            boundedValue = ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeMaterialVelocity))
                .SetUnitType(UnitType.MeterPerSecond)
                .SetReadOnly(true)
                .SetMinimumBoundary(0.0)
                .SetValue(GetSourceMaterialVelocity().Value)
                .BuildResult("MaterialVelocity_Value");

            _secondEchoProperty.IncrementsChoice.Value = 1;

            numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeMaterialVelocity))
                .SetUnit(Units.Instance.VelocityUnitType.ChoiceValue.Value)
                .SetDecimalDigits(GetVelocityDecimalDigits())
                .SetSourceValue(_materialVelocity)
                .SetIncrementPreDefined(new PredefinedStrategy<double>(new[] { 1.0 }, PropertyBuilderPool.Instance.NotificationLock))
                .BuildResult("MaterialVelocity_Property");
        }

        /// <summary>
        /// Metric shows 1 decimal digit, and any other unit system shows 4.
        /// </summary>
        private static int GetVelocityDecimalDigits()
        {
            return Units.Instance.CurrentUnitSystem.Value == UnitSystem.Metric ? 1 : 4;
        }

        /// <summary>
        /// Does nothing when the gate list is empty. Otherwise it moves the enabled-state handler
        /// to the gate with ID 2 (First throws if it is missing), records that gate's event type
        /// for Leave, and applies the requested type, visibility and gate update.
        /// </summary>
        private void InitializeGateB(GateEventType eventType)
        {
            if (_gates == null || _gates.Count == 0)
            {
                return;
            }

            if (_gateB != null)
            {
                _gateB.IsEnabled.PropertyChanged -= OnGateBIsEnabledPropertyChanged;
            }

            _gateB = _gates.First(g => g.ID == 2);
            _gateB.IsEnabled.PropertyChanged += OnGateBIsEnabledPropertyChanged;
            _initialGateBEventType = _gateB.EventType.Value;
            SetGateB(eventType);
        }
        
        /// <summary>
        /// Works like InitializeGateB but keeps _initialGateBEventType from entry, so changes to
        /// the gate list during calibration do not change what Leave restores.
        /// </summary>
        private void UpdateGateB(GateEventType eventType)
        {
            if (_gates == null || _gates.Count == 0)
            {
                return;
            }

            if (_gateB != null)
            {
                _gateB.IsEnabled.PropertyChanged -= OnGateBIsEnabledPropertyChanged;
            }

            _gateB = _gates.First(g => g.ID == 2);
            _gateB.IsEnabled.PropertyChanged += OnGateBIsEnabledPropertyChanged;

            SetGateB(eventType);
        }

        private void SetGateB(GateEventType eventType)
        {
            SetEventTypeGateB(eventType);
            UpdateSecondEchoVisibility();
            UpdateVelocityCalibrationGateB();
        }

        /// <summary>
        /// The event type is written with the gate enabled, then the previous enabled state is put
        /// back. For a disabled gate B this sets IsEnabled twice, which can trigger
        /// OnGateBIsEnabledPropertyChanged.
        /// </summary>
        private void SetEventTypeGateB(GateEventType gateEventType)
        {
            bool isEnabled = _gateB.IsEnabled.Value;
            _gateB.IsEnabled.Value = true;
            _gateB.EventType.Value = gateEventType;
            _gateB.IsEnabled.Value = isEnabled;
        }

        /// <summary>
        /// The second position indicator of the single A-scan belongs to the second echo and is
        /// visible only while gate B is enabled. Without a layout, as during construction, nothing
        /// happens; Single throws if the layout has no A-scan or more than one.
        /// </summary>
        private void UpdateSecondEchoVisibility()
        {
            IInternalLayout curLayout = _layoutDisplayed;
            IAscan ascanScan = curLayout?.GetScansOfType<IAscan>().Single();

            if (ascanScan?.PositionIndicators[1] == null)
            {
                return;
            }

            if (ascanScan.PositionIndicators.Count < 2)
            {
                return;
            }

            ascanScan.PositionIndicators[1].IsVisible.Value = _gateB.IsEnabled.Value;
        }

        /// <summary>
        /// A disabled gate B leaves its calibration gate untouched. The null check covers
        /// construction, where this runs before _velocityCalibationGateB exists.
        /// </summary>
        private void UpdateVelocityCalibrationGateB()
        {
            if (_gateB.IsEnabled.Value)
            {
                _velocityCalibationGateB?.UpdateGate(_gateB);
            }
        }

        /// <summary>
        /// Only Value changes of gate B's IsEnabled count.
        /// </summary>
        private void OnGateBIsEnabledPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(ObservableValue<bool>.Value)))
            {
                return;
            }

            UpdateSecondEchoVisibility();
            UpdateVelocityCalibrationGateB();
        }

        private void ResetToBaseVelocity()
        {
            _targetGroup.PhasedArrayConventionalVelocity.TotalVelocityValue.Value = _baseVelocityBeforeCalibration;
        }

        /// <summary>
        /// Records the type and applies the matching setup: radius uses sound path, and any other
        /// value uses depth. Second-echo visibility is refreshed last.
        /// </summary>
        private void SetEchoType(EchoType echoType)
        {
            _echoType = echoType;

            if (echoType == Model.UltrasoundTechnology.Calibration.EchoType.Radius)
            {
                SetSoundPathEchoType();
            }
            else
            {
                SetDepthEchoType();
            }

            UpdateSecondEchoVisibility();
        }

		/// <summary>
		/// Sound path setup: half-path converter, half-path correction on the group, sound-path
		/// geometry, sound path readings, and default targets of 50 and 100 mm of half path
		/// converted back to metres. Gate B and the second echo change only while gate B is
		/// enabled. While listening, each echo write resets grabbed gates and moves its gate.
		/// </summary>
		private void SetSoundPathEchoType()
        {
            _firstEchoProperty.UnitConverter = _modelHalfPathToBusinessTimeConverter;
            _secondEchoProperty.UnitConverter = _modelHalfPathToBusinessTimeConverter;
            _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.HalfPath;
            _velocityCalibationGateA.SetGeometry(Model.UltrasoundTechnology.Calibration.GeometryType.SoundPath);

            if (_gateB.IsEnabled.Value)
            {
                _velocityCalibationGateB.SetGeometry(Model.UltrasoundTechnology.Calibration.GeometryType.SoundPath);
            }

            _calibrationReadingSetter.SetCurrentReadings(new List<ReadingType>(SoundPathReadingTypes));

            // In a metric session, 50 mm stays 50 in the display unit before ConvertBack maps it
            // to the stored metres.
            _firstEchoValue.Value = _modelHalfPathToBusinessTimeConverter.ConvertBack(
                UnitUtils.Convert(
                    DefaultFirstTargetRadius, UnitType.Millimeter, Units.Instance.DistanceUnitType.ChoiceValue.Value));

            if (_gateB.IsEnabled.Value)
            {
                _secondEchoValue.Value = _modelHalfPathToBusinessTimeConverter.ConvertBack(
                    UnitUtils.Convert(
                        DefaultSecondTargetRadius, UnitType.Millimeter, Units.Instance.DistanceUnitType.ChoiceValue.Value));
            }
        }

        /// <summary>
        /// Depth counterpart of SetSoundPathEchoType, using the true-depth converter and correction
        /// and targets at 10 and 20 mm of depth. It also writes _echoType itself.
        /// </summary>
        private void SetDepthEchoType()
        {
            _echoType = Model.UltrasoundTechnology.Calibration.EchoType.Depth;
            _firstEchoProperty.UnitConverter = _modelDepthToBusinessTimeConverter;
            _secondEchoProperty.UnitConverter = _modelDepthToBusinessTimeConverter;
            _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.TrueDepth;
            _velocityCalibationGateA.SetGeometry(Model.UltrasoundTechnology.Calibration.GeometryType.TrueDepth);

            if (_gateB.IsEnabled.Value)
            {
                _velocityCalibationGateB.SetGeometry(Model.UltrasoundTechnology.Calibration.GeometryType.TrueDepth);
            }

            _calibrationReadingSetter.SetCurrentReadings(new List<ReadingType>(TrueDepthReadingTypes));

            _firstEchoValue.Value = _modelDepthToBusinessTimeConverter.ConvertBack(
                UnitUtils.Convert(
                    DefaultFirstTargetDepth, UnitType.Millimeter, Units.Instance.DistanceUnitType.ChoiceValue.Value));

            if (_gateB.IsEnabled.Value)
            {
                _secondEchoValue.Value = _modelDepthToBusinessTimeConverter.ConvertBack(
                    UnitUtils.Convert(
                        DefaultSecondTargetDepth, UnitType.Millimeter, Units.Instance.DistanceUnitType.ChoiceValue.Value));
            }
        }

        /// <summary>
        /// Sets the starting ruler color by echo type; OnUnitColorValueChanged replaces it whenever
        /// a unit color exists.
        /// </summary>
        private static Color GetUltrasoundColorFromEchoType(EchoType echoType)
        {
            return echoType == Model.UltrasoundTechnology.Calibration.EchoType.Radius
                ? UltrasoundColors.UltrasoundHalfPathRulerColor
                : UltrasoundColors.UltrasoundTrueDepthRulerColor;
        }

        /// <summary>
        /// Conventional groups use the UT disposition, and all other groups the velocity
        /// calibration disposition. The scan configuration gets both echo properties, with no echo
        /// or amplitude tolerance and no angle limits.
        /// </summary>
        private IInternalLayout CreateLayout()
        {
            LayoutRoot layoutDisposition = SetupLayoutDispositionConverter.Convert(
                _targetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound
                    ? LayoutDispositionDatabase.VelocityCalibrationUt
                    : LayoutDispositionDatabase.VelocityCalibration);

            List<INumericProperty<double>> echoProperties = new List<INumericProperty<double>>()
            {
                FirstEcho,
                SecondEcho
            };

            return LayoutBuilder.CreateLayout(
                new CalibrationScanConfigurationFactory(
                    _contextSelector,
                    _groupSelector,
                    echoProperties,
                    echoTolerance: null,
                    _displaySettings,
                    _palettes,
                    _emptyCyclePublisher,
                    firstAngle: null,
                    lastAngle: null,
                    _specimen,
                    false,
                    false,
                    referenceAmplitudeTolerance: null
                ),
                _mergedAxisUpdater,
                _businessPipelineConfigurator,
                null,
                playbackCommandManager: null,
                new NullZoomCommand(),
                () => false,
                gpuDestinationAccessor: null,
                applicationSequencesHelper: null,
                layoutDisposition);
        }

        private void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        /// <summary>
        /// While the group is calibrated, the echo type, both targets, both gates and the group's
        /// start, range and gain are read-only; they become editable again when the calibrated flag
        /// clears.
        /// </summary>
        private void UpdateAvailabilityAndReadOnly()
        {
            if (!_isInitialized)
            {
                return;
            }

            bool isCalibrated = IsCalibrated.Value;

            _echoTypeProperty.IsReadOnly = isCalibrated;
            _firstEchoProperty.IsReadOnly = isCalibrated;
            _secondEchoProperty.IsReadOnly = isCalibrated;
            _velocityCalibationGateA.IsReadOnly = isCalibrated;
            _velocityCalibationGateB.IsReadOnly = isCalibrated;

            _groupStart.OverrideReadOnly(isCalibrated);
            _groupRange.OverrideReadOnly(isCalibrated);
            _groupGain.OverrideReadOnly(isCalibrated);
        }

        /// <summary>
        /// Stops listening, reads both echoes in display units under the old angle, sets the new
        /// angle on both converters, reassigns the converter for the echo type, and writes the same
        /// display distances back as metres. Example: a depth target shown as 10 mm still shows 10
        /// mm after the angle changes, while its stored metres change. The gates are reset once
        /// before listening resumes.
        /// </summary>
        private void UpdateConvertersAngle(double newAngle)
        {
            UnregisterEchoAndAngleEvents();

            // Converting before the angle change keeps the displayed distances; converting after
            // would move the targets on screen.
            double firstEchoPhysicalValue = _firstEchoProperty.UnitConverter.Convert(_firstEchoValue.Value);
            double secondEchoPhysicalValue = _secondEchoProperty.UnitConverter.Convert(_secondEchoValue.Value);
            _modelDepthToBusinessTimeConverter.Angle = newAngle;
            _modelHalfPathToBusinessTimeConverter.Angle = newAngle;

            if (_echoType == Model.UltrasoundTechnology.Calibration.EchoType.Radius)
            {
                _firstEchoProperty.UnitConverter = _modelHalfPathToBusinessTimeConverter;
                _secondEchoProperty.UnitConverter = _modelHalfPathToBusinessTimeConverter;
            }
            else
            {
                _firstEchoProperty.UnitConverter = _modelDepthToBusinessTimeConverter;
                _secondEchoProperty.UnitConverter = _modelDepthToBusinessTimeConverter;
            }

            _firstEchoValue.Value = _firstEchoProperty.UnitConverter.ConvertBack(firstEchoPhysicalValue);
            _secondEchoValue.Value = _secondEchoProperty.UnitConverter.ConvertBack(secondEchoPhysicalValue);

            ResetCalibrationGates();
            RegisterEchoAndAngleEvents();
        }
	    
        /// <summary>
        /// Converts the A-scan window start into the echo value's metres. A depth window starts
        /// from its depth in millimetres with true-depth correction, and a radius window from its
        /// start time in its own unit without angle correction. Both are read as half path and
        /// converted to full path for depth or half path for radius, with no angle correction, at
        /// the current velocity and context angle.
        /// </summary>
        private double GetGroupFullPathDistanceStart()
        {
            double startInPosition = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInDepth
                : _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInTime.Value;

            UnitType startInPositionUnit = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? UnitType.Millimeter
                : _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInTime.Unit;

            INumericProperty<double> currentContextAngle = _contextSelector.CurrentContextAngle;
            PathCorrectionType pathCorrectionType = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Radius
                ? PathCorrectionType.Half
                : PathCorrectionType.Full;

            AngleCorrectionType expectedAngleCorrectionType = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Radius
                ? AngleCorrectionType.None
                : AngleCorrectionType.TrueDepth;

            // Called through the bounded value's delegates, so the bound always reflects the
            // current echo type, velocity and context angle.
            return ConversionUtils.Convert
            (
                startInPosition,
                startInPositionUnit,
                pathCorrectionFrom: PathCorrectionType.Half,
                angleCorrectionFrom: expectedAngleCorrectionType,
                UnitType.Meter,
                pathCorrectionTo: pathCorrectionType,
                angleCorrectionTo: AngleCorrectionType.None,
                CurrentVelocity.Value,
                CurrentVelocity.Unit,
                currentContextAngle.Value,
                currentContextAngle.Unit
            );
        }

        /// <summary>
        /// Applies the same conversion as the start bound to start plus range, so the upper echo
        /// bound is the end of the window.
        /// </summary>
        private double GetGroupFullPathDistanceEnd()
        {
            Minoza.BusinessCore.IAScanWindow ascanWindow = _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow;

            double startInPosition = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? ascanWindow.StartInDepth
                : ascanWindow.StartInTime.Value;

            double rangeValue = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? ascanWindow.RangeInDepth
                : ascanWindow.RangeInTime.Value;

            UnitType rangeUnit = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? UnitType.Millimeter
                : ascanWindow.RangeInTime.Unit;

            // For example, a depth window starting at 5 mm with a 50 mm range gives an end of 55
            // mm before conversion.
            double endPosition = startInPosition + rangeValue;

            INumericProperty<double> currentContextAngle = _contextSelector.CurrentContextAngle;
            PathCorrectionType pathCorrectionType = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? PathCorrectionType.Full
                : PathCorrectionType.Half;

            AngleCorrectionType expectedAngleCorrectionType = _echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? AngleCorrectionType.TrueDepth
                : AngleCorrectionType.None;

            return ConversionUtils.Convert
            (
                endPosition,
                rangeUnit,
                pathCorrectionFrom: PathCorrectionType.Half,
                angleCorrectionFrom: expectedAngleCorrectionType,
                UnitType.Meter,
                pathCorrectionTo: pathCorrectionType,
                angleCorrectionTo: AngleCorrectionType.None,
                CurrentVelocity.Value,
                CurrentVelocity.Unit,
                currentContextAngle.Value,
                currentContextAngle.Unit
            );
        }

        /// <summary>
        /// Sets the flag so that the EnsureInitialized check in ClearEnvelope passes.
        /// </summary>
        private void OnGeneralGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isInitialized = true;
            ClearEnvelope();
        }

        /// <summary>
        /// The sender carries the color, and both echo rulers take it.
        /// </summary>
        private void OnUnitColorValueChanged(object sender, EventArgs e)
        {
            if (sender is IObservableValue<Color> colorValue)
            {
                _firstEchoProperty.Color = colorValue.Value;
                _secondEchoProperty.Color = colorValue.Value;
            }
        }

        private void OnGateCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateGates();
        }

        /// <summary>
        /// Rebuilds the accessor's gate list. Gate A (ID 1) is found again, registered and handed
        /// to its calibration gate; gate B is found again with gate A's event type and registered
        /// only if enabled. An empty list leaves the accessor with no gates.
        /// </summary>
        private void UpdateGates()
        {
            _configurationGatePositionsAccessor.ClearGates();

            if (!_gates.Any())
            {
                return;
            }

            if (_gates == null || _gates.Count == 0)
            {
                return;
            }

            IGate gateA = _gates.First(g => g.ID == 1);
            _configurationGatePositionsAccessor.AddGate(gateA);
            _velocityCalibationGateA.UpdateGate(gateA);

            UpdateGateB(gateA.EventType.Value);

            if (_gateB.IsEnabled.Value)
            {
                _configurationGatePositionsAccessor.AddGate(_gateB);
            }
            
        }

        /// <summary>
        /// Ignores other properties, and every notification while not listening. Otherwise a new
        /// first target clears grabbed positions and moves gate A around it.
        /// </summary>
        private void OnFirstEchoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_isListeningToEchoAndAngleChanged || e.PropertyName != nameof(BoundedValue<double>.Value))
            {
                return;
            }

            ResetCalibrationGates();
            UpdateGateDisplacement(GateA, FirstEcho);
        }

        /// <summary>
        /// Same handling as the first echo, applied to the second target and gate B.
        /// </summary>
        private void OnSecondEchoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_isListeningToEchoAndAngleChanged || e.PropertyName != nameof(BoundedValue<double>.Value))
            {
                return;
            }

            ResetCalibrationGates();
            UpdateGateDisplacement(GateB, SecondEcho);
        }

        /// <summary>
        /// A context angle change clears grabbed positions but does not move the gates.
        /// </summary>
        private void OnContextAnglePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_isListeningToEchoAndAngleChanged || e.PropertyName != nameof(ObservableValue<double>.Value))
            {
                return;
            }

            ResetCalibrationGates();
        }

        /// <summary>
        /// Does nothing while either gate is grabbing, so a grab in progress is not interrupted;
        /// otherwise resets each gate that holds a grabbed position.
        /// </summary>
        private void ResetCalibrationGates()
        {
            if (_velocityCalibationGateA.IsGrabbingPosition || _velocityCalibationGateB.IsGrabbingPosition)
            {
                return;
            }

            if (_velocityCalibationGateA.PositionGrabbed.Value)
            {
                _velocityCalibationGateA.Reset();
            }

            if (_velocityCalibationGateB.PositionGrabbed.Value)
            {
                _velocityCalibationGateB.Reset();
            }
        }

        /// <summary>
        /// Skipped during a grab. Otherwise it converts the echo to the gate's start unit and
        /// places the gate from 10 mm before it, 20 mm wide, with the default threshold. Example: a
        /// 50 mm target gives a start of 40 mm and a width of 20 mm, so the gate covers 40 to 60
        /// mm.
        /// </summary>
        private void UpdateGateDisplacement(ICalibrationGate gate, INumericProperty<double> echoValue)
        {
            if (_velocityCalibationGateA.IsGrabbingPosition || _velocityCalibationGateB.IsGrabbingPosition)
            {
                return;
            }

            gate.Threshold.Value = DefaultMovingGateThreshold;
            gate.Start.Value = UnitUtils.Convert(echoValue.Value, echoValue.Unit, gate.Start.Unit) -
                               UnitUtils.Convert(DefaultMovingGateStartOffset, UnitType.Millimeter, gate.Start.Unit);
            gate.Width.Value = UnitUtils.Convert(DefaultMovingGateWidth, UnitType.Millimeter, gate.Width.Unit);
        }

        /// <summary>
        /// Subscribes through ContextSelector, so it needs the initialized flag.
        /// </summary>
        private void RegisterEchoAndAngleEvents()
        {
            _isListeningToEchoAndAngleChanged = true;
            _firstEchoValue.PropertyChanged += OnFirstEchoPropertyChanged;
            _secondEchoValue.PropertyChanged += OnSecondEchoPropertyChanged;
            ContextSelector.CurrentContextAngle.PropertyChanged += OnContextAnglePropertyChanged;
        }

        /// <summary>
        /// ContextSelector returns null once Leave has cleared the flag, hence the check; the echo
        /// handlers are removed either way.
        /// </summary>
        private void UnregisterEchoAndAngleEvents()
        {
            _isListeningToEchoAndAngleChanged = false;
            _firstEchoValue.PropertyChanged -= OnFirstEchoPropertyChanged;
            _secondEchoValue.PropertyChanged -= OnSecondEchoPropertyChanged;

            if (ContextSelector != null)
            {
                ContextSelector.CurrentContextAngle.PropertyChanged -= OnContextAnglePropertyChanged;
            }
        }

        /// <summary>
        /// Bars use the bar part, pipes and curved plates the pipe part, and every other part type
        /// the plate part.
        /// </summary>
        private IBoundedValue<double> GetSourceMaterialVelocity()
        {
            ISpecimen specimen = _targetGroup.BusinessPhasedArrayConventionalGroup.BeamGenerationParameters.Specimen;

            switch (specimen.PartType.Value)
            {
                case PartType.Bar:
                    return GetSourceMaterialVelocity(specimen.Bar);
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return GetSourceMaterialVelocity(specimen.Pipe);
                default:
                    return GetSourceMaterialVelocity(specimen.Plate);
            }
        }

        /// <summary>
        /// Shear wave groups take the shear wave velocity, and any other wave type the longitudinal
        /// velocity.
        /// </summary>
        private IBoundedValue<double> GetSourceMaterialVelocity(IPart part)
        {
            IMaterialClass materialClass = part.MaterialClass;
            return _targetGroup.Velocity.WaveType.Value == WaveType.Shear
                ? materialClass.ShearWaveVelocity
                : materialClass.LongitudinalVelocity;
        }

        /// <summary>
        /// Checked in order, with approximate equality: target distances first, then grabbed times.
        /// For example, targets of 0.02 and 0.02 give TargetPositionsAreTheSame even when the
        /// grabbed times also match.
        /// </summary>
        private static bool TryGetErrorType(VelocityCalibrationInputs inputs, ICalibrationResult outputs,
            out VelocityCalibrationResult.ResultType type)
        {
            if (Comparison.AreApproximatelyEqual(inputs.FirstTargetEchoFullpathDistance,
                inputs.SecondTargetEchoFullpathDistance))
            {
                type = VelocityCalibrationResult.ResultType.TargetPositionsAreTheSame;
                return true;
            }

            if (Comparison.AreApproximatelyEqual(inputs.FirstMeasuredEchoTime, inputs.SecondMeasuredEchoTime))
            {
                type = VelocityCalibrationResult.ResultType.GrabbedPositionsAreTheSame;
                return true;
            }

            type = VelocityCalibrationResult.ResultType.Valid;
            return outputs.IsValid;
        }

        /// <summary>
        /// Depth gives amplitude and depth readings, and radius gives amplitude and sound path.
        /// </summary>
        private static List<ReadingType> GetInitialReadingsList(EchoType echoType)
        {
            return echoType == Model.UltrasoundTechnology.Calibration.EchoType.Depth
                ? new List<ReadingType>(TrueDepthReadingTypes)
                : new List<ReadingType>(SoundPathReadingTypes);
        }
    }
}
