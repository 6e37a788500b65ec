/*
 * Holds one time and gain point of a time-corrected gain curve.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup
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
            // Both values use the two-argument Comparison.AreApproximatelyEqual, so its default
            // tolerance applies here rather than the 1e-14 passed by most neighbouring setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj) => Equals(obj as TimeCorrectedGainPointSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
