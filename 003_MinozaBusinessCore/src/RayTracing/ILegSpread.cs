/*
 * Spread of one beam leg: center, negative and positive line segments plus a contour.
 */
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.RayTracing
{
    public interface ILegSpread
    {
        LineSegment CenterSpread { get; }
        LineSegment NegativeSpread { get; }
        LineSegment PositiveSpread { get; }
        IContour Contour { get; }
    }
}
