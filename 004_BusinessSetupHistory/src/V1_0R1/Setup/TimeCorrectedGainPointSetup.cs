/*
 * One time and gain pair of a time corrected gain curve. Both values are compared with
 * Comparison.AreApproximatelyEqual without a tolerance argument, unlike the 1e-14 passed
 * elsewhere.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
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

            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            // A null argument, or one that is not a point, becomes null through the as-cast and
            // compares unequal.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
