/*
 * Holds a round element's Diameter and gives it value equality. Null gives false and the same
 * instance gives true. Otherwise the two-argument Comparison.AreApproximatelyEqual decides.
 * Equals(object) casts with as, so other types give false.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R25.Setup.Conventional
{
	/// <summary>
	/// Round element size, with the diameter compared within tolerance.
	/// </summary>
	public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
	{
		public double Diameter;

		public bool Equals(ConventionalRoundElementSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalRoundElementSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
