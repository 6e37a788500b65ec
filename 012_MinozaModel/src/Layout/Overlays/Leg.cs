/*
 * Line indicator fixed at a value along a reference axis, with a label placed by the caller. Its
 * value, visibility, label visibility and label text are each an observable value wrapped in a
 * property, built through the shared builder pools with the diagnostic logging handler. The value
 * carries the unit of the axis start and is bounded by the full double range. Both visibility
 * flags start true and are writable, and Dispose releases the four properties it created.
 */
namespace Minoza.Model.Layout.Overlays;

using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Axes;

internal sealed class Leg : ILineIndicator
{
    private readonly NumericProperty<double> _value;
    private readonly ValueProperty<bool> _isVisible;
    private readonly ValueProperty<bool> _isLabelVisible;
    private readonly ValueProperty<string> _labelText;

    public Leg(IAxis referenceAxis, Orientation lineOrientation, double value, LabelPosition labelPosition,
        string labelText)
    {
        // Assigned before the value property is built, because that builder reads the unit of this
        // axis's start.
        this.ReferenceAxis = referenceAxis;
        this.LineOrientation = lineOrientation;
        this.LabelPosition = labelPosition;

        this._isVisible = PropertyBuilderPool.Instance
            .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
            .Reset()
            .SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton
                    .HandlePropertyLogging)
                .Reset()
                .SetValue(true)
                .SetReadOnly(false)
                .BuildResult("IsVisible_Value"))
            .BuildResult("IsVisible_Property");

        this._isLabelVisible = PropertyBuilderPool.Instance
            .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
            .Reset()
            .SetSourceValue(ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton
                    .HandlePropertyLogging)
                .Reset()
                .SetValue(true)
                .SetReadOnly(false)
                .BuildResult("IsLabelVisible_Value"))
            .BuildResult("IsLabelVisible_Property");

        this._value = PropertyBuilderPool.Instance
            .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
            .Reset()
            .SetSourceValue(ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue(value)
                .SetUnitType(this.ReferenceAxis.Start.Unit)
                .SetDelegatedBoundary(() => double.MinValue, () => double.MaxValue)
                .BuildResult("Value_Value"))
            .BuildResult("Value_Property");

        this._labelText = PropertyBuilderPool.Instance
            .GetValuePropertyBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
            .Reset()
            .SetSourceValue(ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue(labelText)
                .BuildResult("Value_Value"))
            .BuildResult("Value_Property");
    }

    public IAxis ReferenceAxis { get; }
    
    public Orientation LineOrientation { get; }

    public LabelPosition LabelPosition { get; }

    public IValueProperty<string> LabelText => this._labelText;

    public INumericProperty<double> Value => this._value;
    
    public IValueProperty<bool> IsVisible => this._isVisible;

    public IValueProperty<bool> IsLabelVisible => this._isLabelVisible;

    /// <summary>
    /// Releases only the properties built in the constructor; the reference axis is not disposed
    /// here.
    /// </summary>
    public void Dispose()
    {
        this._value?.Dispose();
        this._isVisible?.Dispose();
        this._isLabelVisible?.Dispose();
        this._labelText?.Dispose();
    }
}
