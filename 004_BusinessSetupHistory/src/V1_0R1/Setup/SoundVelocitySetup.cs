/*
 * Pairs a wave type with a total velocity and compares both exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
	public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
	{
		#region Attributes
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

            // TotalVelocity uses double.Equals with no tolerance, unlike most doubles in these
            // setups, and it counts two NaN values as equal. The context group setups reuse this
            // Equals when they compare velocities per wave type.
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
        #endregion
    }
}
