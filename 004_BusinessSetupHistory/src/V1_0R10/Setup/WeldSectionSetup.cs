/*
 * Holds a single weld section height, compared through Comparison.AreApproximatelyEqual with
 * tolerance argument 1e-14; WeldSetup uses it for its land-for-cross-penetration section.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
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

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <summary>
        /// The as cast makes null, or an argument of any other type, compare unequal.
        /// </summary>
        public override bool Equals(object other) => Equals(other as WeldSectionSetup);

        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() => 0;
    }
}
