namespace BusinessSetupHistory.V1_0R7.Setup
{
    using System;

    using BusinessSetupHistory.V1_0R7.Setup.Enums;

    /// <summary>
    /// Class describing a sound velocity setup
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        /// <summary>
        /// Wave type for this velocity setup
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Total sound velocity value
        /// </summary>
        public double TotalVelocity;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Unlike most doubles in these setups, the velocity is compared exactly with
            // double.Equals and no tolerance. A tiny rounding difference makes two setups unequal,
            // while two NaN velocities compare equal.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // The cast gives null for other types, and the typed overload rejects null.
            return Equals(obj as SoundVelocitySetup);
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
