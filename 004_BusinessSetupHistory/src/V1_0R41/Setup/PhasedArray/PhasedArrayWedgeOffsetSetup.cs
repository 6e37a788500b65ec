/*
 * Holds three offset values, Primary, Secondary and Tertiary, and compares two offsets value by
 * value.
 */
using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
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

            // A reference check, so an instance equals itself without reading any field.
            if (this == other)
            {
                return true;
            }

            // No tolerance is passed here, so Comparison's default tolerance applies to all three
            // values rather than the 1e-14 used by the wedge and transducer doubles.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);

        }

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
