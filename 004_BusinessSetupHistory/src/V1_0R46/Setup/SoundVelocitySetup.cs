/*
 * Pairs a wave type with a total velocity and compares both exactly.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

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

            // The velocity uses double.Equals, with no tolerance, so 5900.0 and 5900.0000001
            // differ. double.Equals treats two NaN values as equal.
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
