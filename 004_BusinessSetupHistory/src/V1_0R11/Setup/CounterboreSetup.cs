/*
 * Describes a counterbore by its type and its slope offset, width and height, with value equality.
 * Type must match exactly, and the three slope values must match within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;

        public double SlopeOffset;

        public double SlopeWidth;

        public double SlopeHeight;

        #region Equality and hashing

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;
			
            if (ReferenceEquals(this, other))
                return true;
			
            return
                Type == other.Type &&
                Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type feeds the hash because it is the one field compared exactly, so equal
            // counterbores always share a hash.
            return Type.GetHashCode();
        }

        #endregion
    }
}
