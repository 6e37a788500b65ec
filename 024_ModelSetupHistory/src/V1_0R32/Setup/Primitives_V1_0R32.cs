/*
 * Defines the geometric pieces of a setup: a 2D point, a 3D vector, and a segment made of points
 * with an optional radius and circle flag. Coordinates are compared with
 * Comparison.AreApproximatelyEqual rather than exact double equality. Each Equals also requires
 * the exact same runtime type, so an instance of a derived class never equals a base one.
 */
using System;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class SetupPoint
    {
        #region Public Fields

        public double X;
        public double Y;

        #endregion

        #region Public Methods

        public bool Equals(SetupPoint other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // other is already typed SetupPoint, so this check only rejects pairs where one side
            // is an instance of a derived class.
            if (other.GetType() != GetType())
            {
                return false;
            }

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y);
        }

        #endregion
    }

    public class SetupVector : IEquatable<SetupVector>
    {
        #region Public Fields

        public double X;
        public double Y;
        public double Z;

        #endregion

        #region Public Methods

        /// <summary>
        /// X, Y and Z must each pass the approximate check, and any single mismatch returns false.
        /// </summary>
        public bool Equals(SetupVector other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Z, other.Z);
        }

        #endregion
    }

    public class SetupSegment : IEquatable<SetupSegment>
    {
        #region Public Fields

        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

        #endregion

        #region Public Methods

        /// <summary>
        /// Each optional member goes through a pair of checks that returns false when exactly one
        /// side is null. After those checks, every member is either null on both sides or set on
        /// both.
        /// </summary>
        public bool Equals(SetupSegment other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            if (FirstPoint == null && other.FirstPoint != null) {
                return false;
            }

            if(other.FirstPoint == null && FirstPoint != null) {
                return false;
            } 

            if (SecondPoint == null && other.SecondPoint != null) {
                return false;
            }

            if(other.SecondPoint == null && SecondPoint != null) {
                return false;
            }

            if (Center == null && other.Center != null) {
                return false;
            }

            if(other.Center == null && Center != null) {
                return false;
            }

            if (Radius == null && other.Radius != null) {
                return false;
            }

            if(other.Radius == null && Radius != null) {
                return false;
            }

            if (IsCircle == null && other.IsCircle != null) {
                return false;
            }

            if(other.IsCircle == null && IsCircle != null) {
                return false;
            }

            // Because of the earlier checks, each clause can skip the comparison when this side is
            // null, since the other side is null too. For example, two segments with no Center and
            // with equal endpoints, radius and flag are equal. Radius is compared approximately;
            // IsCircle is compared exactly, and two nulls count as equal.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (Radius == null || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   IsCircle == other.IsCircle;
        }

        #endregion
    }
}
