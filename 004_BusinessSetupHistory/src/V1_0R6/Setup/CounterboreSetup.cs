/*
 * Describes a counterbore by its type and its slope offset, width and height. Two counterbores are
 * equal when the type matches exactly and the three slope values are within
 * BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;

        public double SlopeOffset;

        public double SlopeWidth;

        public double SlopeHeight;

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

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type feeds the hash, because the slope values match approximately; all
            // counterbores of one type share a bucket.
            return Type.GetHashCode();
        }
    }
}
