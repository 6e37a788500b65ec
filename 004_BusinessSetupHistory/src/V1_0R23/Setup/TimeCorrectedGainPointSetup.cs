/*
 * Holds one time-gain point as a time and a gain, and treats two points as equal when
 * Comparison.AreApproximatelyEqual accepts both values without an explicit tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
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
            // The as cast turns null or any other type into null, which the typed Equals answers
            // with false.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
