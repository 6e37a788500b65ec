using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Represent a weld section setup
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Section height, from groove base to weld outer face.
        /// </summary>
        public double Height;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current <see cref="WeldSectionSetup"/>.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>
        /// To be considered equal to another <see cref="WeldSectionSetup"/>, the two instances must have the same <see cref="WeldSectionSetup.Height"/>.
        /// </remarks>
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
            // Height may differ by up to 1e-14 and still compare equal. WeldSetup applies this
            // comparison to LandForCrossPenetration.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current <see cref="WeldSectionSetup"/>.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            // A null argument, or one that is not a WeldSectionSetup, becomes null here and
            // compares unequal.
            return this.Equals(other as WeldSectionSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="WeldSectionSetup"/>.</returns>
        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
