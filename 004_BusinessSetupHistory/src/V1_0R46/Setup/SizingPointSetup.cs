/*
 * A single time and value pair of a sizing curve, with a field copy and approximate equality.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        public SizingPointSetup Clone()
        {
            return new SizingPointSetup
                       {
                           Time = Time,
                           Value = Value
                       };
        }

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both coordinates use the default-tolerance overload. For example, (1.0, 2.0) and
            // (1.0, 2.5) fail at Value, assuming that tolerance is below 0.5.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash, so points that Equals accepts as equal always share a hash code.
            return 0;
        }
    }
}
