/*
 * Holds a single weld section height, and compares two sections by that height within a tolerance
 * of 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup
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
            
            const double TOLERANCE = 1e-14;
            return Comparison.AreApproximatelyEqual(Height, other.Height, TOLERANCE);
        }

        public override bool Equals(object other)
        {
            // The as cast turns null, or an object of another type, into null, which the typed
            // Equals rejects first.
            return Equals(other as WeldSectionSetup);
        }
        
        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() { return 0; }
    }
}
