/*
 * Presents an axis as three numeric properties, start, end and range. Each is built from the
 * matching bounded value of a source bounded-value axis and can be tied to an observable target
 * unit. Constructors that take a plain axis create and own a BoundedValueAxis, which applies the
 * offset and translation; constructors that take a bounded-value axis use it as given. The class
 * forwards the source axis's Changed event, and the unit's ValueChanged when a target unit is set,
 * as its own Changed event. Dispose removes those handlers and disposes the owned source axis and
 * the three properties.
 */
using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.Generic
{
    internal sealed class NumericPropertyAxis : INumericPropertyAxis, IDisposable
    {
        private readonly IBoundedValueAxis _sourceAxis;
        /// <summary>
        /// Set only by the constructors that create the source axis, so Dispose disposes the source
        /// only when this object owns it; null otherwise.
        /// </summary>
        private readonly BoundedValueAxis _disposableSourceAxis;
        /// <summary>
        /// Null when no target unit is given; in that case no unit is set on the properties and no
        /// unit event is subscribed.
        /// </summary>
        private readonly IObservableValue<UnitType> _changeableTargetUnit;
        private readonly NumericProperty<double> _start;
        private readonly NumericProperty<double> _end;
        private readonly NumericProperty<double> _range;

        public event Action<object> Changed;
        public INumericProperty<double> Start => _start;
        public INumericProperty<double> End => _end;
        public INumericProperty<double> Range => _range;

        public NumericPropertyAxis(IReadOnlyAxis sourceAxis, IObservableValue<double> offset = null)
        {
            // This overload passes no translation offset, so the created axis is only widened by
            // the offset.
            _disposableSourceAxis = new BoundedValueAxis(sourceAxis, offset);
            _sourceAxis = _disposableSourceAxis;
            InitializeProperties(out _start, out _end, out _range);
            Subscribe();
        }

        public NumericPropertyAxis(IReadOnlyAxis sourceAxis, IObservableValue<UnitType> changeableTargetUnit, IObservableValue<double> offset = null,
            IObservableValue<double> translationOffset = null)
        {
            _disposableSourceAxis = new BoundedValueAxis(sourceAxis, offset, translationOffset);
            _sourceAxis = _disposableSourceAxis;
            _changeableTargetUnit = changeableTargetUnit;
            InitializeProperties(out _start, out _end, out _range);
            Subscribe();
        }

        public NumericPropertyAxis(IBoundedValueAxis sourceAxis)
        {
            // The given axis stays owned by the caller and is not disposed here.
            _sourceAxis = sourceAxis;
            InitializeProperties(out _start, out _end, out _range);
            Subscribe();
        }

        public NumericPropertyAxis(IBoundedValueAxis sourceAxis, IObservableValue<UnitType> changeableTargetUnit)
        {
            _sourceAxis = sourceAxis;
            _changeableTargetUnit = changeableTargetUnit;
            InitializeProperties(out _start, out _end, out _range);
            Subscribe();
        }

        public void Dispose()
        {
            // Handlers are removed first, so no event reaches this object while its parts are
            // being disposed.
            UnSubscribe();

            _disposableSourceAxis?.Dispose();
            _start.Dispose();
            _end.Dispose();
            _range.Dispose();
        }

        private void InitializeProperties(out NumericProperty<double> start, out NumericProperty<double> end,
                                          out NumericProperty<double> range)
        {
            var builder = GetBuilder();
            start = CreateStart(builder);
            end = CreateEnd(builder);
            range = CreateRange(builder);
        }

        private NumericProperty<double> CreateStart(NumericPropertyBuilder<double> builder)
        {
            return Create(builder, _sourceAxis.Start, nameof(Start));
        }

        private NumericProperty<double> CreateEnd(NumericPropertyBuilder<double> builder)
        {
            return Create(builder, _sourceAxis.End, nameof(End));
        }

        private NumericProperty<double> CreateRange(NumericPropertyBuilder<double> builder)
        {
            return Create(builder, _sourceAxis.Range, nameof(Range));
        }

        private NumericProperty<double> Create(NumericPropertyBuilder<double> builder, IBoundedValue<double> source, string debugName)
        {
            // The shared builder is reset before each property, so the source and unit of one
            // property do not carry into the next.
            builder.Reset()
                .SetSourceValue(source);

            if (_changeableTargetUnit != null)
            {
                builder.SetUnit(_changeableTargetUnit);
            }

            return builder.BuildResult(debugName);
        }

        private void Subscribe()
        {
            _sourceAxis.Changed += OnSourceAxisOnChanged;

            // Subscribe and UnSubscribe test the same field, so the unit handler is removed
            // exactly when it was added.
            if (_changeableTargetUnit == null)
            {
                return;
            }

            _changeableTargetUnit.ValueChanged += OnChangeableTargetUnitOnValueChanged;
        }

        private void UnSubscribe()
        {
            _sourceAxis.Changed -= OnSourceAxisOnChanged;

            if (_changeableTargetUnit == null)
            {
                return;
            }

            _changeableTargetUnit.ValueChanged -= OnChangeableTargetUnitOnValueChanged;
        }

        private void OnChangeableTargetUnitOnValueChanged(object sender, EventArgs e)
        {
            RaiseChangedEvent();
        }

        private void OnSourceAxisOnChanged(object obj)
        {
            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke(this);
        }

        private static NumericPropertyBuilder<double> GetBuilder()
        {
            return PropertyBuilderPool.Instance
                .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
        }
    }
}
