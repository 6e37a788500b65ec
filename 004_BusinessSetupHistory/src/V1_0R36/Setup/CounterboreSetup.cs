/*
 * Describes a counterbore by its type and slope offset, width and height, and compares two
 * counterbores with exact type equality and approximate slope values.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class CounterboreSetup : System.IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Type == other.Type
                && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset)
                && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth)
                && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type feeds the hash, so counterbores that differ only by nearly equal slopes still
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
