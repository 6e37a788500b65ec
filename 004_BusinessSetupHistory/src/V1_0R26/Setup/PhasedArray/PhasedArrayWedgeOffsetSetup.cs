/*
 * Holds a wedge's offsets on three axes and compares them pairwise. Unlike its sibling setup
 * classes, it calls Comparison.AreApproximatelyEqual without a tolerance argument for all three
 * values. Both wedge classes rely on this Equals for their Offset field.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        #region Equality members
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type becomes null under as, and the method
            // returns false.
            PhasedArrayWedgeOffsetSetup setup = obj as PhasedArrayWedgeOffsetSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
