/*
 * Line indicator whose position is a numeric property supplied by the caller; it creates and owns
 * only the label text and the two visibility properties. The label always sits on the same side as
 * the reference axis ruler. Dispose releases the owned properties and leaves Value to whoever
 * supplied it.
 */
namespace Minoza.Model.Layout.Overlays;

using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Axes;

internal sealed class PositionIndicator : ILineIndicator
{
    private readonly ValueProperty<string> _labelText;
    private readonly ValueProperty<bool> _isVisible;
    private readonly ValueProperty<bool> _isLabelVisible;

    public PositionIndicator(IAxis referenceAxis, Orientation lineOrientation, INumericProperty<double> value,
        string labelText = "", bool isVisible = true)
    {
        this.ReferenceAxis = referenceAxis;
        this.LineOrientation = lineOrientation;
        this.Value = value;
        this._labelText = CreateLabelTextProperty(labelText);
        this._isVisible = CreateVisibilityProperty(isVisible, nameof(this.IsVisible));
        // Label visibility starts from the same isVisible argument as the line itself; there is no
        // separate parameter for it.
        this._isLabelVisible = CreateVisibilityProperty(isVisible, nameof(this.IsLabelVisible));
    }

    public IAxis ReferenceAxis { get; }

    public Orientation LineOrientation { get; }

    public LabelPosition LabelPosition => LabelPosition.SameSideAsReferenceAxisRuler;

    /// <summary>
    /// Settable, and replacing it does not dispose the previous property.
    /// </summary>
    public INumericProperty<double> Value { get; set; }

    public IValueProperty<string> LabelText => this._labelText;

    public IValueProperty<bool> IsVisible => this._isVisible;

    public IValueProperty<bool> IsLabelVisible => this._isLabelVisible;

    public void Dispose()
    {
        this._labelText.Dispose();
        this._isVisible.Dispose();
        this._isLabelVisible.Dispose();
    }

    /// <summary>
    /// The property name prefixes both built names, e.g. IsVisible gives IsVisible_Value and
    /// IsVisible_Property.
    /// </summary>
    private static ValueProperty<bool> CreateVisibilityProperty(bool isVisible, string propertyName)
    {
        var value = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
            .SetValue(isVisible)
            .SetReadOnly(false)
            .BuildResult($"{propertyName}_Value");

        return PropertyBuilderPool.Instance
            .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
            .SetSourceValue(value)
            .BuildResult($"{propertyName}_Property");
    }

    private static ValueProperty<string> CreateLabelTextProperty(string labelText)
    {
        var value = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<string>()
            .SetValue(labelText)
            .BuildResult("LabelText_Value");

        return PropertyBuilderPool.Instance
            .GetValuePropertyBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
            .SetSourceValue(value)
            .BuildResult("LabelText_Property");
    }
}
