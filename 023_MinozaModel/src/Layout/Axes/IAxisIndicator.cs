/*
 * Exposes a marker on an axis as an observable position and a color.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Axes
{
    public interface IAxisIndicator
    {
        INumericProperty<double> Position { get; }
        Color Color { get; }
    }
}
