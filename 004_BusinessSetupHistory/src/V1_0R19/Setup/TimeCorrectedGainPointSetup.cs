/*
 * Holds one time/gain point of a gain curve, compared within a tolerance so that nearly identical
 * points match.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: TimeCorrectedGainPointSetup
    /// </summary>
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time; // in ns
        public double Gain; // in dB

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

            // Both values use Comparison's approximate check without an explicit tolerance, unlike
            // the 1e-14 passed in several other setup classes.
            return Comparison.AreApproximatelyEqual(this.Time, other.Time) && Comparison.AreApproximatelyEqual(this.Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            // A null or non-point argument yields false through as.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
