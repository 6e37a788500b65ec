/*
 * Holds a phased-array wedge's primary, secondary and tertiary offsets and compares them with the
 * library's default tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    using System;

    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance argument is passed here, unlike the 1e-14 in
            // ConventionalWedgeOffsetSetup, so the two offset types may judge the same numbers
            // differently.
            return Comparison.AreApproximatelyEqual(this.Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // setup is typed, so this calls the IEquatable overload rather than recursing into
            // this override.
            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
