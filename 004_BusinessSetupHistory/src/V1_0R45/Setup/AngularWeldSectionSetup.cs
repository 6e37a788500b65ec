using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Opening angle and height of one angular section of a weld.
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        /// <summary>
        ///     Gets or sets the weld opening angle (in degree [0 .. 180 [ ) of the section
        /// </summary>
        public double Angle;

        /// <summary>
        ///     Gets or sets the height of the section (in one specimen)
        /// </summary>
        public double Height;

        /// <summary>
        /// Angle and height both match within BusinessSetup.DoublePrecision. A null argument is
        /// never equal, and the order of the two checks does not affect the result.
        /// </summary>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as AngularWeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
    }
}
