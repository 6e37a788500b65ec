/*
 * Pairs a wave type with its total sound velocity and compares two such pairs by value.
 */
using System;
using BusinessSetupHistory.V1_0R5.Setup.Enums;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        #region Descriptors
        public WaveType WaveType;
        public double TotalVelocity;
        #endregion

        #region Public methods
        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Unlike most setups here, the velocity is compared exactly with double.Equals, so a
            // difference in the last bit makes two setups unequal. double.Equals also treats two
            // NaN values as equal.
            return WaveType == other.WaveType
                   && TotalVelocity.Equals(other.TotalVelocity);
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
