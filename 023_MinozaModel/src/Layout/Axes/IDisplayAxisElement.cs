/*
 * Describes one element stacked along a display axis, placed by DockOrder, which may carry a
 * ruler, a zoom bar or a palette bar, each with a matching Has flag, plus indicators.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Axes
{
    public interface IDisplayAxisElement
    {
        int DockOrder { get; }
        IValueProperty<bool> IsActive { get; }

        bool HasRuler { get; }
        IRuler Ruler { get; }

        bool HasZoomBar { get; }
        IAxisZoom ZoomBar { get; }

        bool HasPaletteBar { get; }
        IPaletteBar PaletteBar { get; }

        bool ShowGateIndicators { get; set; }

        IObservableReadOnlyList<IAxisIndicator> Indicators { get; }
    }
}
