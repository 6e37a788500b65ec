/*
 * Holds three offsets for a wedge and compares two offsets value by value, within the tolerance
 * that the math helper applies when none is given.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;

        public double Secondary;

        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Unlike the other setups, no tolerance is passed here, so whatever default
            // AreApproximatelyEqual uses applies to all three offsets.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
