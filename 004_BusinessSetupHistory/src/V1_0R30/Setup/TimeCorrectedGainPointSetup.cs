/*
 * Holds one point of a gain curve, a time and a gain. Two points are equal when both values are
 * approximately equal.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup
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

            // No tolerance is passed here, unlike the explicit 1e-14 that several other setups
            // use, so the Comparison helper decides the margin.
            return Comparison.AreApproximatelyEqual(Time, other.Time)
                && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }
        
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
