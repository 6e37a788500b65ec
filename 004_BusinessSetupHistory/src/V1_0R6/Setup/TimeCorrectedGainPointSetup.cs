using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Represents a time corrected gain point
    /// </summary>
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// Time coordonate
        /// </summary>
        public double Time;

        /// <summary>
        /// Gain coordonate
        /// </summary>
        public double Gain;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="TimeCorrectedGainPointSetup"/>, the two instances must have the same <see cref="Time"/> and <see cref="Gain"/>.
        /// </remarks>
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

            // No tolerance is passed here, so Comparison's default applies, unlike the explicit
            // 1e-14 used by the probe, weld and wedge setups. Gain curves compare their points
            // through this method, so changing these calls changes when two curves are equal.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                    Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="TimeCorrectedGainPointSetup"/>, the two instances must have the same <see cref="Time"/> and <see cref="Gain"/>.
        /// </remarks>
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>A hash code value for this instance.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
