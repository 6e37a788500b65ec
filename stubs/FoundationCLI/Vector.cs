// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): a free vector (a direction and a length) and its algebra.
using System;

namespace FoundationCLI.Geometry3D
{
    public sealed class Vector : IDisposable
    {
        /// <summary>
        /// The null vector.
        /// </summary>
        public Vector()
        {
        }

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double Length => Math.Sqrt(DotProductWith(this));

        /// <summary>
        /// This vector scaled to length 1.
        /// </summary>
        public Vector Normalized => this * (1.0 / Length);

        public double DotProductWith(Vector other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }

        public Vector CrossProductWith(Vector other)
        {
            return new Vector(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        }

        /// <summary>
        /// The unsigned angle between the two vectors, from 0 to 180 degrees.
        /// </summary>
        public Angle AngleBetween(Vector other)
        {
            // atan2 of |a x b| and a . b stays accurate near 0 and 180 degrees, where acos does not.
            return Angle.FromRadians(Math.Atan2(CrossProductWith(other).Length, DotProductWith(other)));
        }

        public bool IsParallelTo(Vector other)
        {
            return CrossProductWith(other).Length <= Point.Tolerance * Length * other.Length;
        }

        public bool IsOrthogonalTo(Vector other)
        {
            return Math.Abs(DotProductWith(other)) <= Point.Tolerance * Length * other.Length;
        }

        /// <summary>
        /// Rotated by the angle around the Y axis (right-handed).
        /// </summary>
        public Vector RotateVectorAroundYAxis(double angleInRadians)
        {
            return RotateVectorAroundArbitraryAxis(angleInRadians, new Vector(0, 1, 0));
        }

        /// <summary>
        /// Rotated by the angle around the axis (right-handed), by Rodrigues' formula.
        /// </summary>
        public Vector RotateVectorAroundArbitraryAxis(double angleInRadians, Vector axis)
        {
            Vector k = axis.Normalized;
            double cos = Math.Cos(angleInRadians);
            double sin = Math.Sin(angleInRadians);
            return this * cos + k.CrossProductWith(this) * sin + k * (k.DotProductWith(this) * (1 - cos));
        }

        /// <summary>
        /// Returns a new vector: the linear part of the matrix applied to this one (a vector is
        /// not moved by a translation).
        /// </summary>
        public Vector Transform(TransformationMatrix matrix)
        {
            double[,] m = matrix.Values;
            return new Vector(
                m[0, 0] * X + m[0, 1] * Y + m[0, 2] * Z,
                m[1, 0] * X + m[1, 1] * Y + m[1, 2] * Z,
                m[2, 0] * X + m[2, 1] * Y + m[2, 2] * Z);
        }

        /// <summary>
        /// Any unit vector orthogonal to this one.
        /// </summary>
        internal Vector AnyOrthogonal()
        {
            Vector helper = Math.Abs(X) <= Math.Abs(Y) && Math.Abs(X) <= Math.Abs(Z) ? new Vector(1, 0, 0)
                : Math.Abs(Y) <= Math.Abs(Z) ? new Vector(0, 1, 0) : new Vector(0, 0, 1);
            return CrossProductWith(helper).Normalized;
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector operator -(Vector a)
        {
            return new Vector(-a.X, -a.Y, -a.Z);
        }

        public static Vector operator *(Vector a, double factor)
        {
            return new Vector(a.X * factor, a.Y * factor, a.Z * factor);
        }

        public static Vector operator *(double factor, Vector a)
        {
            return a * factor;
        }

        public override string ToString()
        {
            return $"[{X}, {Y}, {Z}]";
        }

        public void Dispose()
        {
        }
    }
}
