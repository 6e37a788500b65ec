/*
 * Wraps a single diameter and compares two elements by it within a fixed tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.Conventional
{
	/// <summary>
	/// Round element size for a conventional transducer.
	/// </summary>
	public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
	{
		public double Diameter;
		
		public bool Equals(ConventionalRoundElementSetup other)
		{
			if (other == null)
				return false;

			// No == operator is declared in this class, so this is a reference check that lets the
			// same instance skip the tolerance test.
			if (this == other)
				return true;

			// Diameter is compared within 1e-14.
			return (Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14));
		}

		public override bool Equals(object other)
		{
			// The is test rejects null and other types before the cast.
			return other is ConventionalRoundElementSetup && Equals((ConventionalRoundElementSetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
