/*
 * Adapts one business context group's A-scan window into observable numeric properties for delay,
 * start, range, their read-only programmed counterparts and the scale factor. Start and range are
 * bound to the current context's depth values and shown through the unit converter of the unit
 * type settings. Edits to start, range or scale factor are not written to their bound values; they
 * go through SetWindow, which converts them to the business programming unit and calls SetInTime.
 * Business events for velocity, CanBeSet, inspection technique and scale factor, plus an optional
 * conventional formation's refracted angle, rebind the properties or refresh the read-only state.
 * _currentContextId, set by UpdateCurrentContext, chooses which context every rebind reads, and
 * Dispose undoes the subscriptions made at construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Programming;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using UltrasoundFoundation;
using PresentationColor = BaseUtil.Net.Value.Presentation.Color;
using UnitTypes = BaseUtil.Net.Unit.UnitType;
using CorrectionTypes = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
using IGateCollection = Minoza.Model.UltrasoundTechnology.Gate.IGateCollection;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Owns its notification lock, unit type settings, optional synchronization object and the
    /// numeric properties it builds, and releases most of them in Dispose.
    /// </summary>
    internal sealed class AScanWindow : IInternalAScanWindow
    {
        #region const

        /// <summary>
        /// Decimal digits for every microsecond value: the delay property, the microsecond unit
        /// parameters and the rounding in ConvertTimeToHalfPathInDisplayUnits.
        /// </summary>
        private const int TimeDecimalDigits = 2;

        /// <summary>
        /// Window range programmed with start 0 when the inspection technique becomes Standard;
        /// 339600 tenths of a nanosecond is 33.96 microseconds.
        /// </summary>
        private const int DefaultRangeUtConventionalPulseEchoTenthOfNanos = 339600;

        #endregion

        #region variables

        /// <summary>
        /// Every read and write of the window goes through this group, whose Contexts list is
        /// indexed by _currentContextId.
        /// </summary>
        private readonly IPhasedArrayConventionalContextGroup _businessContextGroup;
        private readonly UltrasoundUnitTypeSettings _ultrasoundUnitTypeSettings;

        private readonly NumericProperty<double> _delay;
        private readonly NumericProperty<double> _range;
        private readonly NumericProperty<double> _programmedRange;
        private readonly NumericProperty<double> _start;
        private readonly NumericProperty<double> _programmedStart;
        /// <summary>
        /// Driven by getter and setter delegates that read the business group live, not by a bound
        /// value.
        /// </summary>
        private readonly SimpleNumericProperty<int> _scaleFactor;
        /// <summary>
        /// Inverse of the business CanBeSet flag; the same instance is handed to the unit type
        /// settings and the synchronization object, and it guards the start and range setters.
        /// </summary>
        private readonly ObservableValue<bool> _isReadOnly;

        /// <summary>
        /// Passed to the property builder and used in UpdateCurrentContext to group the rebinding
        /// of the four depth properties.
        /// </summary>
        private readonly NotificationLock _notificationLock;
        /// <summary>
        /// Null when the business group has no A-scan synchronization; SetGates,
        /// SetAscanSynchronizationReadOnly, the warning event and Dispose then skip it.
        /// </summary>
        private readonly AscanSynchronization? _ascanSynchronization;
        /// <summary>
        /// Created by ObserveConventionalFormation and disposed by UnregisterFormationSettings.
        /// </summary>
        private PropertyChangeActionTrigger? _conventionalRefractedAngleActionTrigger;

        /// <summary>
        /// Starts at context 0, matching the context the properties are first bound to in the
        /// constructor.
        /// </summary>
        private int _currentContextId;

        #endregion

        #region properties

        public IObservableValue<UnitType> UnitType =>
            UltrasoundUnitTypeSettings?.UnitType;

        public INumericProperty<double> Delay
        {
            get { return _delay; }
        }

        public int PointQuantity =>
            _businessContextGroup.AScanWindow.PointsQuantity.Value;

        public INumericProperty<double> Range
        {
            get { return _range; }
        }

        public INumericProperty<double> ProgrammedRange
        {
            get { return _programmedRange; }
        }

        public INumericProperty<int> ScaleFactor
        {
            get { return _scaleFactor; }
        }

        /// <summary>
        /// Fixed base value that NetDigitizingFrequency divides by the scale factor.
        /// </summary>
        public int EffectiveDigitizingFrequency => 100;

        /// <summary>
        /// Integer division: scale factor 4 gives 100 / 4 = 25, and 3 gives 33; a scale factor of 0
        /// returns 100 instead of dividing by zero.
        /// </summary>
        public int NetDigitizingFrequency
        {
            get
            {
                var scaleFactor = _businessContextGroup.AScanWindow.ScaleFactor;
                return scaleFactor == 0 ? EffectiveDigitizingFrequency : EffectiveDigitizingFrequency / scaleFactor;
            }
        }

        /// <summary>
        /// Ten times the scale factor, so a scale factor of 2 gives 20.
        /// </summary>
        public int EffectiveDigitizingPeriod =>
            _businessContextGroup.AScanWindow.ScaleFactor * 10;

        /// <summary>
        /// Treats the period as nanoseconds: scale factor 2 and total velocity 5900 give 20 / 1E9 ×
        /// 5900 = 0.000118.
        /// </summary>
        public double EffectiveDigitizingPeriodInMeters =>
            _businessContextGroup.AScanWindow.ScaleFactor * 10 / 1E9 * _businessContextGroup.Velocity.TotalVelocity.Value;

        public IChoiceProperty<AScanSynchronizationType> SourceSynchronization
        {
            get { return _ascanSynchronization!.SourceSynchronization; }
        }

        public INumericProperty<double> Start
        {
            get { return _start; }
        }

        public INumericProperty<double> ProgrammedStart
        {
            get { return _programmedStart; }
        }

        public IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType =>
            UltrasoundUnitTypeSettings?.UltrasoundCorrectionType;

        public IValueProperty<UltrasoundUnitType> UltrasoundUnitType =>
            UltrasoundUnitTypeSettings?.UltrasoundUnitType;

        public IObservableValue<bool> IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public double AscanTimeResolution => _businessContextGroup.AscanTimeResolution;

        public IInternalUltrasoundUnitTypeSettings UltrasoundUnitTypeSettings => _ultrasoundUnitTypeSettings;

        /// <summary>
        /// Subscriptions are forwarded to the synchronization object; when there is none, adding a
        /// handler has no effect and it is never raised.
        /// </summary>
        public event Action? ShowBeamDelaysResetWarning
        {
            add
            {
                if (_ascanSynchronization != null) _ascanSynchronization.ShowBeamDelaysResetWarning += value;
            }
            remove
            {
                if (_ascanSynchronization != null) _ascanSynchronization.ShowBeamDelaysResetWarning -= value;
            }
        }

        /// <summary>
        /// Raised by OnScaleFactorValueChanged whenever the business window reports a scale factor
        /// change.
        /// </summary>
        public event Action? ScaleFactorChanged;

        #endregion

        /// <summary>
        /// Order matters here: _isReadOnly is built before the settings and synchronization that
        /// take it, the settings exist before the Initialize methods read their unit converter, and
        /// events are subscribed only after every field is assigned.
        /// </summary>
        public AScanWindow(IPhasedArrayConventionalContextGroup businessContextGroup, UltrasoundCorrectionType ultrasoundCorrectionType,
            UltrasoundUnitType ultrasoundUnitType, IInternalProbe probe)
        {
            _businessContextGroup = businessContextGroup;
            _currentContextId = 0;
            // Wraps the shared property changed lock so notifications from these properties follow
            // the same locking.
            _notificationLock = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);
            var isReadOnlyBuilder =
                ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>
                    (DiagnosticSingleton.HandlePropertyLogging, ".ctor");
            // Initial read-only state is the inverse of the business CanBeSet value;
            // OnCanBeSetValueChanged keeps it in step afterwards.
            _isReadOnly = isReadOnlyBuilder
                .SetValue(!_businessContextGroup.AScanWindow.CanBeSet.Value).BuildResult("IsReadOnly_Value");
            _ultrasoundUnitTypeSettings =
                new UltrasoundUnitTypeSettings(ultrasoundCorrectionType, ultrasoundUnitType, _businessContextGroup, _isReadOnly);
            _ascanSynchronization = businessContextGroup.AScanSynchronization == null ? null :
                new AscanSynchronization(businessContextGroup, _isReadOnly, probe);

            // One builder serves all five builds; each Initialize method calls Reset on it first,
            // and it is released when the using block ends.
            using (BuilderUtils.CreateNumericPropertyBuilder<double>(out var builder, _notificationLock))
            {
                var businessContext = _businessContextGroup.Contexts[_currentContextId];
                InitializeDelay(out _delay, builder);
                InitializeRange(out _range, businessContext.AscanWindow.RangeInDepth, builder, ultrasoundCorrectionType);
                InitializeProgrammedRange(out _programmedRange, businessContext.AscanWindow.ProgrammedRangeInDepth, builder);
                InitializeStart(out _start, businessContext.AscanWindow.StartInDepth, builder, ultrasoundCorrectionType);
                InitializeProgrammedStart(out _programmedStart, businessContext.AscanWindow.ProgrammedStartInDepth, builder);
                // The scale factor property is built from delegates and does not use the builder.
                InitializeScaleFactor(out _scaleFactor);
            }

            // Only start and range follow the unit color; the programmed properties keep the true
            // depth color they were built with.
            UltrasoundUnitTypeSettings.UnitColor.ValueChanged += OnUnitColorChanged;
            RegisterToBusinessGroupEvents();
        }

        /// <summary>
        /// Step 1 is the only increment and no decimals are shown; minimum, maximum and read-only
        /// state are read from the business group each time they are asked for.
        /// </summary>
        private void InitializeScaleFactor(out SimpleNumericProperty<int> numericProperty)
        {
            List<int> increments = new List<int> { 1 };
            numericProperty = new SimpleNumericProperty<int>(GetScaleFactor, SetScaleFactor, GetScaleFactorMinimum, GetScaleFactorMaximum,
                IsScaleFactorReadonly, UnitTypes.None, decimalDigits: 0, 1, increments);
        }

        private int GetScaleFactorMaximum()
        {
            return _businessContextGroup.AScanWindow.ScaleFactorMaximum;
        }

        private int GetScaleFactorMinimum()
        {
            return _businessContextGroup.AScanWindow.ScaleFactorMinimum;
        }

        /// <summary>
        /// Clips into the current bounds before writing, so with bounds 1 to 16 a request of 20
        /// programs 16; start and range are resent because SetInTime takes all three values
        /// together.
        /// </summary>
        private void SetScaleFactor(int value)
        {
            var clippedValue = Clipping.Clip(value, _scaleFactor.Minimum, _scaleFactor.Maximum);
            SetWindow(_start.Value, _range.Value, clippedValue);
        }

        private int GetScaleFactor()
        {
            return _businessContextGroup.AScanWindow.ScaleFactor;
        }

        /// <summary>
        /// Conventional TOFD groups keep the scale factor read-only whatever CanBeSet says; every
        /// other group follows IsReadOnly.
        /// </summary>
        private bool IsScaleFactorReadonly()
        {
            if (_businessContextGroup.GroupTechnology == Technology.ConventionalUltrasound &&
                _businessContextGroup.InspectionTechnique.Value == SingleElement.InspectionTechnique.Tofd)
                return true;
            return IsReadOnly.Value;
        }

        /// <summary>
        /// Bound directly to the wedge delay in its own unit without a unit converter, with
        /// increments 0.01, 0.1 and 1 and 0.1 selected at start.
        /// </summary>
        private void InitializeDelay(out NumericProperty<double> numericProperty,
            NumericPropertyBuilder<double> builder)
        {
            var decrementIncrementChoice =
                new PredefinedStrategy<double>(new[] { 0.01, 0.1, 1d }, builder.NotificationLock);
            numericProperty = builder.Reset()
                .SetSourceValue(_businessContextGroup.WedgeDelay)
                .SetUnit(_businessContextGroup.WedgeDelay.Unit)
                .SetIncrementPreDefined(decrementIncrementChoice)
                .SetDecimalDigits(TimeDecimalDigits)
                .BuildResult("Delay");
#pragma warning disable CS0618 // Type or member is obsolete
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeDelay));
#pragma warning restore CS0618 // Type or member is obsolete
            numericProperty.IncrementsChoice.Value = 0.1;
        }

        /// <summary>
        /// Registers increment choices, default increment and decimal digits for millimetres,
        /// inches and microseconds; the microsecond list depends on the technique at build time and
        /// is changed later by ToTofdIncrementsAndUnits.
        /// </summary>
        private void AddStartRangeUnitParameters(NumericPropertyBuilder<double> builder)
        {
            var timeIncrements = GetTimeIncrements();
            var defaultTimeIncrement = GetDefaultTimeIncrement();

            builder.AddUnitParameters(UnitTypes.Millimeter, MetricIncrements, 1, decimalDigit: 2)
                .AddUnitParameters(UnitTypes.Inch, ImperialIncrements, 0.1, decimalDigit: 3)
                .AddUnitParameters(UnitTypes.Microsecond, timeIncrements, defaultTimeIncrement, decimalDigit: TimeDecimalDigits);
        }

        /// <summary>
        /// TOFD gets the finer default of 0.1; any other technique, or a missing technique, gets 1.
        /// </summary>
        private double GetDefaultTimeIncrement()
        {
            return _businessContextGroup?.InspectionTechnique?.Value == SingleElement.InspectionTechnique.Tofd ?
                                                                                                        0.1 : 1;
        }

        /// <summary>
        /// Same test as GetDefaultTimeIncrement, so the default always belongs to the chosen list.
        /// </summary>
        private double[] GetTimeIncrements()
        {
            return _businessContextGroup?.InspectionTechnique?.Value == SingleElement.InspectionTechnique.Tofd ?
                                                                                TimeIncrementsTofd : TimeIncrements;
        }

        /// <summary>
        /// Displays the context's range in depth through the unit converter, but writes go to
        /// SetRange and are refused while IsReadOnly is true.
        /// </summary>
        private void InitializeRange(out NumericProperty<double> numericProperty, IBoundedValue<double> boundedValue,
            NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit)
                .SetColor(GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(UltrasoundUnitTypeSettings.AscanWindowUnitConverter)
                .SetDelegatedSetter(SetRange, IsReadOnly);
            AddStartRangeUnitParameters(builder);
            numericProperty = builder.BuildResult("Range");
#pragma warning disable CS0618 // Type or member is obsolete
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeRange));
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Gives the starting color for start and range; TrueDepth and any other value fall to the
        /// true depth ruler color.
        /// </summary>
        internal static PresentationColor GetColorAccordingToUltrasoundCorrectionType(
            UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            var unitColorValue = ultrasoundCorrectionType switch
            {
                CorrectionTypes.HalfPath => UltrasoundColors.UltrasoundHalfPathRulerColor,
                CorrectionTypes.FullPath => UltrasoundColors.UltrasoundFullPathRulerColor,
                _ => UltrasoundColors.UltrasoundTrueDepthRulerColor
            };

            return unitColorValue;
        }

        /// <summary>
        /// Read-only view of the programmed range in depth, always colored as true depth.
        /// </summary>
        private void InitializeProgrammedRange(out NumericProperty<double> numericProperty,
            IBoundedValue<double> boundedValue, NumericPropertyBuilder<double> builder)
        {
            builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit)
                .SetColor(UltrasoundColors.UltrasoundTrueDepthRulerColor)
                .SetUnitConverter(UltrasoundUnitTypeSettings.AscanWindowUnitConverter)
                .SetReadonly();
            AddStartRangeUnitParameters(builder);
            numericProperty = builder.BuildResult("ProgrammedRange");
        }

        /// <summary>
        /// Built like the range: the context's start in depth is shown through the converter and
        /// writes go to SetStart under the same read-only guard.
        /// </summary>
        private void InitializeStart(out NumericProperty<double> numericProperty,
            IBoundedValue<double> boundedValue, NumericPropertyBuilder<double> builder, UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit)
                .SetColor(GetColorAccordingToUltrasoundCorrectionType(ultrasoundCorrectionType))
                .SetUnitConverter(UltrasoundUnitTypeSettings.AscanWindowUnitConverter)
                .SetDelegatedSetter(SetStart, IsReadOnly);
            AddStartRangeUnitParameters(builder);
            numericProperty = builder.BuildResult("Start");
#pragma warning disable CS0618 // Type or member is obsolete
            numericProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeStart));
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Read-only view of the programmed start in depth, always colored as true depth.
        /// </summary>
        private void InitializeProgrammedStart(out NumericProperty<double> numericProperty,
            IBoundedValue<double> boundedValue,
            NumericPropertyBuilder<double> builder)
        {
            builder.Reset()
                .SetSourceValue(boundedValue)
                .SetUnit(UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit)
                .SetColor(UltrasoundColors.UltrasoundTrueDepthRulerColor)
                .SetUnitConverter(UltrasoundUnitTypeSettings.AscanWindowUnitConverter)
                .SetReadonly();
            AddStartRangeUnitParameters(builder);
            numericProperty = builder.BuildResult("ProgrammedStart");
        }

        #region methods

        /// <summary>
        /// The new context is read before its id is stored; the synchronization object is switched
        /// before the properties are rebound.
        /// </summary>
        public void UpdateCurrentContext(int currentContextId)
        {
            var businessContext = _businessContextGroup.Contexts[currentContextId];

            _currentContextId = currentContextId;
            _ascanSynchronization?.UpdateCurrentContext(currentContextId);

            // The four rebinds and the angle update happen inside one locked scope of the
            // notification lock.
            using (_notificationLock.GetLockedScope())
            {
                _start.BoundedValue = businessContext.AscanWindow.StartInDepth;
                _programmedStart.BoundedValue = businessContext.AscanWindow.ProgrammedStartInDepth;
                _range.BoundedValue = businessContext.AscanWindow.RangeInDepth;
                _programmedRange.BoundedValue = businessContext.AscanWindow.ProgrammedRangeInDepth;
                // This angle is what the private SetWindow passes as the reference angle for true
                // depth.
                UltrasoundUnitTypeSettings.ContextRefractedAngle = businessContext.BeamPositioning.RefractedAngle;
            }
        }
        #endregion

        /// <summary>
        /// Removes the formation trigger and every handler first, then disposes the owned objects,
        /// with the notification lock used by the properties disposed last.
        /// </summary>
        public void Dispose()
        {
            UnregisterFormationSettings();
            UltrasoundUnitTypeSettings.UnitColor.ValueChanged -= OnUnitColorChanged;
            UnregisterFromBusinessGroupEvents();
            _ascanSynchronization?.Dispose();
            _ultrasoundUnitTypeSettings.Dispose();
            _delay.Dispose();
            _range.Dispose();
            _start.Dispose();
            _notificationLock.Dispose();
        }

        /// <summary>
        /// A null formation is ignored; otherwise each change of its refracted angle calls
        /// UpdateConventionalRefractedAngle.
        /// </summary>
        public void ObserveConventionalFormation(IConventionalFormation? conventionalFormation)
        {
            if (conventionalFormation is null)
                return;
            _conventionalRefractedAngleActionTrigger = PropertyChangeActionTriggerFactory
                .CreateValueActionTrigger(conventionalFormation.RefractedAngle,
                    UpdateConventionalRefractedAngle);
        }

        public void ApplySetup(GroupSetup groupSetup)
        {
            UltrasoundUnitTypeSettings.ApplySetup(groupSetup);
        }

        /// <summary>
        /// Copies the new unit color to start and range only.
        /// </summary>
        private void OnUnitColorChanged(object? sender, EventArgs eventArgs)
        {
            var color = UltrasoundUnitTypeSettings.UnitColor.Value;
            _start.Color = color;
            _range.Color = color;
        }

        /// <summary>
        /// Keeps the current range and scale factor and changes only the start.
        /// </summary>
        private void SetStart(double value)
        {
            SetWindow(value, _range.Value, _scaleFactor.Value);
        }

        /// <summary>
        /// Keeps the current start and scale factor and changes only the range.
        /// </summary>
        private void SetRange(double value)
        {
            SetWindow(_start.Value, value, _scaleFactor.Value);
        }

        /// <summary>
        /// Start 10 and range 50 with conversion factor f are sent as 10f and 50f, with the scale
        /// factor passed through unchanged.
        /// </summary>
        public void SetWindow(double start, double range, int scaleFactor, double referenceAngle)
        {
            // Throws for an unsupported correction type, so nothing reaches the business window in
            // that case.
            GetBusinessProgrammationInfos(out var unit, out var pathCorrection, out var angleCorrection);

            var conversionFactor = UltrasoundUnitTypeSettings
                .GetUnitConverterConversionFactor(unit, pathCorrection, angleCorrection);

            // Start and range arrive in the display unit and are multiplied into the unit the
            // business layer programs, tenths of a nanosecond for half and full path, millimetres
            // with reference angle correction for true depth.
            var startToSet = start * conversionFactor;
            var rangeToSet = range * conversionFactor;

            // Only the true depth call carries the reference angle; the half and full path calls
            // send times with no angle.
            if (UltrasoundCorrectionType.Value == CorrectionTypes.TrueDepth)
            {
                _businessContextGroup.AScanWindow.SetInTime(startToSet, rangeToSet, referenceAngle,
                    scaleFactor);
            }
            else
            {
                _businessContextGroup.AScanWindow.SetInTime(startToSet, rangeToSet, scaleFactor);
            }
        }

        public void SetAscanSynchronizationReadOnly(bool isReadOnly)
        {
            _ascanSynchronization?.SetSourceSynchronizationReadOnly(isReadOnly);
        }

        /// <summary>
        /// Used by the start, range and scale factor setters, taking the refracted angle stored for
        /// the current context.
        /// </summary>
        private void SetWindow(double start, double range, int scaleFactor)
        {
            SetWindow(start, range, scaleFactor, UltrasoundUnitTypeSettings.ContextRefractedAngle);
        }

        /// <summary>
        /// Both half path getters read the business window's time values and convert them with
        /// ConvertTimeToHalfPathInDisplayUnits.
        /// </summary>
        public double GetHalfPathStart()
        {
            return ConvertTimeToHalfPathInDisplayUnits(
                _businessContextGroup.AScanWindow.StartInTime.Value);
        }

        public double GetHalfPathRange()
        {
            return ConvertTimeToHalfPathInDisplayUnits(
                _businessContextGroup.AScanWindow.RangeInTime.Value);
        }

        private double ConvertTimeToHalfPathInDisplayUnits(double value)
        {
            // The factor converts a two way time in tenths of a nanosecond, as BusinessCore keeps
            // the window, into a one way length or time in the display unit using the current
            // total velocity, which is why the result is half path.
            var converterFactor =
                ConversionUtils.GetConversionFactor(UnitTypes.TenthOfNanosecond, UltrasoundFoundation.PathCorrectionType.Full,
                    UltrasoundFoundation.AngleCorrectionType.None,
                    UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit, UltrasoundFoundation.PathCorrectionType.Half,
                    UltrasoundFoundation.AngleCorrectionType.None,
                    _businessContextGroup.Velocity.TotalVelocity.Value,
                    _businessContextGroup.Velocity.TotalVelocity.Unit, 0, UnitTypes.Degree);

            // Microseconds round to the two time digits and any other unit, such as millimetres or
            // inches, to three.
            var roundDigit = UltrasoundUnitTypeSettings.AscanWindowUnitConverter.TargetUnit == UnitTypes.Microsecond ? TimeDecimalDigits : 3;


            // With microseconds 12.3456 becomes 12.35; with millimetres or inches it becomes
            // 12.346.
            return Math.Round(value * converterFactor, roundDigit);
        }

        /// <summary>
        /// True depth is programmed in millimetres with half path and true depth angle correction;
        /// half and full path both use tenths of a nanosecond, full path and no angle, so SetWindow
        /// treats them the same way.
        /// </summary>
        private void GetBusinessProgrammationInfos(out UnitType unit, out UltrasoundFoundation.PathCorrectionType pathCorrection,
            out UltrasoundFoundation.AngleCorrectionType angleCorrection)
        {
            switch (UltrasoundCorrectionType.Value)
            {
                case CorrectionTypes.TrueDepth:
                    unit = UnitTypes.Millimeter;
                    pathCorrection = UltrasoundFoundation.PathCorrectionType.Half;
                    angleCorrection = UltrasoundFoundation.AngleCorrectionType.TrueDepth;
                    break;
                case CorrectionTypes.HalfPath:
                case CorrectionTypes.FullPath:
                    unit = UnitTypes.TenthOfNanosecond;
                    pathCorrection = UltrasoundFoundation.PathCorrectionType.Full;
                    angleCorrection = UltrasoundFoundation.AngleCorrectionType.None;
                    break;
                default:
                    throw new InvalidOperationException(
                        $"{nameof(UltrasoundCorrectionType)} not supported by ${MethodBase.GetCurrentMethod()}");
            }
        }

        /// <summary>
        /// Each subscription here has a matching removal in UnregisterFromBusinessGroupEvents, and
        /// the two lists must stay in step.
        /// </summary>
        private void RegisterToBusinessGroupEvents()
        {
            _businessContextGroup.Velocity.TotalVelocity.ValueChanged += OnTotalVelocityValueChanged;
            _businessContextGroup.AScanWindow.CanBeSet.ValueChanged += OnCanBeSetValueChanged;
            _businessContextGroup.InspectionTechnique.ValueChanged += OnInspectionTechniqueChanged;
            _businessContextGroup.AScanWindow.ScaleFactorChanged += OnScaleFactorValueChanged;
        }

        private void OnScaleFactorValueChanged()
        {
            ScaleFactorChanged?.Invoke();
        }

        /// <summary>
        /// Standard resets the compliance scale factor first, because the following SetInTime reads
        /// the scale factor back from the business window, then programs start 0 with the default
        /// range and switches to true depth; any other technique only refreshes the microsecond
        /// increments.
        /// </summary>
        private void OnInspectionTechniqueChanged(object? sender, EventArgs e)
        {
            if (_businessContextGroup.InspectionTechnique.Value == SingleElement.InspectionTechnique.Standard)
            {
                _businessContextGroup.AScanWindow.SetDefaultComplianceScaleFactor();
                _businessContextGroup.AScanWindow.SetInTime(0,DefaultRangeUtConventionalPulseEchoTenthOfNanos,_businessContextGroup.AScanWindow.ScaleFactor);
                UltrasoundCorrectionType.Value = CorrectionTypes.TrueDepth;
            }
            else
            {
                ToTofdIncrementsAndUnits();
            }
        }

        /// <summary>
        /// Updates only the microsecond parameters of all four depth properties to the list and
        /// default for the current technique; a non-Standard technique other than TOFD gets the
        /// regular time list.
        /// </summary>
        private void ToTofdIncrementsAndUnits()
        {
            var timeIncrements = GetTimeIncrements();
            var defaultTimeIncrement = GetDefaultTimeIncrement();

            _start.UpdateUnitParameters(UnitTypes.Microsecond, timeIncrements, defaultTimeIncrement, TimeDecimalDigits);
            _range.UpdateUnitParameters(UnitTypes.Microsecond, timeIncrements, defaultTimeIncrement, TimeDecimalDigits);
            _programmedStart.UpdateUnitParameters(UnitTypes.Microsecond, timeIncrements, defaultTimeIncrement, TimeDecimalDigits);
            _programmedRange.UpdateUnitParameters(UnitTypes.Microsecond, timeIncrements, defaultTimeIncrement, TimeDecimalDigits);
        }

        /// <summary>
        /// Keeps _isReadOnly the inverse of CanBeSet, which also changes read-only state for the
        /// settings and synchronization that share it.
        /// </summary>
        private void OnCanBeSetValueChanged(object? sender, EventArgs e)
        {
            _isReadOnly.SetValue(!_businessContextGroup.AScanWindow.CanBeSet.Value);
        }

        private void UnregisterFromBusinessGroupEvents()
        {
            _businessContextGroup.Velocity.TotalVelocity.ValueChanged -= OnTotalVelocityValueChanged;
            _businessContextGroup.AScanWindow.CanBeSet.ValueChanged -= OnCanBeSetValueChanged;
            _businessContextGroup.InspectionTechnique.ValueChanged -= OnInspectionTechniqueChanged;
            _businessContextGroup.AScanWindow.ScaleFactorChanged -= OnScaleFactorValueChanged;
        }

        /// <summary>
        /// Rebinds the current context's four depth values after a velocity change, outside the
        /// notification lock's scope.
        /// </summary>
        private void OnTotalVelocityValueChanged(object? sender, EventArgs e)
        {
            var businessContext = _businessContextGroup.Contexts[_currentContextId];
            _start.BoundedValue = businessContext.AscanWindow.StartInDepth;
            _programmedStart.BoundedValue = businessContext.AscanWindow.ProgrammedStartInDepth;
            _range.BoundedValue = businessContext.AscanWindow.RangeInDepth;
            _programmedRange.BoundedValue = businessContext.AscanWindow.ProgrammedRangeInDepth;
        }

        /// <summary>
        /// Rebinds like the velocity handler and re-reads the refracted angle from the current
        /// context rather than using the passed value.
        /// </summary>
        private void UpdateConventionalRefractedAngle(double refractedAngle)
        {
            var businessContext = _businessContextGroup.Contexts[_currentContextId];
            _start.BoundedValue = businessContext.AscanWindow.StartInDepth;
            _programmedStart.BoundedValue = businessContext.AscanWindow.ProgrammedStartInDepth;
            _range.BoundedValue = businessContext.AscanWindow.RangeInDepth;
            _programmedRange.BoundedValue = businessContext.AscanWindow.ProgrammedRangeInDepth;
            UltrasoundUnitTypeSettings.ContextRefractedAngle = businessContext.BeamPositioning.RefractedAngle;
        }

        /// <summary>
        /// Ignored when the group has no synchronization object.
        /// </summary>
        internal void SetGates(IGateCollection gateCollection)
        {
            if (_ascanSynchronization is null) return;

            _ascanSynchronization.Gates = gateCollection;
        }

        /// <summary>
        /// Clears the field after disposing, so a second call does nothing.
        /// </summary>
        private void UnregisterFormationSettings()
        {
            _conventionalRefractedAngleActionTrigger?.Dispose();
            _conventionalRefractedAngleActionTrigger = null;
        }

        #region Public static members

        /// <summary>
        /// Microsecond steps for techniques other than TOFD.
        /// </summary>
        public static readonly double[] TimeIncrements = { 0.01, 1, 5, 10, 50 };

        /// <summary>
        /// Same steps with 0.1 added between 0.01 and 1.
        /// </summary>
        public static readonly double[] TimeIncrementsTofd = { 0.01, 0.1, 1, 5, 10, 50 };

        /// <summary>
        /// Millimetre steps, with 1 selected by default in AddStartRangeUnitParameters.
        /// </summary>
        public static readonly double[] MetricIncrements = { 0.01, 0.1, 1, 5, 10, 50 };

        /// <summary>
        /// Inch steps, one decade finer at the small end, with 0.1 selected by default.
        /// </summary>
        public static readonly double[] ImperialIncrements = { 0.001, 0.01, 0.1, 0.5, 1, 5, 10 };

        #endregion
    }
}
