/*
 * Holds one time and gain pair of a curve.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup
{
	public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
	{
		public double Time;
		public double Gain;

		public bool Equals(TimeCorrectedGainPointSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The two-argument overload uses the library's default tolerance, not the 1e-14
			// argument passed in most other setups here.
			return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TimeCorrectedGainPointSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
