using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Information about the welds
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Heigh of the weld section.
        /// </summary>
        public double Height;

        /// <summary>
        /// Sections match when their heights agree through Comparison.AreApproximatelyEqual with
        /// 1e-14 as the tolerance. A null argument is unequal.
        /// </summary>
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
            return Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
