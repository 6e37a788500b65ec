/*
 * Splits a weld overlay section into left and right lists of segments.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Layout
{
    public interface IWeldOverlaySection
    {
        IReadOnlyList<ISegment> LeftSegments { get; }
        IReadOnlyList<ISegment> RightSegments { get; }
    }
}
