/*
 * Holds a two-dimensional point as public X and Y doubles and compares points with a tolerance
 * instead of exact equality.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class SetupPoint
    {
        /// <summary>
        /// Rejects null and any object whose runtime type differs, so a derived point never equals
        /// a plain one; X and Y are then each checked with Comparison.AreApproximatelyEqual rather
        /// than ==.
        /// </summary>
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

            if (other.GetType() != GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y);
        }

        public double X;
        public double Y;
    }
}
