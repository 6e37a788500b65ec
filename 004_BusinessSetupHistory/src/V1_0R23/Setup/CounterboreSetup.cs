/*
 * Holds a counterbore's type and slope offset, width and height, and treats two counterbores as
 * equal when the types match and the three slope values agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as CounterboreSetup);

        /// <summary>
        /// Hashes on Type alone, which Equals compares exactly, so counterbores that are equal
        /// share a hash code.
        /// </summary>
        public override int GetHashCode() => Type.GetHashCode();
    }
}
