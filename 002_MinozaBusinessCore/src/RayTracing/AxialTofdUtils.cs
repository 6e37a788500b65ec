/*
 * Provides geometry helpers for a circular section of a given radius. Arc lengths along the
 * surface become angles, which become (scan, index) positions on the circle, with index measured
 * inward from the point where the arc starts. Offsets are scaled down to inner circles at a given
 * depth, and the law of sines places where a refracted ray meets the aperture's centre line.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.RayTracing
{
    public static class AxialTofdUtils
    {
        public static double GetCircumference(double radius)
        {
            return 2 * Math.PI * radius;
        }

        public static double AbsolutePcsToSurfacePcs(double radius, double pcs)
        {
            if (radius == 0)
                return 0;

            // Treats pcs as a chord: half the chord over the radius is the sine of half the
            // subtended angle. For radius 10 and pcs 10, asin(0.5) = π/6 and the returned arc is
            // about 10.47. A chord longer than the diameter makes Asin return NaN.
            var l = pcs / 2.0;
            var h = radius;
            var angleIntoWall = Math.Asin(l / h);
            var circumference = GetCircumference(radius);

            return angleIntoWall / (2 * Math.PI) * circumference * 2;
        }

        private static double GetAngleInRadians(double radius, double surface)
        {
            var circumference = GetCircumference(radius);
            // Equivalent to surface / radius.
            return surface / circumference * 2 * Math.PI;
        }

        public static (double, double) GetSurfacePosition(double radius, double surfaceOffset)
        {
            if (radius == 0)
                return (0, 0);

            var angle = GetAngleInRadians(radius, surfaceOffset);
            var x = radius * Math.Cos(angle);
            var y = radius * Math.Sin(angle);

            // Index is the distance inward from the line tangent at angle zero, and scan is the
            // sideways distance; an offset of 0 gives (0, 0).
            var index = radius - x;
            var scan = y;
            return (scan, index);
        }

        public static (double, double) GetPositionAtDepth(double outerRadius, double depth, double outerRadiusSurfaceOffset)
        {
            // A depth beyond the outer radius lies past the centre and returns (0, 0).
            if (depth > outerRadius)
                return (0, 0);

            var radius = outerRadius - depth;
            // Scales the offset so that it spans the same angle on the inner circle. For outer
            // radius 20, depth 5 and offset 10, the radius becomes 15, the offset 7.5, and both
            // give 0.5 rad.
            var surfaceOffset = outerRadiusSurfaceOffset * radius / outerRadius;
            var (scan, index) = GetSurfacePosition(radius, surfaceOffset);

            // Adds the depth because the inner circle's index is measured from its own top, which
            // sits that far below the outer surface.
            return (scan, index + depth);
        }

        public static (double, double) GetIntersectionWithCenterLine(double radius, double refractedAngleInDegrees, double surfaceOffsetEmission, double surfaceOffsetCenter)
        {
            if (radius == 0)
                return (0, 0);

            var refractedAngle = AngleConversion.ConvertDegreesToRadians(refractedAngleInDegrees);
            var angleOfApertureCenterIntoWall = GetAngleInRadians(radius, surfaceOffsetCenter);
            var angleOfEmittingIntersectionIntoWall = GetAngleInRadians(radius, surfaceOffsetEmission - surfaceOffsetCenter);

            var refractedAngleIntoWall = Math.Abs(refractedAngle);
            // Alpha is the third angle of the triangle formed by the centre, the emission point
            // and the intersection; absolute values make both angles count as positive.
            var alpha = Math.PI - refractedAngleIntoWall - Math.Abs(angleOfEmittingIntersectionIntoWall);

            // Law of sines: the side from the centre to the intersection lies opposite the
            // refracted angle, and the side of length radius lies opposite alpha.
            var px = (Math.Sin(refractedAngleIntoWall) * radius) / Math.Sin(alpha);
            var scan = px * Math.Sin(angleOfApertureCenterIntoWall);
            var index = px * Math.Cos(angleOfApertureCenterIntoWall);

            // Projects that distance onto the aperture centre's direction; depth is then measured
            // from the outer surface.
            var depth = radius - index;
            return (scan, depth);
        }
    }
}
