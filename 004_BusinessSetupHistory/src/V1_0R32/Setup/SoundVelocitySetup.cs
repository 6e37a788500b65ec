/*
 * Holds a wave type and its total velocity, and compares both exactly.
 */
using System;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup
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

            // double.Equals here has no tolerance, unlike most sibling classes. A difference in
            // the last bit makes two setups unequal, while two NaN velocities compare as equal.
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
