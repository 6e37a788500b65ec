/*
 * Holds the height of one weld section and compares two sections using a tolerance argument of
 * 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        #region Descriptors
        public double Height;
        #endregion

        #region Public methods
        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }
        public override bool Equals(object other)
        {
            // Null or another type becomes null through the as-cast, so the result is false.
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality is tolerance-based on a mutable field, so all instances share one hash.
            return 0;
        }
        #endregion
    }
}
