/*
 * Holds one counterbore's type and slope dimensions and gives it value equality, so that lists of
 * counterbores can be compared element by element.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public BusinessSetupHistory.V1_0R35.Setup.Enums.CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Type must match exactly, while the three slope dimensions only need to agree within
            // a tolerance of 1e-14.
            return (Type == other.Type) &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type is hashed, because the dimensions only match within a tolerance and so
            // cannot be hashed.
            return Type.GetHashCode();
        }
    }
}
