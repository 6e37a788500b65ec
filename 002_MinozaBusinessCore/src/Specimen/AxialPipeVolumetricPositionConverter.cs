using System;
using System.Linq;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Converter of an axially scanned pipe, whose axis runs along X. A surface point holds the
    /// axial position in X, the arc length along the outer surface in Y (measured from the top
    /// line, where both points agree) and the depth below the outer surface in Z.
    /// </summary>
    internal sealed class AxialPipeVolumetricPositionConverter : IVolumetricPositionConverter
    {
        private readonly Pipe _pipe;

        /// <summary>
        /// The pipe's geometry is read on every conversion, so later radius changes are followed.
        /// </summary>
        public AxialPipeVolumetricPositionConverter(Pipe pipe)
        {
            _pipe = pipe;
        }

        public Point ConvertToVolumetricPoint(Point surfacePoint)
        {
            CylindricalSurface outerSurface = GetOuterSurface();
            Point centroid = outerSurface.Centroid;
            double radius = outerSurface.Radius;

            // Example: on a radius of 0.1, an arc of 0.1 * pi / 2 at depth 0 lands a quarter turn
            // round, level with the centre.
            double angle = (surfacePoint.Y - centroid.Y) / radius;
            double distanceFromAxis = radius - surfacePoint.Z;
            return new Point(surfacePoint.X,
                centroid.Y + distanceFromAxis * Math.Sin(angle),
                centroid.Z - distanceFromAxis * Math.Cos(angle));
        }

        public Point ConvertToSurfacePoint(Point volumetricPoint)
        {
            CylindricalSurface outerSurface = GetOuterSurface();
            Point centroid = outerSurface.Centroid;
            double radius = outerSurface.Radius;

            double deltaY = volumetricPoint.Y - centroid.Y;
            // Measured upward, toward the top line of the pipe.
            double deltaZ = centroid.Z - volumetricPoint.Z;
            double angle = Math.Atan2(deltaY, deltaZ);
            double distanceFromAxis = Math.Sqrt(deltaY * deltaY + deltaZ * deltaZ);
            return new Point(volumetricPoint.X, centroid.Y + angle * radius, radius - distanceFromAxis);
        }

        private CylindricalSurface GetOuterSurface()
        {
            var surfaces = _pipe.ShapeForVolumetry.CylindricalSurfaces;
            double outerRadius = surfaces.Max(surface => surface.Radius);
            return surfaces.First(surface => Math.Abs(surface.Radius - outerRadius) < 0.00005);
        }
    }
}
