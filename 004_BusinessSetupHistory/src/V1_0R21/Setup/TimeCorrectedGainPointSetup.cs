/*
 * Holds one time and gain point of a gain curve. Both values are compared with the library's
 * default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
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
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
