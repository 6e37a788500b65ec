/*
 * Models one straight reference line placed along an axis. It holds the line's numeric position,
 * whether the line and its label are shown, and the label text. Each of these is a property built
 * around an observable source value, using builders taken from shared pools. The constructor
 * creates all four properties. Dispose releases all four, and callers see them only through
 * read-only interfaces.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class GainReferenceOverlay : ILineIndicator, IDisposable
    {
        private readonly NumericProperty<double> _value;
        private readonly ValueProperty<bool> _isVisible;
        private readonly ValueProperty<bool> _isLabelVisible;
        private readonly ValueProperty<string> _labelText;

        public IAxis ReferenceAxis { get; }
        public Orientation LineOrientation { get; }
        public LabelPosition LabelPosition { get; }
        
        public IValueProperty<string> LabelText => _labelText;
        public INumericProperty<double> Value => _value;
        public IValueProperty<bool> IsVisible => _isVisible;
        public IValueProperty<bool> IsLabelVisible => _isLabelVisible;


        public GainReferenceOverlay(IAxis referenceAxis, Orientation lineOrientation, double value, LabelPosition labelPosition,string labelText)
        {
            ReferenceAxis = referenceAxis;
            LineOrientation = lineOrientation;
            LabelPosition = labelPosition;

            var propertyBuilderPool = PropertyBuilderPool.Instance;
            var valueBuilderPool = ValueBuilderPool.Instance;
            // Every builder below gets this callback, so log messages from each property and
            // source value go to DiagnosticSingleton.HandlePropertyLogging.
            var logFilter = new Action<string>(DiagnosticSingleton.HandlePropertyLogging);

            // One property builder and one value builder are reset once and then used for both
            // flags. Each chain below sets its value and read-only state itself before
            // BuildResult, so both flags start true and writable.
            var boolPropertyBuilder = propertyBuilderPool.GetValuePropertyBuilderInstance<bool>(logFilter)
                .Reset();
            var boolValueBuilder = valueBuilderPool.GetObservableValueBuilderInstance<bool>(logFilter)
                .Reset();

            _isVisible = boolPropertyBuilder
                .SetSourceValue(boolValueBuilder
                    .SetValue(true)
                    .SetReadOnly(false)
                    .BuildResult("IsVisible_Value")
                )
                .BuildResult("IsVisible_Property");

            _isLabelVisible = boolPropertyBuilder
                .SetSourceValue(boolValueBuilder
                    .SetValue(true)
                    .SetReadOnly(false)
                    .BuildResult("IsLabelVisible_Value")
                )
                .BuildResult("IsLabelVisible_Property");

            // The position is a bounded value in the unit of the reference axis start. Its
            // boundary delegates cover the whole double range, so any finite position is accepted.
            _value = propertyBuilderPool.GetNumericPropertyBuilderInstance<double>(logFilter)
                .Reset()
                .SetSourceValue(valueBuilderPool.GetBoundedValueBuilderInstance<double>(logFilter)
                    .Reset()
                    .SetValue(value)
                    .SetUnitType(ReferenceAxis.Start.Unit)
                    .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                    .BuildResult("Value_Value")
                )
                .BuildResult("Value_Property");

            // The label text starts as the string passed to the constructor.
            _labelText = propertyBuilderPool.GetValuePropertyBuilderInstance<string>(logFilter)
                .Reset()
                .SetSourceValue(valueBuilderPool.GetObservableValueBuilderInstance<string>(logFilter)
                    .Reset()
                    .SetValue(labelText)
                    .BuildResult("Value_Value")
                )
                .BuildResult("Value_Property");
        }

        /// <summary>
        /// Null-conditional calls let Dispose run even if the constructor failed partway and left
        /// some fields unassigned.
        /// </summary>
        public void Dispose()
        {
            _value?.Dispose();
            _isVisible?.Dispose();
            _isLabelVisible?.Dispose();
            _labelText?.Dispose();
        }
    }
}
