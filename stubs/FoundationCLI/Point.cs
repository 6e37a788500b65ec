// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): a point in space, moved by vectors and transformation matrices.
using System;

namespace FoundationCLI.Geometry3D
{
    public sealed class Point : ICloneable, IDisposable
    {
        /// <summary>
        /// Distance under which two points count as the same.
        /// </summary>
        internal const double Tolerance = 1e-9;

        /// <summary>
        /// The origin.
        /// </summary>
        public Point()
        {
        }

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

        public object Clone()
        {
            return new Point(X, Y, Z);
        }

        public double CalculateDistance(Point other)
        {
            return (other - this).Length;
        }

        public bool IsApproximatelyEqualTo(Point other)
        {
            return CalculateDistance(other) <= Tolerance;
        }

        public static Point operator +(Point point, Vector vector)
        {
            return new Point(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);
        }

        public static Point operator -(Point point, Vector vector)
        {
            return new Point(point.X - vector.X, point.Y - vector.Y, point.Z - vector.Z);
        }

        /// <summary>
        /// The vector from <paramref name="start"/> to <paramref name="end"/>.
        /// </summary>
        public static Vector operator -(Point end, Point start)
        {
            return new Vector(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
        }

        public override string ToString()
        {
            return $"({X}, {Y}, {Z})";
        }

        public void Dispose()
        {
        }
    }
}
