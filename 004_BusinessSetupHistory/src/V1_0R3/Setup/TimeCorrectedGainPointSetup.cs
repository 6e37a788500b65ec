/*
 * Holds one time and gain point of a gain curve. Two points are equal when both Time and Gain pass
 * Comparison.AreApproximatelyEqual, called here without an explicit tolerance argument, so
 * whatever that overload applies is used.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class TimeCorrectedGainPointSetup : System.IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time;
        public double Gain;

        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
