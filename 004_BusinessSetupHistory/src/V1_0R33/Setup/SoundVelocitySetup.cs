/*
 * Pairs a wave type with a total velocity and gives the pair value equality.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup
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

            // Compares the velocity exactly with double.Equals, not with the tolerance the other
            // setups use. Under this comparison, NaN equals NaN.
            return (WaveType == other.WaveType) && TotalVelocity.Equals(other.TotalVelocity);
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
