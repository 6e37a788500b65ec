namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class describing a time corrected gain curve setup
    /// </summary>
    public class TimeCorrectedGainCurveSetup : IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// TCG index
        /// </summary>
        public int TCGIndex;

        /// <summary>
        /// Indicates whether TCG is synchro or not
        /// </summary>
        public bool IsSynchro;

        /// <summary>
        /// List of synchro TCG points
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual makes the order of Points significant. Each point is compared with its
            // own Equals, so times and gains may differ by the Comparison tolerance. Points must
            // not be null on this instance; it starts as an empty list.
            return TCGIndex == other.TCGIndex &&
                   IsSynchro == other.IsSynchro &&
                   Points.SequenceEqual(other.Points);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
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
