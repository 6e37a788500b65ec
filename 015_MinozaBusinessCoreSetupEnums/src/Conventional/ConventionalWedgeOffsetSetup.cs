/*
 * Gives a wedge offset equality across its primary, secondary and tertiary axes. A probe's wedge
 * comparison relies on it.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Conventional
{
    /// <summary>
    /// Wedge offsets on three axes, each compared within 1e-14. PhasedArrayWedgeOffsetSetup uses
    /// the default tolerance instead.
    /// </summary>
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            // Equals of a wedge passes its other Offset here, so a null other offset ends up as
            // false at this check.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three axes must agree, and the && chain stops at the first axis outside the
            // tolerance.
            return
                Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
        }

        public override bool Equals(object other)
        {
            // "as" yields null for an argument of another type, so such an argument gives false
            // without a cast.
            ConventionalWedgeOffsetSetup otherSetup = other as ConventionalWedgeOffsetSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
