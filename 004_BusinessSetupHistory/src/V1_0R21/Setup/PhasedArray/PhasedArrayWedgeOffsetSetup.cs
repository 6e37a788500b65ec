/*
 * Holds a wedge's primary, secondary and tertiary offsets and treats two offsets as equal when all
 * three match under Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        // gets or sets the primary offset in ㎜.
        public double Primary;

        // gets or sets the secondary offset in ㎜.
        public double Secondary;

        // gets or sets the tertiary offset in ㎜.
        public double Tertiary;

        #region IEquatable<PhasedArrayWedgeOffsetSetup> implementation
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // No tolerance is passed here, unlike the 1e-14 used by the wedge setups that embed
            // this offset, so the library's default applies. Each axis must match on its own, so
            // (1, 2, 3) and (1, 2, 3.5) are equal only if that default covers 0.5.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            // A null or a non-offset argument fails the cast and returns false before the typed
            // Equals is called.
            var otherAsPhasedArrayWedgeOffsetSetup = obj as PhasedArrayWedgeOffsetSetup;
            return otherAsPhasedArrayWedgeOffsetSetup != null && this.Equals(otherAsPhasedArrayWedgeOffsetSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
