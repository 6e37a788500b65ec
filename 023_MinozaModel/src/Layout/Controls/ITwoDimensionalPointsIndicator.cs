/*
 * Exposes a set of colored two-dimensional points with a visibility flag and a Changed event.
 */
using BaseUtil.Net.Value.Presentation;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Controls
{
    public interface ITwoDimensionalPointsIndicator
    {
        event Action Changed;

        Boolean IsVisible { get; }
        Color Color { get; }
        IReadOnlyList<TwoDimensionalPoint> PointPositions { get; }
    }
}
