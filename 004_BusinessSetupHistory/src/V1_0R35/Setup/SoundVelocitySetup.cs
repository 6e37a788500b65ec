/*
 * Pairs a wave type with its velocity and compares the two by value.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public BusinessSetupHistory.V1_0R35.Setup.Enums.WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The velocity is compared exactly with double.Equals, not within a tolerance, so
            // values that differ only by rounding do not match.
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
