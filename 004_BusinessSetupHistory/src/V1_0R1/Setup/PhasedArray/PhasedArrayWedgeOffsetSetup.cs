/*
 * Stores the three offsets of a phased-array wedge and compares them with the comparer's default
 * tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
{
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

            // This calls the AreApproximatelyEqual overload without a tolerance argument, unlike
            // the conventional offset class, which passes 1E-14. The tolerance here is whatever
            // that overload uses.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayWedgeOffsetSetup other = obj as PhasedArrayWedgeOffsetSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
