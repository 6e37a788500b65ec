using System;

using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Represents the Sound velocity
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        /// <summary>
        /// Wave type of the sound velocity
        /// <remarks>The wave type LongitudinalForStraightBeam is handled usually as a Velocity material.</remarks>
        /// </summary>
        public WaveType WaveType;
        /// <summary>
        /// The total sound velocity
        /// </summary>
        public double TotalVelocity;

        /// <summary>
        /// Indicates whether the current <see cref="SoundVelocitySetup"/> is equal to another <see cref="SoundVelocitySetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="SoundVelocitySetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="SoundVelocitySetup"/> is equal to another <see cref="SoundVelocitySetup"/>.</returns>
        /// <remarks>
        /// To be considered equal to another <see cref="SoundVelocitySetup"/>, the <see cref="SoundVelocitySetup.WaveType"/> and <see cref="SoundVelocitySetup.TotalVelocity"/> must be equal.
        /// </remarks>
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

            // TotalVelocity is compared exactly with no tolerance, so 1500.0 and 1500.0000001
            // differ. double.Equals also treats two NaN values as equal, unlike ==.
            // AreSameVelocities in TotalFocusingMethodContextGroupSetups relies on this method.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>True if the specified object is equal to the current object.</returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a SoundVelocitySetup becomes null here and compares unequal.
            return Equals(obj as SoundVelocitySetup);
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
