using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.RayTracing
{
  /// <summary>
  /// Helpers that walk a chain of beam legs to find a point at a given travelled distance.
  /// </summary>
  public static class VolumetryUtils
  {
    /// <summary>
    /// Calculates an ultrasound point position on a liste of segments from a ultrasound position and an angle.
    /// </summary>
    /// <param name="legs">Contains the list of segments to update.</param>
    /// <param name="distance">Determines the offset to the point, starting from the

    /// first position of the list. Unit is in meter.</param>
    /// <param name="legQuantity">Contains the quantity of legs to parse to find the point.</param>
    /// <param name="position">[OUT] Contains the position.</param>
    /// <returns>TRUE if the position has been found, FALSE otherwise.</returns>
    public static bool TryGetPointOnSegmentsAtDistance(IEnumerable<IAScanLeg> legs, double distance, int legQuantity, out VolumePosition position)
    {
      double totalLength = 0;
      var quantity = 0;

      if (distance < 0)
      {
        position = new VolumePosition();
        return false;
      }

      if (legs == null)
      {
        position = new VolumePosition();
        return false;
      }

      // Legs are summed in enumeration order, so the order of the list sets which point is found.
      foreach (var leg in legs)
      {
        quantity++;

        // Only the first legQuantity legs count; with zero or a negative value no leg is checked
        // and the result is false.
        if (quantity > legQuantity)
        {
          break;
        }

        var start = leg.Start;
        var end = leg.End;

        var deltaScan = end.Scan - start.Scan;
        var deltaIndex = end.Index - start.Index;
        var deltaDepth = end.Depth - start.Depth;

        var legLength = Math.Sqrt(deltaScan * deltaScan + deltaIndex * deltaIndex + deltaDepth * deltaDepth);

        totalLength += legLength;

        // The first leg whose running total reaches the distance holds the point, so a distance of
        // exactly 0 gives the start of the first leg.
        if (totalLength >= distance)
        {
          // Calcul pour avoir la distance manquante
          var restLength = distance - (totalLength - legLength);

          // A zero-length leg that reaches the distance here divides 0 by 0 below, giving NaN
          // coordinates.
          position = GetPointOnSegmentAtDistance(start.Scan, start.Index, start.Depth, deltaScan, deltaIndex, deltaDepth, legLength, restLength);
          return true;
        }
      }

      // Reached when the distance is longer than all counted legs; the position is then a default
      // value.
      position = new VolumePosition();
      return false;
    }

    /// <summary>
    /// Linear interpolation: with a leg length of 4 and a distance of 1, the point lies a quarter
    /// of the way from the start.
    /// </summary>
    private static VolumePosition GetPointOnSegmentAtDistance(double scanStart, double indexStart, double depthStart, double lengthScan, double lengthIndex, double lengthDepth, double legLength, double distance)
    {
      var scale = distance / legLength;

      var finalScan = scale * lengthScan + scanStart;
      var finalIndex = scale * lengthIndex + indexStart;
      var finalDepth = scale * lengthDepth + depthStart;

      return new VolumePosition { Index = (float)finalIndex, Scan = (float)finalScan, Depth = (float)finalDepth };
    }
  }
}
