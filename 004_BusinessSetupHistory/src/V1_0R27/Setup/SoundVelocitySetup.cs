/*
 * Pairs a wave type with its total velocity. Two setups are equal only when the wave types match
 * and the velocities match exactly through double.Equals, with no tolerance.
 */
using System;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
	{
		public WaveType WaveType;
		public double   TotalVelocity;
    
		public bool Equals(SoundVelocitySetup other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
		}

		public override bool Equals(object obj) => Equals(obj as SoundVelocitySetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
