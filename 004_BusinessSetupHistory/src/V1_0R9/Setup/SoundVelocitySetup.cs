/*
 * Pairs a wave type with a total velocity and compares both exactly, with no tolerance on the
 * velocity.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public Enums.WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // double.Equals treats two NaN velocities as equal, unlike ==.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            // The as cast hands null to the typed Equals for any other type.
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
