/*
 * Describes a ruler drawn along an axis: its observable start, range and end, the zoomed window as
 * start and end ratios with zoom and pan factors, tick visibility, and line and text colors.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Layout.Axes
{
    public interface IRuler
    {
        INumericProperty<Double> Start { get; }
        INumericProperty<Double> Range { get; }
        INumericProperty<Double> End { get; }
        INumericProperty<Double> ZoomedStartRatio { get; }
        INumericProperty<Double> ZoomedEndRatio { get; }
        INumericProperty<Double> ZoomFactor { get; }
        INumericProperty<Double> PanFactor { get; }
        IValueProperty<Boolean> ShowTicks { get; }
        IValueProperty<BaseUtil.Net.Value.Presentation.Color> Color { get; }
        IValueProperty<BaseUtil.Net.Value.Presentation.Color> TextColor { get; }
    }
}
