/*
 * Describes one weld section by its height; two sections are equal when their heights match within
 * 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // WeldSetup compares its LandForCrossPenetration section through this method.
            return Height.AreApproximatelyEqual(other.Height, 0.00000000000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance, so all instances share one hash code.
            return 0;
        }
    }
}
