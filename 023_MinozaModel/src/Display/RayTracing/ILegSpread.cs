using FoundationCLI.Geometry3D;

namespace Minoza.Model.Display.RayTracing
{
    /// <summary>
    /// Spread of one leg: its center, negative and positive segments, and a contour.
    /// </summary>
    public interface ILegSpread
    {
        LineSegment CenterSpread { get; }
        LineSegment NegativeSpread { get; }
        LineSegment PositiveSpread { get; }
        IContour Contour { get; }
    }
}
