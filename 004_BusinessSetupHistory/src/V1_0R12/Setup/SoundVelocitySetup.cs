/*
 * Pairs a wave type with a total velocity and compares both exactly.
 */
using System;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public Enums.WaveType WaveType;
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

            // TotalVelocity uses double.Equals with no tolerance, so 5900 and 5900.0000001 differ
            // while NaN equals NaN.
            return this.WaveType == other.WaveType
                   && this.TotalVelocity.Equals(other.TotalVelocity);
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
