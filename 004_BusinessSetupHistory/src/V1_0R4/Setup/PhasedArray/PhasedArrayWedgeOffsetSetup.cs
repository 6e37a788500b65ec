/*
 * Holds three wedge offsets, and treats two instances as equal when primary, secondary and
 * tertiary each agree under Comparison.AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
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

            // These calls pass no tolerance, so the comparison uses whatever the two-argument form
            // of AreApproximatelyEqual applies, rather than the explicit 1e-14 passed in the other
            // setup classes.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        /// <summary>
        /// Null or another type yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayWedgeOffsetSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
