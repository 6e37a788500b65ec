/*
 * Describes a polyline through two-dimensional points with thickness, color and a hollow look,
 * optional point markers, and an active point given by index with its own color and size.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Overlays;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Controls
{
    public interface IUpdatablePolyline
    {
        event Action Changed;
        Boolean HollowAppearance { get; }
        Boolean DisplayPoints { get; }
        int Thickness { get; }
        Color Color { get; }
        Color PointColor { get; }
        Color ActivePointColor { get; }
        int PointSize { get; }
        int ActivePointSize { get; }
        int ActivePointIndex { get; }

        IReadOnlyList<TwoDimensionalPoint> Points { get; }
    }
}
