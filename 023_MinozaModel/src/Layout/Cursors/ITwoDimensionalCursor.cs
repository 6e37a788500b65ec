/*
 * Joins cursor interaction with an X and a Y axis, segments keyed by integer in an observable
 * dictionary, a color, and observable selection, visibility and label properties.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Layout.Cursors
{
    public interface ITwoDimensionalCursor : ITwoDimensionalCursorInteraction, IControlInteraction
    {
        IAxis XAxis { get; }
        IAxis YAxis { get; }
        IObservableReadOnlyDictionary<int, TwoDimensionalSegment> Segments { get; }

        Color Color { get; }
        /// <summary>
        /// Separate from the plain IsSelected inherited from IControlInteraction.
        /// </summary>
        IValueProperty<bool> IsSelectedProperty { get; }
        IValueProperty<bool> IsVisible { get; }
        IValueProperty<string> LabelText { get; }
        IValueProperty<bool> IsLabelVisible { get; }
    }
}
