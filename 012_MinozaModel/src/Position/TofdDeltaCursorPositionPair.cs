/*
 * Pairs the measure and reference TOFD cursor positions and exposes their distance as a Delta
 * property, backed by a bounded value. That value reads and writes a private magnitude field, and
 * its bounds are delegated to the live positions. Triggers on Measure and Reference recompute the
 * signed difference of the two accessors' readings and write it to Delta. Reference changes count
 * only in Individual moving mode. The pair owns the two accessors and disposes them.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Position;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Tool;

using System;
using System.Collections.Generic;

namespace Minoza.Model.Position
{
    internal class TofdDeltaCursorPositionPair : IPositionPairWithDelta
    {
        private readonly IChoiceProperty<CursorMovingMode> _movingMode;

        /// <summary>
        /// Only ever assigned through Math.Abs, in the constructor and in SetDelta, so it is never
        /// negative.
        /// </summary>
        private double _delta;

        private readonly DisposableComposite _disposables = new DisposableComposite();

        public INumericProperty<double> Reference { get; }

        public INumericProperty<double> Measure { get; }

        public INumericProperty<double> Delta { get; }

        private readonly ITofdCursorPositionAccessor _measureAccessor;

        private readonly ITofdCursorPositionAccessor _referenceAccessor;

        private readonly BoundedValue<double> _deltaValue;

        public TofdDeltaCursorPositionPair(ITofdCursorPositionAccessor measureAccessor, ITofdCursorPositionAccessor referenceAccessor
            , IChoiceProperty<CursorMovingMode> movingMode, IEnumerable<double> increments, double defaultIncrement, int decimalDigits
            , string debugName)
        {
            movingMode.ThrowIfNull("movingMode");
            measureAccessor.ThrowIfNull("measureAccessor");
            referenceAccessor.ThrowIfNull("referenceAccessor");

            _measureAccessor = measureAccessor;
            _referenceAccessor = referenceAccessor;

            _movingMode = movingMode;

            // Measure and Reference must be set before the bounded value is built, because its
            // unit and delegated bounds read them.
            Measure = measureAccessor.SourceProperty;
            Reference = referenceAccessor.SourceProperty;

            // Example: a measure reading of 12 and a reference reading of 20 give an initial delta
            // of 8.
            _delta = Math.Abs(measureAccessor.GetReadingValue().Value - referenceAccessor.GetReadingValue().Value);

            var unit = Measure.Unit;

            _deltaValue = CreateDeltaValue(unit, debugName);

            Delta = CreateDeltaProperty(_deltaValue, increments, defaultIncrement, decimalDigits, debugName);

            Subscribe();
        }

        /// <summary>
        /// Disposes the triggers and delta property first, then the bounded value, and finally both
        /// accessors it was given.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
            _deltaValue.Dispose();

            _measureAccessor.Dispose();
            _referenceAccessor.Dispose();
        }

        private BoundedValue<double> CreateDeltaValue(UnitType unit, string debugName)
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateDeltaValue))
                .SetUnitType(unit)
                .SetDelegatedBoundary(GetMinimum, GetMaximum)
                .SetValue(GetDelta, SetDelta)
                .BuildResult(debugName + "_Value");
        }

        /// <summary>
        /// Bounds are recomputed on every query from the live properties. With a measure range of 0
        /// to 50 and the reference at 10, the delta range is -10 to 40.
        /// </summary>
        private double GetMinimum()
        {
            return Measure.Minimum - Reference.Value;
        }

        private double GetMaximum()
        {
            return Measure.Maximum - Reference.Value;
        }

        private double GetDelta()
        {
            return _delta;
        }

        /// <summary>
        /// Keeps only the magnitude, so a written value of -5 is stored as 5.
        /// </summary>
        private void SetDelta(double value)
        {
            _delta = Math.Abs(value);
        }

        private NumericProperty<double> CreateDeltaProperty(IBoundedValue<double> value, IEnumerable<double> increments
            , double defaultIncrement, int decimalDigits, string debugName)
        {
            NumericProperty<double> deltaProperty;

            // For a length unit, the delta follows the application-wide distance unit choice;
            // otherwise it keeps the bounded value's own unit.
            if (CanConvertBoundedValueUnitType())
            {
                deltaProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateDeltaProperty))
                    .SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue)
                    .SetSourceValue(value)
                    .SetIncrementPreDefined(increments)
                    .SetDecimalDigits(decimalDigits)
                    .BuildResult(debugName + "_Property");
            }
            else
            {
                deltaProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateDeltaProperty))
                    .SetUnit(value.Unit)
                    .SetSourceValue(value)
                    .SetIncrementPreDefined(increments)
                    .SetDecimalDigits(decimalDigits)
                    .BuildResult(debugName + "_Property");
            }

            deltaProperty.UpdateDebugInformation(GetType().FullName, nameof(CreateDeltaProperty));
            // Selecting the default increment after building makes the increment choice start at
            // the unit's default step.
            deltaProperty.IncrementsChoice.Value = defaultIncrement;

            _disposables.Add(deltaProperty);

            return deltaProperty;
        }

        private bool CanConvertBoundedValueUnitType()
        {
            return UnitUtils.GetUnitTypeCategory(_measureAccessor.BoundedValue.Unit) == UnitCategory.Length;
        }

        private void Subscribe()
        {
            // Subscription is the last constructor step, after Delta exists, because both handlers
            // write to Delta.
            var measureTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Measure, OnMeasureChanged);
            _disposables.Add(measureTrigger);

            var referenceTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Reference, OnReferenceChanged);
            _disposables.Add(referenceTrigger);
        }

        private void OnMeasureChanged(double newMeasurePosition)
        {
            UpdateDelta();
        }

        private void OnReferenceChanged(double newReferencePosition)
        {
            // Reference moves update the delta only in Individual moving mode; in any other mode
            // they are ignored here.
            if (_movingMode.Value != CursorMovingMode.Individual)
            {
                return;
            }

            UpdateDelta();
        }

        private void UpdateDelta()
        {
            // The difference here is signed, measure minus reference, and is written through the
            // Delta property rather than to the field directly.
            var newDelta = _measureAccessor.GetReadingValue().Value - _referenceAccessor.GetReadingValue().Value;

            Delta.Value = newDelta;
        }
    }
}
