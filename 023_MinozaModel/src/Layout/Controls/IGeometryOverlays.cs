/*
 * Exposes a list of two-dimensional polygons with fill and outline colors, a fill flag and a
 * Changed event.
 */
using BaseUtil.Net.Value.Presentation;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Controls
{
    public interface IGeometryOverlays
    {
        event Action Changed;

        Color FillColor { get; }
        Color OutlineColor { get; }
        Boolean IsFilled { get; }
        IReadOnlyList<TwoDimensionalPolygon> Polygons { get; }
    }
}
