/*
 * Holds a conventional wedge's three offsets, Primary, Secondary and Tertiary, and compares two
 * setups by approximate equality of each one. Equals(object) rejects null and other types before
 * the typed check.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The comparisons run in Primary, Secondary, Tertiary order and stop at the first
            // mismatch; all three must pass for the setups to be equal.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalWedgeOffsetSetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
