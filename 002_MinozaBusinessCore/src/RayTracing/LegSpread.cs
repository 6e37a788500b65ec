/*
 * Describes one leg of a beam. The center line is assigned directly, while the negative and
 * positive edges and the contour are set together through SetContour. Dispose releases the three
 * segments but not the contour.
 */
using System;

using BaseUtil.Net.Extensions;

using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.RayTracing
{
  internal sealed class LegSpread : ILegSpread, IDisposable
  {
    public LineSegment CenterSpread { get; set; }

    public LineSegment NegativeSpread { get; private set; }

    public LineSegment PositiveSpread { get; private set; }

    public IContour Contour { get; private set; }

    /// <summary>
    /// Checks every argument before assigning any, so a null argument leaves the earlier edges and
    /// contour in place.
    /// </summary>
    public void SetContour(LineSegment negativeSegment, LineSegment positiveSegment, IContour contour)
    {
      negativeSegment.ThrowIfNull(nameof(negativeSegment));
      positiveSegment.ThrowIfNull(nameof(positiveSegment));
      contour.ThrowIfNull(nameof(contour));

      NegativeSpread = negativeSegment;
      PositiveSpread = positiveSegment;
      Contour = contour;
    }

    public void Dispose()
    {
      CenterSpread?.Dispose();
      NegativeSpread?.Dispose();
      PositiveSpread?.Dispose();
    }
  }
}
