/*
 * Holds the angle and height of one angular weld section and compares two sections field by field,
 * allowing each double to differ by up to BusinessSetup.DoublePrecision so that values rounded in
 * separate places can still match.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        /// <summary>
        /// A null argument gives false before any field is read, and the same instance gives true
        /// without comparing. Otherwise both Height and Angle must lie within 1.0e-14 of the other
        /// object's values.
        /// </summary>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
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
