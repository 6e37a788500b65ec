/*
 * Stores a 3D vector as public doubles; its typed Equals accepts only the same runtime type and
 * then tests each component approximately.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    /// <summary>
    /// 3D vector compared component by component with Comparison.AreApproximatelyEqual.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        #region IEquatable<SetupVector>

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

            // Exact type match, so an instance of a derived class never equals a base SetupVector,
            // even with identical components.
            if (other.GetType() != GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y) &&
                   Comparison.AreApproximatelyEqual(Z, other.Z);
        }

        #endregion

        public double X;
        public double Y;
        public double Z;
    }
}
