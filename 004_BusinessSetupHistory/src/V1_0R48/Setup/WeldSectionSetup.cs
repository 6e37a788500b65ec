using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    /// <summary>
    /// One weld section height (mm). Two sections are equal when heights match within 1e-14.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Weld section height (mm)
        /// </summary>
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            // The as-cast yields null for other types, so the result is false.
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
