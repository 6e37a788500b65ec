/*
 * Holds a wedge's primary, secondary and tertiary offsets and compares two offsets with
 * Comparison's tolerance on each.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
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

            // All three offsets must pass the tolerance check. Both wedge setup types reach this
            // comparison through their Offset field.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(Object obj)
        {
            var otherPhasedArrayWedgeOffsetSetup = obj as PhasedArrayWedgeOffsetSetup;
            // Null or another type returns false rather than throwing, as with every setup here.
            return otherPhasedArrayWedgeOffsetSetup != null && Equals(otherPhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
