/*
 * Defines zoom and pan state for one axis as factors and percentages, with the visible start, end
 * and center, a lockable flag, and events for changes to zoomability and zoom factor.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Layout.Axes
{
    public interface IAxisZoom
    {
        event Action IsZoomableChanged;
        event Action ZoomFactorChanged;

        IValueProperty<Boolean> IsLockable { get; }
        Boolean IsZoomable { get; set; }
        double ZoomFactor { get; set; }
        double ZoomedInPercent { get; set; }
        INumericProperty<double> PanFactor { get; }
        INumericProperty<double> PanPercent { get; }
        INumericProperty<double> ZoomStart { get; }
        INumericProperty<double> ZoomEnd { get; }
        INumericProperty<double> ZoomCenter { get; }

        /// <summary>
        /// Takes both the zoom factor and the pan factor in one call.
        /// </summary>
        void SetZoomPan(double zoomFactor, double panFactor);

        void Reset();
    }
}
