// Stand-in for the maker's native volumetry library (VolumetryCLI.dll): a ray tracer over a
// specimen's solid. The ray enters at a point of the solid's surface, at an angle from the
// surface normal turned by a skew, and goes straight until it meets a surface of the solid, where
// it reflects like a mirror (no mode conversion: the callers give one refracted angle); each
// straight piece is a leg.
using System;
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;

namespace VolumetryCLI
{
    /// <summary>
    /// Direction of a beam entering a specimen.
    /// </summary>
    public sealed class Angles
    {
        /// <summary>
        /// The refracted angle, from the inward surface normal.
        /// </summary>
        public double AngleFromNormalInRadians { get; set; }

        /// <summary>
        /// The turn of the beam around the normal: 0 towards +X (scan), a quarter turn towards +Y
        /// (index) on a surface whose inward normal is +Z (depth).
        /// </summary>
        public double SkewAngleInRadians { get; set; }
    }

    public interface IRayTracer
    {
        IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, uint legQuantity);

        IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, double totalLength);
    }

    public static class RayTracerFactory
    {
        public static IRayTracer CreateRayTracer(ISolid shape)
        {
            return new RayTracer(shape);
        }

        private sealed class RayTracer : IRayTracer
        {
            /// <summary>
            /// A surface met closer than this to where the leg starts is the one it starts from.
            /// </summary>
            private const double MinimumLegLength = 1e-9;

            private readonly IReadOnlyList<Surface> _surfaces;

            public RayTracer(ISolid shape)
            {
                _surfaces = shape.Surfaces.OfType<Surface>().ToList();
            }

            /// <summary>
            /// The given number of legs; fewer when the ray leaves the solid.
            /// </summary>
            public IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, uint legQuantity)
            {
                return Trace(entryPoint, angles, legQuantity, double.PositiveInfinity);
            }

            /// <summary>
            /// The legs until the total length is used up, the last one cut there.
            /// </summary>
            public IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, double totalLength)
            {
                return Trace(entryPoint, angles, uint.MaxValue, totalLength);
            }

            private IReadOnlyList<LineSegment> Trace(Point entryPoint, Angles angles, uint legQuantity, double totalLength)
            {
                var legs = new List<LineSegment>();
                Vector direction = GetEntryDirection(entryPoint, angles);
                Point start = entryPoint;
                double remaining = totalLength;
                while (direction != null && legs.Count < legQuantity && remaining > MinimumLegLength)
                {
                    if (!TryFindNextWall(start, direction, out double distance, out Vector normal))
                    {
                        break;
                    }
                    if (distance > remaining)
                    {
                        legs.Add(new LineSegment(start, start + direction * remaining));
                        break;
                    }
                    Point end = start + direction * distance;
                    legs.Add(new LineSegment(start, end));
                    remaining -= distance;
                    direction = direction - normal * (2 * direction.DotProductWith(normal));
                    start = end;
                }
                return legs;
            }

            /// <summary>
            /// The unit direction cos(a) n + sin(a) (cos(s) u + sin(s) v), where n is the inward
            /// normal of the surface the entry point lies on, u the +X direction laid onto that
            /// surface and v = n x u; null when the point lies on no surface.
            /// </summary>
            private Vector GetEntryDirection(Point entryPoint, Angles angles)
            {
                Vector normal = null;
                double nearest = double.PositiveInfinity;
                foreach (Surface surface in _surfaces)
                {
                    if (surface.TryProject(entryPoint, out double distance, out Vector surfaceNormal) && distance < nearest)
                    {
                        nearest = distance;
                        normal = surfaceNormal;
                    }
                }
                if (normal == null)
                {
                    return null;
                }

                normal = GetInwardNormal(entryPoint, normal);
                Vector scanAxis = new Vector(1, 0, 0);
                Vector u = scanAxis - normal * normal.DotProductWith(scanAxis);
                if (u.Length <= Point.Tolerance)
                {
                    // A normal along X: the index axis is laid onto the surface instead, as v.
                    Vector indexAxis = new Vector(0, 1, 0);
                    Vector v0 = (indexAxis - normal * normal.DotProductWith(indexAxis)).Normalized;
                    u = v0.CrossProductWith(normal);
                }
                u = u.Normalized;
                Vector v = normal.CrossProductWith(u);
                double angle = angles.AngleFromNormalInRadians;
                double skew = angles.SkewAngleInRadians;
                return (normal * Math.Cos(angle) + (u * Math.Cos(skew) + v * Math.Sin(skew)) * Math.Sin(angle)).Normalized;
            }

            /// <summary>
            /// The side of the normal that goes into the material: a ray into a closed solid meets
            /// its surfaces an odd number of times, a ray away from it an even number.
            /// </summary>
            private Vector GetInwardNormal(Point entryPoint, Vector normal)
            {
                int forward = CountWalls(entryPoint, normal);
                int backward = CountWalls(entryPoint, -normal);
                if (forward % 2 != backward % 2)
                {
                    return forward % 2 == 1 ? normal : -normal;
                }
                return forward > 0 || backward == 0 ? normal : -normal;
            }

            private int CountWalls(Point origin, Vector direction)
            {
                return _surfaces.Sum(surface => surface.IntersectRay(origin, direction).Count(t => t > MinimumLegLength));
            }

            /// <summary>
            /// The nearest surface ahead of the point, its distance and its unit normal there.
            /// </summary>
            private bool TryFindNextWall(Point start, Vector direction, out double distance, out Vector normal)
            {
                distance = double.PositiveInfinity;
                normal = null;
                foreach (Surface surface in _surfaces)
                {
                    foreach (double t in surface.IntersectRay(start, direction))
                    {
                        if (t > MinimumLegLength && t < distance && surface.TryProject(start + direction * t, out _, out Vector wallNormal))
                        {
                            distance = t;
                            normal = wallNormal;
                        }
                    }
                }
                return normal != null;
            }
        }
    }
}
