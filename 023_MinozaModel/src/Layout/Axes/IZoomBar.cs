/*
 * Declares zoom and pan factors as numeric properties plus a boolean zoomable flag.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Axes
{
    public interface IZoomBar
    {
        INumericProperty<double> ZoomFactor { get; }
        INumericProperty<double> PanFactor { get; }
        IValueProperty<bool> IsZoomable { get; }
    }
}
