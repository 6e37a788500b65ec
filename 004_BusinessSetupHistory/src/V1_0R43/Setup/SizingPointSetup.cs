/*
 * Holds one time and value pair and compares two points by value, with both fields
 * tolerance-checked.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;

        public double Value;

        public bool Equals(SizingPointSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Unlike most setups here, no tolerance argument is passed, so both comparisons use
            // Comparison.AreApproximatelyEqual's own default.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                    Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj) => Equals(obj as SizingPointSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
