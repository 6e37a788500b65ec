/*
 * Stores the type and slope geometry of one counterbore and compares two counterbores, requiring
 * the same Type and approximately equal slope offset, width and height.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R50.Setup.Enums;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        #region Internal Variables

        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        #endregion

        #region IEquatable<CounterboreSetup> methods

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type        == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type is hashed because it is the one field compared exactly, so counterbores
            // that Equals accepts share a hash.
            return Type.GetHashCode();
        }
        #endregion
    }
}
