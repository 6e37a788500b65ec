/*
 * Holds an angle and a height for one weld section and gives it value equality. Equals matches two
 * instances when both numbers agree within 1e-14, as judged by Comparison.AreApproximatelyEqual,
 * and GetHashCode stays constant to fit that.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;

        public double Height;

        #region Equality and hashing

        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Height is tested first, and the && chain stops at the first mismatch, so Angle is
            // not compared when the heights differ.
            return
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14);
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
