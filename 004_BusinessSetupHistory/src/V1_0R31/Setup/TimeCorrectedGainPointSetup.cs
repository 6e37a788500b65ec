/*
 * Holds one point of a time-corrected gain curve: a time in nanoseconds paired with a gain in dB.
 * Two points are equal when both values match within the AreApproximatelyEqual tolerance; a
 * curve's SequenceEqual over its points uses this.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// Positive time of Tcg point in nanoseconds
        /// </summary>
        public double Time;
        /// <summary>
        /// Gain of Tcg point in dB
        /// </summary>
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

            return Time.AreApproximatelyEqual(other.Time) && Gain.AreApproximatelyEqual(other.Gain);
        }

        /// <summary>
        /// The as cast yields null for any other type, and the typed Equals turns that null into
        /// false.
        /// </summary>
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
