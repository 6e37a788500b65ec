/*
 * A weld section described only by its height. Two sections match when their heights are
 * approximately equal.
 */
using System;
using BaseUtil.Net.Math;
namespace BusinessSetupHistory.V1_0R41.Setup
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

            return Height.AreApproximatelyEqual(other.Height);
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
