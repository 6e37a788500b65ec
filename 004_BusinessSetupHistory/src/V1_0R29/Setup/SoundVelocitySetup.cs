/*
 * Pairs a wave type with a velocity, and equality requires both to match exactly.
 */
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // TotalVelocity uses double.Equals with no tolerance, so values that differ only in
            // the last bit are unequal.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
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
