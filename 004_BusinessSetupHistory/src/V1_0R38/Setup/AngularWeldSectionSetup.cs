using System;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Two weld sections are equal when both Height and Angle lie within the shared DoublePrecision
    /// tolerance.
    /// </summary>
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        /// <summary>
        /// Angle [°]
        /// </summary>
        public double Angle = 0;

        /// <summary>
        /// Height [mm]
        /// </summary>
        public double Height = 0;

        #region IEquatable 
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other is null)
                return false;
            // The class defines no operator ==, so this is a reference comparison: the field
            // checks are skipped when both sides are the same instance.
            if (this == other)
                return true;

            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as AngularWeldSectionSetup);

        // Equality is approximate, so a constant keeps hash codes equal for equal objects.
        public override int GetHashCode() => 0;
        #endregion
    }
}
