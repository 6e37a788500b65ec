/*
 * Holds a counterbore's type and three slope measurements, and compares two setups by value: the
 * type must match exactly and each slope value must agree within a tolerance of 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    public class CounterboreSetup : System.IEquatable<CounterboreSetup>
    {
        public Enums.CounterboreType Type;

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

            return Type == other.Type
                    && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14)
                    && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14)
                    && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object other)
        {
            // A null or other-typed argument becomes null through the as cast, so the typed Equals
            // returns false.
            return this.Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the type, which the typed Equals requires to match exactly, so setups it
            // reports equal always share a hash.
            return Type.GetHashCode();
        }
    }
}
