/*
 * Stores a rectangular element's length and width and compares each through
 * Comparison.AreApproximatelyEqual with tolerance 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.Conventional
{
	public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
	{
		public double Length;
		public double Width;

		public bool Equals(ConventionalRectangularElementSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			return (
				Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
				&& Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14));
		}

		public override bool Equals(object other)
		{
			// The is check rejects null and unrelated types before the cast, so the cast cannot
			// fail.
			return other is ConventionalRectangularElementSetup && Equals((ConventionalRectangularElementSetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
