/*
 * Pairs a wave type with a total velocity. Unlike most setups nearby, equality compares
 * TotalVelocity exactly with double.Equals, so two values that differ only in the last bit are
 * unequal. TotalFocusingMethodContextGroupSetups uses this Equals when it matches velocities by
 * wave type.
 */
using System;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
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
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj) => Equals(obj as SoundVelocitySetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
