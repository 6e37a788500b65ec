/*
 * Holds a counterbore type and its slope offset, width and height. Two setups are equal when the
 * type matches and each slope value is within DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using static BusinessSetupHistory.V1_0R49.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        #region Comparison

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type enters the hash. Slope values that are accepted as approximately equal can
            // still have different double hashes, and leaving them out keeps equal setups on the
            // same hash.
            return Type.GetHashCode();
        }
        #endregion
    }
}
