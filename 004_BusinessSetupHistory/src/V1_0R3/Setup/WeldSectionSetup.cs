/*
 * Holds a weld section's height, and two sections are equal when their heights match within a
 * 1e-14 tolerance. Equals(object) turns null or a foreign type into null through the as cast,
 * which yields false.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class WeldSectionSetup : System.IEquatable<WeldSectionSetup>
    {
        public double Height;
        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() { return 0; }
    }
}
