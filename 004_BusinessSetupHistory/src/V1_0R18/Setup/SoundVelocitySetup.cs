/*
 * Pairs a wave type with a total velocity and compares two such pairs.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup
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

			// Unlike most setups here, the velocity is compared exactly with double.Equals, so
			// 5900 and 5900.0000001 differ; AreSameVelocities in the context group relies on this.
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
