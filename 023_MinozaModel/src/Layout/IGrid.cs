/*
 * Exposes the grid's visibility and colour as observable properties, plus one AxisGridDefinition
 * for each screen direction.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The grid drawn over a view.
    /// </summary>
    public interface IGrid
    {
        IValueProperty<bool> IsVisible { get; }

        IValueProperty<AscanGridColorType> Color { get; }

        /// <summary>
        /// Each definition names its own axis through AxisReference and carries the span, cell
        /// count and line styles along it.
        /// </summary>
        AxisGridDefinition HorizontalAxisDefinition { get; }

        AxisGridDefinition VerticalAxisDefinition { get; }
    }
}
