using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Detail about a Velocity
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        /// <summary>
        /// The wave type
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Total velocity in m/s
        /// </summary>
        public double TotalVelocity;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // TotalVelocity uses exact double.Equals rather than a tolerance, so values differing
            // only in the last bit are unequal. double.Equals treats NaN as equal to NaN, unlike
            // the == operator.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj) => Equals(obj as SoundVelocitySetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
