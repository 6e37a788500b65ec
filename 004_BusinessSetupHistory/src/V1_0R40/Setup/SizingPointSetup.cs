/*
 * Holds one time/value point of a sizing curve and compares points by value.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class SizingPointSetup : System.IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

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

            // This calls the two-argument AreApproximatelyEqual, so the tolerance is whatever that
            // overload applies by default, not the 1e-14 passed in the sibling setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
