/*
 * Keeps an axis's start and range as two swappable numeric properties and computes its end as
 * start plus range. Start and range are each a decorator over a default property. That default
 * property is built on a bounded value in the axis's default unit. BindStart, BindRange and
 * BindAll point a decorator at an outside property, and UnbindAll points both back to the
 * defaults. Triggers on the start value, the range value and the start unit keep End up to date.
 * The ratio conversions map between axis values and fractions of the range.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using JetBrains.Annotations;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;

namespace Minoza.Model.Layout.Axes
{
    internal sealed class Axis : IInternalAxis
    {
        /// <summary>
        /// Public Start and Range objects: binding only changes their source, so a caller holding
        /// Start or Range keeps the same object across BindStart, BindRange and UnbindAll.
        /// </summary>
        private readonly NumericPropertyDecorator<double> _startNumericPropertyDecorator;
        private readonly NumericPropertyDecorator<double> _rangeNumericPropertyDecorator;
        /// <summary>
        /// Start and range properties the axis builds for itself; UnbindAll restores these as the
        /// decorators' sources.
        /// </summary>
        private readonly NumericProperty<double> _defaultStartNumericProperty;
        private readonly NumericProperty<double> _defaultRangeNumericProperty;
        /// <summary>
        /// Storage behind the default properties; each is disposed separately in Dispose.
        /// </summary>
        private readonly BoundedValue<double> _startBoundedValue;
        private readonly BoundedValue<double> _rangeBoundedValue;
        /// <summary>
        /// Has no storage of its own: its value is recomputed from Start and Range on every read.
        /// </summary>
        private readonly SimpleNumericProperty<double> _endNumericProperty;

        /// <summary>
        /// Forward start and range changes to End; they stay alive until Dispose.
        /// </summary>
        private readonly PropertyChangeActionTrigger _startValueActionTrigger;
        private readonly PropertyChangeActionTrigger _rangeValueActionTrigger;
        private readonly PropertyChangeActionTrigger _startUnitActionTrigger;

        /// <summary>
        /// Read by the Initialize methods and AddImperialSupportIfNeeded, so it decides the unit
        /// and unit parameters of the properties built in the constructor.
        /// </summary>
        private UnitType _defaultUnit;

        public INumericProperty<double> Start
        {
            get { return _startNumericPropertyDecorator; }
        }

        public INumericProperty<double> Range
        {
            get { return _rangeNumericPropertyDecorator; }
        }

        public INumericProperty<double> End
        {
            get { return _endNumericProperty; }
        }

        public AxisType Type { get; }

        public Axis(AxisType axisType, UnitType defaultUnit)
        {
            Type = axisType;
            // Must be set before the Initialize calls, because the builders and InitializeEnd read
            // _defaultUnit.
            _defaultUnit = defaultUnit;

            // The fields themselves are passed as out arguments, so the last line of each
            // Initialize method can already read the field its own out parameter just set.
            InitializeStart(out _defaultStartNumericProperty, out _startNumericPropertyDecorator, out _startBoundedValue);
            InitializeRange(out _defaultRangeNumericProperty, out _rangeNumericPropertyDecorator, out _rangeBoundedValue);
            // Built after start and range, because its getter reads through both decorators.
            InitializeEnd(out _endNumericProperty);

            // The lambdas ignore the new value; any start or range change only needs End to
            // re-announce its computed value.
            _startValueActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_startNumericPropertyDecorator, (double start) => OnStartOrRangeChanged());
            _rangeValueActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_rangeNumericPropertyDecorator, (double range) => OnStartOrRangeChanged());
            // Only the start unit is followed, so End takes Start's unit even if Range uses
            // another one.
            _startUnitActionTrigger = PropertyChangeActionTriggerFactory.CreateUnitActionTrigger(_startNumericPropertyDecorator, (UnitType start) => OnStartUnitChanged());
        }

        private void OnStartOrRangeChanged()
        {
            // End has no stored value to update, so a change notification is all it needs.
            _endNumericProperty.NotifyValuePropertyChanged();
        }

        private void OnStartUnitChanged()
        {
            _endNumericProperty.Unit = _startNumericPropertyDecorator.Unit;
        }

        /// <summary>
        /// Both bounds are inclusive: with start 0 and range 100, both 0 and 100 are inside and
        /// 100.5 is not.
        /// </summary>
        public bool IsValueInAxis(double value)
        {
            return Comparison.IsSmallerThanOrEqual(value, End.Value) && Comparison.IsGreaterThanOrEqual(value, Start.Value);
        }

        /// <summary>
        /// Example: start 10, range 50, position 35 gives (35-10)/50 = 0.5. A zero range gives
        /// infinity or NaN by double arithmetic, not an exception.
        /// </summary>
        public double ConvertValueToRatio(double position)
        {
            return (position - Start.Value) / Range.Value;
        }

        /// <summary>
        /// Inverse of ConvertValueToRatio: start 10, range 50, ratio 0.5 gives 35. Ratios outside 0
        /// to 1 extrapolate past the ends.
        /// </summary>
        public double ConvertRatioToValue(double ratio)
        {
            return Start.Value + Range.Value * ratio;
        }

        public void BindStart([NotNull] INumericProperty<double> start)
        {
            _startNumericPropertyDecorator.SwapSource(start);
        }

        public void BindRange([NotNull] INumericProperty<double> range)
        {
            _rangeNumericPropertyDecorator.SwapSource(range);
        }

        public void BindAll([NotNull] INumericProperty<double> start, [NotNull] INumericProperty<double> range)
        {
            // Binds start before range, so the start trigger reaches End before the range trigger
            // does.
            BindStart(start);
            BindRange(range);
        }

        /// <summary>
        /// Points both decorators back at the properties built in the constructor, whatever they
        /// were bound to.
        /// </summary>
        public void UnbindAll()
        {
            _startNumericPropertyDecorator.SwapSource(_defaultStartNumericProperty);
            _rangeNumericPropertyDecorator.SwapSource(_defaultRangeNumericProperty);
        }

        /// <summary>
        /// Only stores the unit; properties already built in the constructor keep the unit they
        /// were given.
        /// </summary>
        public void SetUnit(UnitType unit)
        {
            _defaultUnit = unit;
        }

        /// <summary>
        /// Releases the decorators before the default properties they wrap, then the triggers, then
        /// the bounded values behind the defaults.
        /// </summary>
        public void Dispose()
        {
            _startNumericPropertyDecorator?.Dispose();
            _rangeNumericPropertyDecorator?.Dispose();
            _defaultStartNumericProperty?.Dispose();
            _defaultRangeNumericProperty?.Dispose();

            _startValueActionTrigger?.Dispose();
            _rangeValueActionTrigger?.Dispose();
            _startUnitActionTrigger?.Dispose();

            _startBoundedValue.Dispose();
            _rangeBoundedValue.Dispose();
        }

        private void InitializeStart(out NumericProperty<double> defaultStartNumericProperty, out NumericPropertyDecorator<double> startNumericProperty, out BoundedValue<double> startBoundedValue)
        {
            // Default start is 0, stored at a resolution of 0.0001 in the default unit.
            startBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeStart")
                .SetFixedResolution(0.0001) //PRQA S 4400 # literal.
                .SetValue(0) //PRQA S 4400 # literal.
                .SetUnitType(_defaultUnit)
                .BuildResult("Start_Default_Value"); //PRQA S 4400 # literal.

            NumericPropertyBuilder<double> numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeStart")
                .SetSourceValue(startBoundedValue);
            // Unit parameters must be added before BuildResult, because the built property takes
            // its settings from the builder.
            AddImperialSupportIfNeeded(numericPropertyBuilder);
            defaultStartNumericProperty = numericPropertyBuilder
                .BuildResult("Start_Default_Property"); //PRQA S 4400 # literal.

            // Reads the field rather than the out parameter; both are the same storage because the
            // constructor passes the field.
            startNumericProperty = new NumericPropertyDecorator<double>(_defaultStartNumericProperty);
        }

        private void InitializeRange(out NumericProperty<double> defaultRangeNumericProperty, out NumericPropertyDecorator<double> rangeNumericProperty, out BoundedValue<double> rangeBoundedValue)
        {
            // Default range is 100 at a resolution of 0.001, so a new axis spans 0 to 100 in the
            // default unit.
            rangeBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeRange")
                .SetFixedResolution(0.001) //PRQA S 4400 # literal.
                .SetValue(100) //PRQA S 4400 # literal.
                .SetUnitType(_defaultUnit)
                .BuildResult("Range_Default_Value"); //PRQA S 4400 # literal.

            NumericPropertyBuilder<double> numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, "InitializeRange")
                .SetSourceValue(rangeBoundedValue);
            AddImperialSupportIfNeeded(numericPropertyBuilder);
            defaultRangeNumericProperty = numericPropertyBuilder
                .BuildResult("Range_Default_Property"); //PRQA S 4400 # literal.

            rangeNumericProperty = new NumericPropertyDecorator<double>(_defaultRangeNumericProperty);
        }

        private void InitializeEnd(out SimpleNumericProperty<double> endNumericProperty)
        {
            Func<double> getValue = GetEndValue;
            // End is always read-only; it can only change through Start and Range.
            Func<bool> isReadOnlyNotOverridden = () => true;

            // The null setter, minimum and maximum leave End with only a getter.
            endNumericProperty = new SimpleNumericProperty<double>(
                getValue,
                null,
                null,
                null,
                isReadOnlyNotOverridden,
                _defaultUnit,
                1,
                1,
                new[] { 1d }
            );
        }

        private double GetEndValue()
        {
            // Example: start 10, range 50 gives end 60. Because it reads through the decorators,
            // it follows bound sources.
            return Start.Value + Range.Value; //PRQA S 3011 # Error in PRQA.
        }

        private void AddImperialSupportIfNeeded(NumericPropertyBuilder<double> numericPropertyBuilder) //PRQA S 3251 # used as output parameter.
        {
            // Only meter and millimeter axes get the extra millimeter and inch unit parameters;
            // other units keep the builder's defaults.
            if (_defaultUnit == UnitType.Meter || _defaultUnit == UnitType.Millimeter) //PRQA S 3358 # for readability.
            {
                // Also sets the property's current unit to the application-wide distance unit
                // choice.
                numericPropertyBuilder.AddUnitParameters(UnitType.Millimeter, new double[] { 1E-2, 1E-1, 1E0, 1E1 }, 1E0, 2).AddUnitParameters(UnitType.Inch, new double[] { 1E-3, 5E-2, 5E-1, 1E0 }, 5E-2, 3).SetUnit(Units.Instance.DistanceUnitType.ChoiceValue); //PRQA S 4400, 3358 # literal used for static declaration. / for readability.
            }
        }
    }
}
