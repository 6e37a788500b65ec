/*
 * Holds one angled weld section as an angle and a height, compared approximately within
 * BusinessSetup.DoublePrecision. Equals(object) forwards through an as cast, so null or another
 * type gives false.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public bool Equals(AngularWeldSectionSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Height is checked before Angle, and changing BusinessSetup.DoublePrecision loosens
            // or tightens both comparisons.
            return
                Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as AngularWeldSectionSetup);

        // Equality is approximate, so a constant keeps hash codes equal for equal objects.
        public override int GetHashCode() => 0;

        public double Angle;
        public double Height;
    }
}
