// Stand-in for the maker's native volumetry library (VolumetryCLI.dll): a ray tracer over a
// specimen's solid.
using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace VolumetryCLI
{
    /// <summary>
    /// Direction of a beam entering a specimen.
    /// </summary>
    public sealed class Angles
    {
        public double AngleFromNormalInRadians { get; set; }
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
            private readonly ISolid _shape;

            public RayTracer(ISolid shape)
            {
                _shape = shape;
            }

            public IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, uint legQuantity)
            {
                throw new NotSupportedException("computed by issue 21");
            }

            public IReadOnlyList<LineSegment> CalculateLegsFromEntryPoint(Point entryPoint, Angles angles, double totalLength)
            {
                throw new NotSupportedException("computed by issue 21");
            }
        }
    }
}
