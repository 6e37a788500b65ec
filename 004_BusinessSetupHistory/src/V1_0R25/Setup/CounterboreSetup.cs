/*
 * Describes a counterbore by its type and the offset, width and height of its slope. Two instances
 * are equal when the type matches exactly and the three slope values agree within
 * BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup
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
            // Hashing the type alone keeps equal instances on equal hash codes, which the tolerant
            // slope comparisons could not guarantee.
            return Type.GetHashCode();
        }
    }
}
