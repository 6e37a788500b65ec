/*
 * Describes a counterbore by its type and three slope dimensions, and compares two of them with an
 * exact type check and a 1e-14 tolerance on each dimension.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The type is checked first and cheaply; each slope value must then lie within 1e-14
            // of the other's.
            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type is hashed because the doubles match within a tolerance, and values that
            // are equal within it could hash apart.
            return Type.GetHashCode();
        }
    }
}
