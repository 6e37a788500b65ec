/*
 * Describes a weld section by a single height, and compares heights within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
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

            // Height is the only field, so this tolerance check alone decides equality.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
