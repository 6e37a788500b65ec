/*
 * Describes a set of 3D segments, each an ordered list of volume positions, with a color, render
 * order, visibility flag and Changed event.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace Minoza.Model.Layout.Controls
{
    public interface IThreeDimensionalSegment
    {
        event Action Changed;

        Color Color { get; }
        int RenderOrder { get; }
        bool IsVisible { get; }

        IReadOnlyList<IReadOnlyList<VolumePosition>> SegmentPositions { get; }
    }
}
