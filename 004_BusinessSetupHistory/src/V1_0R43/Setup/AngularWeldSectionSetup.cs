/*
 * Stores an angle and a height for a weld section and compares two instances by value, treating
 * both doubles as equal when Comparison.AreApproximatelyEqual accepts them with the 1e-14
 * tolerance passed in.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        #region Equals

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

            // Height is checked before Angle; the order only decides which mismatch stops the &&
            // chain, not the result.
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14);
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

        #endregion
    }
}
