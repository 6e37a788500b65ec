// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): a 4x4 affine transformation, row-major, acting on column vectors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FoundationCLI.Geometry3D
{
    public sealed class TransformationMatrix : IDisposable
    {
        /// <summary>
        /// The identity: a point keeps its place.
        /// </summary>
        public TransformationMatrix()
        {
            for (int i = 0; i < 4; i++)
            {
                Values[i, i] = 1.0;
            }
        }

        internal double[,] Values { get; } = new double[4, 4];

        /// <summary>
        /// The sixteen coefficients, row after row.
        /// </summary>
        public IReadOnlyList<double> Elements => Values.Cast<double>().ToList();

        /// <summary>
        /// The scale along each axis: the lengths of the columns of the linear part.
        /// </summary>
        public Vector ExtractScale()
        {
            double[,] m = Values;
            return new Vector(
                Math.Sqrt(m[0, 0] * m[0, 0] + m[1, 0] * m[1, 0] + m[2, 0] * m[2, 0]),
                Math.Sqrt(m[0, 1] * m[0, 1] + m[1, 1] * m[1, 1] + m[2, 1] * m[2, 1]),
                Math.Sqrt(m[0, 2] * m[0, 2] + m[1, 2] * m[1, 2] + m[2, 2] * m[2, 2]));
        }

        public static TransformationMatrix CreateTranslation(Vector offset)
        {
            var result = new TransformationMatrix();
            result.Values[0, 3] = offset.X;
            result.Values[1, 3] = offset.Y;
            result.Values[2, 3] = offset.Z;
            return result;
        }

        /// <summary>
        /// Scales each axis by the matching component (a negative one mirrors).
        /// </summary>
        public static TransformationMatrix CreateScale(Vector factors)
        {
            var result = new TransformationMatrix();
            result.Values[0, 0] = factors.X;
            result.Values[1, 1] = factors.Y;
            result.Values[2, 2] = factors.Z;
            return result;
        }

        public static TransformationMatrix CreateRotationAroundXAxis(Angle angle)
        {
            return CreateRotationAroundArbitraryAxis(angle, new Vector(1, 0, 0));
        }

        public static TransformationMatrix CreateRotationAroundYAxis(Angle angle)
        {
            return CreateRotationAroundArbitraryAxis(angle, new Vector(0, 1, 0));
        }

        public static TransformationMatrix CreateRotationAroundZAxis(Angle angle)
        {
            return CreateRotationAroundArbitraryAxis(angle, new Vector(0, 0, 1));
        }

        /// <summary>
        /// A right-handed rotation around an axis through the origin.
        /// </summary>
        public static TransformationMatrix CreateRotationAroundArbitraryAxis(Angle angle, Vector axis)
        {
            Vector k = axis.Normalized;
            double c = Math.Cos(angle.Radians);
            double s = Math.Sin(angle.Radians);
            double t = 1 - c;
            var result = new TransformationMatrix();
            double[,] m = result.Values;
            m[0, 0] = t * k.X * k.X + c;
            m[0, 1] = t * k.X * k.Y - s * k.Z;
            m[0, 2] = t * k.X * k.Z + s * k.Y;
            m[1, 0] = t * k.X * k.Y + s * k.Z;
            m[1, 1] = t * k.Y * k.Y + c;
            m[1, 2] = t * k.Y * k.Z - s * k.X;
            m[2, 0] = t * k.X * k.Z - s * k.Y;
            m[2, 1] = t * k.Y * k.Z + s * k.X;
            m[2, 2] = t * k.Z * k.Z + c;
            return result;
        }

        /// <summary>
        /// The product applies <paramref name="right"/> first, then <paramref name="left"/>.
        /// </summary>
        public static TransformationMatrix operator *(TransformationMatrix left, TransformationMatrix right)
        {
            var result = new TransformationMatrix();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += left.Values[i, k] * right.Values[k, j];
                    }
                    result.Values[i, j] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// The determinant of the linear part: negative when the matrix mirrors.
        /// </summary>
        internal double Determinant
        {
            get
            {
                double[,] m = Values;
                return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                    - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                    + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            }
        }

        public void Dispose()
        {
        }
    }
}
