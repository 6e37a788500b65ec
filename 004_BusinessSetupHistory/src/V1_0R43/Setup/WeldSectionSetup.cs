/*
 * Holds a single Height and compares two sections by it through Comparison.AreApproximatelyEqual
 * with a 1e-14 tolerance argument.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <summary>
        /// Any argument that is not a WeldSectionSetup becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        public override bool Equals(object other)
            => Equals(other as WeldSectionSetup);

        // Equality uses a tolerance on Height, so every instance shares one hash code.
        public override int GetHashCode() => 0;
    }
}
