/*
 * Holds a three-component double vector with dot and cross products, an angle, and tolerance-based
 * orthogonality and parallel tests, plus arithmetic operators that each return a new instance.
 * Components can be changed only from inside the class, by Normalize, which divides each one by
 * the current Length in place. The tests and the angle build on DotProduct and CrossProduct, which
 * reject a null argument through ValidateVector. Equality compares components exactly, and Clone
 * returns a copy that shares no state.
 */
using System;

namespace BaseUtil.Net.Math
{
    [Obsolete("Use Vector from Geometry instead")]
    public class Vector3D : ICloneable
    {

        #region Constructors

        public Vector3D()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        #endregion

        #region Properties

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        /// <summary>
        /// Euclidean norm; for example, (3,4,0) gives sqrt(9+16+0) = 5.
        /// </summary>
        public double Length => System.Math.Sqrt(X*X + Y*Y + Z*Z);

        #endregion

        #region Methods

        public void Normalize()
        {
            // Length is read once before any component changes, because reading it after X is
            // divided would give a partly scaled value. For example, (3,4,0) with length 5 becomes
            // (0.6,0.8,0).
            double length = Length;
            X = X/length;
            Y = Y/length;
            Z = Z/length;
        }

        public double DotProduct(Vector3D rightVector)
        {
            ValidateVector(rightVector);
            return X*rightVector.X + Y*rightVector.Y + Z*rightVector.Z;
        }

        public Vector3D CrossProduct(Vector3D rightVector)
        {
            ValidateVector(rightVector);
            // Right-handed cross product; for example, (1,0,0)×(0,1,0) gives newX = 0*0-1*0 = 0,
            // newY = 0*0-1*0 = 0 and newZ = 1*1-0*0 = 1, so the result is (0,0,1).
            double newX = Y*rightVector.Z - rightVector.Y*Z;
            double newY = rightVector.X*Z - X*rightVector.Z;
            double newZ = X*rightVector.Y - rightVector.X*Y;
            return new Vector3D(newX, newY, newZ);
        }

        public bool IsOrthogonal(Vector3D otherVector)
        {
            ValidateVector(otherVector);
            // The 1e-12 tolerance applies to the raw dot product, not scaled by the lengths, so
            // the result depends on the vectors' magnitudes as well as their directions.
            return System.Math.Abs(DotProduct(otherVector)) <= 1e-12;
        }

        public bool IsParallel(Vector3D otherVector)
        {
            ValidateVector(otherVector);
            // A zero vector has a zero cross product with any vector, so it counts as parallel to
            // every vector.
            return CrossProduct(otherVector).Length <= 1e-12;
        }

        public double GetAngleWithOtherVectorInRadians(Vector3D otherVector)
        {
            // Atan2 of the cross-product length and the dot product gives the unsigned angle; for
            // (1,0,0) and (0,1,0) it is Atan2(1,0) = π/2. A null argument is rejected by
            // CrossProduct.
            double angle = System.Math.Atan2(CrossProduct(otherVector).Length, DotProduct(otherVector));
            if (angle < 0)
            {
                angle += 2*System.Math.PI;
            }
            return angle;
        }

        #endregion

        #region Operator Overloads

        public static Vector3D operator +(Vector3D leftVector, Vector3D rightVector)
        {
            double newX = leftVector.X + rightVector.X;
            double newY = leftVector.Y + rightVector.Y;
            double newZ = leftVector.Z + rightVector.Z;
            return new Vector3D(newX, newY, newZ);
        }

        public static Vector3D operator -(Vector3D leftVector, Vector3D rightVector)
        {
            double newX = leftVector.X - rightVector.X;
            double newY = leftVector.Y - rightVector.Y;
            double newZ = leftVector.Z - rightVector.Z;
            return new Vector3D(newX, newY, newZ);
        }

        public static Vector3D operator *(double scalar, Vector3D vector)
        {
            double newX = scalar*vector.X;
            double newY = scalar*vector.Y;
            double newZ = scalar*vector.Z;
            return new Vector3D(newX, newY, newZ);
        }

        public static Vector3D operator *(Vector3D vector, double scalar)
        {
            // Delegates to the scalar-first operator so both operand orders give the same result.
            return scalar*vector;
        }

        #endregion

        #region Overriden Methods

        public bool Equals(Vector3D otherVector)
        {
            if (otherVector == null)
            {
                return false;
            }
            // Equal components give equal hashes, so differing hashes prove inequality before the
            // component comparison runs.
            if (GetHashCode() != otherVector.GetHashCode())
            {
                return false;
            }
            return X.Equals(otherVector.X) && Y.Equals(otherVector.Y) && Z.Equals(otherVector.Z);
        }

        public override bool Equals(object otherObject)
        {
            var otherVector = otherObject as Vector3D;
            if (otherVector == null)
            {
                return false;
            }
            return Equals(otherVector);
        }

        public override int GetHashCode()
        {
            // XOR ignores component order, so (1,2,3) and (3,2,1) share a hash, which is why
            // Equals still compares each component.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        #endregion

        public object Clone()
        {
            // The shallow copy holds only the three doubles, so the clone is independent of the
            // original.
            return MemberwiseClone();
        }

        #region Private Methods

        private void ValidateVector(Vector3D vector)
        {
            if (vector == null)
            {
                throw new ArgumentNullException("Vector is null.");
            }
        }

        #endregion

    }
}
