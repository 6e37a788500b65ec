/*
 * Holds a weld section height and treats two sections as equal when their heights match within the
 * tolerance 1e-14.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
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

            // For example, heights 2.0 and 2.0 are equal, and 2.0 and 2.5 are not.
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
