/*
 * Holds a wedge offset along three directions: primary, secondary and tertiary. Equals matches all
 * three within a tolerance, and hashing is left to the base object.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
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

            // These calls pass no tolerance, so the Comparison overload's own default applies
            // instead of the 1E-14 that the other setups pass.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            var asPhasedArrayWedgeOffset = obj as PhasedArrayWedgeOffsetSetup;
            return asPhasedArrayWedgeOffset != null && Equals(asPhasedArrayWedgeOffset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
