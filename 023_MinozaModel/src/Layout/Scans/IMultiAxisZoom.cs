/*
 * Groups horizontal and vertical zoom and pan factors with per-axis zoomability and direction, and
 * a switch for zooming mode.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Scans
{
    public interface IMultiAxisZoom
    {
        IValueProperty<bool> IsZoomingModeEnabled { get; }

        INumericProperty<double> HorizontalZoomFactor { get; }
        INumericProperty<double> HorizontalPanFactor { get; }
        IValueProperty<bool> IsHorizontalAxisZoomable { get; }
        IValueProperty<Direction> HorizontalAxisDirection { get; }

        INumericProperty<double> VerticalZoomFactor { get; }
        INumericProperty<double> VerticalPanFactor { get; }
        IValueProperty<bool> IsVerticalAxisZoomable { get; }
        IValueProperty<Direction> VerticalAxisDirection { get; }

        /// <summary>
        /// Takes all four factors in one call, in the order horizontal zoom, horizontal pan,
        /// vertical zoom, vertical pan.
        /// </summary>
        void SetAll(double horizontalZoomFactor, double horizontalPanFactor, double verticalZoomFactor, double verticalPanFactor);

        void ResetAll();
    }
}
