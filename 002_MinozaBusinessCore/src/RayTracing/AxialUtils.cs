using System;

using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.RayTracing
{
  /// <summary>
  /// Circle geometry for a cylindrical part, with the origin on the outer surface at the top and Y
  /// growing with depth.
  /// </summary>
  public static class AxialUtils
  {
    public static double GetCircumference(double radius)
    {
      return 2 * Math.PI * radius;
    }

    public static double GetArcLengthFromAngleInDegrees(double radius, double angleInDegrees)
    {
      var circumference = GetCircumference(radius);
      // Example: on a radius of 1, 90 degrees gives an arc of pi/2.
      return angleInDegrees / 360 * circumference;
    }

    public static double GetArcLengthFromAngleInRadians(double radius, double angleInRadians)
    {
      var circumference = GetCircumference(radius);
      return angleInRadians / (2 * Math.PI) * circumference;
    }

    /// <summary>
    /// Get the depth of point position in cartesian coordinates from the center coordinates and radius.
    /// </summary>
    /// <param name="positionX">Position X of the point.</param>
    /// <param name="positionY">Position Y of the point.</param>
    /// <param name="centerX">Position X of the center.</param>
    /// <param name="centerY">Position y of the center.</param>
    /// <param name="radius">Radius of the center.</param>
    /// <returns>The depth of point position.</returns>
    public static double GetDepthAtPosition(double positionX, double positionY, double centerX, double centerY, double radius)
    {
      var deltaX = positionX - centerX;
      var deltaY = positionY - centerY;

      var distanceFromCenter = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

      // The result is positive inside the circle and negative outside it.
      return radius - distanceFromCenter;
    }

    /// <summary>
    /// Get the angle of point position in cartesian coordinates from the center coordinates.
    /// </summary>
    /// <param name="positionX">Position X.</param>
    /// <param name="positionY">Position Y.</param>
    /// <param name="centerX">Center x position.</param>
    /// <param name="centerY">Center y position.</param>
    /// <returns>The radian angle of point position.</returns>
    public static double GetAngleInRadiansAtPosition(double positionX, double positionY, double centerX, double centerY)
    {
      var deltaX = positionX - centerX;
      var deltaY = positionY - centerY;

      return Math.Atan2(deltaY, deltaX);
    }

    /// <summary>
    /// Convert absolute PCS measurement to surface PCS measurement.
    /// </summary>
    /// <remarks>
    /// Returns 0 if radius is 0, as there is no valid conversion in this case.
    /// </remarks>
    /// <param name="radius">Radius of the cylindrical part.</param>
    /// <param name="pcs">Absolute conventional probe center separation.</param>
    /// <returns>The surface PCS on the cylindrical part.</returns>
    public static double AbsolutePcsToSurfacePcs(double radius, double pcs)
    {
      // A zero radius returns 0 rather than dividing by zero.
      if (radius == 0)
      {
        return 0;
      }

      var pcsHalf = pcs / 2;

      // When half the spacing is larger than the radius, Asin gets a value above 1 and the result
      // is NaN.
      var sinHalfAngle = pcsHalf / radius;
      var surfaceHalfAngle = Math.Asin(sinHalfAngle);

      var circumference = GetCircumference(radius);

      // This works out to 2 * radius * asin(pcs / (2 * radius)). Example: radius 1 and pcs 1 give
      // about 1.047, which is slightly longer than the chord.
      return surfaceHalfAngle / (2 * Math.PI) * circumference * 2;
    }

    /// <summary>
    /// Converts an arc length into a central angle in radians, which equals surfaceLength / radius.
    /// </summary>
    private static double GetAngleInRadians(double radius, double surfaceLength)
    {
      var circumference = GetCircumference(radius);

      var surfacePosition = surfaceLength / circumference;
      var anglePosition = surfacePosition * 2 * Math.PI;

      return anglePosition;
    }

    public static double GetAngleInDegrees(double radius, double surfaceLength)
    {
      var circumference = GetCircumference(radius);

      var surfacePosition = surfaceLength / circumference;
      var anglePosition = surfacePosition * 360;

      return anglePosition;
    }

    /// <summary>
    /// Example: radius 1 and an offset of pi/2 give about (1, 1), the point a quarter turn round
    /// from the top.
    /// </summary>
    public static (double PositionX, double PositionY) GetSurfacePosition(double radius, double surfaceOffset)
    {
      if (radius == 0)
      {
        return (0, 0);
      }

      var anglePositionRadians = GetAngleInRadians(radius, surfaceOffset);

      // positionY from centerX of the radius
      var positionY = radius * Math.Cos(anglePositionRadians);

      // Calcul du positionX
      var positionX = radius * Math.Sin(anglePositionRadians);

      // Conversion pour avoir le positionY depuis l'origine
      var positionYFromOrigin = radius - positionY;

      return (positionX, positionYFromOrigin);
    }

    public static (double PositionX, double PositionY) GetPositionAtDepth(double outerRadius, double depth, double outerRadiusSurfaceOffset)
    {
      // A depth beyond the radius returns the origin as a sentinel value.
      if (depth > outerRadius)
      {
        return (0, 0);
      }

      var offsetRadius = outerRadius - depth;
      // The arc offset is scaled so the point keeps the same central angle on the inner circle.
      var offsetRadiusSurfaceOffset = outerRadiusSurfaceOffset * offsetRadius / outerRadius;
      var (positionX, positionY) = GetSurfacePosition(offsetRadius, offsetRadiusSurfaceOffset);

      // The inner circle's top is at the given depth, so its Y value is shifted down by that
      // depth.
      return (positionX, positionY + depth);
    }

    public static (double PositionX, double PositionY) GetIntersectionWithCenterLine(double radius, double refractedAngleInDegrees, double surfaceOffsetEmission, double surfaceOffsetCenter)
    {
      if (radius == 0)
      {
        return (0, 0);
      }

      var refractedAngleInRadians = AngleConversion.ConvertDegreesToRadians(refractedAngleInDegrees);

      var anglePositionCenter = GetAngleInRadians(radius, surfaceOffsetCenter);
      // The emission angle is measured relative to the centreline angle.
      var anglePositionEmission = GetAngleInRadians(radius, surfaceOffsetEmission - surfaceOffsetCenter);

      var angleBetweenCenterLineAndRefracted = Math.Abs(refractedAngleInRadians);

      // Third angle of the triangle formed by the circle centre, the emission point and the
      // intersection.
      var angleBeetweenEmissionLineAndRefracted = Math.PI - angleBetweenCenterLineAndRefracted - Math.Abs(anglePositionEmission);
      // Law of sines: this gives the intersection's distance from the circle centre. It is
      // infinite when that angle's sine is 0.
      var distanceRadiusToRefractedIntersection = Math.Sin(angleBetweenCenterLineAndRefracted) * radius / Math.Sin(angleBeetweenEmissionLineAndRefracted);

      var surfaceVerticalLength = distanceRadiusToRefractedIntersection * Math.Sin(anglePositionCenter);

      var surfaceHorizontalLength = distanceRadiusToRefractedIntersection * Math.Cos(anglePositionCenter);

      // Turns the distance from the centre into a depth below the top of the circle.
      var relativeSurfaceHorizontalLength = radius - surfaceHorizontalLength;

      return (surfaceVerticalLength, relativeSurfaceHorizontalLength);
    }
  }
}
