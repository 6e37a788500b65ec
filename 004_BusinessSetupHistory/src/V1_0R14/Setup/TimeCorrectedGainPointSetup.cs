/*
 * Holds one point of a gain curve, a time and a gain, and compares both through
 * AreApproximatelyEqual with the library's default tolerance rather than an explicit 1e-14.
 */
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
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

            return Math.Comparison.AreApproximatelyEqual(Time, other.Time) &&
                Math.Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainPointSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
