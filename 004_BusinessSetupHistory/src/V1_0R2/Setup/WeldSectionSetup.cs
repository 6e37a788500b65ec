using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Section linéaire de la soudure.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Hauteur de la section [mm].
        /// </summary>
        public double Height;

        /// <inheritdoc />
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

            // Equal when the heights differ by no more than 1e-14 mm. Height is the only field, so
            // this is the whole identity of a section.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equality is approximate on Height, so only a constant hash stays consistent with Equals.
            return 0;
        }
    }
}
