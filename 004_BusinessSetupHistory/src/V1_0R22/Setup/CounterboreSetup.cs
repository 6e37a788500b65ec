/*
 * Describes one counterbore by its type and its slope offset, width and height, and compares two
 * counterbores by exact type and approximate slope values.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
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
            // Only Type enters the hash because it is the one field compared exactly, so
            // counterbores whose slopes differ within the tolerance still share a hash.
            return Type.GetHashCode();
        }
    }
}
