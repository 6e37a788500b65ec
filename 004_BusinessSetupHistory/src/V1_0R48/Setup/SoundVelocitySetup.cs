/*
 * Pairs a wave type with a total velocity and compares both exactly. The velocity goes through
 * double.Equals, which applies no tolerance and treats NaN as equal to NaN. GetHashCode falls back
 * to object's identity-based hash.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        #region Members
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

            return (WaveType == other.WaveType) &&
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
        #endregion
    }
}
