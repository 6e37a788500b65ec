using System;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    /// <summary>
    /// Two weld sections are equal when Height and Angle each match within
    /// BusinessSetup.DoublePrecision.
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> AngularWeldSectionSetup reference.</param>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Height is compared before Angle, and the first mismatch ends the comparison.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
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
