/*
 * Pairs a wave type with a total velocity and treats two pairs as equal only when both match
 * exactly.
 */
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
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

            // TotalVelocity uses double.Equals rather than a tolerance, so values that differ in
            // the last bit are unequal while NaN equals NaN.
            return WaveType == other.WaveType &&
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
