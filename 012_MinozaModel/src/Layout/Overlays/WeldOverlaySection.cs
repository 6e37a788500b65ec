/*
 * Pairs the left and right segment lists of one weld overlay section, as listed in
 * WeldOverlay.Sections; both lists are stored as given.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Layout.Overlays
{
    internal class WeldOverlaySection : IWeldOverlaySection
    {
        public WeldOverlaySection(IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            LeftSegments = leftSegments;
            RightSegments = rightSegments;
        }

        public IReadOnlyList<ISegment> LeftSegments { get; }
        public IReadOnlyList<ISegment> RightSegments { get; }
    }
}
