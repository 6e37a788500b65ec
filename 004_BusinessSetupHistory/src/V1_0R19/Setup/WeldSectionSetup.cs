using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: WeldSectionSetup
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Height of the weld section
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
                return true;
            }

            // Only the height defines a section, and it is compared with a 1e-14 tolerance.
            return Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14);
        }

        /// <summary>
        /// Derived instances pass the as-cast; null or other types give false.
        /// </summary>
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
