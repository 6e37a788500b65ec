/*
 * Stores the angle and height of a V1_0R48 weld section and compares two sections approximately.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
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

            // Both values must lie within BusinessSetup.DoublePrecision (1e-14) of the other's;
            // Angle is checked only after Height matches.
            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        /// <summary>
        /// Any object that is not of this type, including null, gives false through the typed
        /// overload.
        /// </summary>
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
