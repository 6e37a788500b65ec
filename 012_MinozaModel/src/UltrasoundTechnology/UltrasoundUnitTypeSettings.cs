/*
 * Keeps an ultrasound group's correction type (true depth, half path or full path) and its unit
 * type (time or distance) in step. From them it derives the display unit, the ruler color and four
 * unit converters. The inspection technique narrows which corrections can be chosen, and together
 * with an outside flag it decides whether the correction choice is read-only. A change on either
 * side runs a handler that writes the matching value to the other side, and a shared flag stops
 * that second handler from writing back. Callers can register extra handlers, which run after each
 * change. Dispose detaches the event subscriptions and disposes each value the class built.
 */
namespace Minoza.Model.UltrasoundTechnology {
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Lock;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using BaseUtil.Net.Value.Presentation;
    using BaseUtil.Net.Value.Presentation.Builder;
    using Minoza.BusinessCore;
    using Minoza.Model.Data;
    using Minoza.Model.Display.Colors;
    using Minoza.Model.Diagnostic;
    using Minoza.Model.File;
    using Minoza.Model.Setup;
    using Minoza.Model.Tool;
    using Minoza.Model.UltrasoundTechnology.SingleElement;
    using System;
    using System.Collections.Generic;
    using UltrasoundFoundation;
    using CorrectionTypeEnum = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
    using UltrasoundUnitTypeEnum = Minoza.Model.UltrasoundTechnology.UltrasoundUnitType;
    using UnitTypeEnum = BaseUtil.Net.Unit.UnitType;
    using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

    /// <summary>
    /// Only subscribes to the context group and the read-only flag, which the caller passes in, but
    /// builds and disposes every other value it holds.
    /// </summary>
    internal sealed class UltrasoundUnitTypeSettings : IInternalUltrasoundUnitTypeSettings {
        private readonly IPhasedArrayConventionalContextGroup _businessContextGroup;
        private readonly ObservableValue<UnitType> _unitType;
        private readonly ObservableValue<Color> _unitColor;
        /// <summary>
        /// Its ChoiceValue is the single correction value that all four converters are built on, so
        /// writing it also retargets them.
        /// </summary>
        private readonly ChoiceProperty<UltrasoundCorrectionType> _ultrasoundCorrectionType;
        /// <summary>
        /// The getter returns _ultrasoundUnitType and the setter runs SetUltrasoundUnitType, so
        /// every write through this value goes through the correction sync.
        /// </summary>
        private readonly ObservableValue<UltrasoundUnitType> _ultrasoundUnitTypeValue;
        /// <summary>
        /// Presentation wrapper around _ultrasoundUnitTypeValue; it holds no separate state.
        /// </summary>
        private readonly ValueProperty<UltrasoundUnitType> _ultrasoundUnitTypeProperty;
        private readonly ModelUltrasoundUnitConverter _ascanWindowUnitConverter;
        private readonly ModelUltrasoundUnitConverter _readingUnitConverter;
        private readonly ModelUltrasoundUnitConverter _depthCursorUnitConverter;
        private readonly ModelUltrasoundUnitConverter _sizingUnitConverter;
        private readonly ObservableList<UltrasoundCorrectionType> _availableCorrectionTypes;
        private readonly IObservableValue<Boolean> _isReadOnly;
        /// <summary>
        /// A read-only zero-degree value whose boundary is fixed to 0..0, owned here and disposed
        /// in Dispose.
        /// </summary>
        private readonly BoundedValue<Double> _zeroDegreeBoundedValue;
        /// <summary>
        /// Written only in the constructor and in SetUltrasoundUnitType.
        /// </summary>
        private UltrasoundUnitType _ultrasoundUnitType;
        
        public IObservableValue<UnitType> UnitType {
            get { return _unitType; }
        }

        public IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType {
            get { return _ultrasoundCorrectionType; }
        }

        public IValueProperty<UltrasoundUnitType> UltrasoundUnitType {
            get { return _ultrasoundUnitTypeProperty; }
        }

        public IObservableValue<Color> UnitColor {
            get { return _unitColor; }
        }

        public IUnitConverter<Double> AscanWindowUnitConverter {
            get { return _ascanWindowUnitConverter.UltrasoundUnitConverter; }
        }

        public IUnitConverter<Double> ReadingUnitConverter {
            get { return _readingUnitConverter.UltrasoundUnitConverter; }
        }

        public IUnitConverter<Double> DepthCursorUnitConverter {
            get { return _depthCursorUnitConverter.UltrasoundUnitConverter; }
        }

        public IUnitConverter<Double> SizingUnitConverter {
            get { return _sizingUnitConverter.UltrasoundUnitConverter; }
        }

        public IObservableValue<UltrasoundCorrectionType> UltrasoundCorrectionTypeValue {
            get { return _ultrasoundCorrectionType.ChoiceValue; }
        }

        /// <summary>
        /// The getter reads the angle from the A-scan converter. The setter writes three
        /// converters, while the depth-cursor converter keeps the angle of 0 it was built with.
        /// </summary>
        public Double ContextRefractedAngle {
            get { return _ascanWindowUnitConverter.UltrasoundUnitConverter.Angle; }
            set {
                _ascanWindowUnitConverter.UltrasoundUnitConverter.Angle = value;
                _readingUnitConverter.UltrasoundUnitConverter.Angle = value;
                _sizingUnitConverter.UltrasoundUnitConverter.Angle = value;
            }
        }

        /// <summary>
        /// Each is called with the new correction after the unit type, the color and the unit have
        /// been updated.
        /// </summary>
        public IList<Action<UltrasoundCorrectionType>> AdditionalCorrectionTypeHandlers { get; }
        
        /// <summary>
        /// Each is called with the stored unit type, also when the change came from a correction
        /// switch.
        /// </summary>
        public IList<Action<UltrasoundUnitType>> AdditionalUnitTypeHandlers { get; }

        /// <summary>
        /// Re-entry guard shared by the two sync handlers. It is true outside a sync and false
        /// while one handler writes the other side, so the nested handler skips its write-back.
        /// </summary>
        private Boolean _needUpdate = true;

        /// <summary>
        /// The order of steps matters: the correction property has to exist before GetUnitType and
        /// the converters read it.
        /// </summary>
        public UltrasoundUnitTypeSettings(UltrasoundCorrectionType ultrasoundCorrectionType, UltrasoundUnitType ultrasoundUnitType, IPhasedArrayConventionalContextGroup businessContextGroup, IObservableValue<Boolean> isReadOnly) {
            _businessContextGroup = businessContextGroup ?? throw new ArgumentNullException(nameof(businessContextGroup));
            _ultrasoundUnitType = ultrasoundUnitType;
            _isReadOnly = isReadOnly;
            // isReadOnly must not be null, because it is subscribed to here before any other use.
            _isReadOnly.ValueChanged += IsReadOnly_ValueChanged;
            AdditionalCorrectionTypeHandlers = new List<Action<UltrasoundCorrectionType>>();
            AdditionalUnitTypeHandlers = new List<Action<UltrasoundUnitType>>();

            ValueBuilderPool valueBuilderPool = ValueBuilderPool.Instance;
            PropertyBuilderPool presentationBuilderPool = PropertyBuilderPool.Instance;
            Action<String> logger = DiagnosticSingleton.HandlePropertyLogging;

            _availableCorrectionTypes = new LocalObservableList<UltrasoundCorrectionType>(null);

            // Fills the list before the choice property is built, so the initial correction is
            // built against the corrections the current technique allows.
            UpdateCorrectionTypesAvailability();
            // The color starts as the true-depth color whatever the initial correction is, and
            // UpdateColor replaces it on each correction change. Read-only is read through a
            // delegate, so it is evaluated again whenever it is queried.
            _ultrasoundCorrectionType = presentationBuilderPool.GetLocalChoicePropertyBuilderInstance<UltrasoundCorrectionType>(logger).SetAvailableItems(_availableCorrectionTypes).SetValue(ultrasoundCorrectionType).SetCallback(OnUltrasoundCorrectionTypeChanged).SetColor(UltrasoundColors.UltrasoundTrueDepthRulerColor).SetReadOnly(new DelegatedValueAccessor<Boolean>(IsUltrasoundCorrectionTypeReadOnly)).BuildResult("UltrasoundCorrectionType_Property");
            _ultrasoundCorrectionType.UpdateDebugInformation(GetType().FullName, ".ctor");

            ObservableValueBuilder<UltrasoundUnitType> ultrasoundUnitTypeValueBuilder = valueBuilderPool.GetObservableValueBuilderInstance<UltrasoundUnitType>(logger);
            // The backing field holds the initial unit type given to the constructor, and this
            // builder does not apply the correction sync to it.
            _ultrasoundUnitTypeValue = ultrasoundUnitTypeValueBuilder.SetValue(() => {
                return _ultrasoundUnitType;
            }, SetUltrasoundUnitType).BuildResult("UltrasoundUnitType_Value");
            ValuePropertyBuilder<UltrasoundUnitType> ultrasoundUnitTypeBuilder = presentationBuilderPool.GetValuePropertyBuilderInstance<UltrasoundUnitType>(logger);
            _ultrasoundUnitTypeProperty = ultrasoundUnitTypeBuilder.SetSourceValue(_ultrasoundUnitTypeValue).BuildResult("UltrasoundUnitType_Property");

            ObservableValueBuilder<UnitType> unitTypeBuilder = valueBuilderPool.GetObservableValueBuilderInstance<UnitType>(logger);
            // Full path at construction gives microseconds, and any other correction gives the
            // application's current distance unit.
            _unitType = unitTypeBuilder.SetValue(GetUnitType()).BuildResult("UnitType");

            ObservableValueBuilder<Color> unitColorBuilder = valueBuilderPool.GetObservableValueBuilderInstance<Color>(logger);
            _unitColor = unitColorBuilder.SetReadOnly(true).SetValue(GetUnitColor(ultrasoundCorrectionType)).BuildResult("UnitColor_Value");

            // Runs after the correction property exists, since every converter takes its
            // ChoiceValue.
            InitializeUnitConverters(out _ascanWindowUnitConverter,
                                     out _readingUnitConverter,
                                     out _depthCursorUnitConverter,
                                     out _sizingUnitConverter,
                                     out _zeroDegreeBoundedValue);
            // The technique subscription comes last, once everything its handler touches has been
            // built.
            RegisterBusinessGroupEvents();
        }
        
        /// <summary>
        /// Handles the IsReadOnly value change and notifies the read-only change of the correction type property.
        /// </summary>
        private void IsReadOnly_ValueChanged(Object sender, EventArgs e) {
            // The read-only state comes from a delegate, so listeners have to be told to query it
            // again.
            _ultrasoundCorrectionType.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Initializes the unit converters for the distance-related components.
        /// </summary>
        private void InitializeUnitConverters(out ModelUltrasoundUnitConverter ascanWindowUnitConverter,
                                              out ModelUltrasoundUnitConverter readingUnitConverter,
                                              out ModelUltrasoundUnitConverter depthCursorUnitConverter,
                                              out ModelUltrasoundUnitConverter sizingUnitConverter,
                                              out BoundedValue<Double> zeroDegreeBoundedValue) {
            // Only the first context supplies the A-scan unit and the refracted angle, so the
            // group needs at least one context.
            Minoza.BusinessCore.IContext context = _businessContextGroup.Contexts[0];
            IBoundedValue<Double> velocity = _businessContextGroup.Velocity.TotalVelocity;
            Double refractedAngle = context.BeamPositioning.RefractedAngle;

            zeroDegreeBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<Double>()
                                                              .SetUnitType(UnitTypeEnum.Degree)
                                                              .SetValue(0)
                                                              .SetFullBoundary(0, 0)
                                                              .SetReadOnly(true).BuildResult();

            // A-scan converter: starts from the A-scan window's unit, uses half path with
            // true-depth angle correction, and is the converter UnitType and the conversion factor
            // both read.
            ascanWindowUnitConverter = new ModelUltrasoundUnitConverter(_ultrasoundCorrectionType.ChoiceValue, velocity, context.AscanWindow.StartInDepth.Unit, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, refractedAngle);
            // Reading converter: microseconds, half path, true depth, refracted angle.
            readingUnitConverter = new ModelUltrasoundUnitConverter(_ultrasoundCorrectionType.ChoiceValue, velocity, UnitTypeEnum.Microsecond, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.TrueDepth, refractedAngle);
            // Depth-cursor converter: microseconds, full path, no angle correction and an angle of
            // 0.
            depthCursorUnitConverter = new ModelUltrasoundUnitConverter(_ultrasoundCorrectionType.ChoiceValue, velocity, UnitTypeEnum.Microsecond, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, 0);
            // Sizing converter: seconds, full path and no angle correction, but it does carry the
            // refracted angle, which ContextRefractedAngle keeps updated.
            sizingUnitConverter = new ModelUltrasoundUnitConverter(_ultrasoundCorrectionType.ChoiceValue, velocity, UnitTypeEnum.Second, UltrasoundFoundation.PathCorrectionType.Full, UltrasoundFoundation.AngleCorrectionType.None, refractedAngle);
        }

        /// <summary>
        /// Gets the conversion factor from the known source unit to the given destination unit.
        /// </summary>
        /// <param name="destinationUnit">The destination unit.</param>
        /// <param name="destinationPathCorrection">The destination path correction type.</param>
        /// <param name="destinationAngleCorrection">The destination angle correction type.</param>
        /// <returns>The conversion factor.</returns>
        public Double GetUnitConverterConversionFactor(UnitType destinationUnit,
                                                       UltrasoundFoundation.PathCorrectionType destinationPathCorrection,
                                                       UltrasoundFoundation.AngleCorrectionType destinationAngleCorrection) {
            // The source side is always the A-scan converter's current target, together with its
            // velocity and angle. So the factor changes when the correction, the velocity or
            // ContextRefractedAngle changes.
            var converter = _ascanWindowUnitConverter.UltrasoundUnitConverter;
            return ConversionUtils.GetConversionFactor(converter.TargetUnit,
                                                       converter.TargetPathCorrection,
                                                       converter.TargetAngleCorrection,
                                                       destinationUnit,
                                                       destinationPathCorrection,
                                                       destinationAngleCorrection,
                                                       converter.Velocity,
                                                       converter.VelocityUnit,
                                                       converter.Angle,
                                                       converter.AngleUnit);
        }
        
        /// <summary>
        /// Disposes the UltrasoundUnitTypeSettings.
        /// </summary>
        public void Dispose() {
            // Detaches from the technique event first, so a late change cannot reach members that
            // are about to be disposed.
            UnregisterBusinessGroupEvents();

            _ultrasoundCorrectionType.Dispose();
            _ultrasoundUnitTypeProperty.Dispose();

            _ascanWindowUnitConverter.Dispose();
            _readingUnitConverter.Dispose();
            _depthCursorUnitConverter.Dispose();
            _unitType.Dispose();
            _unitColor.Dispose();
            _zeroDegreeBoundedValue.Dispose();
            _sizingUnitConverter.Dispose();
            _ultrasoundUnitTypeValue.Dispose();
            _availableCorrectionTypes.Dispose();
            
            _isReadOnly.ValueChanged -= IsReadOnly_ValueChanged;
        }

        /// <summary>
        /// Updates the distance unit.
        /// </summary>
        public void UpdateDistanceUnit() {
            // In Time mode the unit stays fixed. Otherwise the unit follows the A-scan
            // converter's current target unit.
            if (_ultrasoundUnitType == UltrasoundUnitTypeEnum.Time) { return; }
            _unitType.Value = _ascanWindowUnitConverter.UltrasoundUnitConverter.TargetUnit;
        }

        /// <summary>
        /// Applies the setup's correction type and unit type.
        /// </summary>
        public void ApplySetup(GroupSetup groupSetup) {
            // The correction is set first. Its handler then sets a matching unit type, and the
            // explicit unit type write that follows can replace it. For example, a setup with
            // full path and Distance ends as true depth with Distance.
            _ultrasoundCorrectionType.ChoiceValue.Value = SetupEnumsConverter.Convert(groupSetup.UltrasoundCorrectionType);
            _ultrasoundUnitTypeValue.Value = SetupEnumsConverter.Convert(groupSetup.UltrasoundUnitType);
        }

        /// <summary>
        /// Registers the business event for the inspection technique.
        /// </summary>
        private void RegisterBusinessGroupEvents() {
            _businessContextGroup.InspectionTechnique.ValueChanged += OnInspectionTechniqueChanged;
        }
        
        /// <summary>
        /// Unregisters the business event for the inspection technique.
        /// </summary>
        private void UnregisterBusinessGroupEvents() {
            _businessContextGroup.InspectionTechnique.ValueChanged -= OnInspectionTechniqueChanged;
        }
        
        /// <summary>
        /// Event handler for inspection technique changed.
        /// </summary>
        private void OnInspectionTechniqueChanged(Object sender, EventArgs e) {
            UpdateCorrectionTypesAvailability();
            // The delegate in IsUltrasoundCorrectionTypeReadOnly depends on the technique, so its
            // state is signalled again after the list is swapped.
            _ultrasoundCorrectionType.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Updates the available correction types based on the current mode.
        /// </summary>
        private void UpdateCorrectionTypesAvailability() {
            // Pitch-catch and TOFD (timed in time of flight) allow only full path. This list
            // decides which values the correction choice can offer.
            if (_businessContextGroup.InspectionTechnique.Value != InspectionTechnique.Standard) {
                // Any technique other than Standard lands here.
                _availableCorrectionTypes.Swap(new[] { CorrectionTypeEnum.FullPath });
                return;
            }
            
            // Standard offers all three corrections, in this order.
            _availableCorrectionTypes.Swap(new[] { CorrectionTypeEnum.TrueDepth,
                                                   CorrectionTypeEnum.HalfPath,
                                                   CorrectionTypeEnum.FullPath });
        }

        /// <summary>
        /// Handles the Ultrasound Correction property value change event.
        /// </summary>
        private void OnUltrasoundCorrectionTypeChanged(UltrasoundCorrectionType newType, UltrasoundCorrectionType oldType) {
            // False only when SetUltrasoundUnitType caused this change, in which case the unit
            // type already holds the right value.
            if ((_needUpdate)) {
                _needUpdate = false;
                // Full path always maps to Time, and every other correction maps to Distance. For
                // example, choosing half path switches the unit type to Distance.
                _ultrasoundUnitTypeValue.SetValue(newType == CorrectionTypeEnum.FullPath ? UltrasoundUnitTypeEnum.Time : UltrasoundUnitTypeEnum.Distance);
                _needUpdate = true;
            }

            // Color and unit are refreshed on every correction change, whether or not the guard
            // let the unit type be written.
            UpdateColor(newType);
            UpdateUltrasoundUnitConversion();

            foreach (Action<UltrasoundCorrectionType> eventHandler in AdditionalCorrectionTypeHandlers) {
                eventHandler(newType);
            }
        }

        private Boolean IsUltrasoundCorrectionTypeReadOnly() {
            // The debug option makes the correction editable whatever the technique or flag.
            if (DebugOptions.EnableUltrasoundMode) { return false; }
            // Example: with TOFD it is read-only, and with Standard and the flag false it is
            // editable.
            return _businessContextGroup.InspectionTechnique.Value != InspectionTechnique.Standard || _isReadOnly.Value;
        }
        
        /// <summary>
        /// Sets the ultrasound unit type and updates the correction types if necessary.
        /// </summary>
        private void SetUltrasoundUnitType(UltrasoundUnitType ultrasoundUnitType) {
            // Stored before the guard, so the correction callback this causes sees the new unit
            // type through the value's getter.
            _ultrasoundUnitType = ultrasoundUnitType;
            if (_needUpdate) {
                _needUpdate = false;
                // Time forces full path. A distance unit only clears full path, back to true
                // depth, and leaves true depth or half path as they are.
                if (ultrasoundUnitType == UltrasoundUnitTypeEnum.Time) {
                    // Triggers OnUltrasoundCorrectionTypeChanged, which sees the guard is false
                    // and only updates the color, the unit and the correction handlers.
                    _ultrasoundCorrectionType.ChoiceValue.Value = CorrectionTypeEnum.FullPath;
                } else if (_ultrasoundCorrectionType.Value == CorrectionTypeEnum.FullPath) {
                    _ultrasoundCorrectionType.ChoiceValue.Value = CorrectionTypeEnum.TrueDepth;
                }
                _needUpdate = true;
            }
            
            foreach (Action<UltrasoundUnitType> eventHandler in AdditionalUnitTypeHandlers) {
                eventHandler(_ultrasoundUnitType);
            }
        }

        /// <summary>
        /// Used only for the initial UnitType value, and later replaced by the A-scan converter's
        /// target unit.
        /// </summary>
        private UnitType GetUnitType() {
            if (this.UltrasoundCorrectionType.Value == CorrectionTypeEnum.FullPath) {
                return UnitTypeEnum.Microsecond;
            }

            return Units.Instance.DistanceUnitType.Value;
        }

        /// <summary>
        /// Updates the ultrasound unit conversion based on the configured unit type.
        /// </summary>
        private void UpdateUltrasoundUnitConversion() {
            // Unlike UpdateDistanceUnit, this writes in Time mode too, because it runs on every
            // correction change.
            _unitType.Value = _ascanWindowUnitConverter.UltrasoundUnitConverter.TargetUnit;
        }

        /// <summary>
        /// Updates the color based on the given correction type.
        /// </summary>
        private void UpdateColor(UltrasoundCorrectionType utType) {
            Color color = GetUnitColor(utType);
            // The observable color and the choice property's color are set together, so both carry
            // the color for the same correction.
            _unitColor.SetValue(color);
            _ultrasoundCorrectionType.Color = color;
        }
        
        /// <summary>
        /// Gets the unit color based on the given correction type.
        /// </summary>
        private Color GetUnitColor(UltrasoundCorrectionType utType) {
            switch (utType) {
                case CorrectionTypeEnum.TrueDepth:
                    return UltrasoundColors.UltrasoundTrueDepthRulerColor;
                case CorrectionTypeEnum.HalfPath:
                    return UltrasoundColors.UltrasoundHalfPathRulerColor;
                case CorrectionTypeEnum.FullPath:
                // An unknown value falls back to the full-path color.
                default:
                    return UltrasoundColors.UltrasoundFullPathRulerColor;
            }
        }
    }
}
