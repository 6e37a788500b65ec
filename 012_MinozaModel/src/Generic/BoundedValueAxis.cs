/*
 * Wraps a read-only axis and exposes its start, end and range as read-only bounded values. The
 * axis is widened evenly on both sides by an optional offset and shifted by an optional
 * translation. Each value is built once from a pooled builder around a getter, so every read takes
 * the source axis and the two cached offset fields as they are at that moment. Source-axis and
 * offset notifications refresh the cached fields where needed, then call RaiseEvents, which fires
 * Changed and makes all three values re-notify. Dispose removes the subscriptions made in the
 * constructor before it disposes the values.
 */
using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.Generic
{
    internal sealed class BoundedValueAxis : IBoundedValueAxis
    {
        private readonly IReadOnlyAxis _sourceAxis;
        private readonly BoundedValue<double> _start;
        private readonly BoundedValue<double> _end;
        private readonly BoundedValue<double> _range;
        private readonly IObservableValue<double> _offsetBoundedValue;
        private readonly IObservableValue<double> _translationOffsetBoundedValue;

        /// <summary>
        /// Half of the offset value, applied once to each side so the whole offset is added to the
        /// range; zero when no offset source is given.
        /// </summary>
        private double _offset;
        private double _translationOffset;

        public event Action<object> Changed;
        public IBoundedValue<double> Start => _start;
        public IBoundedValue<double> End => _end;
        public IBoundedValue<double> Range => _range;

        public BoundedValueAxis(IReadOnlyAxis sourceAxis, IObservableValue<double> offset = null, IObservableValue<double> translationOffset = null)
        {
            _sourceAxis = sourceAxis;
           
            // One pooled builder is shared by the three Create calls, and each call resets it
            // first, so no setting carries over from one value to the next.
            var builder = GetBuilder();
            _start = CreateStart(builder);
            _end = CreateEnd(builder);
            _range = CreateRange(builder);
            _offsetBoundedValue = offset;
            _translationOffsetBoundedValue = translationOffset;
            // Example: a source axis of 0..100, offset 10 and translation 5 give _offset 5, Start
            // 0, End 110 and Range 110.
            _offset = _offsetBoundedValue?.Value / 2 ?? 0d;
            _translationOffset = _translationOffsetBoundedValue?.Value ?? 0d;
            Subscribe();
        }

        public void Dispose()
        {
            Unsubscribe();

            _start.Dispose();
            _end.Dispose();
            _range.Dispose();
        }

        private BoundedValue<double> CreateStart(BoundedValueBuilder<double> builder)
        {
            return Create(builder, GetStart, nameof(Start));
        }

        private double GetStart()
        {
            return _sourceAxis.Start - _offset + _translationOffset;
        }

        private BoundedValue<double> CreateEnd(BoundedValueBuilder<double> builder)
        {
            return Create(builder, GetEnd, nameof(End));
        }

        private double GetEnd()
        {
            return _sourceAxis.End + _offset + _translationOffset;
        }

        private BoundedValue<double> CreateRange(BoundedValueBuilder<double> builder)
        {
            return Create(builder, GetRange, nameof(Range));
        }

        private double GetRange()
        {
            // The translation moves both ends by the same amount, so it cancels out of the range;
            // only the doubled half-offset widens it, which keeps Range equal to End minus Start.
            return _sourceAxis.Range + _offset * 2.0;
        }

        private BoundedValue<double> Create(BoundedValueBuilder<double> builder, Func<double> getter, string debugName)
        {
            // The boundary is delegated to double.MinValue and double.MaxValue, so it sets no
            // practical limit on the computed values, and each value is marked read-only with its
            // value taken from the getter.
            return builder.Reset()
                .SetValue(getter)
                .SetUnitType(_sourceAxis.Unit)
                .SetUnlimitedResolution()
                .SetDelegatedBoundary(GetUnlimitedMinimum, GetUnlimitedMaximum)
                .SetReadOnly(true)
                .BuildResult(debugName);
        }

        private static double GetUnlimitedMinimum()
        {
            return double.MinValue;
        }

        private static double GetUnlimitedMaximum()
        {
            return double.MaxValue;
        }

        private void Subscribe()
        {
            _sourceAxis.Changed += OnSourceAxisOnChanged;
            
            if (_offsetBoundedValue != null)
            {
                _offsetBoundedValue.ValueChanged += OnOffsetBoundedValueValueChanged;
            }

            if (_translationOffsetBoundedValue != null)
            {
                _translationOffsetBoundedValue.ValueChanged += OnTranslationOffsetBoundedValueChanged;
            }
        }

        private void Unsubscribe()
        {
            if (_offsetBoundedValue != null)
            {
                _offsetBoundedValue.ValueChanged -= OnOffsetBoundedValueValueChanged;
            }

            if (_translationOffsetBoundedValue != null)
            {
                _translationOffsetBoundedValue.ValueChanged -= OnTranslationOffsetBoundedValueChanged;
            }

            _sourceAxis.Changed -= OnSourceAxisOnChanged;
        }

        private void OnSourceAxisOnChanged(object obj)
        {
            // No cached field depends on the source axis because the getters read it directly, so
            // only the notifications are needed here.
            RaiseEvents();
        }

        private void OnOffsetBoundedValueValueChanged(object sender, EventArgs e)
        {
            // The cache is refreshed before RaiseEvents, so listeners that read Start, End or
            // Range see the new offset.
            _offset = _offsetBoundedValue.Value / 2;
            RaiseEvents();
        }

        private void OnTranslationOffsetBoundedValueChanged(object sender, EventArgs e)
        {
            _translationOffset = _translationOffsetBoundedValue.Value;
            RaiseEvents();
        }

        private void RaiseEvents()
        {
            // Changed fires before the per-value notifications.
            Changed?.Invoke(this);

            _start.NotifyValuePropertyChanged();
            _end.NotifyValuePropertyChanged();
            _range.NotifyValuePropertyChanged();
        }

        private static BoundedValueBuilder<double> GetBuilder()
        {
            return ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
        }
    }
}
