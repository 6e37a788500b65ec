/*
 * Pairs a wave type with a sound velocity and compares two such pairs exactly on both values. The
 * context group setup finds velocities by WaveType and then calls this Equals.
 */
using System;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Vitesse du son et caractéristique du phénomène ondulatoire associé.
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        /// <inheritdoc />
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

            // double.Equals compares exactly here, unlike the tolerance used by the other setups,
            // and it treats two NaN values as equal.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
