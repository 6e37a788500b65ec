/*
 * Stores one point of a gain curve, a time and a gain, and judges equality by approximate
 * comparison of both values.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time;
        public double Gain;

        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Calls the Comparison overload without an explicit tolerance, so the bound is that
            // overload's default rather than the 1e-14 passed elsewhere in these setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
