/*
 * Describes an angular weld section by its angle and height, and compares two sections by value
 * with the shared BusinessSetup.DoublePrecision tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class AngularWeldSectionSetup : IEquatable<AngularWeldSectionSetup>
    {
        public double Angle;
        public double Height;

        public bool Equals(AngularWeldSectionSetup other)
        {
            // This is a reference check because the class does not overload ==.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both numbers must pass the approximate comparison; && stops at the first mismatch,
            // so Angle is only checked when Height already matched.
            return Comparison.AreApproximatelyEqual(Height, other.Height, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, BusinessSetup.DoublePrecision);
        }
        public override bool Equals(Object other)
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
