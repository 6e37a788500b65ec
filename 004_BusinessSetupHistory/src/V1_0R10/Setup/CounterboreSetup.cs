/*
 * Describes a counterbore by its type and its slope offset, width and height. Two counterbores are
 * equal when the types match and each slope value lies within BusinessSetup.DoublePrecision.
 */
using System;
using BusinessSetupHistory.V1_0R10.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Type is compared exactly, while the three slope values may each differ by up to
            // 1.0e-14.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Uses only Type, which is compared exactly, so counterbores that are approximately equal
        /// still get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
