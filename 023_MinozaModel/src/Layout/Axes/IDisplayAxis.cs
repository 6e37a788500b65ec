/*
 * Describes an on-screen axis bound to a reference data axis, with a docking side, orientation,
 * direction, zoom and an observable list of elements drawn along it.
 */
using BaseUtil.Net.Collections;
using System;

namespace Minoza.Model.Layout.Axes
{
    public interface IDisplayAxis
    {
        event Action DirectionChanged;

        IAxis ReferenceAxis { get; }
        DockPosition DockPosition { get; set; }
        Orientation Orientation { get; set; }
        Direction Direction { get; set; }
        IAxisZoom Zoom { get; }
        IObservableReadOnlyList<IDisplayAxisElement> Elements { get; }
    }
}
