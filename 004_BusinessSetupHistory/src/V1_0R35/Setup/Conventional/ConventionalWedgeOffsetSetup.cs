/*
 * Holds three wedge offsets and counts two instances equal when each offset matches its
 * counterpart within 1e-14 through Comparison.AreApproximatelyEqual. The object overload first
 * checks the type with is.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup.Conventional
{
	public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(ConventionalWedgeOffsetSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// Primary is compared first, and the chain stops at the first offset out of tolerance.
			return (Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14) &&
					Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14) &&
					Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14));
		}

		public override bool Equals(object other)
		{
			return other is ConventionalWedgeOffsetSetup && Equals((ConventionalWedgeOffsetSetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
