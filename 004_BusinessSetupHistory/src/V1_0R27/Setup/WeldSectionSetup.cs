using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Weld section
    /// </summary>
    public class WeldSectionSetup: IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Height
        /// </summary>
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // Height uses an explicit epsilon of 1E-14 instead of the default tolerance that gain
            // points use, so only near-identical heights match.
            return Comparison.AreApproximatelyEqual(Height, other.Height, epsilon: 1E-14);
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
