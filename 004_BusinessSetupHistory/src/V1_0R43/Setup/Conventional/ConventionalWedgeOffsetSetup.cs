/*
 * Stores three offsets and compares two instances field by field within AreApproximatelyEqual's
 * tolerance. The && chain stops at the first pair that differs.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : System.IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // All three offsets are compared with tolerance.
            return Primary.AreApproximatelyEqual(other.Primary) &&
                   Secondary.AreApproximatelyEqual(other.Secondary) &&
                   Tertiary.AreApproximatelyEqual(other.Tertiary);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, so such arguments return false before
            // the typed Equals runs.
            var off = other as ConventionalWedgeOffsetSetup;
            return off != null && Equals(off);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
