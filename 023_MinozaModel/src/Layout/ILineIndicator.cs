using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A line drawn across a view at a position of its reference axis, with a label.
    /// </summary>
    public interface ILineIndicator
    {
        Orientation LineOrientation { get; }

        LabelPosition LabelPosition { get; }

        INumericProperty<double> Value { get; }

        IValueProperty<string> LabelText { get; }

        IValueProperty<bool> IsVisible { get; }

        IValueProperty<bool> IsLabelVisible { get; }
    }
}
