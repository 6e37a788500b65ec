/*
 * Pairs a wave type with its total sound velocity and compares two such pairs by value.
 */
using System;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class SoundVelocitySetup : System.IEquatable<SoundVelocitySetup>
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

            // The velocity is compared with double.Equals, which is an exact match with no
            // tolerance, unlike the doubles in the other setups; double.Equals also treats two NaN
            // values as equal.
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
