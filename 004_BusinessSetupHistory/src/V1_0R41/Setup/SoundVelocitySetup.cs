/*
 * Holds a wave type and its total velocity. Two instances match only when the wave type is equal
 * and the velocity is exactly equal.
 */
using System;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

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

            return WaveType == other.WaveType &&
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
