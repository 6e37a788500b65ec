/*
 * Describes a weld section by its height and compares two sections by height within a 1e-14
 * tolerance.
 */
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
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

            return Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            // An argument of another type becomes null through the as cast and yields false. An
            // instance of a derived type passes the cast and is compared on Height alone.
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
