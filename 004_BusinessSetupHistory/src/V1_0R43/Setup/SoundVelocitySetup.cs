/*
 * Pairs a wave type with a total velocity and compares two entries by value.
 * TotalFocusingMethodContextGroupSetups first pairs entries by WaveType and then calls this
 * Equals.
 */
using System;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;

        public double TotalVelocity;

        #region equals
        public bool Equals(SoundVelocitySetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // TotalVelocity goes through double.Equals, an exact comparison with no tolerance,
            // under which NaN equals NaN.
            return WaveType == other.WaveType 
                   && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj) => Equals(obj as SoundVelocitySetup);

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
