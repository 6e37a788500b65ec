/*
 * Runs a wedge delay calibration for the one group held by the group selector at construction.
 * Unless the group uses full matrix capture, the constructor wires the calibration pipeline: gate
 * A maximum-amplitude tracking, cycle data into the acquisition controller, and an envelope
 * C-scan. It then builds the editable depth, radius, target echo, tolerance, reference amplitude
 * and gate geometry properties. The echo type decides which distance drives the target echo
 * property, the gate A geometry and the envelope data type, and edits to that distance move gate A
 * around it. GetFirstSection creates the single all-contexts section; AcceptCalibration applies
 * it, and Reset or Leave discard it. A private initialized flag makes most accessors return null
 * and most public methods throw once Leave has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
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
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Zoom;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;
using Color = BaseUtil.Net.Value.Presentation.Color;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
using DataType = Minoza.Model.Data.DataType;
using GateConfigurationType = Minoza.Model.UltrasoundTechnology.Gate.GateConfigurationType;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
    using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;

    /// <summary>
    /// Also an ILeavable: Leave raises Leaved, then cancels, clears and disposes everything this
    /// object built, and leaves it unusable.
    /// </summary>
    internal class WedgeDelayCalibration : IWedgeDelayCalibration, ILeavable
    {
        /// <summary>
        /// Raised at the very start of Leave, while sections, properties and the initialized flag
        /// are still live, so handlers can still read them.
        /// </summary>
        public event LeavedEventHandler Leaved;

        /// <summary>
        /// The readings handed to the calibration reading setter; the constructor passes a new list
        /// built from this array rather than the array itself.
        /// </summary>
        private static readonly ReadingType[] ReadingTypes = { ReadingType.Depth, ReadingType.Amplitude, ReadingType.Material_Path, ReadingType.IW };
        /// <summary>
        /// In the same unit as the A-scan window start, this is the lower starting value for the
        /// target depth; the constructor also uses it as the floor for a peak gate's threshold.
        /// </summary>
        private const double DefaultTargetDepth = 10.0;
        /// <summary>
        /// Millimetres; converted to the current distance unit before it seeds the radius echo.
        /// </summary>
        private const double DefaultTargetRadius = 50.0;
        /// <summary>
        /// Initial echo tolerance, capped by CalculateEchoToleranceMaximum so it never exceeds the
        /// room left around the target.
        /// </summary>
        private const double DefaultTolerance = 1.0;
        /// <summary>
        /// Millimetres before the echo at which gate A starts; with the 20 mm width, an echo at 50
        /// mm gives a gate covering 40 to 60 mm, centred on the echo.
        /// </summary>
        private const double DefaultMovingGateStartOffset = 10.0;
        private const double DefaultMovingGateWidth = 20.0;
        /// <summary>
        /// Kept only to hand to the layout factory; the target group itself is read once, so later
        /// changes to the selector do not retarget this calibration.
        /// </summary>
        private readonly IChoiceProperty<IGroup> _groupSelector;
        /// <summary>
        /// Cast from the selector's value at construction; any IGroup that is not a Group makes the
        /// constructor throw InvalidCastException.
        /// </summary>
        private readonly Group _targetGroup;
        private readonly CalibrationContextSelection _calibrationContextSelection;
        private readonly ICalibrationService _calibrationService;
        private readonly ICalibrationAcquisitionController _calibrationAcquisitionController;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly IPalettes _palettes;

        /// <summary>
        /// Holds gate A under the acquisition controller's data lock; it is disposed in Leave.
        /// </summary>
        private readonly ConfigurationGatePositionsAccessor _configurationGatePositionsAccessor;

        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;

        // Constant
        private readonly IInternalSpecimen _specimen;

        // Depth or Radius property
        private EchoType _echoType;
        /// <summary>
        /// Both choice properties read their backing field through a getter delegate and write
        /// through a setter method. A user change therefore reconfigures the group, not just the
        /// field.
        /// </summary>
        private readonly ChoiceProperty<EchoType> _echoTypeProperty;
        private GeometryType _gateGeometryType;
        private readonly ChoiceProperty<GeometryType> _geometryTypeProperty;

        // Update by the depth and radius properties:
        private double _targetDepthEcho;
        private double _targetRadiusEcho;
        /// <summary>
        /// Bounds come from delegates, so they follow the current A-scan window instead of a
        /// snapshot taken at construction.
        /// </summary>
        private readonly BoundedValue<double> _depthEchoValue;
        private readonly BoundedValue<double> _radiusEchoValue;
        /// <summary>
        /// Millimetre half path with no angle correction, converted to the current distance unit,
        /// also with no angle correction; this is the converter for radius display.
        /// </summary>
        private readonly UltrasoundUnitConverter<double> _modelHalfPathToBusinessTimeConverter;
        /// <summary>
        /// Same inputs as the half-path converter, but the output applies true-depth angle
        /// correction using the current context angle; this is the converter for depth display.
        /// </summary>
        private readonly UltrasoundUnitConverter<double> _modelDepthToBusinessTimeConverter;
        /// <summary>
        /// Works in the group's own unit and velocity and turns a true depth into a sound path.
        /// TrueDepthToSoundPath resets its angle before every use, so the constructor's angle is
        /// only a starting value.
        /// </summary>
        private readonly UltrasoundUnitConverter<double> _trueDepthToSoundPathConverter;
        private readonly NumericProperty<double> _depthEchoProperty;
        private readonly NumericProperty<double> _radiusEchoProperty;
        /// <summary>
        /// The one echo distance the layout and the section edit; it points at either the depth
        /// value or the radius value depending on the echo type.
        /// </summary>
        private readonly NumericProperty<double> _targetEchoProperty;

        // Echo Delta
        private double _targetEchoTolerance;
        /// <summary>
        /// Its maximum is recomputed whenever the target depth or radius is set, so the tolerance
        /// band stays inside the echo's window.
        /// </summary>
        private readonly BoundedValue<double> _echoToleranceValue;
        private readonly NumericProperty<double> _echoToleranceProperty;

        // Readings
        private readonly CalibrationReadingSetter _calibrationReadingSetter;
        /// <summary>
        /// Null for full matrix capture groups, as is the reading setter; Leave therefore uses
        /// null-conditional calls on both.
        /// </summary>
        private readonly ICalibrationReadingConfigurator _readingsConfigurator;

        // Result & sections
        private readonly List<WedgeDelayCalibrationSection> _calibrationSections;

        // Reference amplitude & Tolerance
        private readonly NumericPropertyDecorator<double> _referenceAmplitude;
        /// <summary>
        /// Percent tolerance, bounded from 0 to the smaller gap between the reference amplitude and
        /// its own limits.
        /// </summary>
        private readonly BoundedValue<double> _amplitudeTolerance;
        private readonly NumericPropertyDecorator<double> _referenceAmplitudeTolerance;
        private readonly IDisplaySettings _displaySettings;
        /// <summary>
        /// Returned by registering gate A as an amplitude gate, and passed to each section; it
        /// stays default for full matrix capture groups.
        /// </summary>
        private readonly CScanDataIdentifier _referenceAmplitudeGateSourceDataId;

        /// <summary>
        /// Null for full matrix capture groups, which is why Leave disposes it with a
        /// null-conditional call.
        /// </summary>
        private readonly IInternalLayout _layoutDisplayed;

        /// <summary>
        /// Set true only after every property and the first section exist, and set false in Leave;
        /// guarded accessors return null and EnsureInitialized throws while it is false.
        /// </summary>
        private bool _isInitialized;

        public ICalibrationContextSelection ContextSelection
        {
            get { return _isInitialized ? _calibrationContextSelection : null; }
        }

        public IChoiceProperty<GeometryType> GateGeometry
        {
            get { return _isInitialized ? _geometryTypeProperty : null; }
        }

        /// <summary>
        /// Unlike the guarded accessors, this one stays readable after Leave, mirroring the group's
        /// wedge delay calibrated flag.
        /// </summary>
        public IValueProperty<bool> IsCalibrated { get; }

        public INumericProperty<double> ReferenceAmplitude
        {
            get { return _isInitialized ? _referenceAmplitude : null; }
        }

        public INumericProperty<double> AmplitudeTolerance
        {
            get { return _isInitialized ? _referenceAmplitudeTolerance : null; }
        }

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

        public IChoiceProperty<EchoType> EchoType
        {
            get { return _isInitialized ? _echoTypeProperty : null; }
        }

        public INumericProperty<double> DepthEcho
        {
            get { return _isInitialized ? _depthEchoProperty : null; }
        }

        public INumericProperty<double> RadiusEcho
        {
            get { return _isInitialized ? _radiusEchoProperty : null; }
        }

        public INumericProperty<double> EchoTolerance
        {
            get { return _isInitialized ? _echoToleranceProperty : null; }
        }


        public IObservableReadOnlyList<IReading> Readings
        {
            get { return _isInitialized ? _readingsConfigurator.SelectedActiveReadings : null; }
        }

        /// <summary>
        /// Not guarded by the initialized flag; it is null when the formation, its A-scan window or
        /// its unit settings are absent.
        /// </summary>
        internal IObservableValue<Color> UnitColor
        {
            get
            {
                return _targetGroup.InternalFormationSettings.GetInternalUltrasoundFormation()?.InternalAScanWindow
                    ?.UltrasoundUnitTypeSettings?.UnitColor;
            }
        }

        public ILayout LayoutDisplayed
        {
            get { return _isInitialized ? _layoutDisplayed : null; }
        }

        /// <summary>
        /// Gives read-only access to the section list that GetFirstSection fills.
        /// </summary>
        internal IReadOnlyList<IWedgeDelayCalibrationSection> StartedCalibrationSections => _calibrationSections;

        internal CalibrationReadingSetter CalibrationReadingSetter => _calibrationReadingSetter;


        /// <summary>
        /// The construction order matters. The pipeline, converters and bounded values are created
        /// first, then the initialized flag is set, then default gates, echo type and layout are
        /// applied, and only then are the distance handlers attached. A null group selector fails
        /// when its value is read.
        /// </summary>
        public WedgeDelayCalibration(IChoiceProperty<IGroup> groupSelector,
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationReadingConfiguratorFactory readingConfiguratorFactory, ICalibrationService calibrationService,
            IDisplaySettings displaySettings, IReadingDescriptorFactory readingDescriptorFactory, IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher, IMergedAxisUpdater mergedAxisUpdater, IInternalSpecimen specimen)
        {
            calibrationAcquisitionController.ThrowIfNull(nameof(calibrationAcquisitionController));
            businessPipelineConfigurator.ThrowIfNull(nameof(businessPipelineConfigurator));
            calibrationService.ThrowIfNull(nameof(calibrationService));
            displaySettings.ThrowIfNull(nameof(displaySettings));
            readingDescriptorFactory.ThrowIfNull(nameof(readingDescriptorFactory));
            palettes.ThrowIfNull(nameof(palettes));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            mergedAxisUpdater.ThrowIfNull(nameof(mergedAxisUpdater));

            _groupSelector = groupSelector;
            _targetGroup = (Group)groupSelector.Value;
            _calibrationService = calibrationService;
            _calibrationAcquisitionController = calibrationAcquisitionController;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _displaySettings = displaySettings;
            _palettes = palettes;
            _emptyCyclePublisher = emptyCyclePublisher;
            _mergedAxisUpdater = mergedAxisUpdater;
            _specimen = specimen;

            var valueBuilderPool = ValueBuilderPool.Instance;
            var propertyBuilderPool = PropertyBuilderPool.Instance;

            var isCalibratedValueProperty = propertyBuilderPool.GetValuePropertyBuilderInstance<bool>(
                DiagnosticSingleton.HandlePropertyLogging);
            var amplitudeValueBuilder = valueBuilderPool.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
            var amplitudePropertyBuilder = propertyBuilderPool.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);

            var contextGroup = _targetGroup.BusinessPhasedArrayConventionalGroup;
            IObservableValue<bool> calibrationState = contextGroup.CalibrationState.WedgeDelayCalibrated;
            // Keeps the read-only state of every editable property in step with the group's
            // calibrated flag.
            calibrationState.ValueChanged += OnWedgeDelayCalibrationStateChanged;

            // First throws if the current gate selector has no gate A, so construction requires
            // that gate.
            var targetGate = _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector()
                .AvailableValues.First(g => g.ID == (uint)GateID.A);

            // Full matrix capture groups skip all pipeline wiring; the readings, reading setter
            // and amplitude gate id keep their defaults.
            if(_targetGroup.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
            {
                _readingsConfigurator = readingConfiguratorFactory.CreateCalibrationReadingConfigurator(_targetGroup);
                _calibrationReadingSetter =
                    new CalibrationReadingSetter(_readingsConfigurator, new List<ReadingType>(ReadingTypes));

                var targetCycleScanConfigurator = _businessPipelineConfigurator.SingleContextCScanData[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup, _targetGroup.ID];
                var targetAScanConfigurator = _businessPipelineConfigurator.SingleContextAScan[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup, _targetGroup.ID];
                // The compressed A-scan comes from the plain UTSetup acquisition; this one and the
                // calibration A-scan may be absent, hence the null-conditional calls, while the
                // calibration C-scan configurator is used directly.
                var compressedAScanConfigurator = _businessPipelineConfigurator.SingleContextAScan[
                    MergedDataAcquisitionType.UTSetup, _targetGroup.ID];
                compressedAScanConfigurator?.SetAmplitudeContextTracking(GateID.A,
                    SourceContextConfiguration.SourceCondition.Maximum);
                targetAScanConfigurator?.SetAmplitudeContextTracking(GateID.A,
                    SourceContextConfiguration.SourceCondition.Maximum);

                targetCycleScanConfigurator.SetAmplitudeContextTracking(GateID.A,
                    SourceContextConfiguration.SourceCondition.Maximum);
                // Each calibration C-scan cycle is written into the acquisition controller, which
                // receives the resulting accessor just below.
                var cycleGroupDataAccessor = targetCycleScanConfigurator.RegisterCycleDataHandler(
                    new BusinessCycleDataHandler(_calibrationAcquisitionController.WriteData));
                _calibrationAcquisitionController.SetCScanGroupDataAccessor(cycleGroupDataAccessor);

                // Registered with gate A's current signal polarity; a later polarity change is not
                // reflected in this id.
                _referenceAmplitudeGateSourceDataId = targetCycleScanConfigurator.RegisterAmplitudeGate(GateID.A,
                    targetGate.SignalPolarity.Value);


                var targetEnvelopeCycleScanConfigurator = _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID];
                // The envelope starts as depth data; SetEchoType at the end of construction
                // switches it to the echo type actually in force.
                targetEnvelopeCycleScanConfigurator.SetDataType(DataType.Position, Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth);
                targetEnvelopeCycleScanConfigurator.SetAScanSynchronization(_targetGroup.AScanSynchronization.Value);
                var envelopeGroupDataAccessor = targetEnvelopeCycleScanConfigurator.RegisterCycleDataHandler(
                    new BusinessCycleDataHandler(_calibrationAcquisitionController.WriteData));
                _calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(envelopeGroupDataAccessor);
            }
            // The source is the group's own calibrated flag and the property is read-only, so only
            // a reset or an applied result can change it.
            IsCalibrated = isCalibratedValueProperty
                .SetSourceValue(calibrationState)
                .SetReadOnly(true)
                .BuildResult(nameof(IsCalibrated));

            var referenceAmplitudeProperty = _targetGroup.AmplitudeSettings.ReferenceAmplitude;
            referenceAmplitudeProperty.PropertyChanged += OnReferenceAmplitudeChanged;
            // Wraps the group's own reference amplitude, so edits reach the group; availability is
            // decided once here from the calibrated state at construction.
            _referenceAmplitude = new NumericPropertyDecorator<double>(referenceAmplitudeProperty);
            _referenceAmplitude.OverrideAvailability(!IsCalibrated.Value);

            // Bound example: a reference amplitude of 80 with limits 0 to 100 gives min(80 - 0,
            // 100 - 80) = 20 percent. OnReferenceAmplitudeChanged recomputes this bound.
            _amplitudeTolerance = amplitudeValueBuilder.Reset()
                .SetUnitType(UnitType.Percent)
                .SetFullBoundary(0, CalculateAmplitudeToleranceMaximum())
                .SetFixedResolution(contextGroup.ReferenceAmplitude.Resolution)
                .SetValue(0)
                .BuildResult($"{nameof(AmplitudeTolerance)}_Value");

            _referenceAmplitudeTolerance = new NumericPropertyDecorator<double>(amplitudePropertyBuilder.Reset()
                .SetSourceValue(_amplitudeTolerance)
                .SetUnit(UnitType.Percent)
                .AddUnitParameters(UnitType.Percent, new[] { 1.0, 5.0, 10.0 }, 1, 0)
                .BuildResult($"{nameof(AmplitudeTolerance)}_GroupProperty"));
            // Disabled while calibrated, like the reference amplitude it accompanies.
            _referenceAmplitudeTolerance.OverrideAvailability(!IsCalibrated.Value);

            var contextSelector = _targetGroup.FormationSettings.Contexts.Value.ContextSelector;
            // Get a converter from model depth value to business value
            _modelDepthToBusinessTimeConverter =
                new UltrasoundUnitConverter<double>(UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.None,
                    Units.Instance.DistanceUnitType.ChoiceValue.Value, PathCorrectionType.Half,
                    AngleCorrectionType.TrueDepth,
                    _targetGroup.PhasedArrayConventionalVelocity.TotalVelocityValue.Value, UnitType.MeterPerSecond,
                    contextSelector.CurrentContextAngle.Value, contextSelector.CurrentContextAngle.Unit);
            // Angle correction is None on both sides here, unlike the depth converter above, so
            // radii are shown as plain half-path distances.
            _modelHalfPathToBusinessTimeConverter =
                new UltrasoundUnitConverter<double>(UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.None,
                    Units.Instance.DistanceUnitType.ChoiceValue.Value, PathCorrectionType.Half,
                    AngleCorrectionType.None,
                    _targetGroup.PhasedArrayConventionalVelocity.TotalVelocityValue.Value, UnitType.MeterPerSecond,
                    contextSelector.CurrentContextAngle.Value, contextSelector.CurrentContextAngle.Unit);

            // Velocity and unit come from the group's general velocity settings, not from the
            // phased array velocity used by the two converters above.
            _trueDepthToSoundPathConverter = new UltrasoundUnitConverter<double>(_targetGroup.UnitType.Value,
                PathCorrectionType.Half, AngleCorrectionType.TrueDepth,
                _targetGroup.UnitType.Value, PathCorrectionType.Half, AngleCorrectionType.None,
                _targetGroup.Velocity.TotalVelocity.Value, _targetGroup.Velocity.TotalVelocity.Unit,
                contextSelector.CurrentContextAngle.Value, contextSelector.CurrentContextAngle.Unit);

            // Radius is the starting echo type, matching the sound path gate geometry set below;
            // SetEchoType at the end of construction applies it to the group.
            _echoType = Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Radius;
            var echoTypeValue = valueBuilderPool
                .GetChoiceValueBuilderInstance<EchoType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(EchoType)).Cast<EchoType>())
                .SetValue(() => _echoType, SetEchoType)
                .BuildResult($"{EchoType}_Value");
            var echoTypePropertyBuilder = propertyBuilderPool.GetChoicePropertyBuilderInstance<EchoType>(DiagnosticSingleton.HandlePropertyLogging);
            _echoTypeProperty = echoTypePropertyBuilder
                .SetSourceValue(echoTypeValue)
                .BuildResult($"{nameof(EchoType)}_Property");
            _echoTypeProperty.UpdateDebugInformation(GetType().FullName);

            // The A-scan window gives both the depth range and the events that re-push the stored
            // target depth when the window moves or resizes.
            var endGeometry = contextGroup.AScanWindow;
            var gateEnd = endGeometry.StartInDepth;
            endGeometry.StartInDepthChanged += OnUTStartRangeConfigurationChanged;
            var gateLength = _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInDepth;
            var endAScan = gateEnd + gateLength;
            endGeometry.RangeInDepthChanged += OnUTStartRangeConfigurationChanged;
            // Clamps the default into the window. With start 5 and range 40, the window is 5 to 45
            // and the depth is min(max(5, 10), 45) = 10. With start 20 it becomes 20.
            _targetDepthEcho = Math.Min(Math.Max(gateEnd, DefaultTargetDepth), endAScan);
            amplitudeValueBuilder.Reset();
            // Writes go through SetTargetDepthEcho, which also updates the tolerance maximum once
            // that value exists.
            _depthEchoValue = amplitudeValueBuilder.Reset()
                .SetDelegatedBoundary(GetDepthEchoMin, GetDepthEchoMax)
                .SetValue(() => _targetDepthEcho, SetTargetDepthEcho)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult($"{nameof(DepthEcho)}_Value");
            _depthEchoProperty = BuildEchoDistanceProperty(amplitudePropertyBuilder, _depthEchoValue,
                _modelDepthToBusinessTimeConverter, $"{nameof(DepthEcho)}_Property");
            _depthEchoProperty.IncrementsChoice.Value = 1;

            // The target echo property starts on the depth value. SetEchoType
            // later swaps its source value and converter between depth and radius.
            _targetEchoProperty = BuildEchoDistanceProperty(amplitudePropertyBuilder, _depthEchoValue,
                _modelDepthToBusinessTimeConverter, "TargetEcho_Property");
            _targetEchoProperty.IncrementsChoice.Value = 1;

            double defaultRadius = UnitUtils.Convert(DefaultTargetRadius, UnitType.Millimeter,
                Units.Instance.DistanceUnitType.ChoiceValue.Value);
            // Clamps the default radius between the sound paths of the window start and end, so a
            // window starting deeper than the default pushes the radius to its start.
            _targetRadiusEcho = Math.Min(
                Math.Max(TrueDepthToSoundPath(gateEnd), defaultRadius),
                TrueDepthToSoundPath(endAScan));
            _radiusEchoValue = amplitudeValueBuilder.Reset()
                .SetValue(() => _targetRadiusEcho, SetTargetRadiusEcho)
                .SetDelegatedBoundary(GetRadiusEchoMin, GetRadiusEchoMax)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult($"{nameof(RadiusEcho)}_Value");
            _radiusEchoProperty = BuildEchoDistanceProperty(amplitudePropertyBuilder, _radiusEchoValue,
                _modelHalfPathToBusinessTimeConverter, $"{nameof(RadiusEcho)}_Property");
            // Written through the property, so the converter applies. SetTargetRadiusEcho runs
            // before the tolerance value exists, and the gate is not moved because the radius
            // handler is attached only at the end of construction.
            _radiusEchoProperty.Value = defaultRadius;

            // Computed for the current Radius type. A radius of 50 in a 30 to 90 range gives
            // min(20, 40) = 20, so the tolerance starts at min(1, 20) = 1. A radius on a bound
            // gives 0.
            double toleranceMaximum = CalculateEchoToleranceMaximum();
            _targetEchoTolerance = Math.Min(DefaultTolerance, toleranceMaximum);
            _echoToleranceValue = amplitudeValueBuilder.Reset()
                .SetValue(() => _targetEchoTolerance, SetEchoTolerance)
                .SetFullBoundary(0, toleranceMaximum)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult($"{nameof(EchoTolerance)}_Value");
            // Unlike the echo properties, this has no unit converter; it is only shown in the
            // current distance unit.
            _echoToleranceProperty = amplitudePropertyBuilder.Reset()
                .SetSourceValue(_echoToleranceValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue.Value)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.01, 0.1, 1, 10 }, 1, 2)
                .AddUnitParameters(UnitType.Inch, new[] { .001, .01, .1, 1, 10 }, .01, 3)
                .BuildResult($"{nameof(EchoTolerance)}_Property");
            _echoToleranceProperty.UpdateDebugInformation(GetType().FullName);
            _echoToleranceProperty.IncrementsChoice.Value = 1;

            _gateGeometryType = GeometryType.SoundPath;
            var geometryTypeValue = valueBuilderPool
                .GetChoiceValueBuilderInstance<GeometryType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(GeometryType)).Cast<GeometryType>())
                .SetValue(() => _gateGeometryType, SetGateGeometryType)
                .BuildResult($"{nameof(GateGeometry)}_Value");
            var geometryTypePropertyBuilder = propertyBuilderPool.GetChoicePropertyBuilderInstance<GeometryType>(DiagnosticSingleton.HandlePropertyLogging);
            _geometryTypeProperty = geometryTypePropertyBuilder
                .SetSourceValue(geometryTypeValue)
                .BuildResult($"{nameof(GateGeometry)}_Property");
            _geometryTypeProperty.UpdateDebugInformation(GetType().FullName);

            _calibrationContextSelection = new CalibrationContextSelection(_targetGroup.FormationSettings.Contexts.Value,
                businessPipelineConfigurator, _targetGroup.ID);
            // Read-only only when already calibrated here, but UpdateAvailabilityAndReadOnly makes
            // the selection read-only in every case.
            _calibrationContextSelection.SetReadOnly(IsCalibrated.Value);

            // For peak detection, gate A's threshold is raised to at least DefaultTargetDepth and
            // never lowered.
            if (targetGate.EventType.Value == GateEventType.Peak)
            {
                targetGate.Threshold.Value = Math.Max(DefaultTargetDepth, targetGate.Threshold.Value);
            }
            _configurationGatePositionsAccessor = new ConfigurationGatePositionsAccessor(_calibrationAcquisitionController.DataLock);
            _configurationGatePositionsAccessor.AddGate(targetGate);

            _calibrationAcquisitionController.SetContextGroup(contextGroup);
            _calibrationSections = new List<WedgeDelayCalibrationSection>();

            // Must be set before the calls below: GetFirstSection throws through EnsureInitialized
            // and UpdateAvailabilityAndReadOnly returns early while the flag is false.
            _isInitialized = true;

            UpdateAvailabilityAndReadOnly();
            // Creates the first section during construction, because SetGateToDefaultValues goes
            // through GetFirstSection.
            SetGateToDefaultValues();
            // Applies the initial Radius type: sound path geometry for gate A, the target echo on
            // the radius value, and radius envelope data.
            SetEchoType(_echoType);

            IObservableValue<Color> unitColor = UnitColor;
            if (unitColor != null)
            {
                unitColor.ValueChanged += OnUnitColorValueChanged;
                // Pushes the current colour once so the echo properties start coloured before any
                // change event.
                OnUnitColorValueChanged(unitColor, null);
            }

            if (_targetGroup.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
            {
                // Built after the flag is set, because the factory reads ContextSelection,
                // EchoTolerance and AmplitudeTolerance, which return null until then.
                _layoutDisplayed = CreateLayout();
            }

            // Attached last so the constructor's own writes do not move gate A; the explicit call
            // below positions it once.
            _depthEchoProperty.PropertyChanged += OnDepthPropertyOnPropertyChanged;
            _radiusEchoProperty.PropertyChanged += OnRadiusPropertyPropertyChanged;

            UpdateGateDisplacement(targetGate, _echoType == Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth ? _depthEchoProperty : _radiusEchoProperty);
        }

        /// <summary>
        /// Builds an echo distance property over the given value, shown in the current distance unit
        /// through the given converter, with the millimetre and inch increment presets shared by the
        /// depth, radius and target echo properties.
        /// </summary>
        private NumericProperty<double> BuildEchoDistanceProperty(
            BaseUtil.Net.Value.Presentation.Builder.NumericPropertyBuilder<double> propertyBuilder,
            BoundedValue<double> sourceValue, UltrasoundUnitConverter<double> converter, string name)
        {
            // Values are stored in millimetres while the unit follows the user's distance unit;
            // the converter bridges the two, and each unit has its own increment presets.
            var property = propertyBuilder.Reset()
                .SetSourceValue(sourceValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue.Value).SetUnitConverter(converter)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.01, 0.1, 1, 10 }, 1, 2)
                .AddUnitParameters(UnitType.Inch, new[] { .001, .01, .1, 1, 10 }, .01, 3)
                .BuildResult(name);
            property.UpdateDebugInformation(GetType().FullName);
            return property;
        }

        /// <summary>
        /// Places gate A before the echo by the fixed offset and gives it the fixed width, each in
        /// the gate's own units. An echo of 50 mm gives a start of 40 mm and a width of 20 mm.
        /// </summary>
        private static void UpdateGateDisplacement(IGate gate, INumericProperty<double> echoValue)
        {
            gate.Start.Value = UnitUtils.Convert(echoValue.Value, echoValue.Unit, gate.Start.Unit) -
                               UnitUtils.Convert(DefaultMovingGateStartOffset, UnitType.Millimeter, gate.Start.Unit);
            gate.Width.Value = UnitUtils.Convert(DefaultMovingGateWidth, UnitType.Millimeter, gate.Width.Unit);
        }

        /// <summary>
        /// Throws if already calibrated, does nothing with no section, and throws with more than
        /// one. Otherwise it applies the only section's last results, or does nothing if there are
        /// none yet.
        /// </summary>
        public void AcceptCalibration()
        {
            EnsureInitialized();

            if (IsCalibrated.Value)
            {
                throw new InvalidOperationException();
            }
            if (_calibrationSections.Count == 0)
            {
                return;
            }

            if (_calibrationSections.Count > 1)
            {
                throw new NotImplementedException();
            }

            var result = _calibrationSections[0].LastCalibratedResults;
            result?.Apply(null, true);
        }

        /// <summary>
        /// A no-op for full matrix capture groups, which have no envelope C-scan configured.
        /// </summary>
        public void ClearEnvelope()
        {
            EnsureInitialized();
            if (_targetGroup.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                return;
            }
            _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID]
                .ClearEnvelope();
        }

        /// <summary>
        /// Discards any existing section through its Leave before building a new one. It also runs
        /// during construction, via SetGateToDefaultValues.
        /// </summary>
        public IWedgeDelayCalibrationSection GetFirstSection()
        {
            EnsureInitialized();
            ClearSections();
            // Null-tolerant here, unlike the constructor, so the section may receive a null gate
            // when gate A or the formation is missing.
            var targetGate = _targetGroup.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor
                .GetCurrentGateSelector()?.AvailableValues.FirstOrDefault(gate => gate.ID == (uint)GateID.A);

            IPhasedArrayConventionalContextGroup businessGroup = _targetGroup.BusinessPhasedArrayConventionalGroup;
            var inputs = new WedgeDelayCalibrationInputs(businessGroup);
            var compensationGainInputs =
                _calibrationService.CreateCompensationGainInputs(_targetGroup
                    .BusinessPhasedArrayConventionalGroup);

            //Calibration by contexts
            if (_calibrationContextSelection.AllContexts.Value)
            {
                // The flag check makes this callback a no-op once Leave has run, instead of
                // throwing from EnsureInitialized inside ClearEnvelope.
                Action clearEnvelope = () =>
                {
                    if (!_isInitialized)
                    {
                        return;
                    }
                    ClearEnvelope();
                };
                //All contexts are selected for definition, create sections accordingly
                var newSection = new WedgeDelayCalibrationSection(ReferenceAmplitude,
                    _targetEchoProperty, () => ((IContextGroup) businessGroup).ReferenceAmplitude.Value,
                    _targetGroup.AmplitudeSettings.TotalGain, targetGate, _calibrationService,
                    inputs, _targetGroup.FormationSettings.Contexts.Value,
                    _calibrationAcquisitionController, _calibrationAcquisitionController, _echoTypeProperty,
                    compensationGainInputs,
                    _targetGroup.AScanStart,
                    _targetGroup.AScanRange,
                    _referenceAmplitudeGateSourceDataId,
                    clearEnvelope,
                    () => _businessPipelineConfigurator.GetPipelineConfigurationScope(), 0,
                    _businessPipelineConfigurator, _targetGroup.ID);
                _calibrationSections.Add(newSection);
                // A section created after calibration starts read-only, matching the rest of the
                // editable state.
                newSection.SetReadOnly(IsCalibrated.Value);
                return newSection;
            }

            throw new NotImplementedException();
        }

        public void LeaveCalibrationState()
        {
            Leave();
        }

        /// <summary>
        /// The whole reset runs inside a pipeline configuration scope. using accepts a null scope,
        /// and the scope is opened before EnsureInitialized can throw.
        /// </summary>
        public void Reset()
        {
            using (_businessPipelineConfigurator?.GetPipelineConfigurationScope())
            {
                EnsureInitialized();
                // Applies a reset result for the wedge delay calibration of the group, then
                // discards the sections without creating new ones.
                _calibrationService.CreateResetCalibrationResult(_targetGroup.BusinessPhasedArrayConventionalGroup,
                        Minoza.BusinessCore.Calibration.CalibrationType.WedgeDelay)
                    .Apply(null, false);
                ClearSections();
            }
        }

        /// <summary>
        /// Order matters: handlers run first, uncalibrated results are cancelled before their
        /// sections leave, and the flag is cleared before disposal so callbacks fired during
        /// disposal skip work. A second call throws.
        /// </summary>
        public void Leave()
        {
            EnsureInitialized();

            Leaved?.Invoke();

            // Only pending, unaccepted results are cancelled; once calibrated, the applied results
            // are left in place.
            if (!IsCalibrated.Value)
            {
                foreach (var section in _calibrationSections)
                {
                    section.LastCalibratedResults?.Cancel();
                }
            }
            ClearSections();

            _layoutDisplayed?.Dispose();

            //Remove add readings subscriptions
            _calibrationReadingSetter?.SetCurrentReadings(new List<ReadingType>());

            _isInitialized = false;

            _calibrationContextSelection.Dispose();

            _configurationGatePositionsAccessor.Dispose();

            _readingsConfigurator?.Dispose();

            _geometryTypeProperty.Dispose();
            _targetEchoProperty.Dispose();
            _echoTypeProperty.Dispose();
            _echoToleranceProperty.Dispose();

            _targetGroup.AmplitudeSettings.ReferenceAmplitude.PropertyChanged -= OnReferenceAmplitudeChanged;
            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInDepthChanged -= OnUTStartRangeConfigurationChanged;
            _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInDepthChanged -= OnUTStartRangeConfigurationChanged;

            _referenceAmplitude.Dispose();
            _referenceAmplitudeTolerance.Dispose();
            _amplitudeTolerance.Dispose();

            // UnitColor ignores the initialized flag, so it can still be read here to detach the
            // handler.
            if (UnitColor != null)
            {
                UnitColor.ValueChanged -= OnUnitColorValueChanged;
            }

            if (_depthEchoProperty != null)
            {
                _depthEchoProperty.PropertyChanged -= OnDepthPropertyOnPropertyChanged;
                _depthEchoProperty.Dispose();
            }
            if (_radiusEchoProperty != null)
            {
                _radiusEchoProperty.PropertyChanged -= OnRadiusPropertyPropertyChanged;
                _radiusEchoProperty.Dispose();
            }
            _depthEchoValue.Dispose();
            _echoToleranceValue.Dispose();
        }

        /// <summary>
        /// Picks the depth or radius value by echo type and sets the new section's gate A start and
        /// width from it. It recreates the section as a side effect.
        /// </summary>
        private void SetGateToDefaultValues()
        {
            double echoValue = _echoTypeProperty.Value == Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth ? _depthEchoProperty.Value : _radiusEchoProperty.Value;
            IWedgeDelayCalibrationSection section = GetFirstSection();
            CalibrationUtils.SetGateToDefaultValues(section.GateAStart, section.GateAWidth, echoValue);
        }

        /// <summary>
        /// Each section's Leave runs before the list is emptied, so no section stays active after
        /// removal.
        /// </summary>
        private void ClearSections()
        {
            foreach (var section in _calibrationSections)
            {
                section.Leave();
            }

            _calibrationSections.Clear();
        }

        private void OnWedgeDelayCalibrationStateChanged(object sender, EventArgs eventArgs)
        {
            UpdateAvailabilityAndReadOnly();
        }

        /// <summary>
        /// Re-assigns the stored target depth to the bounded value after the window changes; the
        /// bounds themselves are read live through GetDepthEchoMin and GetDepthEchoMax.
        /// </summary>
        private void OnUTStartRangeConfigurationChanged()
        {
            _depthEchoValue.Value = _targetDepthEcho;
        }

        /// <summary>
        /// Senders that are not colour values are ignored; the constructor calls this directly with
        /// the colour value itself.
        /// </summary>
        private void OnUnitColorValueChanged(object sender, EventArgs e)
        {
            var observableValue = sender as IObservableValue<Color>;
            if (observableValue != null)
            {
                _depthEchoProperty.Color = observableValue.Value;
                _radiusEchoProperty.Color = observableValue.Value;
                _targetEchoProperty.Color = observableValue.Value;
            }
        }

        /// <summary>
        /// Only Value changes move the gate. First throws if the group has no gate A entry, and a
        /// missing formation yields null and skips the move.
        /// </summary>
        private void OnDepthPropertyOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(NumericProperty<double>.Value))
            {
                return;
            }
            IGate gate = _targetGroup.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.ByGroupGates
                .First(x => x.Key == GateID.A).Value;
            if (gate != null)
            {
                UpdateGateDisplacement(gate, _depthEchoProperty);
            }
        }

        private void OnRadiusPropertyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(NumericProperty<double>.Value))
            {
                return;
            }
            IGate gate = _targetGroup.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.ByGroupGates
                .First(x => x.Key == GateID.A).Value;
            if (gate != null)
            {
                UpdateGateDisplacement(gate, _radiusEchoProperty);
            }
        }

        private double GetDepthEchoMin()
        {
            return _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInDepth;
        }

        /// <summary>
        /// Window end in depth: a start of 5 and a range of 40 give 45.
        /// </summary>
        private double GetDepthEchoMax()
        {
            double aScanStart = _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInDepth;
            double ascanWidth = _targetGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInDepth;
            return aScanStart + ascanWidth;
        }

        /// <summary>
        /// Radius bounds are the depth bounds converted to sound path, so they track the window and
        /// the current context angle.
        /// </summary>
        private double GetRadiusEchoMin()
        {
            return TrueDepthToSoundPath(GetDepthEchoMin());
        }

        private double GetRadiusEchoMax()
        {
            return TrueDepthToSoundPath(GetDepthEchoMax());
        }

        /// <summary>
        /// Updates the shared converter's angle from the current context before each conversion, so
        /// bounds follow a context switch.
        /// </summary>
        private double TrueDepthToSoundPath(double value)
        {
            var contextSelector = _targetGroup.FormationSettings.Contexts.Value.ContextSelector;
            _trueDepthToSoundPathConverter.Angle = contextSelector.CurrentContextAngle.Value;
            return _trueDepthToSoundPathConverter.Convert(value);
        }

        private void SetTargetDepthEcho(double targetDepth)
        {
            _targetDepthEcho = targetDepth;
            if (_echoToleranceValue == null)
            {
                return; // called from constructor as a delegate but _echoToleranceValue is not set yet
            }
            // Keeps the tolerance maximum equal to the room left around the new target.
            _echoToleranceValue.Maximum = CalculateEchoToleranceMaximum();
        }

        private void SetTargetRadiusEcho(double targetRadius)
        {
            _targetRadiusEcho = targetRadius;
            if (_echoToleranceValue == null)
            {
                return; // Called from constructor as a delegate but _echoToleranceValue is not set yet
            }

            _echoToleranceValue.Maximum = CalculateEchoToleranceMaximum();
        }

        private void SetEchoTolerance(double tolerance)
        {
            _targetEchoTolerance = tolerance;
        }

        /// <summary>
        /// Only changes to Value, Maximum or Minimum, compared case-insensitively, can change the
        /// tolerance bound; other notifications are ignored.
        /// </summary>
        private void OnReferenceAmplitudeChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (string.Compare(nameof(NumericProperty<double>.Value), eventArgs.PropertyName,
                    StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(nameof(NumericProperty<double>.Maximum), eventArgs.PropertyName,
                    StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(nameof(NumericProperty<double>.Minimum), eventArgs.PropertyName,
                    StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                _amplitudeTolerance.Maximum = CalculateAmplitudeToleranceMaximum();
            }
        }

        private double CalculateAmplitudeToleranceMaximum()
        {
            var referenceAmplitudeProperty = _targetGroup.AmplitudeSettings.ReferenceAmplitude;
            double minimumDelta = referenceAmplitudeProperty.Value - referenceAmplitudeProperty.Minimum;
            double maximumDelta = referenceAmplitudeProperty.Maximum - referenceAmplitudeProperty.Value;
            return Math.Min(minimumDelta, maximumDelta);
        }

        /// <summary>
        /// Uses whichever distance the echo type selects. A depth of 10 in a 5 to 45 window gives
        /// min(5, 35) = 5; a target on either bound gives 0.
        /// </summary>
        private double CalculateEchoToleranceMaximum()
        {
            if (_echoType == Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth)
            {
                double minimumDelta = _targetDepthEcho - _depthEchoValue.Minimum;
                double maximumDelta = _depthEchoValue.Maximum - _targetDepthEcho;
                return Math.Min(minimumDelta, maximumDelta);
            }
            else
            {
                double minimumDelta = _targetRadiusEcho - _radiusEchoValue.Minimum;
                double maximumDelta = _radiusEchoValue.Maximum - _targetRadiusEcho;
                return Math.Min(minimumDelta, maximumDelta);
            }
        }

        /// <summary>
        /// Public and not guarded by EnsureInitialized. The geometry is changed before the target
        /// echo is re-pointed, and the field is updated before UpdateAvailabilityAndReadOnly reads
        /// it.
        /// </summary>
        public void SetEchoType(EchoType echoType)
        {
            if (echoType == Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth)
            {
                SetGateGeometryType(GeometryType.TrueDepth);
                _targetEchoProperty.Swap(_depthEchoValue, _modelDepthToBusinessTimeConverter);
            }
            else
            {
                SetGateGeometryType(GeometryType.SoundPath);
                _targetEchoProperty.Swap(_radiusEchoValue, _modelHalfPathToBusinessTimeConverter);
            }
            _echoType = echoType;
            // Full matrix capture groups have no envelope C-scan, so only other groups get the new
            // envelope data type.
            if (_targetGroup.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
            {
                _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                        MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID]
                    .SetDataType(DataType.Position, echoType);
            }
            UpdateAvailabilityAndReadOnly();
        }

        /// <summary>
        /// Sets both the group's correction type and gate A's configuration type; First throws if
        /// the current gate selector has no gate A.
        /// </summary>
        private void SetGateGeometryType(GeometryType gateGeometry)
        {
            if (gateGeometry == GeometryType.SoundPath)
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.HalfPath;
                _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector()
                    .AvailableValues.First(gate => gate.ID == (uint)GateID.A).ConfigurationType.Value =
                    GateConfigurationType.SoundPath;
            }
            else
            {
                _targetGroup.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.TrueDepth;
                _targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector()
                    .AvailableValues.First(gate => gate.ID == (uint)GateID.A).ConfigurationType.Value =
                    GateConfigurationType.TrueDepth;
            }
            _gateGeometryType = gateGeometry;
        }

        /// <summary>
        /// Only the target echo property is passed as an editable distance, along with the guarded
        /// tolerance and context accessors.
        /// </summary>
        private IInternalLayout CreateLayout()
        {
            LayoutRoot wedgeDelayCalibrationLayoutRoot =
                SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.WedgeDelayCalibration);
            var numericProperties = new List<INumericProperty<double>>() {_targetEchoProperty};

            return LayoutBuilder.CreateLayout(
                new CalibrationScanConfigurationFactory(ContextSelection, _groupSelector, numericProperties,
                    EchoTolerance, AmplitudeTolerance,
                    _displaySettings, null, _businessPipelineConfigurator, false, _palettes,
                    _emptyCyclePublisher, 0, null, null, _specimen, false, false), _mergedAxisUpdater,
                _businessPipelineConfigurator, ConfigurePipeline,
                playbackCommandManager: null, new NullZoomCommand(), () => false, null, null, wedgeDelayCalibrationLayoutRoot);
        }

        /// <summary>
        /// Passed to the layout builder as its pipeline configuration callback; the envelope
        /// receives gate A's event type, or null when the group has no gate A.
        /// </summary>
        private void ConfigurePipeline()
        {
            var targetEnvelopeCycleScanConfigurator =
                _businessPipelineConfigurator.MultiContextEnvelopeCScanData[
                    MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, _targetGroup.ID];
            var targetGate = _targetGroup.InternalGates.FirstOrDefault(g => g.ID == (uint)GateID.A);
            targetEnvelopeCycleScanConfigurator.SetGateEventType(targetGate?.EventType.Value);
        }

        private void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        /// <summary>
        /// Returns early before construction completes and after Leave. In depth mode depth and
        /// geometry are editable until calibrated; in radius mode radius is editable and geometry
        /// is always read-only.
        /// </summary>
        private void UpdateAvailabilityAndReadOnly()
        {
            if (!_isInitialized)
            {
                return;
            }

            bool wedgeDelayCalibrated = IsCalibrated.Value;
            _referenceAmplitude.OverrideReadOnly(wedgeDelayCalibrated);
            _referenceAmplitudeTolerance.OverrideReadOnly(wedgeDelayCalibrated);
            _echoTypeProperty.IsReadOnly = wedgeDelayCalibrated;
            if (_echoType == Minoza.Model.UltrasoundTechnology.Calibration.EchoType.Depth)
            {
                _depthEchoProperty.IsReadOnly = wedgeDelayCalibrated;
                _radiusEchoProperty.IsReadOnly = true;
                _geometryTypeProperty.IsReadOnly = wedgeDelayCalibrated;
            }
            else
            {
                _depthEchoProperty.IsReadOnly = true;
                _radiusEchoProperty.IsReadOnly = wedgeDelayCalibrated;
                _geometryTypeProperty.IsReadOnly = true;
            }

            _echoToleranceProperty.IsReadOnly = wedgeDelayCalibrated;
            _targetEchoProperty.IsReadOnly = wedgeDelayCalibrated;

            // Context selection is made read-only in every case, overriding the calibrated-only
            // setting from the constructor.
            _calibrationContextSelection.SetReadOnly(true);
            foreach (var section in _calibrationSections)
            {
                section.SetReadOnly(IsCalibrated.Value);
            }
        }
    }
}
