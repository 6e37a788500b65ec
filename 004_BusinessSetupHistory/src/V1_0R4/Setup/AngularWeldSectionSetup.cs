using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Angular weld configuration setup.
    /// </summary>
    public class AngularWeldSectionSetup : System.IEquatable<AngularWeldSectionSetup>
    {
        /// <summary>
        /// Angle at the bottom of the weld.
        /// </summary>
        public double Angle;

        /// <summary>
        /// Height between vee and root.
        /// </summary>
        public double Height;

        /// <summary>
        /// Both dimensions are compared within BusinessSetup.DoublePrecision rather than exactly,
        /// so values that differ only by rounding still count as equal.
        /// </summary>
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) { return Equals(other as AngularWeldSectionSetup); }
        // Equality is approximate, so a constant keeps hash codes equal for equal objects.
        public override int GetHashCode() { return 0; }
    }
}
