/*
 * Holds one point of a time-corrected gain curve, a time and a gain. Points are compared with
 * Comparison.AreApproximatelyEqual at its default tolerance rather than the explicit 1e-14 used by
 * several other setups.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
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

            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            // Null or another type becomes null through as, and the result is false.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
