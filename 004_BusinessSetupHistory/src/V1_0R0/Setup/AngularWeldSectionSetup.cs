/*
 * Angle and height of one weld section. Equality treats both as equal within the tolerance
 * BusinessSetup.DoublePrecision. Equals(object) gives false for null or for an object that is not
 * this type, and because it casts with as, an instance of a derived type can compare equal.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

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
