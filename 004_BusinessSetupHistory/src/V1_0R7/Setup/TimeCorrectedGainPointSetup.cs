namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a Time Corrected Gain Point
    /// </summary>
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// TCG point time
        /// </summary>
        public double Time;

        /// <summary>
        /// TCG point gain
        /// </summary>
        public double Gain;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // No tolerance is passed here, so Comparison.AreApproximatelyEqual applies its own
            // default, unlike the explicit 1e-14 used by several sibling classes.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // The cast gives null for other types, and the typed overload rejects null.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
