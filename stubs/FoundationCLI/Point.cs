// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): a point in space, moved by a transformation matrix.
using System;

namespace FoundationCLI.Geometry3D
{
    public sealed class Point : IDisposable
    {
        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        /// <summary>
        /// Returns a new point: the matrix applied to this one (homogeneous coordinates, w = 1).
        /// </summary>
        public Point Transform(TransformationMatrix matrix)
        {
            double[,] m = matrix.Values;
            double w = m[3, 0] * X + m[3, 1] * Y + m[3, 2] * Z + m[3, 3];
            return new Point(
                (m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z + m[0, 3]) / w,
                (m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z + m[1, 3]) / w,
                (m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z + m[2, 3]) / w);
        }

        public void Dispose()
        {
        }
    }
}
