/*
 * Holds the height of one weld section and compares sections by height within a tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup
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

            // Height alone decides equality, checked with AreApproximatelyEqual at 1e-14 instead
            // of an exact ==.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance, so approximately equal heights must share one hash code.
            return 0;
        }
    }
}
